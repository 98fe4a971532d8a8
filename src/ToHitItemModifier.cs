/// <summary>
/// An item modifier holding an integer change to hitting. The description puts the signed number
/// before its localized text, while the tooltip puts a different localized text first. Both add "+"
/// only to positive values. The gold value is linear at 85 per point, so +3 is worth 255 and a
/// negative change yields a negative price.
/// </summary>
public class ToHitItemModifier : ItemModifier {

    private int toHitChange;
    private const string I18N_MODIFIER_DESC = "item.modifier.toHitModifier";
    private const string I18N_MODIFIER_TOOLTIP = "item.modifier.tooltip.toHitModifier";
    private static readonly int GOLD_VALUE_PER_TO_HIT_INCREASE = 85;

	public ToHitItemModifier(int id, int toHitChange, ItemModifierTemplate.ModifierType modifierTemplate,int modLevel) : base(id, modifierTemplate, modLevel){
		this.toHitChange = toHitChange;
	}
    
	public int GetValue(){
		return toHitChange;
	}

	public override string ToString(){
		return "[Inc flat to hit modifier by " + toHitChange + " ]";
	}

	public override string GetTranslatedDescription(Item gearPiece ){
		string desc = (toHitChange > 0 ? "+" + toHitChange.ToString() : toHitChange.ToString()) + SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC );
		return desc;
	}
	
	public override string GetToolTip( Item gearPiece ){
        return  SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MODIFIER_TOOLTIP) + " " + (toHitChange > 0 ? "+" + toHitChange.ToString() : toHitChange.ToString());
	}

	public  override int GetGoldValue()	{
		return toHitChange * GOLD_VALUE_PER_TO_HIT_INCREASE;
	}

}
