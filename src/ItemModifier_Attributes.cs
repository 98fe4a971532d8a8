/*
 * Item modifier that applies an attribute-changing effect to its wearer through the shared on-self
 * base, and prices and describes itself from the attribute values that effect reports. A caller
 * can swap the generated description for a fixed localized text by chaining
 * WithSpecificDescription after construction.
 */
using UnityEngine;

public class
	ChangeAttributesOnSelfItemModifier : HasEffectOnSelfItemModifier {

	public ChangeAttributesOnSelfItemModifier (int id, ItemModifierTemplate.ModifierType modifierType, ChangeAttributesEffect changeAttributesEffect, int modLevel) : base(id, modifierType, changeAttributesEffect, modLevel)
	{
		// Null means the description is built from the attribute values instead of a fixed text.
		this.i18nSpecificModifierDesc = null;
	}

	private Attributes GetValue ()
	{
		return (effect as ChangeAttributesEffect).GetModifierValue ();
	}

	/// <summary>
	/// Returns this so it can be chained onto the constructor.
	/// </summary>
	public ChangeAttributesOnSelfItemModifier WithSpecificDescription (string i18nSpecificModifierDesc)
	{
		this.i18nSpecificModifierDesc = i18nSpecificModifierDesc;
		return this;
	}

	public override string ToString ()
	{
		return "[Attributes modified by " + GetValue () + " ]";
	}

	private static readonly int GOLD_VALUE_PER_ATTRIBUTE_INCREASE = 40;

	private const string I18N_MODIFIER_DESC_PREFIX = "item.modifier.changeAttributesModifier.prefix";

	private string i18nSpecificModifierDesc;

	public override string GetTranslatedDescription (Item gearPiece)
	{
		if (i18nSpecificModifierDesc != null)
		{
			return SmartLocalization.LanguageManager.Instance.GetTextValue (i18nSpecificModifierDesc);
		}
		return GetValue ().GetTranslatedDescription ();
	}

	/// <summary>
	/// Sums every attribute value times 40, e.g. values 2 and 3 give 80 + 120 = 200; negative
	/// values lower the price.
	/// </summary>
	public override int GetGoldValue ()
	{
		var goldValue = 0;
		foreach (int value in GetValue ().GetValues ()) {
			goldValue += value * GOLD_VALUE_PER_ATTRIBUTE_INCREASE;
		}
		return goldValue;
	}
}
