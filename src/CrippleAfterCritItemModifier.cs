/// <summary>
/// Wraps a CrippleAfterCritEffect in the on-self modifier base and supplies only presentation and
/// price. It has a fixed localized description key and a flat gold value of 9900, and neither
/// depends on the effect or the modifier level.
/// </summary>
public class CrippleAfterCritItemModifier : HasEffectOnSelfItemModifier{
	private const string I18N_MODIFIER_DESC_PREFIX = "item.modifier.PhaseDaggerOfKgnarzul";
    private static readonly int GOLD_VALUE_PER_HP_INCREASE = 9900;

	public CrippleAfterCritItemModifier(int id, ItemModifierTemplate.ModifierType modifierTemplate, CrippleAfterCritEffect crippleAfterCritEffect,int modLEvel) : base( id, modifierTemplate, crippleAfterCritEffect, modLEvel ) {
		 
	}

	public override string ToString(){
		return "[Chance to proc fire soul ]";
	}

	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription(Item gearPiece){
		string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC_PREFIX );
		return desc;
	}

	public override int GetGoldValue(){
		return GOLD_VALUE_PER_HP_INCREASE;
	}
}
