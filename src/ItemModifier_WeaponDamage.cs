/*
 * Item modifier holding a fixed integer weapon damage increase, with a localized description, a
 * signed tooltip and a per-point gold price.
 */
using UnityEngine;
using SmartLocalization;

public class
	IncreaseFlatDamageItemModifier : ItemModifier
{
	private int damageIncrease;
    
	private static readonly int GOLD_VALUE_PER_DMG_INCREASE = 150;

	private const string I18N_MODIFIER_DESC = "item.modifier.flatDmgInc";
	private const string I18N_MODIFIER_TOOLTIP = "item.modifier.tooltip.flatDmgInc";
	
	public IncreaseFlatDamageItemModifier (int modifierId, int damageIncrease, ItemModifierTemplate.ModifierType modifierTemplate, int modLevel) : base(modifierId, modifierTemplate, modLevel)
	{
		this.damageIncrease = damageIncrease;
	}

	public IncreaseFlatDamageItemModifier () : base ()
	{
	}

	public int GetValue ()
	{
		return damageIncrease;
	}

	public override string ToString ()
	{
		return "[Inc flat damage by " + damageIncrease + " ]";
	}
		
	public override string GetTranslatedDescription (Item gearPiece)
	{
		// The number is appended straight after the localized text with no space, followed by ".
		// ".
		var result = LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC) + damageIncrease + ". ";
		return result;
	}

	public override string GetToolTip (Item gearPiece)
	{
		// Positive values get an explicit "+"; zero and negatives print as their plain integer
		// form.
		return LanguageManager.Instance.GetTextValue (I18N_MODIFIER_TOOLTIP) + " " + (damageIncrease > 0 ? "+" + damageIncrease : damageIncrease.ToString());
	}
	
	public override int GetGoldValue ()
	{
		// Linear price, e.g. 3 × 150 = 450 gold.
		return damageIncrease * GOLD_VALUE_PER_DMG_INCREASE;
	}
}
