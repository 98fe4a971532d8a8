/*
 * Holds the game's catalogue of item modifiers. Each static field wraps one configured
 * ItemModifier in a template with a level, and the constructor files it in two shared tables: one
 * keyed by modifier id, and one grouped by modifier type and then by level in ascending order. C#
 * runs the field initializers in textual order and then the static constructor body, which adds
 * generated resistance modifiers with ids counting up from 10000. Because of that, both tables are
 * complete before any static method here can run. GetById looks up a known id. BuildModifier picks
 * a random modifier of a type at the requested level or the nearest lower one.
 * GetModifierOfNextLevel picks one from the nearest higher level within five steps. All of them
 * hand out the registered instances themselves, so every caller shares them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemModifierTemplate {
	/// <summary>
	/// The explicit numbers fix each member's integer value regardless of declaration order; the 51
	/// members run from 1 to 51 with no gaps. That integer is the hash used by
	/// ModifierTypeEnumComparer, and the enum member is the first key of modifiersByType. A member
	/// with no registered template makes BuildModifier and GetModifierOfNextLevel return null at
	/// once.
	/// </summary>
	public enum ModifierType {
		ChangeFlatDamage					= 1,
		FlatToHitModifier					= 2,
		ChangeStrenghtEffect				= 3,
		ChangeConstitutionEffect			= 4,
		ChangeAgilityEffect					= 5,
		ChangeIntelligenceEffect			= 6,
		ChangeSpellPowerEffect				= 7,
		ChangePerceptionEffect				= 8,
		ChangeFateEffect					= 9,
		StunEnemy							= 10,
		CriticalChance						= 11,
		CriticalDamage						= 12,
		ItemWeightChange					= 13,
		ChangeMaxHP							= 14,
		ChangeMaxMP							= 15,
		ChangeFoodConsumption				= 16,
		ChangeHPRegen						= 17,
		ChangeMPRegen						= 18,
		ChangeSpeed							= 19,
		ManaBurnEffect						= 20,
		ResurrectCharacter					= 21,
		ShadowPremonition					= 22,
		ChangeResistance					= 23,
		ChangeGreaterResistance				= 24,
		MummiesCurse						= 25,
		FireSoulEffect						= 26,
		XsexsLiningCrossbowEffect			= 27,
		WintersHeraldEffect					= 28,
		PhaseDaggerOfKgnarzulEffect			= 29,
		VampiricBroadSwordEffect			= 30,
		ScimitarOfTheMushroomLordEffect		= 31,
		AndorDrakonsBrutalTailEffect		= 32,
		BoneCrusherEffect					= 33,
		HalberdOfTheShiftingSandsEffect		= 34,
		GeneralsGrokBattleAxeEffect			= 35,
		SnuhtkChaoticSlingEffect			= 36,
		FrenxKnowledgeEffect				= 37,
		BlackOrderPhasing					= 38,
		PrismaticSetResistance				= 39,
		ChangeXP							= 40,
		LastStandEffect						= 41,
		FlatBlockAmount						= 42,
		ArmorAmount							= 43,
		ReturnDamageOnBlock					= 44,
		ChangeFireResistance				= 45,
		ChangeElectricalResistance			= 46,
		ChangeArcaneResistance				= 47,
		ChangeIceResistance					= 48,
		ChangeNatureResistance				= 49,
		ChangeShadowResistance				= 50,
		ChangePoisonResistance				= 51
    }

	/// <summary>
	/// Compares members by value and hashes each to its own integer value, so two different members
	/// never share a hash code.
	/// </summary>
	public struct ModifierTypeEnumComparer : IEqualityComparer<ModifierType> {
		/// <summary>
		/// Plain value equality, so two members are equal only when their integers match.
		/// </summary>
		public bool Equals(ModifierType x, ModifierType y) {
			return x == y;
		}

		/// <summary>
		/// The cast returns the explicit number from the enum, for example 23 for ChangeResistance.
		/// </summary>
		public int GetHashCode(ModifierType obj) {
			return (int) obj;
		}
	}

	// lower the ID the worst, highest the ID the better
	public readonly int modifierId;
	/// <summary>
	/// This is the level the template is filed under in modifiersByType and the key both builders
	/// search on. It can be negative (the item weight entries use -3 and -1) or as high as 99 for
	/// the unique and set entries.
	/// </summary>
	public readonly int modifierLevel;
	/// <summary>
	/// Read from the wrapped modifier at construction, so a template is always filed under its
	/// modifier's own type, whatever type the field name suggests.
	/// </summary>
	public readonly ModifierType modifierType;
	/// <summary>
	/// The single ItemModifier instance this template holds. GetModifier, BuildModifier,
	/// GetModifierOfNextLevel and GetById all return this same object, so any state changed on it
	/// is seen by every holder.
	/// </summary>
	readonly ItemModifier modifier;
	/// <summary>
	/// Maps every registered modifier id to its modifier. Ids must be unique across the
	/// hand-written and generated entries, because a repeated id makes the constructor log and
	/// rethrow. The field has no initializer; the first template to register creates it.
	/// </summary>
	private static Dictionary<int, ItemModifier> byId;
	/// <summary>
	/// Maps a modifier type to its levels, sorted in ascending order, and each level to the
	/// templates registered there. A level holds several templates when entries share type and
	/// level; the generated standard resistances, for example, put one entry per damage type at
	/// each level. BuildModifier then picks among them at random.
	/// </summary>
	private static Dictionary<ModifierType, SortedList<int, List<ItemModifierTemplate>>> modifiersByType;

	/// <summary>
	/// Flat damage ladder. The passed amounts run -2, -1, 1, 2, 3, 4, 6 at levels MIN, MIN+2, 1, 2,
	/// 3, 5, 7. With one template per level, BuildModifier(ChangeFlatDamage, 4) misses level 4,
	/// falls to 3 and returns the Extraordinary instance. GetModifierOfNextLevel(ChangeFlatDamage,
	/// 5) misses 6 and returns the Legendary instance at 7.
	/// </summary>
	public static readonly ItemModifierTemplate IncreaseFlatDamageVeryBad = new ItemModifierTemplate(new IncreaseFlatDamageItemModifier(1, -2, ModifierType.ChangeFlatDamage, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate IncreaseFlatDamageBad = new ItemModifierTemplate(new IncreaseFlatDamageItemModifier(2, -1, ModifierType.ChangeFlatDamage, Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate IncreaseFlatDamageGood = new ItemModifierTemplate(new IncreaseFlatDamageItemModifier(3, 1, ModifierType.ChangeFlatDamage, 1), 1);
	public static readonly ItemModifierTemplate IncreaseFlatDamageVeryGood = new ItemModifierTemplate(new IncreaseFlatDamageItemModifier(4, 2, ModifierType.ChangeFlatDamage, 2), 2);
	public static readonly ItemModifierTemplate IncreaseFlatDamageExtraordinary = new ItemModifierTemplate(new IncreaseFlatDamageItemModifier(5, 3, ModifierType.ChangeFlatDamage, 3), 3);
	public static readonly ItemModifierTemplate IncreaseFlatDamageEpic = new ItemModifierTemplate(new IncreaseFlatDamageItemModifier(6, 4, ModifierType.ChangeFlatDamage, 5), 5);
	public static readonly ItemModifierTemplate IncreaseFlatDamageLegendary = new ItemModifierTemplate(new IncreaseFlatDamageItemModifier(7, 6, ModifierType.ChangeFlatDamage, 7), 7);

	/// <summary>
	/// To-hit ladder with amounts -2, -1, 1, 3, 5, 8, 10 at the same seven levels as flat damage,
	/// ids 8 to 14. A request for level 6 walks down to 5 and returns the Epic entry with amount 8.
	/// </summary>
	public static readonly ItemModifierTemplate FlatToHitModifierVeryBad = new ItemModifierTemplate(new ToHitItemModifier(8, -2, ModifierType.FlatToHitModifier, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate FlatToHitModifierBad = new ItemModifierTemplate(new ToHitItemModifier(9, -1, ModifierType.FlatToHitModifier, Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate FlatToHitModifierGood = new ItemModifierTemplate(new ToHitItemModifier(10, 1, ModifierType.FlatToHitModifier, 1), 1);
	public static readonly ItemModifierTemplate FlatToHitModifierVeryGood = new ItemModifierTemplate(new ToHitItemModifier(11, 3, ModifierType.FlatToHitModifier, 2), 2);
	public static readonly ItemModifierTemplate FlatToHitModifierExtraordinary = new ItemModifierTemplate(new ToHitItemModifier(12, 5, ModifierType.FlatToHitModifier, 3), 3);
	public static readonly ItemModifierTemplate FlatToHitModifierEpic = new ItemModifierTemplate(new ToHitItemModifier(13, 8, ModifierType.FlatToHitModifier, 5), 5);
	public static readonly ItemModifierTemplate FlatToHitModifierDamageLegendary = new ItemModifierTemplate(new ToHitItemModifier(14, 10, ModifierType.FlatToHitModifier, 7), 7);

	/// <summary>
	/// The strength, agility, constitution, intelligence and spell power ladders share one pattern:
	/// amounts -3, -1, 2, 5, 8, 12, 20 at levels MIN, MIN+2, 1, 3, 4, 5, 7, each in a
	/// ChangeAttributesEffect tagged ModifierId.ItemBased. There is no level 2, so a request for 2
	/// walks down and returns the Good entry at 1.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeStrengthVeryBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(15, ModifierType.ChangeStrenghtEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Strength(-3), ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeStrengthBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(16, ModifierType.ChangeStrenghtEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Strength(-1), ModifierId.ItemBased),  Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeStrengthGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(17, ModifierType.ChangeStrenghtEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Strength(2), ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangeStrengthVeryGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(18, ModifierType.ChangeStrenghtEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Strength(5), ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangeStrengthExtraordinary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(19, ModifierType.ChangeStrenghtEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Strength(8), ModifierId.ItemBased), 4), 4);
	public static readonly ItemModifierTemplate ChangeStrengthEpic = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(20, ModifierType.ChangeStrenghtEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Strength(12), ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangeStrengthLegendary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(21, ModifierType.ChangeStrenghtEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Strength(20), ModifierId.ItemBased), 7), 7);

	/// <summary>
	/// Agility ladder with the same amounts and levels as strength, ids 22 to 28. BlackOrderAgility
	/// later registers under this type at level 99 as well.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeAgilityVeryBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(22, ModifierType.ChangeAgilityEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Agility(-3), ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeAgilityBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(23, ModifierType.ChangeAgilityEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Agility(-1), ModifierId.ItemBased),  Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeAgilityGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(24, ModifierType.ChangeAgilityEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Agility(2), ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangeAgilityVeryGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(25, ModifierType.ChangeAgilityEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Agility(5), ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangeAgilityExtraordinary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(26, ModifierType.ChangeAgilityEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Agility(8), ModifierId.ItemBased), 4), 4);
	public static readonly ItemModifierTemplate ChangeAgilityEpic = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(27, ModifierType.ChangeAgilityEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Agility(12), ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangeAgilityLegendary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(28, ModifierType.ChangeAgilityEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Agility(20), ModifierId.ItemBased), 7), 7);

	/// <summary>
	/// Constitution ladder with the same amounts and levels as strength, ids 29 to 35.
	/// PrismaticSetConstitution also registers under this type at level 99.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeConstitutionVeryBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(29, ModifierType.ChangeConstitutionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Constitution(-3), ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeConstitutionBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(30, ModifierType.ChangeConstitutionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Constitution(-1), ModifierId.ItemBased),  Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeConstitutionGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(31, ModifierType.ChangeConstitutionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Constitution(2), ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangeConstitutionVeryGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(32, ModifierType.ChangeConstitutionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Constitution(5), ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangeConstitutionExtraordinary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(33, ModifierType.ChangeConstitutionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Constitution(8), ModifierId.ItemBased), 4), 4);
	public static readonly ItemModifierTemplate ChangeConstitutionEpic = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(34, ModifierType.ChangeConstitutionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Constitution(12), ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangeConstitutionLegendary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(35, ModifierType.ChangeConstitutionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Constitution(20), ModifierId.ItemBased), 7), 7);

	/// <summary>
	/// Intelligence ladder with the same amounts and levels as strength, ids 36 to 42.
	/// FrenxIntelligence shares this type at level 99, which changes what high-level requests
	/// return.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeIntelligenceVeryBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(36, ModifierType.ChangeIntelligenceEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Intelligence(-3), ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeIntelligenceBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(37, ModifierType.ChangeIntelligenceEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Intelligence(-1), ModifierId.ItemBased),  Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeIntelligenceGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(38, ModifierType.ChangeIntelligenceEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Intelligence(2), ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangeIntelligenceVeryGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(39, ModifierType.ChangeIntelligenceEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Intelligence(5), ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangeIntelligenceExtraordinary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(40, ModifierType.ChangeIntelligenceEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Intelligence(8), ModifierId.ItemBased), 4), 4);
	public static readonly ItemModifierTemplate ChangeIntelligenceEpic = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(41, ModifierType.ChangeIntelligenceEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Intelligence(12), ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangeIntelligenceLegendary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(42, ModifierType.ChangeIntelligenceEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Intelligence(20), ModifierId.ItemBased), 7), 7);

	/// <summary>
	/// Perception ladder with the same amounts and levels as strength, ids 43 to 49.
	/// BlackOrderPerception shares the type at level 99.
	/// </summary>
	public static readonly ItemModifierTemplate ChangePerceptionVeryBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(43, ModifierType.ChangePerceptionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Perception(-3), ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangePerceptionBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(44, ModifierType.ChangePerceptionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Perception(-1), ModifierId.ItemBased),  Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangePerceptionGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(45, ModifierType.ChangePerceptionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Perception(2), ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangePerceptionVeryGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(46, ModifierType.ChangePerceptionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Perception(5), ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangePerceptionExtraordinary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(47, ModifierType.ChangePerceptionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Perception(8), ModifierId.ItemBased), 4), 4);
	public static readonly ItemModifierTemplate ChangePerceptionEpic = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(48, ModifierType.ChangePerceptionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Perception(12), ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangePerceptionLegendary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(49, ModifierType.ChangePerceptionEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Perception(20), ModifierId.ItemBased), 7), 7);

	/// <summary>
	/// Fate departs from the other attribute ladders. The amounts are -3, -1, 1, 4, 8, 12, 20 at
	/// levels MIN, MIN+2, 1, 3, 5, 6, 8. So BuildModifier(ChangeFateEffect, 4) falls to 3 and
	/// returns amount 4, and a request for 7 falls to 6 and returns amount 12.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeFateVeryBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(50, ModifierType.ChangeFateEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Fate(-3), ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeFateBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(51, ModifierType.ChangeFateEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Fate(-1), ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeFateGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(52, ModifierType.ChangeFateEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Fate(1), ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangeFateVeryGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(53, ModifierType.ChangeFateEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Fate(4), ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangeFateExtraordinary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(54, ModifierType.ChangeFateEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Fate(8), ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangeFateEpic = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(55, ModifierType.ChangeFateEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Fate(12), ModifierId.ItemBased), 6), 6);
	public static readonly ItemModifierTemplate ChangeFateLegendary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(56, ModifierType.ChangeFateEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.Fate(20), ModifierId.ItemBased), 8), 8);

	/// <summary>
	/// Spell power ladder with the same amounts and levels as strength, ids 57 to 63.
	/// FrenxSpellPower also registers under this type at level 99.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeSpellPowerVeryBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(57, ModifierType.ChangeSpellPowerEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.SpellPower(-3), ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeSpellPowerBad = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(58, ModifierType.ChangeSpellPowerEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.SpellPower(-1), ModifierId.ItemBased),  Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeSpellPowerGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(59, ModifierType.ChangeSpellPowerEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.SpellPower(2), ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangeSpellPowerVeryGood = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(60, ModifierType.ChangeSpellPowerEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.SpellPower(5), ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangeSpellPowerExtraordinary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(61, ModifierType.ChangeSpellPowerEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.SpellPower(8), ModifierId.ItemBased), 4), 4);
	public static readonly ItemModifierTemplate ChangeSpellPowerEpic = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(62, ModifierType.ChangeSpellPowerEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.SpellPower(12), ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangeSpellPowerLegendary = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(63, ModifierType.ChangeSpellPowerEffect, new ChangeAttributesEffect(StatusEffect.Id.None, Attributes.SpellPower(20), ModifierId.ItemBased), 7), 7);

	/// <summary>
	/// Stun has only positive tiers, at levels 1, 2, 4, 7, and the numeric arguments of
	/// StunnedEffect grow tier by tier. A request for 3 returns StunGood, 5 or 6 returns StunEpic,
	/// and any request below 1 returns null.
	/// </summary>
	public static readonly ItemModifierTemplate StunRegular = new ItemModifierTemplate(new StunOnHitItemModifier(64, ModifierType.StunEnemy, new StunnedEffect(StatusEffect.Id.Stunned, 0.05f, 2, 1, ModifierId.Stunned), 1), 1);
	public static readonly ItemModifierTemplate StunGood = new ItemModifierTemplate(new StunOnHitItemModifier(65, ModifierType.StunEnemy, new StunnedEffect(StatusEffect.Id.Stunned, 0.1f, 3, 1, ModifierId.Stunned), 2), 2);
	public static readonly ItemModifierTemplate StunEpic = new ItemModifierTemplate(new StunOnHitItemModifier(66, ModifierType.StunEnemy, new StunnedEffect(StatusEffect.Id.Stunned, 0.15f, 4, 1, ModifierId.Stunned), 4), 4);
	public static readonly ItemModifierTemplate StunLegendary = new ItemModifierTemplate(new StunOnHitItemModifier(67, ModifierType.StunEnemy, new StunnedEffect(StatusEffect.Id.Stunned, 0.2f, 6, 2, ModifierId.Stunned), 7), 7);

	/// <summary>
	/// Critical chance amounts run -0.2, -0.1, 0.1, 0.2, 0.4, 0.8, 2 at levels MIN, MIN+2, 1, 2, 3,
	/// 5, 7. A request for 4 falls back to the Extraordinary entry with 0.4.
	/// </summary>
	public static readonly ItemModifierTemplate CriticalChanceModifierVeryBad = new ItemModifierTemplate(new ToCritChanceItemModifier(68, -0.2f, ModifierType.CriticalChance, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate CriticalChanceModifierBad = new ItemModifierTemplate(new ToCritChanceItemModifier(69, -0.1f, ModifierType.CriticalChance, Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate CriticalChanceModifierGood = new ItemModifierTemplate(new ToCritChanceItemModifier(70, 0.1f, ModifierType.CriticalChance, 1), 1);
	public static readonly ItemModifierTemplate CriticalChanceModifierVeryGood = new ItemModifierTemplate(new ToCritChanceItemModifier(71, 0.2f, ModifierType.CriticalChance, 2), 2);
	public static readonly ItemModifierTemplate CriticalChanceModifierExtraordinary = new ItemModifierTemplate(new ToCritChanceItemModifier(72, 0.4f, ModifierType.CriticalChance, 3), 3);
	public static readonly ItemModifierTemplate CriticalChanceModifierEpic = new ItemModifierTemplate(new ToCritChanceItemModifier(73, 0.8f, ModifierType.CriticalChance, 5), 5);
	public static readonly ItemModifierTemplate CriticalChanceModifierDamageLegendary = new ItemModifierTemplate(new ToCritChanceItemModifier(74, 2f, ModifierType.CriticalChance, 7), 7);

	/// <summary>
	/// Critical damage uses the same amounts and levels as critical chance, ids 75 to 81.
	/// </summary>
	public static readonly ItemModifierTemplate CriticalDamageModifierVeryBad = new ItemModifierTemplate(new ToCritDamageItemModifier(75, -0.2f, ModifierType.CriticalDamage, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate CriticalDamageModifierBad = new ItemModifierTemplate(new ToCritDamageItemModifier(76, -0.1f, ModifierType.CriticalDamage, Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate CriticalDamageModifierGood = new ItemModifierTemplate(new ToCritDamageItemModifier(77, 0.1f, ModifierType.CriticalDamage, 1), 1);
	public static readonly ItemModifierTemplate CriticalDamageModifierVeryGood = new ItemModifierTemplate(new ToCritDamageItemModifier(78, 0.2f, ModifierType.CriticalDamage, 2), 2);
	public static readonly ItemModifierTemplate CriticalDamageModifierExtraordinary = new ItemModifierTemplate(new ToCritDamageItemModifier(79, 0.4f, ModifierType.CriticalDamage, 3), 3);
	public static readonly ItemModifierTemplate CriticalDamageModifierEpic = new ItemModifierTemplate(new ToCritDamageItemModifier(80, 0.8f, ModifierType.CriticalDamage, 5), 5);
	public static readonly ItemModifierTemplate CriticalDamageModifierDamageLegendary = new ItemModifierTemplate(new ToCritDamageItemModifier(81, 2f, ModifierType.CriticalDamage, 7), 7);

	/// <summary>
	/// Item weight is inverted compared with the other ladders. The bad entries pass positive
	/// values 2, 1, 0.5 at levels MIN, -3, -1, and the good ones pass -0.15, -0.3, -0.6, -0.9 at
	/// levels 1, 2, 4, 6. A request for 3 falls to 2 and returns -0.3; a request for 5 returns
	/// -0.6.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeItemWeightModifierOwfull = new ItemModifierTemplate(new ChangeItemWeightModifier(82, 2f, ModifierType.ItemWeightChange, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeItemWeightModifierVeryBad = new ItemModifierTemplate(new ChangeItemWeightModifier(83, 1f, ModifierType.ItemWeightChange, -3), -3);
	public static readonly ItemModifierTemplate ChangeItemWeightModifierBad = new ItemModifierTemplate(new ChangeItemWeightModifier(84, 0.5f, ModifierType.ItemWeightChange, -1), -1);
	public static readonly ItemModifierTemplate ChangeItemWeightModifierGood = new ItemModifierTemplate(new ChangeItemWeightModifier(85, -0.15f, ModifierType.ItemWeightChange, 1), 1);
	public static readonly ItemModifierTemplate ChangeItemWeightModifierVeryGood = new ItemModifierTemplate(new ChangeItemWeightModifier(86, -0.3f, ModifierType.ItemWeightChange, 2), 2);
	public static readonly ItemModifierTemplate ChangeItemWeightModifierEpic = new ItemModifierTemplate(new ChangeItemWeightModifier(87, -0.6f, ModifierType.ItemWeightChange, 4), 4);
	public static readonly ItemModifierTemplate ChangeItemWeightModifierDamageLegendary = new ItemModifierTemplate(new ChangeItemWeightModifier(88, -0.9f, ModifierType.ItemWeightChange, 6), 6);

	/// <summary>
	/// Max HP amounts run -12, -6, 4, 10, 18, 30, 50 at levels MIN, MIN+2, 1, 3, 4, 5, 7. A request
	/// for 2 returns the Good entry with 4.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeHPVeryBad = new ItemModifierTemplate(new ChangeMaxHPOnSelfModifier(89, ModifierType.ChangeMaxHP, new ChangeMaxHPEffect(StatusEffect.Id.None, -12, ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeHPBad = new ItemModifierTemplate(new ChangeMaxHPOnSelfModifier(90, ModifierType.ChangeMaxHP, new ChangeMaxHPEffect(StatusEffect.Id.None, -6, ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeHPGood = new ItemModifierTemplate(new ChangeMaxHPOnSelfModifier(91, ModifierType.ChangeMaxHP, new ChangeMaxHPEffect(StatusEffect.Id.None, 4, ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangeHPVeryGood = new ItemModifierTemplate(new ChangeMaxHPOnSelfModifier(92, ModifierType.ChangeMaxHP, new ChangeMaxHPEffect(StatusEffect.Id.None, 10, ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangeHPExtraordinary = new ItemModifierTemplate(new ChangeMaxHPOnSelfModifier(93, ModifierType.ChangeMaxHP, new ChangeMaxHPEffect(StatusEffect.Id.None, 18, ModifierId.ItemBased), 4), 4);
	public static readonly ItemModifierTemplate ChangeHPEpic = new ItemModifierTemplate(new ChangeMaxHPOnSelfModifier(94, ModifierType.ChangeMaxHP, new ChangeMaxHPEffect(StatusEffect.Id.None, 30, ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangeHPLegendary = new ItemModifierTemplate(new ChangeMaxHPOnSelfModifier(95, ModifierType.ChangeMaxHP, new ChangeMaxHPEffect(StatusEffect.Id.None, 50, ModifierId.ItemBased), 7), 7);

	/// <summary>
	/// Max MP uses the same amounts and levels as max HP, ids 96 to 102.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeMPVeryBad = new ItemModifierTemplate(new ChangeMaxMPOnSelfModifier(96, ModifierType.ChangeMaxMP, new ChangeMaxMPEffect(StatusEffect.Id.None, -12, ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeMPBad = new ItemModifierTemplate(new ChangeMaxMPOnSelfModifier(97, ModifierType.ChangeMaxMP, new ChangeMaxMPEffect(StatusEffect.Id.None, -6, ModifierId.ItemBased), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeMPGood = new ItemModifierTemplate(new ChangeMaxMPOnSelfModifier(98, ModifierType.ChangeMaxMP, new ChangeMaxMPEffect(StatusEffect.Id.None, 4, ModifierId.ItemBased), 1), 1);
	public static readonly ItemModifierTemplate ChangeMPVeryGood = new ItemModifierTemplate(new ChangeMaxMPOnSelfModifier(99, ModifierType.ChangeMaxMP, new ChangeMaxMPEffect(StatusEffect.Id.None, 10, ModifierId.ItemBased), 3), 3);
	public static readonly ItemModifierTemplate ChangeMPExtraordinary = new ItemModifierTemplate(new ChangeMaxMPOnSelfModifier(100, ModifierType.ChangeMaxMP, new ChangeMaxMPEffect(StatusEffect.Id.None, 18, ModifierId.ItemBased), 4), 4);
	public static readonly ItemModifierTemplate ChangeMPEpic = new ItemModifierTemplate(new ChangeMaxMPOnSelfModifier(101, ModifierType.ChangeMaxMP, new ChangeMaxMPEffect(StatusEffect.Id.None, 30, ModifierId.ItemBased), 5), 5);
	public static readonly ItemModifierTemplate ChangeMPLegendary = new ItemModifierTemplate(new ChangeMaxMPOnSelfModifier(102, ModifierType.ChangeMaxMP, new ChangeMaxMPEffect(StatusEffect.Id.None, 50, ModifierId.ItemBased), 7), 7);

	/// <summary>
	/// Food consumption passes its effect before its type, unlike the ladders above. The bad
	/// entries pass values above 1 (1.1, 1.05); the good ones pass values below 1 (0.97, 0.95, 0.9,
	/// 0.85, 0.75) at levels 1, 2, 4, 5, 7.
	/// </summary>
	public static readonly ItemModifierTemplate FoodConsumptionModifierVeryBad = new ItemModifierTemplate(new FoodConsumptionItemModifier(103, new ChangeFoodConsumptionEffect(StatusEffect.Id.None, 1.1f, ModifierId.ItemBased), ModifierType.ChangeFoodConsumption, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate FoodConsumptionModifierBad = new ItemModifierTemplate(new FoodConsumptionItemModifier(104, new ChangeFoodConsumptionEffect(StatusEffect.Id.None, 1.05f, ModifierId.ItemBased), ModifierType.ChangeFoodConsumption, Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate FoodConsumptionModifierGood = new ItemModifierTemplate(new FoodConsumptionItemModifier(105, new ChangeFoodConsumptionEffect(StatusEffect.Id.None, 0.97f, ModifierId.ItemBased), ModifierType.ChangeFoodConsumption, 1), 1);
	public static readonly ItemModifierTemplate FoodConsumptionModifierVeryGood = new ItemModifierTemplate(new FoodConsumptionItemModifier(106, new ChangeFoodConsumptionEffect(StatusEffect.Id.None, 0.95f, ModifierId.ItemBased), ModifierType.ChangeFoodConsumption, 2), 2);
	public static readonly ItemModifierTemplate FoodConsumptionModifierExtraordinary = new ItemModifierTemplate(new FoodConsumptionItemModifier(107, new ChangeFoodConsumptionEffect(StatusEffect.Id.None, 0.9f, ModifierId.ItemBased), ModifierType.ChangeFoodConsumption, 4), 4);
	public static readonly ItemModifierTemplate FoodConsumptionModifierEpic = new ItemModifierTemplate(new FoodConsumptionItemModifier(108, new ChangeFoodConsumptionEffect(StatusEffect.Id.None, 0.85f, ModifierId.ItemBased), ModifierType.ChangeFoodConsumption, 5), 5);
	public static readonly ItemModifierTemplate FoodConsumptionModifierLegendary = new ItemModifierTemplate(new FoodConsumptionItemModifier(109, new ChangeFoodConsumptionEffect(StatusEffect.Id.None, 0.75f, ModifierId.ItemBased), ModifierType.ChangeFoodConsumption, 7), 7);

	/// <summary>
	/// HP regen entries all use the key "HPRegen" and 6000, and vary only the effect amount: -0.1,
	/// -0.05, 0.02, 0.05, 0.08, 0.12, 0.15 at levels MIN, MIN+2, 1, 2, 4, 5, 7. A request for 3
	/// returns 0.05.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeHPRegenModifierVeryBad = new ItemModifierTemplate(new GenericFloatValuedItemModifier(110, "HPRegen", ModifierType.ChangeHPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None,  -0.1f, ModifierId.ItemBased, TemporalModifierType.ChangeHPRegen), 6000, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeHPRegenModifierBad = new ItemModifierTemplate(new GenericFloatValuedItemModifier(111, "HPRegen", ModifierType.ChangeHPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, -0.05f, ModifierId.ItemBased, TemporalModifierType.ChangeHPRegen), 6000, Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeHPRegenModifierGood = new ItemModifierTemplate(new GenericFloatValuedItemModifier(112, "HPRegen", ModifierType.ChangeHPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.02f, ModifierId.ItemBased, TemporalModifierType.ChangeHPRegen), 6000, 1), 1);
	public static readonly ItemModifierTemplate ChangeHPRegenModifierVeryGood = new ItemModifierTemplate(new GenericFloatValuedItemModifier(113, "HPRegen", ModifierType.ChangeHPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.05f, ModifierId.ItemBased, TemporalModifierType.ChangeHPRegen), 6000, 2), 2);
	public static readonly ItemModifierTemplate ChangeHPRegenModifierExtraordinary = new ItemModifierTemplate(new GenericFloatValuedItemModifier(114, "HPRegen", ModifierType.ChangeHPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.08f, ModifierId.ItemBased, TemporalModifierType.ChangeHPRegen), 6000, 4), 4);
	public static readonly ItemModifierTemplate ChangeHPRegenModifierEpic = new ItemModifierTemplate(new GenericFloatValuedItemModifier(115, "HPRegen", ModifierType.ChangeHPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.12f, ModifierId.ItemBased, TemporalModifierType.ChangeHPRegen), 6000, 5), 5);
	public static readonly ItemModifierTemplate ChangeHPRegenModifierLegendary = new ItemModifierTemplate(new GenericFloatValuedItemModifier(116, "HPRegen", ModifierType.ChangeHPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.15f, ModifierId.ItemBased, TemporalModifierType.ChangeHPRegen), 6000, 7), 7);

	/// <summary>
	/// MP regen mirrors the HP regen ladder with key "MPRegen" and
	/// TemporalModifierType.ChangeMPRegen, ids 117 to 123.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeMPRegenModifierVeryBad = new ItemModifierTemplate(new GenericFloatValuedItemModifier(117, "MPRegen", ModifierType.ChangeMPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, -0.1f, ModifierId.ItemBased, TemporalModifierType.ChangeMPRegen), 6000, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeMPRegenModifierBad = new ItemModifierTemplate(new GenericFloatValuedItemModifier(118, "MPRegen", ModifierType.ChangeMPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, -0.05f, ModifierId.ItemBased, TemporalModifierType.ChangeMPRegen), 6000, Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeMPRegenModifierGood = new ItemModifierTemplate(new GenericFloatValuedItemModifier(119, "MPRegen", ModifierType.ChangeMPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.02f, ModifierId.ItemBased, TemporalModifierType.ChangeMPRegen), 6000, 1), 1);
	public static readonly ItemModifierTemplate ChangeMPRegenModifierVeryGood = new ItemModifierTemplate(new GenericFloatValuedItemModifier(120, "MPRegen", ModifierType.ChangeMPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.05f, ModifierId.ItemBased, TemporalModifierType.ChangeMPRegen), 6000, 2), 2);
	public static readonly ItemModifierTemplate ChangeMPRegenModifierExtraordinary = new ItemModifierTemplate(new GenericFloatValuedItemModifier(121, "MPRegen", ModifierType.ChangeMPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.08f, ModifierId.ItemBased, TemporalModifierType.ChangeMPRegen), 6000, 4), 4);
	public static readonly ItemModifierTemplate ChangeMPRegenModifierEpic = new ItemModifierTemplate(new GenericFloatValuedItemModifier(122, "MPRegen", ModifierType.ChangeMPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.12f, ModifierId.ItemBased, TemporalModifierType.ChangeMPRegen), 6000, 5), 5);
	public static readonly ItemModifierTemplate ChangeMPRegenModifierLegendary = new ItemModifierTemplate(new GenericFloatValuedItemModifier(123, "MPRegen", ModifierType.ChangeMPRegen, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.15f, ModifierId.ItemBased, TemporalModifierType.ChangeMPRegen), 6000, 7), 7);

	/// <summary>
	/// Speed amounts run -0.1, -0.05, 0.01, 0.02, 0.05, 0.08, 0.1 with 8000 in place of the regen
	/// ladders' 6000. The levels are the same as HP regen.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeSpeedModifierVeryBad = new ItemModifierTemplate(new GenericFloatValuedItemModifier(124, "ChangeSpeed", ModifierType.ChangeSpeed, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, -0.1f, ModifierId.ItemBased, TemporalModifierType.ChangeSpeed), 8000, Formulas.ITEM_MODIFIER_MIN_LEVEL), Formulas.ITEM_MODIFIER_MIN_LEVEL);
	public static readonly ItemModifierTemplate ChangeSpeedModifierBad = new ItemModifierTemplate(new GenericFloatValuedItemModifier(125, "ChangeSpeed", ModifierType.ChangeSpeed, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, -0.05f, ModifierId.ItemBased, TemporalModifierType.ChangeSpeed), 8000, Formulas.ITEM_MODIFIER_MIN_LEVEL + 2), Formulas.ITEM_MODIFIER_MIN_LEVEL + 2);
	public static readonly ItemModifierTemplate ChangeSpeedModifierGood = new ItemModifierTemplate(new GenericFloatValuedItemModifier(126, "ChangeSpeed", ModifierType.ChangeSpeed, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.01f, ModifierId.ItemBased, TemporalModifierType.ChangeSpeed), 8000, 1), 1);
	public static readonly ItemModifierTemplate ChangeSpeedModifierVeryGood = new ItemModifierTemplate(new GenericFloatValuedItemModifier(127, "ChangeSpeed", ModifierType.ChangeSpeed, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.02f, ModifierId.ItemBased, TemporalModifierType.ChangeSpeed), 8000, 2), 2);
	public static readonly ItemModifierTemplate ChangeSpeedModifierExtraordinary = new ItemModifierTemplate(new GenericFloatValuedItemModifier(128, "ChangeSpeed", ModifierType.ChangeSpeed, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.05f, ModifierId.ItemBased, TemporalModifierType.ChangeSpeed), 8000, 4), 4);
	public static readonly ItemModifierTemplate ChangeSpeedModifierEpic = new ItemModifierTemplate(new GenericFloatValuedItemModifier(129, "ChangeSpeed", ModifierType.ChangeSpeed, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.08f, ModifierId.ItemBased, TemporalModifierType.ChangeSpeed), 8000, 5), 5);
	public static readonly ItemModifierTemplate ChangeSpeedModifierLegendary = new ItemModifierTemplate(new GenericFloatValuedItemModifier(130, "ChangeSpeed", ModifierType.ChangeSpeed, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.1f, ModifierId.ItemBased, TemporalModifierType.ChangeSpeed), 8000, 7), 7);
	

	/// <summary>
	/// Mana burn has four positive tiers with first argument 0.04, 0.08, 0.12, 0.2 at levels 1, 2,
	/// 4, 7. A request for 6 returns BurnManaEpic.
	/// </summary>
	public static readonly ItemModifierTemplate BurnManaRegular = new ItemModifierTemplate(new ManaBurnOnHitModifier(131, new ManaBurnEffect(0.04f, 1, 1), ModifierType.ManaBurnEffect, 1), 1);
	public static readonly ItemModifierTemplate BurnManaGood = new ItemModifierTemplate(new ManaBurnOnHitModifier(132, new ManaBurnEffect(0.08f, 1, 1), ModifierType.ManaBurnEffect, 2), 2);
	public static readonly ItemModifierTemplate BurnManaEpic = new ItemModifierTemplate(new ManaBurnOnHitModifier(133, new ManaBurnEffect(0.12f, 1, 1), ModifierType.ManaBurnEffect, 4), 4);
	public static readonly ItemModifierTemplate BurnManaLegendary = new ItemModifierTemplate(new ManaBurnOnHitModifier(134, new ManaBurnEffect(0.2f, 1, 1), ModifierType.ManaBurnEffect, 7), 7);

	/// <summary>
	/// This is the only template of its type, at level 10. Any request of 10 or more walks down and
	/// returns it; a request below 10 walks past the minimum level and returns null.
	/// </summary>
	public static readonly ItemModifierTemplate ResurrectCharacter = new ItemModifierTemplate(new ResurrectCharacterModifier(135, ModifierType.ResurrectCharacter, 10), 10);
	/// <summary>
	/// Alone at level 99, so BuildModifier returns it only for requests of 99 or more.
	/// GetModifierOfNextLevel reaches it only from levels 94 to 98.
	/// </summary>
	public static readonly ItemModifierTemplate ShadowPremonition = new ItemModifierTemplate(new ShadowPremonitionModifier(136, ModifierType.ShadowPremonition, 99), 99);
	/// <summary>
	/// WithChance and WithFXOnHit are chained onto the modifier before it reaches the constructor,
	/// so the template reads the id and type of the finished modifier. Both curses share the
	/// MummiesCurse type: a request for 1 returns this one, and 2 or more returns MummiesCurseII.
	/// </summary>
	public static readonly ItemModifierTemplate MummiesCurseI = new ItemModifierTemplate(new AddAttributesCurseOnHitItemModifier(137, ItemModifierTemplate.ModifierType.MummiesCurse,
		new TemporaryChangeAttributesModEffect(200, Attributes.PoolAttributes(0, 0, 0, 0, 0, 0, 1),
			  0.4f,
			  ModifierId.MummyCurse,
			  StatusEffect.Id.MummyCurse),
			  1)
		.WithChance(0.3f)
		.WithFXOnHit(BaseSpecialEffect.Id.MUMMY_CURSE, 0.8f, true),
		1);
	/// <summary>
	/// Level 2 curse. It differs from the first in the effect's 300 and 0.1 and in a chance of 0.4
	/// in place of 0.3.
	/// </summary>
	public static readonly ItemModifierTemplate MummiesCurseII = new ItemModifierTemplate(new AddAttributesCurseOnHitItemModifier(138, ItemModifierTemplate.ModifierType.MummiesCurse,
		new TemporaryChangeAttributesModEffect(300, Attributes.PoolAttributes(0, 0, 0, 0, 0, 0, 1),
			  0.1f,
			  ModifierId.MummyCurse,
			  StatusEffect.Id.MummyCurse),
			  2)
		.WithChance(0.4f)
		.WithFXOnHit(BaseSpecialEffect.Id.MUMMY_CURSE, 0.8f, true),
		2);

	/// <summary>
	/// The numbers go to the effect through WithSpecifics before it is wrapped. At level 99 with
	/// its own type, this template is returned only for requests of 99 or more.
	/// </summary>
	public static readonly ItemModifierTemplate FireSoulEffect = new ItemModifierTemplate(new FireSoulOnHitItemModifier(139, ItemModifierTemplate.ModifierType.FireSoulEffect, new FireSoulOnHitItemModifierEffect(StatusEffect.Id.FireSoulEffect, ModifierId.FireSoulEffect)
		.WithSpecifics(0.075f, 5, Dice.d3.X(3), 1), 99), 99);

	/// <summary>
	/// Wraps a LiningHitItemModifierEffect in a HitNearbyOnHitItemModifier with its own description
	/// key. GeneralsGrokBattleAxe uses the same two classes under a different type and status id.
	/// </summary>
	public static readonly ItemModifierTemplate XsexsLiningCrossbowEffect = new ItemModifierTemplate(new HitNearbyOnHitItemModifier(140, ItemModifierTemplate.ModifierType.XsexsLiningCrossbowEffect, new LiningHitItemModifierEffect(StatusEffect.Id.XsexsLiningCrossbowEffect, ModifierId.XsexsLiningCrossbowEffect)
		.WithSpecifics(1), "item.modifier.XsexsLiningCrossbow", 99), 99);

	/// <summary>
	/// Freeze-on-hit effect configured through WithSpecifics(0.4f, 2, 0.25f), alone under its type
	/// at level 99.
	/// </summary>
	public static readonly ItemModifierTemplate WintersHeraldEffect = new ItemModifierTemplate(new WintersHeraldItemModifier(141, ItemModifierTemplate.ModifierType.WintersHeraldEffect, new FreezeOnHitEffect(StatusEffect.Id.WintersHeraldEffect, ModifierId.WintersHeraldEffect)
		.WithSpecifics(0.4f, 2, 0.25f), 99), 99);

	/// <summary>
	/// Its own type at level 99. The last effect argument, 2, is the only tuning value here.
	/// </summary>
	public static readonly ItemModifierTemplate PhaseDaggerOfKgnarzulEffect = new ItemModifierTemplate(new CrippleAfterCritItemModifier(142, ItemModifierTemplate.ModifierType.PhaseDaggerOfKgnarzulEffect, new CrippleAfterCritEffect(StatusEffect.Id.PhaseDaggerOfKgnarzulEffect, ModifierId.PhaseDaggerOfKgnarzulEffect, 2), 99), 99);

	/// <summary>
	/// DoEffectOnSelfItemModifier wraps whatever effect it is given. Each of the uniques using it
	/// below has its own ModifierType, so they never compete inside one level list. WithFxSpecifics
	/// is chained on the effect, not on the modifier.
	/// </summary>
	public static readonly ItemModifierTemplate VampiricBroadSwordEffect = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(143, ItemModifierTemplate.ModifierType.VampiricBroadSwordEffect, new HealSelfAfterKillEffect(StatusEffect.Id.VampiricBroadSwordEffect, ModifierId.VampiricBroadSwordEffect, 0.05f)
		.WithFxSpecifics(BaseSpecialEffect.Id.VAMPIRIC_BROAD_SWORD_TARGET, BaseSpecialEffect.Id.VAMPIRIC_BROAD_SWORD_SELF, 0.1f), 99), 99);

	/// <summary>
	/// WithSpecificDescription and WithSpecificGoldValue are chained on the modifier after the
	/// effect is built, giving it a fixed gold value of 12123.
	/// </summary>
	public static readonly ItemModifierTemplate ScimitarOfTheMushroomLordEffect = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(144, ItemModifierTemplate.ModifierType.ScimitarOfTheMushroomLordEffect, new SummonAfterKillEffect(StatusEffect.Id.ScimitarOfTheMushroomLordEffect, ModifierId.ScimitarOfTheMushroomLordEffect, NPCTemplate.Id.FungalSpore, 1, 0.8f, 0.15f), 99)
		.WithSpecificDescription("item.modifier.ScimitarOfTheMushroomLord")
		.WithSpecificGoldValue(12123), 99);  // Summons a fungal spore after killing an enemy

	/// <summary>
	/// The effect is tuned with two chained calls before wrapping, and the modifier then gets a
	/// description key and a fixed gold value of 18999.
	/// </summary>
	public static readonly ItemModifierTemplate AndorDrakonsBrutalTailEffect = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(145, ItemModifierTemplate.ModifierType.AndorDrakonsBrutalTailEffect, new UnstableMutationEffect(StatusEffect.Id.AndorDrakonsBrutalTailEffect, ModifierId.AndorDrakonsBrutalTailEffect)
		.WithSpecifics(0.05f, Dice.d4, Dice.d3)
		.WithFxSpecifics(BaseSpecialEffect.Id.ANDOR_DRAKONS_MUTATION), 99)
		.WithSpecificDescription("item.modifier.AndorDrakonsBrutalTail")
		.WithSpecificGoldValue(18999), 99);

	/// <summary>
	/// All of the effect's tuning goes through constructor arguments here rather than chained
	/// setters. It sits alone at level 99 under its own type.
	/// </summary>
	public static readonly ItemModifierTemplate BoneCrusherEffect = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(146, ItemModifierTemplate.ModifierType.BoneCrusherEffect, new ChangeSpeedOnHitEffect(
		StatusEffect.Id.BoneCrusherEffect, ModifierId.BoneCrusherEffect, 8, 0.1f, 0.5f, BaseSpecialEffect.Id.BONE_CRUSHER)
		, 99)
		.WithSpecificDescription("item.modifier.BoneCrusher"), 99);  // Slows those hit by 10% for 8 turns, stacking up to 50% slow

	/// <summary>
	/// SetEnergyRecover and WithFX are chained on the effect, and the description on the wrapping
	/// modifier.
	/// </summary>
	public static readonly ItemModifierTemplate HalberdOfTheShiftingSandsEffect = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(147, ItemModifierTemplate.ModifierType.HalberdOfTheShiftingSandsEffect, new GiveEnergyOnDodgeOrMissEffect(StatusEffect.Id.HalberdOfTheShiftingSandsEffect, ModifierId.HalberdOfTheShiftingSandsEffect)
		.SetEnergyRecover(500)
		.WithFX(BaseSpecialEffect.Id.SHIFTING_SANDS_SECOND_WIND), 99)
		.WithSpecificDescription("item.modifier.HalberdOfTheShiftingSandsEffect"), 99);  // Gives instant 500 energy when you dodge or miss an attack

	/// <summary>
	/// Same construction as XsexsLiningCrossbowEffect, with its own type, status id, ModifierId and
	/// description key.
	/// </summary>
	public static readonly ItemModifierTemplate GeneralsGrokBattleAxe = new ItemModifierTemplate(new HitNearbyOnHitItemModifier(148, ItemModifierTemplate.ModifierType.GeneralsGrokBattleAxeEffect, new LiningHitItemModifierEffect(StatusEffect.Id.GeneralsGrokBattleAxeEffect, ModifierId.GeneralsGrokBattleAxeEffect)
		.WithSpecifics(1), "item.modifier.GeneralsGrokBattleAxeEffect", 99), 99);

	/// <summary>
	/// The effect's arguments 4 and 0.05f and its proc FX go in through the constructor. The
	/// template sits at level 99 under its own type.
	/// </summary>
	public static readonly ItemModifierTemplate SnuhtkChaoticSlingEffect = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(149, ItemModifierTemplate.ModifierType.SnuhtkChaoticSlingEffect, new ConfuseOnHitEffect(StatusEffect.Id.SnuhtkChaoticSlingEffect, ModifierId.SnuhtkChaoticSlingEffect, 4, 0.05f, BaseSpecialEffect.Id.SNUHTK_CHAOTIC_SLING_PROC), 99)
		.WithSpecificDescription("item.modifier.SnuhtkChaoticSlingEffect"), 99);  // Has a small percent chance to Confuse those hit

	/// <summary>
	/// This set entry uses the plain ChangeIntelligenceEffect type at level 99, with a
	/// multiplicative effect (1 point and 0.1f). So BuildModifier(ChangeIntelligenceEffect, 99 or
	/// more) returns it, while requests from 7 to 98 stop at the Legendary entry.
	/// GetModifierOfNextLevel from 7 tries 8 to 12 and returns null.
	/// </summary>
	public static readonly ItemModifierTemplate FrenxIntelligence = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(150, ItemModifierTemplate.ModifierType.ChangeIntelligenceEffect, new ChangeAttributesMultiplicativeEffect(StatusEffect.Id.None, Attributes.Intelligence(1), 0.1f, ModifierId.ItemBased), 99)
		.WithSpecificDescription("item.modifier.FrenxIntelligence")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS), 99);  // a modifier for sets

	/// <summary>
	/// Set entry filed under ChangeSpellPowerEffect at 99, with reserved set id offset +1. It has
	/// the same high-level lookup behaviour as FrenxIntelligence.
	/// </summary>
	public static readonly ItemModifierTemplate FrenxSpellPower = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(151, ItemModifierTemplate.ModifierType.ChangeSpellPowerEffect, new ChangeAttributesMultiplicativeEffect(StatusEffect.Id.None, Attributes.SpellPower(1), 0.1f, ModifierId.ItemBased), 99)
		.WithSpecificDescription("item.modifier.FrenxSpellPower")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS + 1), 99);  // a modifier for sets

	/// <summary>
	/// Uses its own type, and chains SetAddedSpellLevels(1) on the effect. It takes reserved set id
	/// offset +2.
	/// </summary>
	public static readonly ItemModifierTemplate FrenxKnowledge = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(152, ItemModifierTemplate.ModifierType.FrenxKnowledgeEffect, new IncreaseCastSpellLevelEffect(StatusEffect.Id.FrenxKnowledgeEffect, ModifierId.FrenxKnowledgeEffect)
		.SetAddedSpellLevels(1), 99)
		.WithSpecificDescription("item.modifier.FrenxKnowledge")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS + 2), 99);  // a modifier for sets

	/// <summary>
	/// Filed under ChangePerceptionEffect at 99 with set offset +3. Requests of 99 or more for
	/// perception return it.
	/// </summary>
	public static readonly ItemModifierTemplate BlackOrderPerception = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(153, ItemModifierTemplate.ModifierType.ChangePerceptionEffect, new ChangeAttributesMultiplicativeEffect(StatusEffect.Id.None, Attributes.Perception(1), 0.1f, ModifierId.ItemBased), 99)
		.WithSpecificDescription("item.modifier.BlackOrderPerception")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS + 3), 99);  // a modifier for sets

	/// <summary>
	/// Filed under ChangeAgilityEffect at 99 with set offset +4.
	/// </summary>
	public static readonly ItemModifierTemplate BlackOrderAgility = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(154, ItemModifierTemplate.ModifierType.ChangeAgilityEffect, new ChangeAttributesMultiplicativeEffect(StatusEffect.Id.None, Attributes.Agility(1), 0.1f, ModifierId.ItemBased), 99)
		.WithSpecificDescription("item.modifier.BlackOrderAgility")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS + 4), 99);  // a modifier for sets

	/// <summary>
	/// Has its own type, and the effect is tuned by SetMissChanceChange(1.5f). It takes set offset
	/// +5.
	/// </summary>
	public static readonly ItemModifierTemplate BlackOrderPhasing = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(155, ItemModifierTemplate.ModifierType.BlackOrderPhasing, new ChangeEnemiesMissChanceEffect(StatusEffect.Id.BlackOrderPhasing, ModifierId.BlackOrderPhasing)
		.SetMissChanceChange(1.5f), 99)
		.WithSpecificDescription("item.modifier.BlackOrderPhasing")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS + 5), 99);  // a modifier for sets

	/// <summary>
	/// Filed under ChangeConstitutionEffect at 99 with set offset +6.
	/// </summary>
	public static readonly ItemModifierTemplate PrismaticSetConstitution = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(156, ItemModifierTemplate.ModifierType.ChangeConstitutionEffect, new ChangeAttributesMultiplicativeEffect(StatusEffect.Id.None, Attributes.Constitution(1), 0.1f, ModifierId.ItemBased), 99)
		.WithSpecificDescription("item.modifier.PrismaticSetConstitution")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS + 6), 99);  // a modifier for sets

	/// <summary>
	/// Filed under ChangeStrenghtEffect, the enum's spelling, at 99 with set offset +7.
	/// </summary>
	public static readonly ItemModifierTemplate PrismaticSetStrength = new ItemModifierTemplate(new ChangeAttributesOnSelfItemModifier(157, ItemModifierTemplate.ModifierType.ChangeStrenghtEffect, new ChangeAttributesMultiplicativeEffect(StatusEffect.Id.None, Attributes.Strength(1), 0.1f, ModifierId.ItemBased), 99)
		.WithSpecificDescription("item.modifier.PrismaticSetStrength")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS + 7), 99);  // a modifier for sets

	/// <summary>
	/// Sets the resistance effect to 0.1f across DamageType.Id.Any and takes set offset +8, the
	/// last of the nine consecutive offsets 0 to 8 used by the set entries.
	/// </summary>
	public static readonly ItemModifierTemplate PrismaticSetResistance = new ItemModifierTemplate(new DoEffectOnSelfItemModifier(158, ItemModifierTemplate.ModifierType.PrismaticSetResistance, new ChangeResistanceEffect(StatusEffect.Id.None, ModifierId.ItemBased, 0.1f)
		.SetDamageTypes(DamageType.Id.Any), 99)
		.WithSpecificDescription("item.modifier.PrismaticSetResistance")
		.SetAsSetModifier(ItemRepository.BASE_ITEM_SET_RESERVED_IDS + 8), 99);  // a modifier for sets

	/// <summary>
	/// XP ladder with ids 161 to 165 and only positive tiers: 0.005, 0.01, 0.02, 0.05, 0.08 at
	/// levels 1, 2, 4, 5, 7. A request for 3 returns 0.01, and a request below 1 returns null.
	/// </summary>
	public static readonly ItemModifierTemplate ChangeXPModifierGood      = new ItemModifierTemplate(new GenericFloatValuedItemModifier(161, "ChangeXP", ModifierType.ChangeXP, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.005f, ModifierId.ItemBased, TemporalModifierType.ChangeXP), 8000, 1), 1);
	public static readonly ItemModifierTemplate ChangeXPModifierVeryGood      = new ItemModifierTemplate(new GenericFloatValuedItemModifier(162, "ChangeXP", ModifierType.ChangeXP, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.01f, ModifierId.ItemBased, TemporalModifierType.ChangeXP), 8000, 2), 2);
	public static readonly ItemModifierTemplate ChangeXPModifierExtraordinary = new ItemModifierTemplate(new GenericFloatValuedItemModifier(163, "ChangeXP", ModifierType.ChangeXP, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.02f, ModifierId.ItemBased, TemporalModifierType.ChangeXP), 8000, 4), 4);
	public static readonly ItemModifierTemplate ChangeXPModifierEpic      = new ItemModifierTemplate(new GenericFloatValuedItemModifier(164, "ChangeXP", ModifierType.ChangeXP, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.05f, ModifierId.ItemBased, TemporalModifierType.ChangeXP), 8000, 5), 5);
	public static readonly ItemModifierTemplate ChangeXPModifierLegendary = new ItemModifierTemplate(new GenericFloatValuedItemModifier(165, "ChangeXP", ModifierType.ChangeXP, new GenericChangeFloatModifierEffect(StatusEffect.Id.None, 0.08f, ModifierId.ItemBased, TemporalModifierType.ChangeXP), 8000, 7), 7);

	/// <summary>
	/// Block amounts 1, 2, 3, 4, 6 at levels 1, 2, 3, 6, 8. A request for 5 walks down to 3.
	/// GetModifierOfNextLevel from 3 tries 4 and 5 and returns the Epic entry at 6.
	/// </summary>
	public static readonly ItemModifierTemplate FlatBlockAmountModifierGood = new ItemModifierTemplate(new BlockAmountItemModifier(166, ItemModifierTemplate.ModifierType.FlatBlockAmount, 1, 1), 1);
	public static readonly ItemModifierTemplate FlatBlockAmountModifierVeryGood = new ItemModifierTemplate(new BlockAmountItemModifier(167, ItemModifierTemplate.ModifierType.FlatBlockAmount, 2, 2), 2);
	public static readonly ItemModifierTemplate FlatBlockAmountModifierExtraordinary = new ItemModifierTemplate(new BlockAmountItemModifier(168, ItemModifierTemplate.ModifierType.FlatBlockAmount, 3, 3), 3);
	public static readonly ItemModifierTemplate FlatBlockAmountModifierEpic = new ItemModifierTemplate(new BlockAmountItemModifier(169, ItemModifierTemplate.ModifierType.FlatBlockAmount, 4, 6), 6);
	public static readonly ItemModifierTemplate FlatBlockAmountModifierLegendary = new ItemModifierTemplate(new BlockAmountItemModifier(170, ItemModifierTemplate.ModifierType.FlatBlockAmount, 6, 8), 8);

	/// <summary>
	/// One armor entry per level from 1 to 15, each passing level × 0.1. BuildModifier(ArmorAmount,
	/// 20) walks down to 15 and returns 1.5f. GetModifierOfNextLevel(ArmorAmount, 15) tries 16 to
	/// 20 and returns null.
	/// </summary>
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl1 = new ItemModifierTemplate(new ArmorItemModifier(171, ItemModifierTemplate.ModifierType.ArmorAmount, 0.1f, 1), 1);
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl2 = new ItemModifierTemplate(new ArmorItemModifier(172, ItemModifierTemplate.ModifierType.ArmorAmount, 0.2f, 2), 2); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl3 = new ItemModifierTemplate(new ArmorItemModifier(173, ItemModifierTemplate.ModifierType.ArmorAmount, 0.3f, 3), 3); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl4 = new ItemModifierTemplate(new ArmorItemModifier(174, ItemModifierTemplate.ModifierType.ArmorAmount, 0.4f, 4), 4); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl5 = new ItemModifierTemplate(new ArmorItemModifier(175, ItemModifierTemplate.ModifierType.ArmorAmount, 0.5f, 5), 5); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl6 = new ItemModifierTemplate(new ArmorItemModifier(176, ItemModifierTemplate.ModifierType.ArmorAmount, 0.6f, 6), 6); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl7 = new ItemModifierTemplate(new ArmorItemModifier(177, ItemModifierTemplate.ModifierType.ArmorAmount, 0.7f, 7), 7); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl8 = new ItemModifierTemplate(new ArmorItemModifier(178, ItemModifierTemplate.ModifierType.ArmorAmount, 0.8f, 8), 8); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl9 = new ItemModifierTemplate(new ArmorItemModifier(179, ItemModifierTemplate.ModifierType.ArmorAmount, 0.9f, 9), 9); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl10 = new ItemModifierTemplate(new ArmorItemModifier(180, ItemModifierTemplate.ModifierType.ArmorAmount, 1f, 10), 10); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl11 = new ItemModifierTemplate(new ArmorItemModifier(181, ItemModifierTemplate.ModifierType.ArmorAmount, 1.1f, 11), 11); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl12 = new ItemModifierTemplate(new ArmorItemModifier(182, ItemModifierTemplate.ModifierType.ArmorAmount, 1.2f, 12), 12); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl13 = new ItemModifierTemplate(new ArmorItemModifier(183, ItemModifierTemplate.ModifierType.ArmorAmount, 1.3f, 13), 13); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl14 = new ItemModifierTemplate(new ArmorItemModifier(184, ItemModifierTemplate.ModifierType.ArmorAmount, 1.4f, 14), 14); 
	public static readonly ItemModifierTemplate ArmorAmountModifierLvl15 = new ItemModifierTemplate(new ArmorItemModifier(185, ItemModifierTemplate.ModifierType.ArmorAmount, 1.5f, 15), 15); 

	/// <summary>
	/// Returned damage 1, 3, 5, 8, 12, 15, 20, 25, 30, 50 at levels 1 to 6, then 8, 10, 12, 15. A
	/// request for 14 falls back to 12 and returns 30; GetModifierOfNextLevel from 10 skips 11 and
	/// returns the entry at 12.
	/// </summary>
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl1 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(186, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 1, 1), 1);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl2 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(187, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 3, 2), 2);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl3 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(188, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 5, 3), 3);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl4 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(189, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 8, 4), 4);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl5 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(190, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 12, 5), 5);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl6 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(191, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 15, 6), 6);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl7 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(192, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 20, 8), 8);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl8 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(193, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 25, 10), 10);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl9 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(194, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 30, 12), 12);
	public static readonly ItemModifierTemplate ReturnDamageOnBlockLvl10 = new ItemModifierTemplate(new ReturnDamageOnBlockItemModifier(195, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock, 50, 15), 15);
	//  --------- DOWN HERE WE HAVE RESISTANCE MODIFIERS, GENERATED IN THE STATIC CONSTRUCTOR -----------
	static int[] RESISTANCE_MODIFIER_LEVELS = { -3, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
	/// <summary>
	/// The static constructor reads these arrays safely even though they are declared after the
	/// templates, because every field initializer runs before its body. Each greater level yields
	/// one ChangeGreaterResistance entry per damage type, worth level × 0.03: level 2 gives 0.06
	/// and level 10 gives 0.3.
	/// </summary>
	static int[] MAJOR_RESISTANCE_MODIFIER_LEVELS = { 2, 4, 6, 8, 10 };

	// Special resistance modifiers that will eventually replace the previous resistances
	static int[] NEW_RESISTANCE_MODIFIER_LEVELS = { 1, 2, 3, 4, 5, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 28, 32, 36, 40 };

	/// <summary>
	/// Registers the template as a side effect: it records the id in byId and appends the template
	/// to the list for its type and level. That is why the static constructor can discard the
	/// instances it creates. Anything built here at run time also becomes eligible for the
	/// builders.
	/// </summary>
	public ItemModifierTemplate(ItemModifier itemModifier, int modifierLevel) {
		this.modifier = itemModifier;
		// The id and type come from the modifier, so modifiers finished with chained calls
		// register under their final values.
		this.modifierId = itemModifier.GetId();
		this.modifierType = itemModifier.GetModifierType();
		this.modifierLevel = modifierLevel;

		// The template fields above are initialized one by one in textual order, so the table is
		// created on the first registration rather than by an initializer or the static
		// constructor, which would run too late.
		if (byId == null) {
			byId = new Dictionary<int, ItemModifier>();
		}
		
		// A repeated id makes Dictionary.Add throw. The id is logged first and the exception
		// rethrown. During type initialization this surfaces as a TypeInitializationException, and
		// the whole class becomes unusable.
		try {
			byId.Add(this.modifierId, this.modifier);
		} catch(System.ArgumentException e) {
			Debug.LogError("modifierId: " + this.modifierId + "\n\n"  + e);
			throw e;
		}

		// lets also create the instance on the modifiersByType
		if (modifiersByType == null) {
			// Same lazy creation as byId, for the same ordering reason. A duplicate id never gets
			// here, because the throw above comes first.
			modifiersByType = new Dictionary<ModifierType, SortedList<int, List<ItemModifierTemplate>>>();
		}
		// The type entry and the level entry are each created on first use. Every level list
		// therefore holds at least one template, so the builders never index into an empty list.
		if (!modifiersByType.ContainsKey(modifierType)) {
			modifiersByType.Add(modifierType, new SortedList<int, List<ItemModifierTemplate>>());
		}
		if (!modifiersByType[modifierType].ContainsKey(modifierLevel)) {
			modifiersByType[modifierType].Add(modifierLevel, new List<ItemModifierTemplate>());
		}
		// Appends rather than replaces, so templates sharing type and level pile up. For example,
		// all standard resistances at level 3 land in one list, one per damage type.
		modifiersByType[modifierType][modifierLevel].Add(this);
	
	}

	/// <summary>
	/// Adds the generated resistance templates after every hand-written field has been registered.
	/// Ids are handed out one by one in loop order, so each id depends on the array contents, the
	/// number of resistable damage types and the order in which the set yields them. Adding a level
	/// or a type renumbers every later generated id.
	/// </summary>
	static ItemModifierTemplate()
	{
		// Hand-written ids here stop at 195, so starting the generated ids at 10000 leaves room
		// before the two ranges could collide in byId.
		int lastModifierUsedId = 10000;  // start at a big enough number to avoid conflicts!!

		HashSet<DamageType.Id> allResistables = DamageType.GetAllResistableTypeIds();
		// Physical is dropped from the set, so none of the loops below generates a resistance for
		// it.
		allResistables.Remove(DamageType.Id.Physical);  // Remove generic

		// Standard quantity resistances
		foreach (int level in RESISTANCE_MODIFIER_LEVELS) {
			// Standard resistances give one ChangeResistance template per damage type per level,
			// worth level × 0.02. The -3 level gives -0.06 and level 10 gives 0.2. Since every
			// type shares a level's list, BuildModifier(ChangeResistance, 11) falls to 10 and
			// returns a random damage type's 0.2 entry.
			foreach (DamageType.Id damageType in allResistables) {
				new ItemModifierTemplate(
						new ResistanceItemModifier(lastModifierUsedId, damageType, ModifierType.ChangeResistance, 
							new ChangeResistanceEffect(StatusEffect.Id.None, ModifierId.ItemBased, level * 0.02f).SetDamageTypes(damageType),
							7000, level),
					level);
				// Advances only after registration succeeds; a duplicate would already have thrown
				// inside the constructor.
				lastModifierUsedId++;
			}
		}

		// Greater resistances
		foreach (int level in MAJOR_RESISTANCE_MODIFIER_LEVELS) {
			// Greater resistances continue the same id counter, so with N resistable types they
			// follow the 11 × N standard ids directly.
			foreach (DamageType.Id damageType in allResistables) {
				new ItemModifierTemplate(
						new ResistanceItemModifier(lastModifierUsedId, damageType, ModifierType.ChangeGreaterResistance,
							new ChangeResistanceEffect(StatusEffect.Id.None, ModifierId.ItemBased, level * 0.03f).SetDamageTypes(damageType),
							7000, level),
					level);
				lastModifierUsedId++;
			}
		}

		// Resistances of a new kind, less quantity.
		Dictionary<DamageType.Id, ModifierType> new_resistanceModTypeToDamageType = new Dictionary<DamageType.Id, ModifierType>();
		// Each mapped damage type gets its own ModifierType. The new ladder therefore keeps one
		// template per level per type, and the builders never choose among damage types for these.
		new_resistanceModTypeToDamageType.Add(DamageType.Id.Fire, ModifierType.ChangeFireResistance);
		new_resistanceModTypeToDamageType.Add(DamageType.Id.Electrical, ModifierType.ChangeElectricalResistance);
		new_resistanceModTypeToDamageType.Add(DamageType.Id.Arcane, ModifierType.ChangeArcaneResistance);
		new_resistanceModTypeToDamageType.Add(DamageType.Id.Ice, ModifierType.ChangeIceResistance);
		new_resistanceModTypeToDamageType.Add(DamageType.Id.Nature, ModifierType.ChangeNatureResistance);
		new_resistanceModTypeToDamageType.Add(DamageType.Id.Shadow, ModifierType.ChangeShadowResistance);
		new_resistanceModTypeToDamageType.Add(DamageType.Id.Poison, ModifierType.ChangePoisonResistance);
		// New resistance modifierTypes omit the damageTypes not mapped above; those keep only the previous resistances
		
		for (int i = 0; i < NEW_RESISTANCE_MODIFIER_LEVELS.Length; i++) {
			foreach (DamageType.Id damageType in allResistables) {
				// Damage types missing from the map are skipped without taking an id, so the
				// counter advances only for mapped types.
				if (new_resistanceModTypeToDamageType.ContainsKey(damageType)) {
					// Level 7 and the odd levels above 6 are absent.
					// BuildModifier(ChangeFireResistance, 7) therefore falls to 6 and returns
					// 0.09, and GetModifierOfNextLevel(ChangeFireResistance, 28) tries 29 to 32
					// and returns 0.255 at 32.
					new ItemModifierTemplate(
							new ResistanceItemModifier(lastModifierUsedId, damageType, new_resistanceModTypeToDamageType[damageType],
								new ChangeResistanceEffect(StatusEffect.Id.None, ModifierId.ItemBased, (i + 1) * 0.015f).SetDamageTypes(damageType),
								7000, NEW_RESISTANCE_MODIFIER_LEVELS[i]),
							NEW_RESISTANCE_MODIFIER_LEVELS[i]);
					lastModifierUsedId++;
				}
			}
		}
	}

	/// <summary>
	/// Looks the id up in byId, covering hand-written and generated ids alike. An unknown id throws
	/// KeyNotFoundException from the dictionary indexer, unlike the two builders below, which
	/// return null.
	/// </summary>
	public static ItemModifier GetById(int id) {
		return byId[id];
	}

	/// <summary>
	/// Builds the modifier.
	/// returns an IDENTICAL modifier instance every time
	/// </summary>
	/// <returns>The modifier.</returns>
	/// <param name="modifierType">Modifier type.</param> 
	/// <param name="itemModifierLevel">Item modifier level.</param>
	public static ItemModifier BuildModifier(ModifierType modifierType, int itemModifierLevel) {
		// An unregistered type returns null before any search. The tables themselves are always
		// built, since calling this method first completes the type's initialization.
		if (!modifiersByType.ContainsKey(modifierType)) {
			return null;
		}
		// The SortedList keeps levels in ascending order, but the search below probes exact keys
		// one at a time rather than scanning that order.
		SortedList<int, List<ItemModifierTemplate>> modifiersOfModifierTypeByLevel = modifiersByType[modifierType];

		List<ItemModifierTemplate> randomList = null;
		// The post-decrement probes the current level and then lowers it. The check therefore
		// compares the next level to try against the minimum, so ITEM_MODIFIER_MIN_LEVEL itself is
		// the last level probed. With flat damage, a request for 4 misses, the level becomes 3, 3
		// is probed and hits.
		while (randomList == null) {
			modifiersOfModifierTypeByLevel.TryGetValue(itemModifierLevel--, out randomList);
			// Only a miss can end the search with null. A request that starts below the minimum is
			// still probed once and can succeed if that exact level exists.
			if (randomList == null && itemModifierLevel < Formulas.ITEM_MODIFIER_MIN_LEVEL) {
				return null;
			}
		}
		// Unity's integer Random.Range excludes its upper bound, so the index lies between 0 and
		// Count - 1. A list of one always yields its single template.
		return randomList[UnityEngine.Random.Range(0, randomList.Count)].modifier; // get a random element
	}
	/// <summary>
	/// Gets a modifier of the next available higher level.
	/// returns an IDENTICAL modifier instance every time
	/// </summary>
	/// <returns>The modifier.</returns>
	/// <param name="modifierType">Modifier type.</param> 
	/// <param name="itemModifierLevel">Item modifier level.</param>
	public static ItemModifier GetModifierOfNextLevel(ModifierType modifierType, int itemModifierLevel) {
		// An unknown type returns null, as in BuildModifier.
		if (!modifiersByType.ContainsKey(modifierType)) {
			return null;
		}
		SortedList<int, List<ItemModifierTemplate>> modifiersOfModifierTypeByLevel = modifiersByType[modifierType];

		List<ItemModifierTemplate> randomList = null;
		// Five passes with a pre-increment probe levels L+1 to L+5 and never L itself. From 94 a
		// level 99 unique is found on the fifth probe; from 93 it is out of reach.
		for (int i=5; randomList == null && i > 0; i--) {
			modifiersOfModifierTypeByLevel.TryGetValue(++itemModifierLevel, out randomList);
		}
		// No level within five steps above the request leaves the list null. There is no fallback
		// to lower levels here.
		if (randomList == null) {
			return null;
		}

		// Same random pick as BuildModifier, returning the shared registered instance.
		return randomList[UnityEngine.Random.Range(0, randomList.Count)].modifier; // get a random element
	}
	
	/// <summary>
	/// Returns the instance this template registered, the same object byId maps its id to.
	/// </summary>
	public ItemModifier GetModifier() {
		return modifier;
	}

	/// <summary>
	/// Shows only the id; the type and level are left out.
	/// </summary>
	public override string ToString () {
		return "Id: '"+modifierId+"'";
	}

    /// <summary>
    /// Returns the type read from the modifier at construction, which is also the key this template
    /// is filed under in modifiersByType.
    /// </summary>
    public ModifierType GetModifierType() {
        return modifierType;
    }
}
