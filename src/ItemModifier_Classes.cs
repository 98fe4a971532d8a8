/*
 * Item modifier whose armor bonus is a fraction of the armor piece's own base armor points for the
 * wearer, so the shown value depends on who wears it while the price depends only on the fraction.
 */
using UnityEngine;
using SmartLocalization;

public class
	ArmorItemModifier : ItemModifier
{
	private float armorChange;

	private static readonly int GOLD_VALUE_PER_DMG_INCREASE = 5750;
		
	public ArmorItemModifier (int modifierId, ItemModifierTemplate.ModifierType modifierType, float armorChange, int modLevel) : base(modifierId, modifierType, modLevel)
	{
		this.armorChange = armorChange;
	}

	public ArmorItemModifier () : base ()
	{
	}

	/// <summary>
	/// Rounds up, e.g. 0.1 of 25 base points is 2.5 and becomes 3; any positive fraction of a
	/// positive base adds at least one point.
	/// </summary>
	public int GetValue (Entity wearer, Armor armor)
	{
		return Mathf.CeilToInt (armorChange * armor.GetBaseItemArmorPoints (wearer));
	}

	public override string ToString ()
	{
		return "[Changes flat block amount by " + armorChange + " ]";
	}

	private const string I18N_MODIFIER_DESC = "item.modifier.armorAmountChange";
	
	public override string GetTranslatedDescription (Item gearPiece)
	{
		// With no item there is nothing to scale, so the description stays empty.
		var result = string.Empty;
		if (gearPiece != null)
		{
			// Computed for the current player, not for whoever else may hold the item.
			var value = GetValue (GameManager.instance.player, gearPiece as Armor);
			result = (value > 0 ? "+" : string.Empty) + value + " " + LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC);
		}
		return result;
	}

	public override int GetGoldValue ()
	{
		// Priced on the fraction alone, e.g. 0.1 × 5750 = 575 gold, whatever the item's base
		// armor.
		return Mathf.RoundToInt(armorChange * GOLD_VALUE_PER_DMG_INCREASE);
	}
}
