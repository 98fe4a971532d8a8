/*
 * Declares the set of temporal modifier types as static fields, each built once when this class's
 * static fields are initialized. The constructor adds every instance it builds to
 * ModifierType.temporalModifierTypes, a list shared through the base class. GetModifierTypes hands
 * out that same list, so its order follows the declarations, and it grows with any further
 * instance constructed elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class TemporalModifierType : ModifierType {
	/// <summary>
	/// Registration is a side effect of construction with no check for an existing entry of the
	/// same name, so each new TemporalModifierType, including one built outside this class, adds
	/// one more element.
	/// </summary>
	public TemporalModifierType(string name) : base(name) {
		// The list belongs to the base class rather than to this one, so the same entries can also
		// be reached through ModifierType.
		ModifierType.temporalModifierTypes.Add(this);
	}

	/// <summary>
	/// Returns the live list, not a copy: a caller that adds, removes or sorts elements changes
	/// what every later caller sees. It holds only the types whose constructors have already run,
	/// so it is complete once this class's static fields are initialized.
	/// </summary>
	public static List<ModifierType> GetModifierTypes() {
		return temporalModifierTypes;
	}

	/// <summary>
	/// Static field initializers run in the order written, so this entry is added first and each
	/// later field lands after the one above it. Inserting or moving a field shifts the list
	/// position of everything below it. The name string, not the field name, is what reaches the
	/// base constructor.
	/// </summary>
	public static readonly ModifierType ChangeAttributesEffect = new TemporalModifierType("ChangeAttributesEffect");
	public static readonly ModifierType ChangeEnergyEffect = new TemporalModifierType("ChangeEnergyEffect");
	public static readonly ModifierType ChangeHealthEffect = new TemporalModifierType("ChangeHealthEffect");
	public static readonly ModifierType ChangeManaEffect = new TemporalModifierType("ChangeManaEffect");
	public static readonly ModifierType DetectsTraps = new TemporalModifierType("DetectsTraps");
	public static readonly ModifierType OnFire = new TemporalModifierType("OnFire");
	public static readonly ModifierType Stunned = new TemporalModifierType("Stunned");
	public static readonly ModifierType Paralized = new TemporalModifierType("Paralized");
	public static readonly ModifierType Overweighted = new TemporalModifierType("Overweighted");
	public static readonly ModifierType Underweighted = new TemporalModifierType("Underweighted");
	public static readonly ModifierType GiveGoldOnDeath = new TemporalModifierType("GiveGoldOnDeath");
	public static readonly ModifierType Invincibility = new TemporalModifierType("Invincibility");
	public static readonly ModifierType Invisibility = new TemporalModifierType("Invisibility");
	/// <summary>
	/// The field name and the string passed to the base constructor differ here ("ChangeCritical").
	/// Renaming the field leaves that string alone, while editing the string changes what the base
	/// class holds for this type.
	/// </summary>
	public static readonly ModifierType ChangeCriticalDamage = new TemporalModifierType("ChangeCritical");
	public static readonly ModifierType ChangeCriticalChance = new TemporalModifierType("ChangeCriticalChance");
	/// <summary>
	/// Here too the string ("InmuneToDamageType") is not the field name, so any lookup by name has
	/// to use the string as written.
	/// </summary>
	public static readonly ModifierType ImmuneToDamageType = new TemporalModifierType("InmuneToDamageType");
	public static readonly ModifierType VulnerableToDamageType = new TemporalModifierType("VulnerableToDamageType");
	public static readonly ModifierType ChangeDamageRecieved = new TemporalModifierType("ChangeDamageRecieved");
	public static readonly ModifierType DamageTypeResistance = new TemporalModifierType("DamageTypeResistance");
	public static readonly ModifierType DoesAOEDamageAutomaticaly = new TemporalModifierType("DoesAOEDamageAutomaticaly");
	public static readonly ModifierType ChangesDamageType = new TemporalModifierType("ChangesDamageType");
	public static readonly ModifierType ChangeDamageMultiplicative = new TemporalModifierType("ChangeDamageMultiplicative");
	public static readonly ModifierType CountEffect = new TemporalModifierType("CountEffect");
	public static readonly ModifierType ChangeMaxHPEffect = new TemporalModifierType("ChangeMaxHPEffect");
	public static readonly ModifierType ChangeMaxMPEffect = new TemporalModifierType("ChangeMaxMPEffect");
	public static readonly ModifierType ChangeFoodConsumption = new TemporalModifierType("ChangeFoodConsumption");
	public static readonly ModifierType ChangeHPRegen = new TemporalModifierType("ChangeHPRegen");
	public static readonly ModifierType ChangeMPRegen = new TemporalModifierType("ChangeMPRegen");
	public static readonly ModifierType ChangeSpeed = new TemporalModifierType("ChangeSpeed");
	public static readonly ModifierType Freezed = new TemporalModifierType("Freezed");
	public static readonly ModifierType ChangeSpellPowerInfluenceMultiplicative = new TemporalModifierType("ChangeSpellPowerInfluenceMultiplicative");
	public static readonly ModifierType ManaBurned = new TemporalModifierType("ManaBurned");
	public static readonly ModifierType PutTemporalEffectOnTargetModifier = new TemporalModifierType("PutTemporalEffectOnTargetModifier");
	public static readonly ModifierType GrowingIntoSomethingElse = new TemporalModifierType("GrowingIntoSomethingElse");
	public static readonly ModifierType ChangeArmorEffectAdditive = new TemporalModifierType("ChangeArmorEffectAdditive");
	public static readonly ModifierType Netted = new TemporalModifierType("Netted");
	public static readonly ModifierType PullTowards = new TemporalModifierType("PullTowards");
	/// <summary>
	/// Passes "ChangeDamageDelt", which differs from the field name ChangeDamageDealt, so the two
	/// are not interchangeable.
	/// </summary>
	public static readonly ModifierType ChangeDamageDealt = new TemporalModifierType("ChangeDamageDelt");
	public static readonly ModifierType Disarmed = new TemporalModifierType("Disarmed");
	/// <summary>
	/// The field name says Change, but the string passed is "IncreaseRangeMissChance"; the string
	/// is what the base class receives.
	/// </summary>
	public static readonly ModifierType ChangeRangeMissChance = new TemporalModifierType("IncreaseRangeMissChance");
	public static readonly ModifierType ChangedVisionEffect = new TemporalModifierType("ChangedVisionEffect");
	public static readonly ModifierType ConsumedAndGrow = new TemporalModifierType("ConsumedAndGrow");
	public static readonly ModifierType ChangeAttributesModEffect = new TemporalModifierType("ChangeAttributesModEffect");
	public static readonly ModifierType MultipleTargetsHitModifier = new TemporalModifierType("MultipleTargetsHitModifier");
	public static readonly ModifierType FreezeOnHitModifier = new TemporalModifierType("FreezeOnHitModifier");
	public static readonly ModifierType Crippled = new TemporalModifierType("Crippled");
	/// <summary>
	/// The string omits the Cap found in the field name. It still differs from the string passed
	/// for ChangeSpellPowerInfluenceMultiplicative above.
	/// </summary>
	public static readonly ModifierType ChangeMaxSpellPowerInfluenceCapMultiplicative = new TemporalModifierType("ChangeMaxSpellPowerInfluenceMultiplicative");
	public static readonly ModifierType ChangeItemArmorValueMultiplicative = new TemporalModifierType("ChangeItemArmorValueMultiplicative");
	/// <summary>
	/// Passes "ChangeArmorCoverageMultiplicative", without the Item of the field name.
	/// ChangeTotalArmorCoverageMultiplicative further down passes its field name unchanged.
	/// </summary>
	public static readonly ModifierType ChangeItemArmorCoverageMultiplicative = new TemporalModifierType("ChangeArmorCoverageMultiplicative");
	public static readonly ModifierType ChangeResistancesMultiplicative = new TemporalModifierType("ChangeResistancesMultiplicative");
	public static readonly ModifierType GiveEnergyOnDodgeOrMiss = new TemporalModifierType("GiveEnergyOnDodgeOrMiss");
	public static readonly ModifierType IncreaseSpellsLevel = new TemporalModifierType("IncreaseSpellsLevel");
	public static readonly ModifierType ChangeMissChance = new TemporalModifierType("ChangeMissChance");
	public static readonly ModifierType ChangeXP = new TemporalModifierType("ChangeXP");
	public static readonly ModifierType ChangeTotalArmorCoverageMultiplicative = new TemporalModifierType("ChangeTotalArmorCoverageMultiplicative");
	public static readonly ModifierType ChangeTotalShieldBlockValueMultiplicative = new TemporalModifierType("ChangeTotalShieldBlockValueMultiplicative");
	public static readonly ModifierType ChangeTotalArmorMultiplicative = new TemporalModifierType("ChangeTotalArmorMultiplicative");
	public static readonly ModifierType ChangeTotalBlockAmountMultiplicative = new TemporalModifierType("ChangeTotalBlockAmountMultiplicative");
	public static readonly ModifierType Pinned = new TemporalModifierType("Pinned");
	public static readonly ModifierType LegHoldTrap = new TemporalModifierType("LegHoldTrap");
	public static readonly ModifierType ChangeGlobalSpeed = new TemporalModifierType("ChangeGlobalSpeed");
	public static readonly ModifierType ChangeFlatDodgeChance = new TemporalModifierType("ChangeFlatDodgeChance");
	public static readonly ModifierType FlatChangeCriticalChance = new TemporalModifierType("FlatChangeCriticalChance");
	public static readonly ModifierType QuickenSpell = new TemporalModifierType("QuickenSpell");
	public static readonly ModifierType Stealth = new TemporalModifierType("Stealth");
	public static readonly ModifierType AssassinsSprint = new TemporalModifierType("AssassinsSprint");
	public static readonly ModifierType Confused = new TemporalModifierType("Confused");
	public static readonly ModifierType ResurrectUser = new TemporalModifierType("ResurrectUser");
	public static readonly ModifierType InAspect = new TemporalModifierType("InAspect");
	public static readonly ModifierType BearAspect = new TemporalModifierType("BearAspect");
	public static readonly ModifierType TigerAspect = new TemporalModifierType("TigerAspect");
	public static readonly ModifierType ScorpionAspect = new TemporalModifierType("ScorpionAspect");
	public static readonly ModifierType EagleAspect = new TemporalModifierType("EagleAspect");
	public static readonly ModifierType DrakeAspect = new TemporalModifierType("DrakeAspect");
	public static readonly ModifierType ChangeMaxHPMultiplicative = new TemporalModifierType("ChangeMaxHPMultiplicative");
	public static readonly ModifierType ShadowEmpoweringField = new FixedModifierType("ShadowEmpoweringField");
	public static readonly ModifierType SelfEmpoweringField = new FixedModifierType("SelfEmpoweringField");
}
