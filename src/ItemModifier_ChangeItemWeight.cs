/*
 * Item modifier that scales an item's weight by a fraction, negative for lighter, and turns that
 * fraction into a localized sentence and a gold price. It stores only the number and adds no equip
 * behaviour of its own.
 */
using UnityEngine;
using SmartLocalization;

public class
	ChangeItemWeightModifier : ItemModifier
{
	/// <summary>
	/// Read as a fraction by the percentage formatting below; its sign picks the lighter or heavier
	/// wording.
	/// </summary>
	private float weightChange;

	private static readonly int GOLD_VALUE_FOR_WEIGHT_CHANGE = -700;

	public ChangeItemWeightModifier(int id, float weightChange, ItemModifierTemplate.ModifierType modifierTemplate, int modLevel) : base(id, modifierTemplate, modLevel)
	{
		this.weightChange = weightChange;
	}

	public float GetValue ()
	{
		return weightChange;
	}

	public override string ToString ()
	{
		return "[Changes the item weight by  " + weightChange + " %]";
	}

	private const string I18N_MODIFIER_DESC_PREFIX = "item.modifier.weightChange.0";
	private const string I18N_LIGHTER = "lighter";
	private const string I18N_HEAVIER = "heavier";
	private const string I18N_MODIFIER_DESC_SUFIX = "item.modifier.weightChange.1";
	
	/// <summary>
	/// Only the magnitude is formatted and the sign just picks the word, so -0.2 and 0.2 show the
	/// same percentage.
	/// </summary>
	public override string GetTranslatedDescription (Item gearPiece)
	{
		var result = 
			LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC_PREFIX) + 
			TranslateUtils.FormatAsPercentage(weightChange < 0 ? -weightChange : weightChange) + " " + 
			LanguageManager.Instance.GetTextValue (weightChange < 0 ? I18N_LIGHTER : I18N_HEAVIER) +
			LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC_SUFIX);
		return result;
	}

	/// <summary>
	/// The negative rate makes lighter items worth more: -0.2 × -700 = 140 gold, while +0.2 gives
	/// -140.
	/// </summary>
	public override int GetGoldValue ()
	{
		return Mathf.RoundToInt (weightChange * GOLD_VALUE_FOR_WEIGHT_CHANGE);
	}
}
