/*
 * Registers a fixed set of modifier types as shared static instances. Each static field below
 * constructs a FixedModifierType, and its constructor appends the new instance to the protected
 * list inherited from ModifierType, so that list fills as these fields are initialized. The base
 * constructor runs first and creates the list when it is still null, which lets the Add succeed
 * even for the very first instance. GetModifierTypes hands out that same list. Each instance
 * carries only its name string, and since ModifierType does not override Equals, instances are
 * told apart by reference rather than by name.
 */
using System.Collections.Generic;

/*
 * Those types will not change 
 */
public class FixedModifierType : ModifierType
{
	/// <summary>
	/// Static field initializers run in the order they are written, so the registry list holds
	/// these types in this same order. The string passed in is what ToString returns later, and it
	/// need not match the field name.
	/// </summary>
	public static readonly ModifierType MeleeDamageModifier = new FixedModifierType("MeleeDamageModifier");
	public static readonly ModifierType BlockRatingModifier = new FixedModifierType("BlockRatingModifier");
	/// <summary>
	/// ToString on this field yields "BlockAmountModifier", without the Melee prefix of the field
	/// name.
	/// </summary>
	public static readonly ModifierType MeleeBlockAmountModifier = new FixedModifierType("BlockAmountModifier");
	public static readonly ModifierType AttributesModifier = new FixedModifierType("AttributesModifier");
	public static readonly ModifierType PhysicalCritRatingModifier = new FixedModifierType("PhysicalCritRatingModifier");
	public static readonly ModifierType EnemyCritRatingModifier = new FixedModifierType("EnemyCritRatingModifier");
	public static readonly ModifierType Camouflaged = new FixedModifierType("Camouflaged");
	public static readonly ModifierType RangeBlockAmountModifier = new FixedModifierType("RangeBlockAmountModifier");
	public static readonly ModifierType MagicResistanceModifier = new FixedModifierType("MagicResistanceModifier");
	/// <summary>
	/// The name string is "DamageReduction", so ToString gives that rather than the field name.
	/// </summary>
	public static readonly ModifierType AnyDamageReduction = new FixedModifierType("DamageReduction");
	public static readonly ModifierType RangeDamageModifier = new FixedModifierType("RangeDamageModifier");
	public static readonly ModifierType ChangeSpeed = new FixedModifierType("ChangeSpeed");
	public static readonly ModifierType Trap = new FixedModifierType("Trap");
	public static readonly ModifierType TrapEffectsModifier = new FixedModifierType("TrapEffectsModifier");
	/// <summary>
	/// ToString gives "PhysicalDamageReductionModifier", which has a Modifier suffix the field name
	/// lacks.
	/// </summary>
	public static readonly ModifierType PhysicalDamageReduction = new FixedModifierType("PhysicalDamageReductionModifier");
	public static readonly ModifierType ImmuneToDamageType = new FixedModifierType("InmuneToDamageType");
	public static readonly ModifierType ChangeDamageRecieved = new FixedModifierType("ChangeDamageRecieved");
	public static readonly ModifierType DamageTypeResistance = new FixedModifierType("DamageTypeResistance");
	public static readonly ModifierType AdditionalAbilitiesChoosingWhenLevelingUp = new FixedModifierType("AdditionalAbilitiesChoosingWhenLevelingUp");
	public static readonly ModifierType ChangedFoodConsumption = new FixedModifierType("ChangedFoodConsumption");
	public static readonly ModifierType ChangeHPRegenerationMultiplicative= new FixedModifierType("ChangeHPRegenerationMultiplicative");
	public static readonly ModifierType FoodConsumptionChange = new FixedModifierType("FoodConsumptionChange");
	public static readonly ModifierType MagicalCritRatingModifier = new FixedModifierType("MagicalCritRatingModifier");
	public static readonly ModifierType ChangeLineOfSight = new FixedModifierType("ChangeLineOfSight");
	public static readonly ModifierType WeaponAffinity = new FixedModifierType("WeaponAffinity");
	public static readonly ModifierType WeaponSpeedChange = new FixedModifierType("WeaponSpeedChange");
	public static readonly ModifierType IncreasedAmmoRecoverChance = new FixedModifierType("IncreasedAmmoRecoverChance");
	public static readonly ModifierType ChangeMaxArcaneThreadStrength = new FixedModifierType("ChangeMaxArcaneThreadStrength");
	public static readonly ModifierType SpellLearningModifier = new FixedModifierType("SpellLearningModifier");
	public static readonly ModifierType ChangeArcaneThreadRegeneration = new FixedModifierType("ChangeArcaneThreadRegeneration");
	public static readonly ModifierType ChangeSummonsAmount = new FixedModifierType("ChangeSummonsAmount");
	public static readonly ModifierType ChangeFreezeLength= new FixedModifierType("ChangeFreezeLength");
	public static readonly ModifierType IIncreasedFreezingDamage = new FixedModifierType("IncreacedFreezingDamage");
	public static readonly ModifierType Enraged = new FixedModifierType("Enraged");
	public static readonly ModifierType ChangeLightningShockAmount = new FixedModifierType("ChangeLightningShockAmount");
	public static readonly ModifierType IIncreasedLightningDamage = new FixedModifierType("IIncreasedLightningDamage");
	public static readonly ModifierType ChanceOfLearningSpellOnLevelUp = new FixedModifierType("ChanceOfLearningSpellOnLevelUp");
	public static readonly ModifierType ChangeManaRegenMultiplicative = new FixedModifierType("ChangeManaRegenMultiplicative");
	public static readonly ModifierType ChangeMaxManaMultiplicative = new FixedModifierType("ChangeMaxManaMultiplicative");
	public static readonly ModifierType ReducedSecondWeaponDamagePenalty = new FixedModifierType("ReducedSecondWeaponDamagePenalty");
	public static readonly ModifierType PoisonWeapon = new FixedModifierType("PoisonWeapon");
	public static readonly ModifierType ImprovedReflexes= new FixedModifierType("ImprovedReflexes");
	public static readonly ModifierType GrowInto= new FixedModifierType("GrowInto");
	public static readonly ModifierType DieAndRespawn= new FixedModifierType("DieAndRespawn");
	public static readonly ModifierType ExplodeOnDeath= new FixedModifierType("ExplodeOnDeath");
	public static readonly ModifierType WhenConditionOnTickMets= new FixedModifierType("WhenConditionOnTickMets");
	public static readonly ModifierType SpecialDestructionEffect= new FixedModifierType("SpecialDestructionEFfect");
	public static readonly ModifierType HitAndSpawn= new FixedModifierType("HitAndSpawn");
	public static readonly ModifierType AvoidTraps = new FixedModifierType("AvoidTraps");
	public static readonly ModifierType EvolvedToxicGlands = new FixedModifierType("EvolvedToxicGlands");
	public static readonly ModifierType FastShapeshift = new FixedModifierType("FastShapeshift");
	public static readonly ModifierType ChangeMaxHPMultiplicative = new FixedModifierType("ChangeMaxHPMultiplicative");
	public static readonly ModifierType DamageOnHit = new FixedModifierType("DamageOnHit");
	public static readonly ModifierType ChangeMovementCost = new FixedModifierType("ChangeMovementCost");
	public static readonly ModifierType PoisonExplodeOnDeath = new FixedModifierType("PoisonExplodeOnDeath");
	public static readonly ModifierType FreezeExplodeOnDeath = new FixedModifierType("FreezeExplodeOnDeath");
	/// <summary>
	/// ToString gives "ChangeMaxCarringCapacity", without the Multiplicative suffix of the field
	/// name.
	/// </summary>
	public static readonly ModifierType ChangeMaxCarringCapacityMultiplicative = new FixedModifierType("ChangeMaxCarringCapacity");
	public static readonly ModifierType ChangeLootMultiplicative = new FixedModifierType("ChangeLootMultiplicative");
	public static readonly ModifierType ChangeAttributesModEffect = new FixedModifierType("ChangeAttributesModEffect");
	public static readonly ModifierType OtwokWoodenBody = new FixedModifierType("OtwokWoodenBody");
	public static readonly ModifierType BalanceRecovery = new FixedModifierType("BalanceRecovery");
	/// <summary>
	/// The field name and the name string differ here: ToString returns "AntiMagicShieldCoating".
	/// </summary>
	public static readonly ModifierType PhasedShieldCoating = new FixedModifierType("AntiMagicShieldCoating");
	public static readonly ModifierType MagicalCritDamageAdditiveModifier = new FixedModifierType("MagicalCritDamageAdditiveModifier");
	public static readonly ModifierType PhysicalCritDamageAdditiveModifier = new FixedModifierType("PhysicalCritDamageAdditiveModifier");
	/// <summary>
	/// ToString returns the shortened string "ChangeExpirienceMod", not the field name.
	/// </summary>
	public static readonly ModifierType ChangeExperienceModifier = new FixedModifierType("ChangeExpirienceMod");
	public static readonly ModifierType PutTemporalEffectOnTargetModifier = new FixedModifierType("PutTemporalEffectOnTargetModifier");

	/// <summary>
	/// The constructor is public, so any instance built elsewhere also joins the registry. List.Add
	/// does not check for duplicates, so a second instance with an existing name is appended as a
	/// separate entry that compares unequal to the first.
	/// </summary>
	public FixedModifierType(string name) : base(name)
	{
		ModifierType.fixedModifierTypes.Add(this);
	}

	/// <summary>
	/// Returns the shared list itself rather than a copy, so adding or removing through the result
	/// changes the registry seen by every caller. It contains only instances already constructed at
	/// the time of the call.
	/// </summary>
	public static List<ModifierType> GetModifierTypes()
	{
		return fixedModifierTypes;
	}
}
