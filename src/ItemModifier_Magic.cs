/*
 * Item modifier that applies a max-MP effect on its wearer through the on-self base and reads its
 * amount back from that effect for text and price. The constructor only accepts a
 * ChangeMaxMPEffect, which the value lookup casts back to.
 */
using UnityEngine;
using SmartLocalization;

public class
	ChangeMaxMPOnSelfModifier : HasEffectOnSelfItemModifier
{
	private static readonly string I18N_MODIFIER_DESC_PREFIX = "item.modifier.changeMaxMPModifier.prefix";
	private static readonly int GOLD_VALUE_PER_MP_INCREASE = 28;
	
	public ChangeMaxMPOnSelfModifier (int id, ItemModifierTemplate.ModifierType modifierTemplate, ChangeMaxMPEffect changeMaxMPEffect, int modLevel) : base (id, modifierTemplate, changeMaxMPEffect, modLevel)
	{}

	private int GetValue ()
	{
		return (effect as ChangeMaxMPEffect).GetModifierValue ();
	}

	public override string ToString ()
	{
		return "[MaxHp modified by " + GetValue () + " ]";
	}

	public override string GetTranslatedDescription (Item gearPiece)
	{
		var result = LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC_PREFIX) + " " + GetValue();
		return result;
	}

	public override int GetGoldValue ()
	{
		var goldValue = 0;
		goldValue += GetValue () * GOLD_VALUE_PER_MP_INCREASE;
		// Floored at 1 gold: 10 points give 280, while zero or negative amounts give 1.
		return Mathf.Max(1, goldValue);
	}
}
