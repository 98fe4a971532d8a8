/*
 * Item modifiers whose value is read from the effect they apply: a food-consumption multiplier, a
 * generic float-valued modifier keyed by a name, and a resistance modifier for one damage type.
 * The generic class checks in its constructor that the effect exposes the interface its value
 * lookup casts to, and the resistance subclass changes both the check and the value source by
 * overriding two virtual methods. Descriptions and gold prices are derived from that one value, so
 * overriding the value lookup also changes text and price.
 */
using System;
using UnityEngine;
using SmartLocalization;

public class
	FoodConsumptionItemModifier : HasEffectOnSelfItemModifier
{
	public FoodConsumptionItemModifier (int id, ChangeFoodConsumptionEffect changeFoodConsumptionEffect, ItemModifierTemplate.ModifierType modifierTemplate, int modLevel) : base (id, modifierTemplate, changeFoodConsumptionEffect, modLevel)
	{}

	private float GetValue ()
	{
		// The stored effect is read as a multiplier, where values above 1 count as an increase and
		// the rest as a decrease.
		return (effect as IChangeFoodConsumption).GetFoodConsumptionMultiplicativeModifier ();
	}

	public override string ToString ()
	{
		return "[FoodConsumption decreased by " + (1 -GetValue()) + " %]";
	}

	private static readonly int GOLD_VALUE_PER_FOOD_CONSUPTION_DECREASE = 2350;

	private const string I18N_MODIFIER_DESC_INC = "item.modifier.foodConsumption.increase";
	private const string I18N_MODIFIER_DESC_DEC = "item.modifier.foodConsumption.decrease";

	public override string GetTranslatedDescription (Item gearPiece)
	{
		var result = string.Empty;
		// A multiplier of exactly 1 falls to the decrease branch and shows a zero percentage.
		if (GetValue () > 1) {
			result = LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC_INC);
			result += " " + TranslateUtils.FormatAsPercentage (GetValue () - 1);
		} else {
			result = LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC_DEC);
			result += " " + TranslateUtils.FormatAsPercentage (1 - GetValue ());
		}
		return result;
	}

	/// <summary>
	/// A multiplier of 0.8 gives 0.2 × 2350 = 470 gold; above 1 the price goes negative.
	/// </summary>
	public override int GetGoldValue ()
	{
		var goldValue = Mathf.RoundToInt ((1 - GetValue ()) * GOLD_VALUE_PER_FOOD_CONSUPTION_DECREASE);
		return goldValue;
	}
}



public class
	GenericFloatValuedItemModifier : HasEffectOnSelfItemModifier
{
	/// <summary>
	/// Gold for a value of 1.0, multiplied by the fractional value when pricing.
	/// </summary>
	private readonly int goldValuePerIncrease;
	/// <summary>
	/// Also the suffix of the localization keys for the increase and decrease texts.
	/// </summary>
	private readonly string name;
	
	public GenericFloatValuedItemModifier (
			int id, 
			string name, 
			ItemModifierTemplate.ModifierType modifierTemplate, 
			BaseModifier effect, 
			int goldValuePerIncrease,
			int modLevel
		) : 
		base (
			id, 
			modifierTemplate, 
			effect, 
			modLevel
		)
	{
		this.name = name;
		this.goldValuePerIncrease = goldValuePerIncrease;
		// Runs after the base constructors, so effect is already set; a subclass override runs
		// here before the subclass's own constructor body, so it must not rely on fields that body
		// assigns.
		DoInitializationChecks ();
	}

	/// <summary>
	/// Throws ArgumentException so a mismatched effect is caught at construction rather than at the
	/// first description or price.
	/// </summary>
	protected virtual void DoInitializationChecks ()
	{
		if (!(effect is IValueModifier<float>)) {
			throw new ArgumentException ("effect must implement IValueModifier<float>");
		}
	}
	
	protected virtual float GetValueForDescribing ()
	{
		// Passes null as the argument, so the value shown and priced is what the effect returns
		// for null.
		return (effect as IValueModifier<float>).GetModifierValue (null);
	}

	public override string ToString ()
	{
		return "[" + name + " cahnged by " + GetValueForDescribing() + " %]";
	}

	private const string I18N_MODIFIER_DESC_INC = "item.modifier.increase.";
	private const string I18N_MODIFIER_DESC_DEC = "item.modifier.decrease.";

	/// <summary>
	/// Zero falls to the decrease branch; negating keeps the shown amount positive, e.g. -0.1 shows
	/// as 0.1 under the key "item.modifier.decrease." plus the name.
	/// </summary>
	public override string GetTranslatedDescription (Item gearPiece)
	{
		var result = string.Empty;
		if (GetValueForDescribing () > 0) {
			result = LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC_INC + name);
			result += " " + TranslateUtils.FormatAsPercentage (GetValueForDescribing());
		} else {
			result = LanguageManager.Instance.GetTextValue (I18N_MODIFIER_DESC_DEC + name);
			result += " " + TranslateUtils.FormatAsPercentage (-GetValueForDescribing());
		}
		return result;
	}

	public override int GetGoldValue ()
	{
		// Priced on the change, as described above, and floored at 1 gold, e.g. 0.15 * 6000 = 900.
		return Mathf.Max (1, Mathf.RoundToInt (GetValueForDescribing () * goldValuePerIncrease));
	}
}


public class
	ResistanceItemModifier : GenericFloatValuedItemModifier
{
	private const string I18N_RESISTANCE = "uiCharacterInfo.label.MagicResistance";
	
	/// <summary>
	/// Drives both the localized damage type name and the resistance lookup.
	/// </summary>
	private DamageType.Id damageTypeId;

	/// <summary>
	/// Passes the damage type's enum name as the generic name, so the inherited ToString uses it.
	/// </summary>
	public ResistanceItemModifier (
			int id, 
			DamageType.Id damageTypeId,
			ItemModifierTemplate.ModifierType modifierTemplate, 
			BaseModifier effect, 
			int goldValuePerIncrease,
			int modLevel
		) : 
		base (
			id, 
			damageTypeId.ToString(),
			modifierTemplate, 
			effect, 
			goldValuePerIncrease,
			modLevel
		)
	{
		this.damageTypeId = damageTypeId;
	}

	public override string GetTranslatedDescription (Item gearPiece)
	{
		var result = string.Empty;
		// Only positive values get a "+" before the formatted percentage.
		if (GetValueForDescribing () > 0) {
			result += "+";
		}
		result += TranslateUtils.FormatAsPercentage (GetValueForDescribing());
		result += " " + TranslateUtils.Resistance(damageTypeId) + " " + LanguageManager.Instance.GetTextValue (I18N_RESISTANCE);
		return result;
	}

	/// <summary>
	/// Replaces rather than extends the float check, since values here come from the resistance
	/// interface.
	/// </summary>
	protected override void DoInitializationChecks ()
	{
		if (!(effect is IDamageTypeResistance)) {
			throw new ArgumentException ("effect must implement IDamageTypeResistance");
		}
	}

	/// <summary>
	/// Reads the resistance the effect gives the current player for this damage type; the inherited
	/// gold price uses this value too, so the price can differ by player.
	/// </summary>
	protected override float GetValueForDescribing ()
	{
		return (effect as IDamageTypeResistance).GetDamageTypeResistance (GameManager.instance.player, DamageType.GetById(damageTypeId));
	}
}
