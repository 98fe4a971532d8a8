/*
 * An item modifier holding a fractional change to critical damage. It is shown as a signed
 * percentage and priced linearly, and the description and tooltip produce identical text.
 */
using UnityEngine;

public class ToCritDamageItemModifier : ItemModifier {

	private float toCritDamageChange;
	private const string I18N_MODIFIER_DESC = "item.modifier.toCritDamageModifier";
    private static readonly int GOLD_VALUE_PER_TO_CRIT_DAMAGE_INCREASE = 1000;
	/// <summary>
	/// The change value comes before the modifier type in this signature, unlike the on-hit
	/// modifiers.
	/// </summary>
	public ToCritDamageItemModifier(int id, float toCritDamageChange, ItemModifierTemplate.ModifierType modifierTemplate, int modLevel) : base( id, modifierTemplate, modLevel ) {
		this.toCritDamageChange = toCritDamageChange;
	}

	public float GetValue(){
		return toCritDamageChange;
	}

	public override string ToString(){
		return "[Inc crit damage modifier by " + toCritDamageChange + " ]";
	}

    public override string GetTranslatedDescription( Item gearPiece ) {
		// Adds "+" only for positive values; zero and negative values go to FormatAsPercentage
		// without an added sign.
		string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC ) + " " + (toCritDamageChange > 0 ? "+" + TranslateUtils.FormatAsPercentage(toCritDamageChange) : TranslateUtils.FormatAsPercentage(toCritDamageChange)) + ". ";
		return desc;
	}

    public override string GetToolTip( Item gearPiece ) {
		return SmartLocalization.LanguageManager.Instance.GetTextValue( I18N_MODIFIER_DESC ) + " " + (toCritDamageChange > 0 ? "+" + TranslateUtils.FormatAsPercentage(toCritDamageChange) : TranslateUtils.FormatAsPercentage(toCritDamageChange)) + ". ";
	}

	public  override int GetGoldValue(){
		// Rounds to the nearest integer, so 0.25 gives 0.25 * 1000 = 250 gold. A negative change
		// gives a negative value.
		return Mathf.RoundToInt(toCritDamageChange * GOLD_VALUE_PER_TO_CRIT_DAMAGE_INCREASE);
	}
}
