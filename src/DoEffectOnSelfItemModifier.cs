/// <summary>
/// A general on-self modifier whose description key and gold value start at fixed defaults. The two
/// With methods replace those defaults and return the same instance, so they can be chained right
/// after construction. GetTranslatedDescription and GetGoldValue read whatever values were set
/// last.
/// </summary>
public class DoEffectOnSelfItemModifier : HasEffectOnSelfItemModifier {
	private int modGoldValue = 11700;
	private string i18nModifierDesc = "item.modifier.VampiricBroadSword";

    public DoEffectOnSelfItemModifier(int id, ItemModifierTemplate.ModifierType modifierTemplate, BaseModifier baseModifier, int modLEvel) : base( id, modifierTemplate, baseModifier, modLEvel ){}

    public DoEffectOnSelfItemModifier WithSpecificDescription( string i18nModifierDesc ){
		this.i18nModifierDesc = i18nModifierDesc; 
		return this;
	}

	public DoEffectOnSelfItemModifier WithSpecificGoldValue( int modGoldValue ){
		this.modGoldValue = modGoldValue; 
		return this;
	}
	
	public override string ToString(){
		return "[Puts effect on self when equiped]";
	}

	// Gets a string representing what this modifier does in english
	public override string GetTranslatedDescription(Item gearPiece){
		string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nModifierDesc );
		return desc;
	}
	
	public override int GetGoldValue(){
		return modGoldValue;
	}
}
