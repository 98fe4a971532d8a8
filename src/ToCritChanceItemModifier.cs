/*
 * An item modifier holding a fractional change to critical chance. It is shown as a signed
 * percentage and priced linearly, and the description and tooltip produce identical text.
 */
using UnityEngine;

public class ToCritChanceItemModifier : ItemModifier
{
	private float toCritChanceChange;
	private const string I18N_MODIFIER_DESC = "item.modifier.toCritChanceModifier";
    private static readonly int GOLD_VALUE_PER_TO_CRIT_CHANCE_INCREASE = 1000;
	/// <summary>
	/// The change value comes before the modifier type in this signature, unlike the on-hit
	/// modifiers.
	/// </summary>
	public ToCritChanceItemModifier(int id, float toCritChanceChange, ItemModifierTemplate.ModifierType modifierTemplate, int modLevel) : base( id, modifierTemplate, modLevel ) {
		this.toCritChanceChange = toCritChanceChange;
	}

	public float GetValue(){
		return toCritChanceChange;
	}

	public override string ToString(){
		return "[Inc crit chance modifier by " + toCritChanceChange + " ]";
	}

	public override string GetTranslatedDescription(Item gearPiece) {
		// Adds "+" only for positive values; zero and negative values go to FormatAsPercentage
		// without an added sign.
		string desc = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MODIFIER_DESC) + " " + (toCritChanceChange > 0 ? "+" + TranslateUtils.FormatAsPercentage(toCritChanceChange) : TranslateUtils.FormatAsPercentage(toCritChanceChange)) + ". ";
		return desc;
	}

	public override string GetToolTip(Item gearPiece) {
		return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MODIFIER_DESC) + " " + (toCritChanceChange > 0 ? "+" + TranslateUtils.FormatAsPercentage(toCritChanceChange) : TranslateUtils.FormatAsPercentage(toCritChanceChange)) + ". ";
	}

	public  override int GetGoldValue() {
		// Rounds to the nearest integer, so 0.05 gives 0.05 * 1000 = 50 gold. A negative change
		// gives a negative value.
		return Mathf.RoundToInt(toCritChanceChange * GOLD_VALUE_PER_TO_CRIT_CHANCE_INCREASE);
	}
}
