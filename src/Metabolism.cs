/*
 * Maps a food amount to one of five hunger levels using per-instance thresholds, turns a hunger
 * level into its status effect, and scales attributes for each level. Instances built with
 * thresholds hold an inclusive upper bound per level; GetCurrentHungryLevel tests them from Empty
 * upward, and HealthinessLevel's tooltip reads the Full bound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Metabolism {
	public struct HungerLevelEnumComparer : IEqualityComparer<HungerLevel>
	{
		public bool Equals(HungerLevel x, HungerLevel y)
		{
			return x == y;
		}
		
		public int GetHashCode(HungerLevel obj)
		{
			return (int)obj;
		}
	}

	
	public enum HungerLevel {
		Bloated = 0,
		Full = 1,
		Satiated = 2,
		Hungry = 3,
		Empty = 4,
	};

	public static readonly Metabolism NPCMetabolism = new NPCMetabolism();
	/// <summary>
	/// Plain Metabolism instances with Full 1000, Satiated 800 and Hungry 300; they differ only in
	/// food per energy consumption.
	/// </summary>
	public static readonly Metabolism HumanMetabolism = new Metabolism(1000f,800f,300f,0.0004f);
	public static readonly Metabolism OtwokMetabolism = new Metabolism(1000f,800f,300f,0.0001f);

	float foodPerEnergyConcumption;
	Dictionary<HungerLevel, float> maximumFoodValueForHungryLevel;

	/// <summary>
	/// Leaves the threshold map null, so the base lookups fail on such an instance; NPCMetabolism
	/// overrides GetCurrentHungryLevel.
	/// </summary>
	public Metabolism() {}

	/// <summary>
	/// Each argument becomes the inclusive upper bound of a level: maxFoodLevel for Full,
	/// fullFoodLevel for Satiated, hungryFoodLevel for Hungry. Bloated is unbounded and Empty
	/// covers 0 and below.
	/// </summary>
	protected Metabolism(float maxFoodLevel, float fullFoodLevel, float hungryFoodLevel, float foodPerEnergyConcumption) {
		this.foodPerEnergyConcumption = foodPerEnergyConcumption;
		maximumFoodValueForHungryLevel = new Dictionary<HungerLevel, float>(new HungerLevelEnumComparer());
		maximumFoodValueForHungryLevel.Add(HungerLevel.Bloated, float.MaxValue);
		maximumFoodValueForHungryLevel.Add(HungerLevel.Full, maxFoodLevel);
		maximumFoodValueForHungryLevel.Add(HungerLevel.Satiated, fullFoodLevel);
		maximumFoodValueForHungryLevel.Add(HungerLevel.Hungry, hungryFoodLevel);
		maximumFoodValueForHungryLevel.Add(HungerLevel.Empty, 0);
	}

	public float GetMaximumFoodValueForHungryLevel(HungerLevel hl) {
		return maximumFoodValueForHungryLevel[hl];
	}

	public float GetFoodPerEnergyConcumption() {
		return foodPerEnergyConcumption;
	}

	/// <summary>
	/// Satiated and any unlisted value fall through to Satiated.
	/// </summary>
	public static StatusEffect.Id TranslateHungryLevelToStatusEffect(HungerLevel hungerLevel) {
		switch(hungerLevel) {
			case HungerLevel.Bloated: {
					return StatusEffect.Id.Bloated;
				}
			case HungerLevel.Full: {
					return StatusEffect.Id.StomachFull;
				}
			case HungerLevel.Hungry: {
					return StatusEffect.Id.Hungry;
				}
			case HungerLevel.Empty: {
					return StatusEffect.Id.StomatchEmpty;
				}
		}
		return StatusEffect.Id.Satiated;
	}

	/// <summary>
	/// With human thresholds: 0 gives Empty, 250 Hungry, 600 Satiated, 900 Full, 1200 Bloated. Only
	/// NaN fails every test and reaches the error.
	/// </summary>
	public virtual HungerLevel GetCurrentHungryLevel(float foodLevel) {
		if(foodLevel <= maximumFoodValueForHungryLevel[HungerLevel.Empty]) {
			return HungerLevel.Empty;
		} else if(foodLevel <= maximumFoodValueForHungryLevel[HungerLevel.Hungry]) {
			return HungerLevel.Hungry;
		} else if(foodLevel <= maximumFoodValueForHungryLevel[HungerLevel.Satiated]) {
			return HungerLevel.Satiated;
		} else if(foodLevel <= maximumFoodValueForHungryLevel[HungerLevel.Full]) {
			return HungerLevel.Full;
		} else if(foodLevel <= maximumFoodValueForHungryLevel[HungerLevel.Bloated]) {
			return HungerLevel.Bloated;
		}
		Debug.LogError("This sohould not be reached!");
		return HungerLevel.Satiated;
	}

	/// <summary>
	/// Changes the passed attributes in place, rounding each result; e.g. agility 13 when Bloated
	/// becomes round(11.05) = 11.
	/// </summary>
	public virtual void AffectAttributes(Attributes currentAttributes, HungerLevel hungryLevel) {
		if(hungryLevel == HungerLevel.Satiated) {
			return;
		}
		switch (hungryLevel) {
			case HungerLevel.Bloated: {
					currentAttributes.perception = Mathf.RoundToInt(currentAttributes.perception * 0.85f);
					currentAttributes.agility = Mathf.RoundToInt(currentAttributes.agility * 0.85f);
					break;
				}
			case HungerLevel.Full: {
					currentAttributes.perception = Mathf.RoundToInt(currentAttributes.perception * 0.95f);
					currentAttributes.agility = Mathf.RoundToInt(currentAttributes.agility * 0.95f);
					break;
				}
			case HungerLevel.Hungry: {
					currentAttributes.intelligence = Mathf.RoundToInt(currentAttributes.intelligence * 0.95f);
					currentAttributes.strength = Mathf.RoundToInt(currentAttributes.strength * 0.95f);
					break;
				}
			case HungerLevel.Empty: {
					currentAttributes.intelligence = Mathf.RoundToInt(currentAttributes.intelligence * 0.85f);
					currentAttributes.strength = Mathf.RoundToInt(currentAttributes.strength * 0.85f);
					break;
				}
		}
	}
}
