/*
 * Item modifier holding a fixed integer change to block amount, described with a sign and priced
 * per point.
 */
using UnityEngine;
using SmartLocalization;

public class
	BlockAmountItemModifier : ItemModifier
{
	private int flatBlockAmountChange;
		
	private static readonly int GOLD_VALUE_PER_DMG_INCREASE = 750;
		
	public BlockAmountItemModifier (int modifierId, ItemModifierTemplate.ModifierType modifierTemplate, int flatBlockAmountChange, int modLevel) : base(modifierId, modifierTemplate, modLevel)
	{
		this.flatBlockAmountChange = flatBlockAmountChange;
	}

	/// <summary>
	/// Leaves the change at its default of zero.
	/// </summary>
	public BlockAmountItemModifier () : base ()
	{
	}

	public int GetValue ()
	{
		return flatBlockAmountChange;
	}

	public override string ToString ()
	{
		return "[Changes flat block amount by " + flatBlockAmountChange + " ]";
	}

	private const string I18N_MODIFIER_DESC = "item.modifier.flatBlockAmountChange";
	
	public override string GetTranslatedDescription (Item gearPiece)
	{
		// Only positive values get a "+"; negatives already carry their minus and zero shows bare.
		var result = (flatBlockAmountChange > 0 ? "+" : string.Empty) + flatBlockAmountChange + " " + LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC);
		return result;
	}

	public override int GetGoldValue ()
	{
		// Linear price, e.g. 4 × 750 = 3000 gold; negative changes give negative gold.
		return flatBlockAmountChange* GOLD_VALUE_PER_DMG_INCREASE;
	}
}
