/*
 * Item modifier that applies a max-HP effect on its wearer through the on-self base and reads its
 * amount back from that effect for text and price. The constructor only accepts a
 * ChangeMaxHPEffect, which the value lookup casts back to.
 */
using UnityEngine;
using SmartLocalization;

public class
	ChangeMaxHPOnSelfModifier : HasEffectOnSelfItemModifier
{
	private static readonly string I18N_MODIFIER_DESC_PREFIX = "item.modifier.changeMaxHPModifier.prefix";
	private static readonly int GOLD_VALUE_PER_HP_INCREASE = 28;
	
	public ChangeMaxHPOnSelfModifier (int id, ItemModifierTemplate.ModifierType modifierTemplate, ChangeMaxHPEffect changeMaxHPEffect, int modLevel) : base (id, modifierTemplate, changeMaxHPEffect, modLevel)
	{}

	private int GetValue ()
	{
		return (effect as ChangeMaxHPEffect).GetModifierValue ();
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

	/// <summary>
	/// 10 points give 280 gold; unlike the MP variant there is no floor, so zero or negative
	/// amounts price at zero or below.
	/// </summary>
	public override int GetGoldValue ()
	{
		var goldValue = 0;
		goldValue += GetValue () * GOLD_VALUE_PER_HP_INCREASE;
		return goldValue;
	}
}
