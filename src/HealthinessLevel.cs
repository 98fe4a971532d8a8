/*
 * Defines four healthiness tiers, each a static instance holding an upper threshold, a linked
 * status effect, hunger-driven change rates, regeneration and resistance values, and
 * class-restricted multipliers. Each instance registers itself in two static maps as it is built,
 * and every public static getter reads from those maps by Id, so the instances must exist before
 * any lookup. A numeric healthiness value is mapped to a tier by GetCurrentHealthinessLevel. The
 * tier and a hunger level give the change rate, and GetTooltipFor assembles a localized summary of
 * all of this for display.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class HealthinessLevel {

	/// <summary>
	/// Inclusive upper bounds of each tier's range; they are static readonly rather than const, so
	/// they must stay declared above the instances that read them during static initialization.
	/// </summary>
	private static readonly float UNHEALTHY_LEVEL = 150;
	private static readonly float HEALTHY_LEVEL = 900;
	private static readonly float VERY_HEALTHY_LEVEL = 990;
	private static readonly float EXTREMELY_HEALTHY_LEVEL = 1000;

	private static readonly string I18N_HEALTHINESS_TOOLTIP_PREFIX = "healthiness.level.tooltip.";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_REGENERATION = "healthiness.level.tooltip.regeneration";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_RESISTANCE = "healthiness.level.tooltip.resistance";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_EFFECTS_PREFIX = "healthiness.level.tooltip.effects";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_SPELL_LEARNING = "healthiness.level.tooltip.spell.learning";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_PHYSICAL_CRIT_DAMAGE = "healthiness.level.tooltip.physical.crit.damage";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_SPEED = "healthiness.level.tooltip.speed";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_ATTRIBUTES = "healthiness.level.tooltip.attributes";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_TO_HIT = "healthiness.level.tooltip.melee.to.hit";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_STAYING_THE_SAME = "healthiness.level.tooltip.still";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_IMPROVING = "healthiness.level.tooltip.improving";
	private static readonly string I18N_HEALTHINESS_TOOLTIP_WORSENING = "healthiness.level.tooltip.worsening";
	
	/// <summary>
	/// Compares and hashes Ids by their integer value; CheckStaticStructure passes it to the
	/// Id-keyed map.
	/// </summary>
	public struct IdEnumComparer : IEqualityComparer<Id>
	{
		public bool Equals(Id x, Id y)
		{
			return x == y;
		}
		
		public int GetHashCode(Id obj)
		{
			return (int)obj;
		}
	}

	
	public enum Id {
		UnHealthy = 0,
		Healthy = 1,
		VeryHealthy = 2,
		ExtremelyHealthy = 3
	};

	/// <summary>
	/// Created by CheckStaticStructure on the first constructor call, then filled by every
	/// constructor; the second map leads from a status effect back to its tier.
	/// </summary>
	private static Dictionary<Id, HealthinessLevel> healthinesLevelsById;
	private static Dictionary<StatusEffect.Id, Id> healthinesLevelsByStatusEffect;
	
	/// <summary>
	/// Each tier is built in one chained expression: the constructor registers it, then each setter
	/// stores values and returns the same instance. Arguments to SetHungerValueChanges run from an
	/// empty stomach to bloated; e.g. an unhealthy character gains 0.5 when bloated and loses 0.15
	/// when empty. Each rating modifier applies only to the listed classes.
	/// </summary>
	public static readonly HealthinessLevel UnHealthy = new HealthinessLevel(
		id:Id.UnHealthy, 
		maxValue:UNHEALTHY_LEVEL,
		statusEffect:StatusEffect.Id.UnHealthy,
		regenModifier:0.5f)
		.SetHungerValueChanges(-0.15f, 0, 0.15f, 0.25f, 0.5f)
		.SetNonePhysicalResistance(-0.1f)
		.SetLearningModifierRating(0.95f, new []{EntityClass.Mage})
		.SetMeleeToHitModifierRating(0.9f, new []{EntityClass.Warrior})
		.SetSpeedModifier(0.98f, new []{EntityClass.Archer})
		.SetCritDamageModifier(0.95f, new []{EntityClass.Assassin})
		.SetAttributesModifier(0.97f, new []{EntityClass.Druid});

	public static readonly HealthinessLevel Healty = new HealthinessLevel(
		id:Id.Healthy, 
		maxValue:HEALTHY_LEVEL,
		statusEffect:StatusEffect.Id.Healthy,
		regenModifier:1f)
		.SetHungerValueChanges(-0.3f, -0.05f, 0.06f, 0.03f, 0f)
		.SetNonePhysicalResistance(0.05f)
		.SetLearningModifierRating(1.05f, new []{EntityClass.Mage})
		.SetMeleeToHitModifierRating(1.1f, new []{EntityClass.Warrior})
		.SetSpeedModifier(1.03f, new []{EntityClass.Archer})
		.SetCritDamageModifier(1.05f, new []{EntityClass.Assassin})
		.SetAttributesModifier(1.03f, new []{EntityClass.Druid});

	public static readonly HealthinessLevel VeryHealty = new HealthinessLevel(
		id:Id.VeryHealthy, 
		maxValue:VERY_HEALTHY_LEVEL,
		statusEffect:StatusEffect.Id.VeryHealthy,
		regenModifier:1.25f)
		.SetHungerValueChanges(-0.4f, -0.1f, 0.06f, 0.02f, 0f)
		.SetNonePhysicalResistance(0.1f)
		.SetLearningModifierRating(1.15f, new []{EntityClass.Mage})
		.SetMeleeToHitModifierRating(1.2f, new []{EntityClass.Warrior})
		.SetSpeedModifier(1.06f, new []{EntityClass.Archer})
		.SetCritDamageModifier(1.15f, new []{EntityClass.Assassin})
		.SetAttributesModifier(1.08f, new []{EntityClass.Druid});
			
	/// <summary>
	/// Top tier; its threshold of 1000 is the highest value GetCurrentHealthinessLevel accepts.
	/// </summary>
	public static readonly HealthinessLevel ExtremelyHealty = new HealthinessLevel(
		id:Id.ExtremelyHealthy, 
		maxValue:EXTREMELY_HEALTHY_LEVEL,
		statusEffect:StatusEffect.Id.ExtremelyHealthy,
		regenModifier:1.6f)
		.SetHungerValueChanges(-0.8f, -0.25f, 0.03f, 0f, 0f)
		.SetNonePhysicalResistance(0.15f)
		.SetLearningModifierRating(1.3f, new []{EntityClass.Mage})
		.SetMeleeToHitModifierRating(1.35f, new []{EntityClass.Warrior})
		.SetSpeedModifier(1.1f, new []{EntityClass.Archer})
		.SetCritDamageModifier(1.3f, new []{EntityClass.Assassin})
		.SetAttributesModifier(1.15f, new []{EntityClass.Druid});

	public HealthinessLevel.Id id;
	public float maxValue;
	public StatusEffect.Id statusEffect;
	/// <summary>
	/// Healthiness change per hunger level, returned by GetHealthinessValueChangeForHungryLevel.
	/// </summary>
	float valueChangeWhenEmpty;
	float valueChangeWhenHungry;
	float valueChangeWhenSatiated;
	float valueChangeWhenFull;
	float valueChangeWhenBloated;
	/// <summary>
	/// regenModifier and the rating modifiers are multipliers where 1 is neutral; the tooltip shows
	/// them as modifier minus 1, e.g. 1.25 as 0.25. nonePhysicalResistance is stored and shown as
	/// it is.
	/// </summary>
	float regenModifier;
	float nonePhysicalResistance;
	float learningRatingModifier;
	HashSet<EntityClass> learningRatingModifierClasses;
	float meleeToHitRatingModifier;
	HashSet<EntityClass> meleeToHitRatingModifierClasses;
	float speedModifier;
	HashSet<EntityClass> speedModifierClasses;
	float critDamageModifier;
	HashSet<EntityClass> critDamageModifierClasses;
	float attributesModifier;
	HashSet<EntityClass> attributesModifierClasses;


	/// <summary>
	/// Registers the new tier in both maps; Dictionary.Add throws on a duplicate Id or status
	/// effect, so each tier needs its own of both.
	/// </summary>
	public HealthinessLevel(Id id, float maxValue, StatusEffect.Id statusEffect, float regenModifier) {
		CheckStaticStructure();
		this.id = id;
		this.maxValue = maxValue;
		this.statusEffect = statusEffect;
		this.regenModifier = regenModifier;
		healthinesLevelsById.Add(id, this);
		healthinesLevelsByStatusEffect.Add(statusEffect, id);
	}

	/// <summary>
	/// Parameters run from most hungry to most fed, in the same order as the fields above.
	/// </summary>
	HealthinessLevel SetHungerValueChanges(float valueChangeWhenStarving, float valueChangeWhenHungry, float valueChangeWhenSatiated, float valueChangeWhenFull, float valueChangeWhenBloated){
		this.valueChangeWhenEmpty = valueChangeWhenStarving;
		this.valueChangeWhenHungry = valueChangeWhenHungry;
		this.valueChangeWhenSatiated = valueChangeWhenSatiated;
		this.valueChangeWhenFull = valueChangeWhenFull;
		this.valueChangeWhenBloated = valueChangeWhenBloated;
		return this;
	}

	HealthinessLevel SetNonePhysicalResistance(float resistance) {
		this.nonePhysicalResistance = resistance;
		return this;
	}

	HealthinessLevel SetLearningModifierRating(float learningModifier, EntityClass[] modifierClasses) {
		this.learningRatingModifier = learningModifier;
		this.learningRatingModifierClasses = new HashSet<EntityClass>(modifierClasses);
		return this;
	}

	/// <summary>
	/// Returns the tier's learning multiplier for a listed class and 1 otherwise; e.g. Healthy
	/// gives a Mage 1.05 and any other class 1. The four getters below follow the same rule, and an
	/// Id with no registered tier throws from the map lookup.
	/// </summary>
	public static float GetSpellLearningRatingModifier(HealthinessLevel.Id id, EntityClass entityClass) {
		var hl = healthinesLevelsById[id];
		if(hl.learningRatingModifierClasses.Contains(entityClass)){
			return hl.learningRatingModifier;
		}
		return 1;
	}

	HealthinessLevel SetMeleeToHitModifierRating(float toHitRatingModifier, EntityClass[] modifierClasses) {
		this.meleeToHitRatingModifier = toHitRatingModifier;
		this.meleeToHitRatingModifierClasses = new HashSet<EntityClass>(modifierClasses);
		return this;
	}

	public static float GetMeleeToHitModifierRating(HealthinessLevel.Id id, EntityClass entityClass) {
		var hl = healthinesLevelsById[id];
		if(hl.meleeToHitRatingModifierClasses.Contains(entityClass)){
			return hl.meleeToHitRatingModifier;
		}
		return 1;
	}

	HealthinessLevel SetSpeedModifier(float speedModifier, EntityClass[] modifierClasses) {
		this.speedModifier = speedModifier;
		this.speedModifierClasses = new HashSet<EntityClass>(modifierClasses);
		return this;
	}

	public static float GetSpeedModifier(HealthinessLevel.Id id, EntityClass entityClass) {
		var hl = healthinesLevelsById[id];
		if(hl.speedModifierClasses.Contains(entityClass)){
			return hl.speedModifier;
		}
		return 1;
	}

	HealthinessLevel SetCritDamageModifier(float critDamageModifier, EntityClass[] modifierClasses) {
		this.critDamageModifier = critDamageModifier;
		this.critDamageModifierClasses = new HashSet<EntityClass>(modifierClasses);
		return this;
	}

	public static float GetCritDamageModifier(HealthinessLevel.Id id, EntityClass entityClass) {
		var hl = healthinesLevelsById[id];
		if(hl.critDamageModifierClasses.Contains(entityClass)){
			return hl.critDamageModifier;
		}
		return 1;
	}

	HealthinessLevel SetAttributesModifier(float attributesModifier, EntityClass[] modifierClasses) {
		this.attributesModifier = attributesModifier;
		this.attributesModifierClasses = new HashSet<EntityClass>(modifierClasses);
		return this;
	}

	public static float GetAttributesModifier(HealthinessLevel.Id id, EntityClass entityClass) {
		var hl = healthinesLevelsById[id];
		if(hl.attributesModifierClasses.Contains(entityClass)){
			return hl.attributesModifier;
		}
		return 1;
	}

	/// <summary>
	/// Unlike the getters above, this value applies to every class.
	/// </summary>
	public static float GetNonePhysicalResistance(HealthinessLevel.Id id) {
		return healthinesLevelsById[id].nonePhysicalResistance;
	}

	/// <summary>
	/// Builds both maps once; the Id map hashes with IdEnumComparer and the other with
	/// StatusEffect.IdEnumComparer.
	/// </summary>
	private void CheckStaticStructure() {
		if(healthinesLevelsById == null) {
			healthinesLevelsById = new Dictionary<Id, HealthinessLevel>(new IdEnumComparer());
			healthinesLevelsByStatusEffect = new Dictionary<StatusEffect.Id, Id>(new StatusEffect.IdEnumComparer());
		}
	}

	public static float GetMaximumHealthinessValueForHealthinessLevel(Id hl) {
		return healthinesLevelsById[hl].maxValue;
	}

	public static StatusEffect.Id TranslateHealtinessLevelToStatusEffect(HealthinessLevel.Id healthinessLevel) {
		return healthinesLevelsById[healthinessLevel].statusEffect;
	}

	/// <summary>
	/// Finds the tier through the status effect, then builds the text in order: tier name with the
	/// entity's food as a fraction of its Full threshold, regeneration and resistance,
	/// class-restricted modifiers, then the trend. For a Full threshold of 1000 and 500 food the
	/// fraction is 0.5. The class lines and the trend use the player from GameManager, not e.
	/// </summary>
	public static string GetTooltipFor(Entity e, StatusEffect.Id statusEffect) {
		// Throws if the status effect belongs to no tier.
		HealthinessLevel hl = healthinesLevelsById[healthinesLevelsByStatusEffect[statusEffect]];
		var id = hl.id;
		string str = LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_PREFIX + id.ToString()) + TranslateUtils.FormatAsPercentage(e.GetCurrentFoodLevel() / e.race.metabolism.GetMaximumFoodValueForHungryLevel(Metabolism.HungerLevel.Full));
		str += LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_EFFECTS_PREFIX);
		str += LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_REGENERATION) + TranslateUtils.FormatAsPercentage(hl.regenModifier - 1) + "\n";
		str += LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_RESISTANCE) + TranslateUtils.FormatAsPercentage(hl.nonePhysicalResistance) + "\n";
		Player player = GameManager.instance.player;
		EntityClass entClass = player.entityClass;
		// A line is added only when the player's class is in that modifier's set, so the getter
		// called inside never falls back to 1.
		if(hl.learningRatingModifierClasses.Contains(entClass)) {
			str += LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_SPELL_LEARNING) + GetDescriptionOfClassRestrictions(hl.learningRatingModifierClasses) + ": " + TranslateUtils.FormatAsPercentage(GetSpellLearningRatingModifier(id, entClass) - 1) + "\n";
		}
		if(hl.critDamageModifierClasses.Contains(entClass)) {
			str += LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_PHYSICAL_CRIT_DAMAGE) + GetDescriptionOfClassRestrictions(hl.critDamageModifierClasses) + ": " + TranslateUtils.FormatAsPercentage(GetCritDamageModifier(id, entClass) - 1) + "\n";
		}
		if(hl.speedModifierClasses.Contains(entClass)) {
			str += LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_SPEED) + GetDescriptionOfClassRestrictions(hl.speedModifierClasses) + ": " + TranslateUtils.FormatAsPercentage(GetSpeedModifier(id, entClass) - 1) + "\n";
		}
		if(hl.attributesModifierClasses.Contains(entClass)) {
			str += LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_ATTRIBUTES) + GetDescriptionOfClassRestrictions(hl.attributesModifierClasses) + ": " + TranslateUtils.FormatAsPercentage(GetAttributesModifier(id, entClass) - 1) + "\n";
		}
		if(hl.meleeToHitRatingModifierClasses.Contains(entClass)) {
			str += LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_TO_HIT) + GetDescriptionOfClassRestrictions(hl.meleeToHitRatingModifierClasses) + ": " + TranslateUtils.FormatAsPercentage(GetMeleeToHitModifierRating(id, entClass) - 1) + "\n";
		}
		// The sign of the change gives the trend: within float.Epsilon of zero counts as staying
		// the same, positive as improving, otherwise worsening. E.g. Healthy and Hungry give
		// -0.05, so worsening.
		var changeValue = GetHealthinessValueChangeForHungryLevel(player.GetCurrentHungerLevel(), id);
        if (Mathf.Abs(changeValue) < float.Epsilon) {
            str += "\n" + LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_STAYING_THE_SAME);
		} else if(changeValue > float.Epsilon) {
			str += "\n" + LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_IMPROVING);
		} else {
			str += "\n" + LanguageManager.Instance.GetTextValue(I18N_HEALTHINESS_TOOLTIP_WORSENING);
		}
		return str;
	}

	/// <summary>
	/// Wraps the class list and the localized word from TranslateUtils.Only in parentheses.
	/// </summary>
	static string GetDescriptionOfClassRestrictions(HashSet<EntityClass> classes) {
		return "(" + TranslateUtils.EnumerateClasses(classes) + " " + TranslateUtils.Only() + ")";
	}

	/// <summary>
	/// Walks tiers from lowest, returning the first whose inclusive maximum is not below the value:
	/// 150 gives UnHealthy, 500 Healthy, 995 ExtremelyHealthy, and any value at or below 150,
	/// negatives too, gives UnHealthy.
	/// </summary>
	public static Id GetCurrentHealthinessLevel(float healthinessLevel) {
		if(healthinessLevel <= healthinesLevelsById[Id.UnHealthy].maxValue) {
			return Id.UnHealthy;
		} else if(healthinessLevel <= healthinesLevelsById[Id.Healthy].maxValue) {
			return Id.Healthy;
		} else if(healthinessLevel <= healthinesLevelsById[Id.VeryHealthy].maxValue) {
			return Id.VeryHealthy;
		} else if(healthinessLevel <= healthinesLevelsById[Id.ExtremelyHealthy].maxValue) {
			return Id.ExtremelyHealthy;
		}
		// Reached for values above 1000 or NaN, since every comparison with NaN is false; logs and
		// falls back to Healthy.
		Debug.LogError("This sohould not be reached!");
		return Id.Healthy;
	}

	/// <summary>
	/// Looks up the tier's change rate for the hunger level; e.g. UnHealthy when Bloated gives 0.5,
	/// ExtremelyHealthy when Empty gives -0.8.
	/// </summary>
	public static float GetHealthinessValueChangeForHungryLevel(Metabolism.HungerLevel hungerLevel, HealthinessLevel.Id currentHealthinessLevel) {
		switch (hungerLevel) {
			case Metabolism.HungerLevel.Satiated: {
					return healthinesLevelsById[currentHealthinessLevel].valueChangeWhenSatiated;
				}
			case Metabolism.HungerLevel.Bloated: {
					return healthinesLevelsById[currentHealthinessLevel].valueChangeWhenBloated;
				}
			case Metabolism.HungerLevel.Full: {
					return healthinesLevelsById[currentHealthinessLevel].valueChangeWhenFull;
				}
			case Metabolism.HungerLevel.Hungry: {
					return healthinesLevelsById[currentHealthinessLevel].valueChangeWhenHungry;
				}
			case Metabolism.HungerLevel.Empty: {
					return healthinesLevelsById[currentHealthinessLevel].valueChangeWhenEmpty;
				}
		}
		// Returned only for a hunger value outside the five named cases.
		return 6e-05f;
	}

	/// <summary>
	/// Multiplier where 1 means unchanged; e.g. VeryHealthy gives 1.25.
	/// </summary>
	public static float GetRegenMultiplicativeModifier(HealthinessLevel.Id currentHealthinessLevel) {
		return healthinesLevelsById[currentHealthinessLevel].regenModifier;
	}

}
