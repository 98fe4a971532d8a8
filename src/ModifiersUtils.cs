/*
 * Static helpers that fold a collection of modifiers into one value. Multipliers are multiplied
 * together starting from 1, and additive values are summed from 0. Attribute changes are merged
 * into a pooled Attributes, vulnerabilities go into a per-damage-type dictionary and immunities
 * into a set. The value helpers skip entries of the wrong kind, and a null entity or null
 * collection yields the neutral starting value.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModifiersUtils
{
	public ModifiersUtils()
	{
	}

	/*
	 * Calcs the gold value for a collection of itemModifier.
	 */
	public static int GetGoldValue(ICollection<ItemModifier> modifiers)
	{
		int goldValue = 0;
		if (modifiers != null)
		{
			foreach (var modifier in modifiers)
			{
				goldValue += modifier.GetGoldValue();
			}
		}
		return goldValue;
	}

	/*
	 * Calcs the multiplying value for a collection of IValueModifier<float>
	 */
	public static float GetValueToMultiply(Entity entity, HashSet<IModifier> modifiers)
	{
		// A null entity returns 1, the neutral factor, without reading the modifiers. Otherwise
		// the factors multiply: modifiers worth 1.2 and 0.5 give 1 × 1.2 × 0.5 = 0.6, and entries
		// that are not float value modifiers leave the product unchanged.
		if(entity==null)
		{
			return 1;
		}
		float valueToMultiply = 1;

		if (modifiers != null)
		{
			foreach (var modifier in modifiers)
			{
				if (modifier != null && modifier is IValueModifier<float>)
				{
					valueToMultiply *= (modifier as IValueModifier<float>).GetModifierValue(entity);
				}
			}
		}
		return valueToMultiply;
	}

	/// <summary>
	/// Same product as the HashSet overload, but a list can hold the same modifier twice and each
	/// copy multiplies, so 1.1 listed twice gives 1.21.
	/// </summary>
	public static float GetValueToMultiply(Entity entity, List<IModifier> modifiers)
	{
		if (entity == null)
		{
			return 1;
		}
		float valueToMultiply = 1;

		if (modifiers != null)
		{
			foreach (var modifier in modifiers)
			{
				if (modifier != null && modifier is IValueModifier<float>)
				{
					valueToMultiply *= (modifier as IValueModifier<float>).GetModifierValue(entity);
				}
			}
		}
		return valueToMultiply;
	}

	/*
	 * Calcs the add value for a collection of IValueModifier<int>
	 */
	public static int GetValueToAdd(Entity entity, HashSet<IModifier> modifiers)
	{
		// A null entity returns 0. Integer values are summed, so +3 and -1 give 2, and modifiers
		// of any other value type add nothing.
		if (entity == null)
		{
			return 0;
		}
		int valueToAdd = 0;

		if (modifiers != null)
		{
			foreach (var modifier in modifiers)
			{
				if (modifier != null && modifier is IValueModifier<int>)
				{
					valueToAdd += (modifier as IValueModifier<int>).GetModifierValue(entity);
				}
			}
		}
		return valueToAdd;
	}
	public static int GetValueToAdd(Entity entity, Dictionary<ModifierId,ITemporalModifier> tempModifiers)
	{
		if (entity == null)
		{
			return 0;
		}
		int valueToAdd = 0;

		if (tempModifiers != null)
		{
			foreach (var modifier in tempModifiers)
			{
				// The is test is false for a null value, so null entries are skipped without a
				// separate check. Because the dictionary is keyed by ModifierId, it contributes at
				// most one value per id.
				if (modifier.Value is IValueModifier<int>)
				{
					valueToAdd += (modifier.Value as IValueModifier<int>).GetModifierValue(entity);
				}
			}
		}
		return valueToAdd;
	}
	/// <summary>
	/// Sums the same float value modifiers that GetValueToMultiply multiplies, so 1.2 and 0.5 give
	/// 1.7 here instead of 0.6; the caller decides which reading applies.
	/// </summary>
	public static float GetValueToAddForFloats(Entity entity, HashSet<IModifier> modifiers)
	{
		if (entity == null)
		{
			return 0;
		}
		float valueToAdd = 0;

		if (modifiers != null)
		{
			foreach (var modifier in modifiers)
			{
				if (modifier != null && modifier is IValueModifier<float>)
				{
					valueToAdd += (modifier as IValueModifier<float>).GetModifierValue(entity);
				}
			}
		}
		return valueToAdd;
	}

	public static Attributes GetAttributesChanges(Dictionary<ModifierId, ITemporalModifier> modifiers)
    {
        // The result is taken from Attributes.PoolAttributes and handed to the caller, and the
        // HashSet overload does the same.
        Attributes attributesChanged = Attributes.PoolAttributes();
		if (modifiers != null)
		{
			foreach (var modifier in modifiers)
			{
				if (modifier.Value is ChangeAttributesTemporalModifier)
				{
					attributesChanged.Add((modifier.Value as ChangeAttributesTemporalModifier).GetModifierValue());
				}
			}
		}
		return attributesChanged;
	}

	public static Attributes GetAttributesChanges(HashSet<IModifier> modifiers)
	{
		Attributes attributesChanged = Attributes.PoolAttributes();
		if (modifiers != null)
		{
			foreach (var modifier in modifiers)
			{
				if (modifier is IValueModifier<Attributes>)
				{
					// Passes null as the entity, so each attribute value is obtained without
					// reference to any entity.
					attributesChanged.AddAndRelease((modifier as IValueModifier<Attributes>).GetModifierValue(null));
				}
			}
		}
		return attributesChanged;
	}

	public static Dictionary<DamageType.Id, float> GetVulnerabilities(ICollection<ITemporalModifier> modifiers)
	{
		Dictionary<DamageType.Id, float> vulnerabilities = new Dictionary<DamageType.Id, float>();

		if (modifiers != null)
		{

			// The typed foreach casts every element to IVulnerableToDamageTypeModifier, so an
			// element that does not implement it throws InvalidCastException. Dictionary.Add
			// throws ArgumentException when two modifiers report the same damage type.
			foreach (IVulnerableToDamageTypeModifier modifier in modifiers)
			{
				vulnerabilities.Add(modifier.GetVulnerabilityType(), modifier.GetVulnerabilityPercentage());
			}
		}

		return vulnerabilities;
	}
	public static Dictionary<DamageType.Id, float> GetVulnerabilities(ICollection<IModifier> modifiers)
	{
		Dictionary<DamageType.Id, float> vulnerabilities = new Dictionary<DamageType.Id, float>();

		if (modifiers != null)
		{

			foreach (IVulnerableToDamageTypeModifier modifier in modifiers)
			{
				vulnerabilities.Add(modifier.GetVulnerabilityType(), modifier.GetVulnerabilityPercentage());
			}
		}

		return vulnerabilities;
	}

	public static HashSet<DamageType.Id> GetImmunities(Entity e, ICollection<ITemporalModifier> modifiers)
	{
		HashSet<DamageType.Id> hashSetOfImmunities = new HashSet<DamageType.Id>();

		if (modifiers != null)
		{
			// The same cast rule as in GetVulnerabilities applies to each element. UnionWith
			// merges sets, so immunities shared by several modifiers appear once and never throw
			// as duplicates.
			foreach (IImmuneToDamageTypeModifier modifier in modifiers)
			{
				hashSetOfImmunities.UnionWith(modifier.GetInmunities(e));
			}
		}

		return hashSetOfImmunities;
	}
	public static HashSet<DamageType.Id> GetImmunities(Entity e, ICollection<IModifier> modifiers)
	{
		HashSet<DamageType.Id> hashSetOfImmunities = new HashSet<DamageType.Id>();

		if (modifiers != null)
		{
			foreach (IImmuneToDamageTypeModifier modifier in modifiers)
			{
				hashSetOfImmunities.UnionWith(modifier.GetInmunities(e));
			}
		}

		return hashSetOfImmunities;
	}

}
