/*
 * Builds the game's talent catalogue as static readonly fields. Each field is an ActiveTalent or
 * PassiveTalent (or a subtype) created by a constructor and then tuned through chained With…/Set…
 * calls, so the whole set exists once the class's static initialization has run. The TalentId enum
 * numbers talent families: rank variants such as the I, II and III tiers reuse one id and differ
 * only in the values they pass. C# runs these static initializers top to bottom, so the tick
 * constants and the private aspect-link array must stay above the fields that read them.
 * TalentIdEnumComparer lets hash-based collections key on TalentId by its integer value.
 */
using System.Collections.Generic;

/// <summary>
/// Every member is static, an enum or a nested struct. Each field reference therefore reaches the
/// one shared talent object rather than a per-entity copy.
/// </summary>
public class TalentRepository {
	/// <summary>
	/// Ticks per hour. This is static readonly, not const, so it holds 12 only after the
	/// initializer reaches this line. It must stay above TICKS_IN_A_DAY and every duration built
	/// from it, or those would read 0.
	/// </summary>
	public static readonly int TICKS_IN_AN_HOUR = 12;
	/// <summary>
	/// 12 * 24 = 288 ticks per day. Later fields multiply it: two days is 576 ticks and three days
	/// 864.
	/// </summary>
	public static readonly int TICKS_IN_A_DAY = TICKS_IN_AN_HOUR * 24;

	/// <summary>
	/// Every id is written out explicitly, so inserting a member never renumbers the others. Values
	/// run from 1 to 230, with 87, 88 and 166 unused and no value repeated. Several fields below
	/// reuse one id across their tiers, so an id alone does not tell which tier a talent object is.
	/// </summary>
	public enum TalentId {
		/// <summary>
		/// The only negative value, below every real id; the real ids start at 1.
		/// </summary>
		NONE = -1,
		SHIELD_BASH = 1,
		LEAP_ATTACK = 2,
		SHIELD_POSITIONING = 3,
		HARDENED_SHIELD = 4,
		WARRIORS_VENGEANCE_ID = 5,
		TARGET_DEFENCE_STUDY_ID = 6,
		DEMORALIZING_SHOUT_ID = 7,
		GREAT_STRENGTH_ID = 8,
		GREAT_CONSTITUTION_ID = 9,
		COLOSSAL_STRIKE_ID = 10,
		ORGAN_TARGETING_ID = 11,
		ORGAN_PROTECTION_ID = 12,
		MUTATED_SPIDER_POISON_ID = 13,
		MUTATED_SCORPION_POISON_ID = 14,
		POISON_TRAP = 15,
		PANTHER_HUNTING_CHARGE = 16,
		SKELETON_WARRIOR_CAMOUFLAGE = 17,
		GREEN_BLOB_DIE_AND_SPLIT = 18,
		BLUE_BLOB_DIE_AND_SPLIT = 19,
		RED_BLOB_DIE_AND_SPLIT = 20,
		SHIELD_POLISHING = 21,
		ANTI_MAGIC_TRAINING = 22,
		ASSASSINS_CHARGE = 23,
		ARMOR_PERFECTIONIST = 24,
		WHIRLWIND_ATTACK = 25,
		GOO_ARMOR = 26,
		GOO_ENERGY = 27,
		DO_DAMAGE_AS_WEAPON = 28,
		THARANDUM_SHAPESHIFT_TO_EAGLE = 29,
		THARANDUM_SHAPESHIFT_TO_HUMANOID = 30,
		ASSESIN_ENERGY_BOOST = 31,
		TRAP_PREPARED_ARMOR = 32,
		ETHREAL = 33,
		FIRE_IMMUNITY = 34,
		EARTH_ELEMENTAL_CRUST = 35,
		BLACK_SNAKE_POISON = 36,
		COLD_INMUNITY = 37,
		FIRE_VULNERABILITY = 38,
		CHARGED_HIT = 39,
		HUMAN_SPIRIT = 40,
		OTWOK_PHOTOSINTESIS = 41,
		OTWOK_FIRE_VULNERABILITY = 42,
		POISON_IMMUNITY = 43,
		DWARF_STURDINESS = 44,
		TROLL_REGENERATION = 45,
		TROLL_METABOLISM = 46,
		TROLL_SLOWNESS = 47,
		NAGAS_PHYSICAL_CUNNING = 48,
		COLD_VULNERABILITY = 49,
		NAGAS_MAGICAL_CUNNING = 50,
		VINSCIAN_SPEED = 51,
		ELVES_SIGHT = 52,
		ELVES_ASTRAL_CONNECTION = 53,
		FOCUS_HIT = 54,
		SHADOW_BOSS_REGENERATION = 55,
		SHADOW_STRIKE = 56,
		SHADOW_LIEUTENANT_KXARR_SCREAM = 57,
		ENRAGE = 58,
		GREAT_AGILITY = 59,
		GREAT_PERCEPTION = 60,
		MULTISHOT = 61,
		SLING_AFFINITY = 62,
		BOW_AFFINITY = 63,
		RAPID_RELOAD = 64,
		POISON_SHOT = 65,
		EXPLOSIVE_SHOT = 66,
		SHOCKING_SHOT = 67,
		FLARE_SHOT = 68,
		SHOT_AND_JUMP = 69,
		CAREFULL_SHOTS = 70,
		CREATE_AMMO = 71,
		PREPARED_SHOT = 72,
		PIERCING_SHOT = 73,
		CROSSBOW_AFFINITY = 74,
		GUNS_AFFINITY = 75,
		GREAT_SPELLPOWER = 76,
		GREAT_INTELLIGENCE = 77,
		BREW_MANA_POTION = 78,
		QUICK_STUDY = 79,
		STRENGTHENED_ARCANE_THREADS = 80,
		EXTREME_ARCANE_THREADS_REGENERATION = 81,
		ARCANE_SURGE = 82,
		MASTER_OF_SUMMONS = 83,
		FREEZE_MASTERY = 84,
		LIGHTNING_MASTERY = 85,
		SEEKER_OF_KNOWLEDGE = 86,
		/// <summary>
		/// Numbering jumps here from 86 straight to 89.
		/// </summary>
		QUICKEN_SPELL = 89,
		ARCANE_THREADS_COUPLING = 90,
		INCREASED_ARCANE_FLOW = 91,
		MANA_COMPRESSION = 92,
		SIPHON_MANA = 93,
		STAFF_DAMAGE_ENCHANTMENT = 94,
		STAFF_RANGE_ENCHANTMENT = 95,
		STEALTH = 96,
		AMBIDEXTROUS_FIGHTING = 97,
		ASSASSINS_SPRINT = 98,
		DAGGER_AFFINITY = 99,
		SHORT_SWORD_AFFINITY = 100,
		POISON_WEAPON = 101,
		ASSASSIN_REFLEXES = 102,
		DODGE_TRAINING = 103,
		BACKSTAB = 104,
		KNIVES_VOLEY = 105,
		CONFUSE_ENEMY = 106,
		TARGET_WEAK_POINT = 107,
		OBSERVE_VICTIM = 108,
		RAPID_CUTS = 109,
		PICK_LOCK = 110,
		FUNGALE_GROWTH = 111,
		DRAGON_SKIN = 112,
		DRAGON_BREATH = 113,
		MAGMA_BLOB_EXPLODE = 114,
		INSECT_SCALE_I = 115,
		THROW_SHADOW_NETS = 116,
		INSECTOID_HATCHING = 117,
		CALL_INSECTOID_ROYAL_GUARD = 118,
		HUNGER_TRAP = 119,
		EXPLOSIVE_TRAP = 120,
		YAGXOR_THE_DEVOURER_SCREAM = 121,
		YAGXOR_THE_DEVOURER_REGENERATION = 122,
		YAGXOR_THE_DEVOURER_SHADOW_PULL = 123,
		SHADOW_BLOB_SCREEM = 124,
		YAGXOR_THE_DEVOURER_GLUTTONY = 125,
		STRIKE_AND_FLY_BY = 126,
		BARRIL_DESTRUCTION = 127,
		WOODEN_CRATE_DESTRUCTION = 128,
		CRATE_EXPLODE = 129,
		SPAWN_RATS_ON_DEATH = 130,
		INCREDIBLE_SPEED = 131,
		VERY_SLOW = 132,
		ON_HIT_RED_WORM_DIVITION_DIVISION = 133,
		HP_DRAINING_ATTACK = 134,
		SPAWN_WOLF_SPIDERLINGS = 135,
		WOLF_SPIDERLING_POISON = 136,
		SHADOW_CONSTRUCT_FLOOR_POUNDING = 137,
		SHADOW_CONSTRUCT_NAIL_ATTACK = 138,
		SHADOW_CONSTRUCT_HIT_AROUND = 139,

		GREAT_FATE = 140,

		/// <summary>
		/// The six aspect ids 141–146 are exactly the ones collected in ASPECT_LINKED_TALENTS in
		/// the druid section.
		/// </summary>
		BEAR_ASPECT = 141,
		HUMANOID_ASPECT = 142,
		TIGER_ASPECT = 143,
		DRAKE_ASPECT = 144,
		SCORPION_ASPECT = 145,
		EAGLE_ASPECT = 146,

		/// <summary>
		/// TIGER_CHARGE and DRUID_DRAGON_BREATH are used by the TigerCharge and DrakeAspectBreathI
		/// fields. Those fields are enabled only under the tiger and drake aspects.
		/// </summary>
		TIGER_CHARGE = 147,
		DRUID_DRAGON_BREATH = 148,
		CORNERED_TIGER = 149,

		EAGLE_LOW_FLIGHT = 150,
		EAGLE_ASPECT_DIVE = 151,
		
		BEAR_ASPECT_PREPARED_BLOW = 152,
		HYBERNATION = 153,

		HARDENED_DRAKE_SCALES = 154,
		DRAKE_TAIL_SWIPE = 155,

		EVOLVED_TOXIC_GLANDS = 156,
		SCORPION_PARALIZING_TOXIN = 157,

		ASPECT_SLOWED_METABOLISM = 158,
		FAST_SHAPESHIFT = 159,

		/// <summary>
		/// This id is separate from KNIVES_VOLEY (105). VolleyOfKnifesNPC uses it, while the player
		/// tiers VolleyOfKnifesI–III use 105.
		/// </summary>
		KNIVES_VOLEY_NPC = 160,
		VINE_PULL = 161,
		DISARM = 162,
		DESTROY_OBSTACLES = 163,
		TROLL_SIZE = 164,
		PERMANENTLY_ON_FIRE = 165,
		/// <summary>
		/// Value 166 is skipped just before this member.
		/// </summary>
		ELECTRICAL_INMUNITY = 167,
		DIRTY_SHOT = 168,
		CORROSIVE_SKIN = 169,
		GHOUL_HUNGER = 170,
		FAST_MOVING = 171,
		/// <summary>
		/// This is the resistance pylon's destruction id. The mana, health and beaming destruction
		/// ids come later, at 180–182.
		/// </summary>
		PILAR_OF_RESISTANCE_DESTRUCTION = 172,
		CENTAUR_MULTISHOT = 173,
		HEZROU_STENCH = 174,


		ORC_WAR_CRY = 175,
		PYLON_OF_RESISTANCE = 176,
		PYLON_OF_MANA_REGENERATION = 177,
		PYLON_OF_HEALTH_REGENERATION = 178,
		PYLON_OF_BEAMING = 179,

		/// <summary>
		/// Together with PILAR_OF_RESISTANCE_DESTRUCTION, these are the ids given to the four
		/// Pylon…Destroyed fields in the NPC region.
		/// </summary>
		PILAR_OF_MANA_REGENERATION_DESTRUCTION = 180,
		PILAR_OF_HEALTH_REGENERATION_DESTRUCTION = 181,
		PILAR_OF_BEAMING_DESTRUCTION = 182,
		DWARF_MARKS_MAN_UNSADDLE = 183,

		CHARGE_AND_BASH = 184,
		TOSS_ENTITY = 185,
		SHADOW_ABOMINATION_SCREAM = 186,
		CREATE_SHADOW_PILLARS = 187,
		SHADOW_ABOMINATION_EYE_RAYS = 188,
		SHADOW_MASS_HEALING_SACRIFICE = 189,
		CALL_SHADOW_MASS = 190,
		SHADOW_ABOMINTAION_TRUE_FORM = 191,
		SHADOW_LORD_HIT_AROUND = 192,
		GREEN_BLOB_POISON_EXPLOTION = 193,
		BLUE_BLOB_FREEZE_EXPLOTION = 194,
		JUMP_OVER = 195,
		FIRST_AID = 196,
		INTIMIDATE = 197,
		FOCUS = 198,
		HEAVY_LIFTER = 199,
		SUMMON_MERCHANT = 200,
		SIDE_STEP_MOVES = 201,
		THOROUGH_CORPSE_LOOTER = 202,
		SPEAR_OF_NUDA_PULL = 203,
		INFINITY_SWORD_COOLDOWN_RESET = 204,
		ANCIENT_STAFF_OF_QTAK_ULTIMATE_POWER = 205,
		THOROS_ENCHANTMENT = 206,
		EASTWOODS_RIFLE = 207,
		TRIGERS_CLAW_CLAW_BITE = 208,
		ANGER_OF_THE_WINDFURY_LORD = 209,
		SUMMON_MAL_ROK_METEOR = 210,
		MARKED_FOR_DEATH = 211,
		WALKERS_OF_FORTUNE = 212,
		ABSORB_KNOWLEDGE = 213,
		BACKSCATTERING_HEATER_SHIELD = 214,
		SPINNING_DIAMANTINE_BUCKLER = 215,
		LAST_STAND = 216,
		GOO_ACID = 217,
		ELVEN_CONSTITUTION = 218,
		OTWOK_WOODEN_BODY = 219,
		NATURES_BALANCE = 220,
		NATURES_CALL = 221,
		COMMAND_BEAST = 222,
		TWO_HANDED_WEAPON_SPECIALIZATION = 223,
		ONE_HANDED_WEAPON_SPECIALIZATION = 224,
		PHASED_SHIELD_COATING = 225,
		LIGHT_OF_FOOT = 226,
		PLACE_LEG_HOLD_TRAP = 227,
		LEG_HOLD_TRAP = 228,
		BARK = 229,
		/// <summary>
		/// Highest value in the enum.
		/// </summary>
		NO_REGENERATION = 230,
	}

    #region Old NPC Talents

    /// <summary>
    /// Mutated Scorpion's poison attack.
    /// </summary>
    public static readonly PassiveTalent mutatedScorpionPoison = new PoisonousAttack(
        TalentId.MUTATED_SCORPION_POISON_ID,
        "monster.ability.mutatedScorpion.poison",
        null,
        -3,
        4,
        0.4f,
        5,
        10,
        ModifierId.MutatedScorpionPoison
    );

    /// <summary>
    /// Mutated Spider's poison atack.
    /// </summary>
    public static readonly PassiveTalent MeanSpiderPoison = new PoisonousAttack(
        TalentId.MUTATED_SPIDER_POISON_ID,
        "monster.ability.jumpSpider.poison",
        null,
        -5,
        4,
        0.5f,
        6,
        12,
        ModifierId.JumpSpiderPoison
    );

    /// <summary>
    /// Champions poison weapon
    /// </summary>
    public static readonly PassiveTalent ChampionPoisonWeapon = new PoisonWeapon("ChampionPoisonWeapon", null, 10)
        .WithSpecifics(0.25f, 5, 5);

    /// <summary>
    /// Pather's hunting charge with unique requirements,
    /// </summary>
    public static readonly ActiveTalent PatherHuntingCharge = new BaseFirstCharge(TalentId.PANTHER_HUNTING_CHARGE, "monster.ability.pahter.huntingCharge", null, ActionType.TalentAction.WithNewEnergyRequirment(500), 4, 1, BaseSpecialEffect.Id.PANTHER_HUNTING_CHARGE, 2);
    public static readonly ActiveTalent AssesinEnergyBoostI = new BaseFirstCharge(TalentId.ASSESIN_ENERGY_BOOST, "monster.ability.assesin.AssesinEnergyBoostI", null, ActionType.TalentAction.WithNewEnergyRequirment(500), 1, 1, BaseSpecialEffect.Id.ASSESIN_ENERGY_BOOST).InformsChange().WithSpecificCoolDown(5);
    public static readonly ActiveTalent AssesinEnergyBoostII = new BaseFirstCharge(TalentId.ASSESIN_ENERGY_BOOST, "monster.ability.assesin.AssesinEnergyBoostII", null, ActionType.TalentAction.WithNewEnergyRequirment(500), 1.5f, 2, BaseSpecialEffect.Id.ASSESIN_ENERGY_BOOST).InformsChange().WithSpecificCoolDown(4);


    /// <summary>
    /// Skeleton warrior camouflage
    /// </summary>
    public static readonly PassiveTalent SkeletonWarriorCamouflage = new BaseCamouflaged(TalentId.SKELETON_WARRIOR_CAMOUFLAGE, "monster.ability.skeletonWarrior.camouflage", 1);

    /// <summary>
    /// Filled with Rats 
    /// </summary>
    public static readonly PassiveTalent FilledWithRats = new BaseDieAndSpawn(TalentId.SPAWN_RATS_ON_DEATH, "monster.ability.greenBlob.dieAndSplit", NPCTemplate.Id.GiantRat, 1, 3, 0.8f);

    /// <summary>
    /// Green blob split
    /// </summary>
    public static readonly PassiveTalent GreenBlobSplit = new BaseDieAndSpawn(TalentId.GREEN_BLOB_DIE_AND_SPLIT, "monster.ability.greenBlob.dieAndSplit", NPCTemplate.Id.GreenBlobSpawn, 0, 2, 0.4f);

    /// <summary>
    /// Green blob poison explosion on death
    /// </summary>
    public static readonly PassiveTalent GreenBlobPoisonExplodeOnDeath = new PoisonExplodeOnDeath(TalentId.GREEN_BLOB_POISON_EXPLOTION, "monster.ability.GreenBlobPoisonExplodeOnDeath")
        .WithSpecifics(1, Dice.d2.X(1), 4, 1, BaseSpecialEffect.Id.POISON_EXPLOTION_RADIUS_1, new Dice[] { Dice.d2, Dice.d2, Dice.d3, Dice.d4 });

    /// <summary>
    /// Blue blob split
    /// </summary>
    public static readonly PassiveTalent BlueBlobSplit = new BaseDieAndSpawn(TalentId.BLUE_BLOB_DIE_AND_SPLIT, "monster.ability.blueBlob.dieAndSplit", NPCTemplate.Id.BlueBlobSpawn, 1, 3, 0.5f);

    /// <summary>
    /// Blue blob freeze explosion on death
    /// </summary>
    public static readonly PassiveTalent BlueBlobFreezeOnDeath = new FreezeExplodeOnDeath(TalentId.BLUE_BLOB_FREEZE_EXPLOTION, "monster.ability.BlueBlobFreezeOnDeath")
        .WithSpecifics(1, Dice.d3.X(2), 6, 2, BaseSpecialEffect.Id.FROST_NOVA, 3, new Dice[] { Dice.d1 });

    /// <summary>
    /// Red blob split
    /// </summary>
    public static readonly PassiveTalent RedBlobSplit = new BaseDieAndSpawn(TalentId.RED_BLOB_DIE_AND_SPLIT, "monster.ability.redBlob.dieAndSplit", NPCTemplate.Id.RedBlobSpawn, 3, 5, 0.55f);

    /// <summary>
    /// Red worm divission
    /// </summary>
    public static readonly PassiveTalent OnHitRedWormDivision = new OnHitSpawn(TalentId.ON_HIT_RED_WORM_DIVITION_DIVISION, "monster.ability.OnHitRedWormDivision", NPCTemplate.Id.RedWormSpawn, 1, BaseSpecialEffect.Id.WORM_SPAWN, true);

    /// <summary>
    /// Insectoid queen generation. Freqwary at death.
    /// </summary>
    public static readonly PassiveTalent insectoidEggHatching = new RespawnsOnDeath(TalentId.INSECTOID_HATCHING, "monster.ability.insectoidEggHatching",
        new NPCTemplate.Id[] {
            NPCTemplate.Id.InsectoidWorker,
            NPCTemplate.Id.InsectoidWorker,
            NPCTemplate.Id.InsectoidWorker,
            NPCTemplate.Id.InsectoidWorker,
            NPCTemplate.Id.InsectoidWarrior,
            NPCTemplate.Id.InsectoidWarrior,
            NPCTemplate.Id.InsectoidWarrior,
            NPCTemplate.Id.InsectoidRoyalGuard,
        }
    ).WithSpecifics(0.35f, 1f).DropItemsOnRealDeath(0.3f, 1, 2);

    /// <summary>
    /// Normal Magma blob explodes after death
    /// </summary>
    public static readonly PassiveTalent MagmaBlobExplode = new ExplodeOnDeath(TalentId.MAGMA_BLOB_EXPLODE, "monster.ability.MagmaBlobExplode", 0.6f, 2.3f, 1.22f);

    /// <summary>
    /// Create blew up
    /// </summary>
    public static readonly PassiveTalent CrateExplode = new ExplodeOnDeath(TalentId.CRATE_EXPLODE, "monster.ability.CrateExplode", 0.8f, 2f, 1.05f);

    /// <summary>
    /// Black Snake's poison
    /// </summary>
    public static readonly PassiveTalent BlackSnakePoison = new PoisonousAttack(
        TalentId.BLACK_SNAKE_POISON,
        "monster.ability.blackSnake.poison",
        null,
        -1,
        2,
        0.35f,
        4, 8,
        ModifierId.BlackSnakePoison
    );

    /// <summary>
    /// Goo armor.
    /// </summary>
    public static readonly PassiveTalent GreenGooArmor = new GooArmor(TalentId.GOO_ARMOR);

    /// <summary>
    /// Goo speed change.
    /// </summary>
    public static readonly PassiveTalent GooEnergy = new BaseMultiplicativeSpeedChange(-1, TalentId.GOO_ENERGY, ModifierId.GooSpeed, "GooSpeed");

    /// <summary>
    /// Acid goo.
    /// </summary>
    public static readonly PassiveTalent GooAcid = new DamageOnHit(TalentId.GOO_ACID, "GooAcid", null)
        .WithSpecifics(1, 1, 0.01f, DamageType.Nature, BaseSpecialEffect.Id.ACID_IMPACT, true)
        .WithSpecificMinDamageToActivate(0);

    /// <summary>
    /// Eagle for NPC tharandum, eagle druid
    /// </summary>
    public static readonly ActiveTalent ShapeshiftToEagle = new TheAncientEagleDruidTharandumShapeShift(
        TalentId.THARANDUM_SHAPESHIFT_TO_EAGLE,
        ShapeShiftingBodyRenderer.BodyForm.TheAncientEagleDruidTharandumEagleForm,
        new Weapon[] {
            ItemRepository.AncientEagleClaws,
            ItemRepository.AncientEagleClaws
        },
        BaseSpecialEffect.Id.NATURE_SHAPE_SHIFT
    );

    /// <summary>
    /// Humanoid for NPC tharandum, eagle druid
    /// </summary>
    public static readonly ActiveTalent ShapeshiftToHumanoid = new TheAncientEagleDruidTharandumShapeShift(
        TalentId.THARANDUM_SHAPESHIFT_TO_HUMANOID,
        ShapeShiftingBodyRenderer.BodyForm.TheAncientEagleDruidTharandumHumanoidForm,
        new Weapon[] {
            ItemRepository.AncientEagleClaws
        },
        BaseSpecialEffect.Id.NATURE_SHAPE_SHIFT
    ).WithSpecificAvgCooldown(5);

    /// <summary>
    /// Dances like a ghost among the affected.
    /// </summary>
    public static readonly PassiveTalent EtherealI = new Ethereal(TalentId.ETHREAL, 1, 0.3f);
    /// <summary>
    /// Tier II of the ethereal talent, on the same TalentId.ETHREAL. It passes 2 and 0.6 where
    /// EtherealI passes 1 and 0.3.
    /// </summary>
    public static readonly PassiveTalent EtherealII = new Ethereal(TalentId.ETHREAL, 2, 0.6f);

    /// <summary>
    /// Resistance/inmunity to FIRE
    /// </summary>
    public static readonly PassiveTalent FireImmunity = new Immunity(TalentId.FIRE_IMMUNITY, "FireImmunity", DamageType.Id.Fire);

    /// <summary>
    /// Built like FireImmunity, with DamageType.Id.Ice. It uses the three-argument Immunity
    /// constructor with no icon path, unlike OtwokPoisonImmunity further down, which passes one.
    /// </summary>
    public static readonly PassiveTalent ColdInmunity = new Immunity(TalentId.COLD_INMUNITY, "ColdImmunity", DamageType.Id.Ice);

    /// <summary>
    /// Electrical counterpart of the two immunities above. Its enum value is 167, far from
    /// FIRE_IMMUNITY (34) and COLD_INMUNITY (37), so related talents are not grouped by id.
    /// </summary>
    public static readonly PassiveTalent ElectricalInmunity = new Immunity(TalentId.ELECTRICAL_INMUNITY, "ElectricalInmunity", DamageType.Id.Electrical);


    /// <summary>
    /// it takes double fire damage
    /// </summary>
    public static readonly PassiveTalent FireVulnerability = new ChangeDamageResistance(TalentId.FIRE_VULNERABILITY, ModifierId.VulnerableToFire, "FireVulnerability", DamageType.Id.Fire, -0.5f);

    /// <summary>
    /// strength 5\7, CON 8/16 Basically a lesser and greater crusted entities
    /// </summary>
    public static readonly PassiveTalent LesserEarthElementalCrust = new AbstractArmorPerfectionist(TalentId.EARTH_ELEMENTAL_CRUST, "EarthElementalCrust", null, 1).WithSpecifics(4, 1, 8f, 0f);
    /// <summary>
    /// Same id and key as the lesser crust, with 2 in place of 1 and specifics 5, 1, 6, 0 instead
    /// of 4, 1, 8, 0. AbstractArmorPerfectionist also backs DwarfSturdiness, DragonSkinI/II and
    /// InsectidQueenScale, each with its own four specifics.
    /// </summary>
    public static readonly PassiveTalent GreaterEarthElementalCrust = new AbstractArmorPerfectionist(TalentId.EARTH_ELEMENTAL_CRUST, "EarthElementalCrust", null, 2).WithSpecifics(5, 1, 6f, 0f);

    /// <summary>
    /// Destrys obstacles ranged 1 
    /// </summary>
    public static readonly ActiveTalent DestroyObstacle = new DestroyObstaclesAround(TalentId.DESTROY_OBSTACLES, "monster.ability.destroy.obstacles", null).WithSpecificCoolDown(0);

    /// <summary>
    /// Speed change 2
    /// </summary>
    public static readonly PassiveTalent IncredibleSpeed = new BaseMultiplicativeSpeedChange(2, TalentId.INCREDIBLE_SPEED, ModifierId.IncredibleSpeed, "IncredibleSpeed");

    /// <summary>
    /// Very slow 55% Speed
    /// </summary>
    public static readonly PassiveTalent VerySlow = new BaseMultiplicativeSpeedChange(0.55f, TalentId.VERY_SLOW, ModifierId.VerySlow, "VerySlow");

    /// <summary>
    /// Very fast movements
    /// </summary>
    public static readonly PassiveTalent FastMovingI = new BaseMultiplicativeMovementCostChange(TalentId.FAST_MOVING, ModifierId.FastMoving, "FastMovingI", null, 1).WithSpecifics(0.75f);

    /// <summary>
    /// Veryy fast movements
    /// </summary>
    public static readonly PassiveTalent FastMovingII = new BaseMultiplicativeMovementCostChange(TalentId.FAST_MOVING, ModifierId.FastMoving, "FastMovingII", null, 2).WithSpecifics(0.5f);

    /// <summary>
    /// Very wolf spiderlings generation
    /// </summary>
    public static readonly PassiveTalent GenerateWolfSpiderlings = new CreateSpawnPerTurn(TalentId.SPAWN_WOLF_SPIDERLINGS, "IncredibleSpeed", NPCTemplate.Id.GiantWolfSpiderling)
        .WithSpecificts(BaseSpecialEffect.Id.SPAWN_SPIDERLINGS, 0.25f, 0.5f, 0.1f);


    /// <summary>
    /// Giant Wolf spider poison
    /// </summary>
    public static readonly PassiveTalent GiantWolfSpiderlingPoison = new PoisonousAttack(
        TalentId.WOLF_SPIDERLING_POISON,
        "monster.ability.WolfSpiderlingPoison",
        null,
        -1,
        50,
        0.9f,
        4, 6,
        ModifierId.WolfSpiderlingPoison
    );

    #region Active

    /// <summary>
    /// Charged hit which requires less energy than base mandatory one.
    /// </summary>
    public static readonly ActiveTalent NPCChargedHitI = new BaseChargedHit(TalentId.CHARGED_HIT, "ability.chargedHit", null, ActionType.TalentAction.WithNewEnergyRequirment(900), 1, BaseSpecialEffect.Id.CHARGED_HIT, 1, 1.5f);

    /// <summary>
    /// Draining
    /// </summary>
    public static readonly ActiveTalent VampireBiteI = new HPDraningAttack("ability.VampireBite", null, 1).WithSpecifics(1, 1.7f, 0.6f, 4, BaseSpecialEffect.Id.VAMPIRE_BITE);

    /// <summary>
    /// No HP REGEN NPC
    /// </summary>
    public static readonly PassiveTalent NoRegeneration = new BaseMultiplicativeHPRegenerationChange(0, TalentId.NO_REGENERATION, ModifierId.NoRegeneration, "NoRegeneration");

    /// <summary>
    /// Regeneration
    /// </summary>
    public static readonly PassiveTalent ShadowLieutenantKxarrRegeneration = new BaseMultiplicativeHPRegenerationChange(1.05f, TalentId.SHADOW_BOSS_REGENERATION, ModifierId.ShadowBossRegeneration, "ShadowBossRegeneration");

    /// <summary>
    /// Shadow scream
    /// </summary>
    public static readonly ActiveTalent ShadowLieutenantKxarrScream = new AbstractDemoralizingShout(TalentId.SHADOW_LIEUTENANT_KXARR_SCREAM, "ShadowLieutenantKxarrScream", null, ActionType.TalentAction, 1, 7)
        .WithSpecifics(250, 6, 6, BaseSpecialEffect.Id.SHADOW_SCREAM_RAD6, 800);

    /// <summary>
    /// Floor pounding
    /// </summary>
    public static readonly ActiveTalent ShadowConstructFloorPounding = new TrembleDungeon(TalentId.SHADOW_CONSTRUCT_FLOOR_POUNDING, "ShadowConstructFloorPounding", null, 1, 8)
        .WithSpecifics(15, Dice.d8.X(12), 0.38f, BaseSpecialEffect.Id.SHADOW_CONSTRUCT_FLOOR_POUNDING, 0.4f);

    /// <summary>
    /// Shadow construct nail attack
    /// </summary>
    public static readonly ActiveTalent ShadowConstructNailAttack = new VolleyOfKnifes(TalentId.SHADOW_CONSTRUCT_NAIL_ATTACK, "ShadowConstructNailAttack", null, 1)
        .WithSpecifics(0.25f, 10, 6, 5);

    /// <summary>
    /// Shadow construct HIt around and two steps back.
    /// </summary>
    public static readonly ActiveTalent ShadowConstructHitAround = new HitAround(TalentId.SHADOW_CONSTRUCT_HIT_AROUND, "ShadowConstructHitAround", null, 1).WithSpecifics(3.8f, 0.6f, 0.3f, 1, 3, BaseSpecialEffect.Id.SHADOW_CONSTRUCT_HIT_AROUND, BaseSpecialEffect.Id.SHADOW_CONSTRUCT_HIT_AROUND_TARGET_FX);

    /// <summary>
    /// Charged hit which requires less energy than base mandatory one.
    /// </summary>
    public static readonly ActiveTalent NPCChargedHitII = new BaseChargedHit(TalentId.CHARGED_HIT, "ability.chargedHit", null, ActionType.TalentAction.WithNewEnergyRequirment(900), 2, BaseSpecialEffect.Id.CHARGED_HIT, 1, 2f);

    /// <summary>
    /// Shadow strike tier I: BaseShadowStrike with 1 and 6, narrowed by WithSpecificRange(1, 5).
    /// Tier II swaps in 2 and 5 and a range of (1, 6).
    /// </summary>
    public static readonly ActiveTalent ShadowStrikeI = new BaseShadowStrike(TalentId.SHADOW_STRIKE, "ability.shadowStrike", null, ActionType.TalentAction, 1, 6)
        .WithSpecificRange(1, 5);

    /// <summary>
    /// Tier II keeps tier I's id and key. Only the two constructor numbers and the second range
    /// value (6 instead of 5) change.
    /// </summary>
    public static readonly ActiveTalent ShadowStrikeII = new BaseShadowStrike(TalentId.SHADOW_STRIKE, "ability.shadowStrike", null, ActionType.TalentAction, 2, 5)
        .WithSpecificRange(1, 6);

    public static readonly PassiveTalent EnrageI = new BaseEnrage(TalentId.ENRAGE, "ability.enrage", 1)
        .WithAudios("Audio/FX/Talents/SFX_Enrage");


    /// <summary>
    /// Same id, key and audio clip as tier I, plus WithSpecifics(1.7, 0.31, 60, 1) applied before
    /// the audio.
    /// </summary>
    public static readonly PassiveTalent EnrageII = new BaseEnrage(TalentId.ENRAGE, "ability.enrage", 2)
        .WithSpecifics(1.7f, 0.31f, 60, 1)
        .WithAudios("Audio/FX/Talents/SFX_Enrage");

    /// <summary>
    /// Regeneratiom
    /// </summary>
    public static readonly PassiveTalent YagxsorTheDevourerRegeneration = new BaseMultiplicativeHPRegenerationChange(1.3f, TalentId.YAGXOR_THE_DEVOURER_REGENERATION, ModifierId.ShadowBossRegeneration, "ShadowBossRegeneration");

    /// <summary>
    /// Built like ShadowLieutenantKxarrScream: same shout type, constructor tail 1 and 7,
    /// SHADOW_SCREAM_RAD6 effect and trailing 800. It passes 300 where that one passes 250.
    /// </summary>
    public static readonly ActiveTalent YagxsorTheDevourerScream = new AbstractDemoralizingShout(TalentId.YAGXOR_THE_DEVOURER_SCREAM, "YagxsorTheDevourerScream", null, ActionType.TalentAction, 1, 7)
        .WithSpecifics(300, 6, 6, BaseSpecialEffect.Id.SHADOW_SCREAM_RAD6, 800);

    /// <summary>
    /// Shadow pull.
    /// It requires no unique entity platform, it just proximity and entity
    /// </summary>
    public static readonly PassiveTalent YagxorTheDevourerShadowPull = new EntityPuller(TalentId.YAGXOR_THE_DEVOURER_SHADOW_PULL, "YagxorTheDevourerShadowPull", null, 1)
        .WithSpecifics(7, 1, BaseSpecialEffect.Id.SHADOW_PULL, 0.45f, 5000);

    /// <summary>
    /// Yagxor tha devourer gluttony. 
    /// It requires no unique entity platform, it just proximity and entity
    /// </summary>
    public static readonly PassiveTalent YagxorTheDevourerGluttony = new ChangeLevelIfNear(TalentId.YAGXOR_THE_DEVOURER_GLUTTONY, "YagxorTheDevourerGluttony", null, 1)
        .WithSpecifics(2, 0.45f, "YAGXOR_THE_DEVOURER_INSIDE")
        .WithFx(BaseSpecialEffect.Id.YAGXOR_THE_DEVOURER_GLUTTONY, true, 0.8f);

    /// <summary>
    /// Scream
    /// </summary>
    public static readonly ActiveTalent ShadowBlobScream = new AbstractDemoralizingShout(TalentId.SHADOW_BLOB_SCREEM, "ShadowBlobScream", null, ActionType.TalentAction, 1, 4).WithSpecifics(240, 3, 1, BaseSpecialEffect.Id.SHADOW_BLOB_SCREAM, 800);

    /// <summary>
    /// Orc war cry
    /// </summary>
    public static readonly ActiveTalent OrcWarCry = new AbstractDemoralizingShout(TalentId.ORC_WAR_CRY, "OrcWarCry", null, ActionType.TalentAction, 1, 5)
        .WithSpecifics(130, 3, 1, BaseSpecialEffect.Id.DEMORALIZING_SHOUT_FX_I, 800);

    /// <summary>
    /// Bark call
    /// </summary>
    public static readonly ActiveTalent Bark = new CallFriends(TalentId.BARK, "Bark", null, ActionType.TalentAction, 1, 8)
        .WithSpecificFX(BaseSpecialEffect.Id.BARK);

    /// <summary>
    /// Attack ignoring blocking. It remains like ability.
    /// </summary>
    public static readonly ActiveTalent StrikeAndFlyByI = new StrikeAndFlyBy(TalentId.STRIKE_AND_FLY_BY, "ability.StrikeAndFlyBy", null, ActionType.TalentAction, 1, 0)
        .WithSpecificRange(1, 5, 1);

    /// <summary>
    /// Attack ignoring blocking.
    /// </summary>
    public static readonly ActiveTalent ChampionStrikeAndFlyBy = new StrikeAndFlyBy(TalentId.STRIKE_AND_FLY_BY, "ability.StrikeAndFlyBy", null, ActionType.TalentAction, 2, 0)
        .WithSpecificRange(1, 4, 0);

    /// <summary>
    /// Charge shadow game keeper.
    /// </summary>
    public static readonly ActiveTalent ShadowGateKeeperCharge = new ChargeAndBash(TalentId.CHARGE_AND_BASH, "ability.ChargeAndBash", null, 1)
        .WithSpecifics(4, 4, 1000, BaseSpecialEffect.Id.GROMS_CHARGE, BaseSpecialEffect.Id.LEAP_ATTACK, 3, 0.2f);

    /// <summary>
    /// The field has the same name as its type. After new, the name is looked up as a type, so this
    /// builds a TossEntitity object rather than reading the field. It takes 2000 and TOSS_TARGET_FX
    /// in the slots where ShadowGateKeeperCharge passes 1000 and its charge effects.
    /// </summary>
    public static readonly ActiveTalent TossEntitity = new TossEntitity(TalentId.TOSS_ENTITY, "ability.TossEntitity", null, 1)
        .WithSpecifics(4, 4, 2000, BaseSpecialEffect.Id.TOSS_TARGET_FX, 1, 1, 0.15f);

    /// <summary>
    /// NPC Confuse enemy talent
    /// </summary>
    public static readonly ActiveTalent ConfuseEnemyNPC = new ConfuseEnemy("BasicConfuseEnemy", "UI/Talents/Assassin/BasicConfuseEnemy", 10)
     .WithSpecifics(1, 2, 2, 7, false, false);

    /// <summary>
    /// Npc siphon mana
    /// </summary>
    public static readonly ActiveTalent SiphonManaNPC = new SiphonMana("GreaterSiphonMana", "UI/Talents/Mage/GreaterSiphonMana", 10).WithSpecificConfig(5, 0.2f, 0.5f, true).WithSpecificCoolDown(5);


    /// <summary>
    /// NCP SHoking Shot
    /// </summary>
    public static readonly ActiveTalent ShockingShotNPC = new ShockingShot("ShockingShotII", "UI/Talents/ShockingShotII", 10)
        .WithSpecifics(450, 4, 6);

    /// <summary>
    /// NPC Disarm using skill and Focus hit.
    /// </summary>
    public static readonly ActiveTalent NPCDisarmI = new Disarm(TalentId.DISARM, "Disarm", null, 10)
        .WithSpecifics(3, 5, 0.5f);
    /// <summary>
    /// The disarm tiers share TalentId.DISARM, the Disarm key and first specifics 3 and 5. The
    /// constructor value steps 10, 11, 12 and the last specific 0.5, 0.7, 0.85.
    /// </summary>
    public static readonly ActiveTalent NPCDisarmII = new Disarm(TalentId.DISARM, "Disarm", null, 11)
        .WithSpecifics(3, 5, 0.7f);

    /// <summary>
    /// Highest disarm tier: 12 and 0.85.
    /// </summary>
    public static readonly ActiveTalent NPCDisarmIII = new Disarm(TalentId.DISARM, "Disarm", null, 12)
        .WithSpecifics(3, 5, 0.85f);

    #endregion

    #region Passive

    /// <summary>
    /// Permanent fire action when colliding.
    /// </summary>
    public static readonly PassiveTalent PermanentlyOnFire = new DamageOnHit(TalentId.PERMANENTLY_ON_FIRE, "OnFire", null)
        .WithSpecifics(1, 0, 0.1f, DamageType.Fire, BaseSpecialEffect.Id.ON_FIRE, true);

    /// <summary>
    /// Corrosive skin damage on hit.
    /// </summary>
    public static readonly PassiveTalent CorrosiveSkinI = new DamageOnHit(TalentId.CORROSIVE_SKIN, "CorrosiveSkinI", null, 1)
        .WithSpecifics(1, 1, 0.05f, DamageType.Nature, BaseSpecialEffect.Id.ACID_IMPACT, false, BaseSpecialEffect.Id.CORROSIVE_SKIN_AOE)
        .WithSpecificMinDamageToActivate(3);

    /// <summary>
    /// Corrosive skin tier II passes 7 and 0.12 against tier I's 1 and 0.05, and raises
    /// WithSpecificMinDamageToActivate from 3 to 8. Both tiers pass false where PermanentlyOnFire
    /// and GooAcid pass true. Both also add CORROSIVE_SKIN_AOE as an extra effect argument.
    /// </summary>
    public static readonly PassiveTalent CorrosiveSkinII = new DamageOnHit(TalentId.CORROSIVE_SKIN, "CorrosiveSkinII", null, 2)
        .WithSpecifics(1, 7, 0.12f, DamageType.Nature, BaseSpecialEffect.Id.ACID_IMPACT, false, BaseSpecialEffect.Id.CORROSIVE_SKIN_AOE)
        .WithSpecificMinDamageToActivate(8);

    /// <summary>
    /// Ghoul hunger talent.
    /// </summary>
    public static readonly ActiveTalent GhoulHungerI = new ConsumeAndGrow(TalentId.GHOUL_HUNGER, "GhoulHungerI", null, 1)
        .SetSpecifics(
            2,
            0.2f, 0.3f,
            9999, 6,
            BaseSpecialEffect.Id.GHOUL_HUNGER,
            BaseSpecialEffect.Id.NONE, 0.9f, 3
        );

    public static readonly ActiveTalent GhoulHungerII = new ConsumeAndGrow(TalentId.GHOUL_HUNGER, "GhoulHungerII", null, 2)
        .SetSpecifics(
            10,
            0.25f, 0.5f,
            9999, 6,
            BaseSpecialEffect.Id.GHOUL_HUNGER,
            BaseSpecialEffect.Id.NONE, 0.9f, 3
        );


    /// <summary>
    /// Area damage of DamageType.Poison registered under ModifierId.HezrouStench. The values 3, 10,
    /// 0.5 and 3.5 come before the damage type and the stench effect.
    /// </summary>
    public static readonly PassiveTalent HezrouStench = new FloodAOEDamage(TalentId.HEZROU_STENCH, ModifierId.HezrouStench, "HezrouStench", null, 1)
        .WithSpecifics(
            3, 10, 0.5f, 3.5f,
            DamageType.Poison,
            BaseSpecialEffect.Id.HEZROU_STENCH
        );

    #region pilars 
    /// <summary>
    /// Pillar of resistance
    /// </summary>
    public static readonly PassiveTalent PylonOfResistanceEnergizer = new PylonOfResistanceEnergizer(TalentId.PYLON_OF_RESISTANCE, ModifierId.PylonResistance, "PylonOfResistanceEnergizer", null, 1)
        .WithSpecifics(EntityFaction.Enemy, 10, 0.9f, BaseSpecialEffect.Id.PYLON_OF_RESISTANCE_RAY);

    /// <summary>
    /// Pillar of mana regeneration
    /// </summary>
    public static readonly PassiveTalent PylonOfManaRegeneration = new PylonOfManaRegeneration(TalentId.PYLON_OF_MANA_REGENERATION, ModifierId.PylonManaRegeneration, "PylonOfManaRegeneration", null, 1)
        .WithSpecifics(EntityFaction.Enemy, 10, 1f, 0.13f, BaseSpecialEffect.Id.PYLON_OF_MANA_REGENERATION_RAY);

    /// <summary>
    /// Pillar of health regeneration.
    /// </summary>
    public static readonly PassiveTalent PylonOfHealthRegeneration = new PylonOfHealthRegeneration(TalentId.PYLON_OF_HEALTH_REGENERATION, ModifierId.PylonHealthRegeneration, "PylonOfHealthRegeneration", null, 1)
        .WithSpecifics(EntityFaction.Enemy, 10, 1.2f, 0.08f, BaseSpecialEffect.Id.PYLON_OF_HEALTH_REGENERATION_RAY);

    /// <summary>
    /// Pillar of beaming
    /// </summary>
    public static readonly PassiveTalent PylonOfBeaming = new PylonOfBeaming(TalentId.PYLON_OF_BEAMING, ModifierId.PylonBeaming, "PylonOfBeaming", null, 1)
        .WithSpecifics(EntityFaction.Enemy, 10, 0.3f, Dice.d2, 0.2f, BaseSpecialEffect.Id.PYLON_OF_BEAMING_RAY);

    #endregion

    /// <summary>
    /// Unsaddle action.
    /// </summary>
    public static readonly PassiveTalent DwarfMarksmanUnsaddleOnDeath = new BaseDieAndSpawn(TalentId.DWARF_MARKS_MAN_UNSADDLE, "monster.ability.DwarfMarksmanUnsaddleOnDeath", NPCTemplate.Id.DwarfArmySoldier, 1, 1, 0.8f);

    #region Shadow abomination

    /// <summary>
    /// Shares the ActionType.TalentAction, 1 and 7 constructor tail with the demoralizing shouts.
    /// It adds Dice.d10.X(8), 10 and true, and ends with 750 where the shouts end with 800.
    /// </summary>
    public static readonly ActiveTalent ShadowAbominationScream = new DamagingScream(TalentId.SHADOW_ABOMINATION_SCREAM, "ShadowAbominationScream", null, ActionType.TalentAction, 1, 7)
        .WithSpecifics(350, 6, Dice.d10.X(8), 10, BaseSpecialEffect.Id.SHADOW_ABOMINATION_SCREAM, true, 750);

    /// <summary>
    /// Places Trap.Id.ShadowPillarIII with PlacementMode.ON_TARGET. WithFXSpecifics pairs
    /// BaseSpecialEffect.Id.NONE at 0 with ABOMINATION_SHADOW_PILLAR_CAST at 0.3, so only the
    /// second slot names a real effect.
    /// </summary>
    public static readonly ActiveTalent CreateShadowPillars = new CreateTrapTalent(
        TalentId.CREATE_SHADOW_PILLARS,
        "CreateShadowPillars",
        null,
        1,
        4
    ).WithSpecifics(3, 6, CreateTrapTalent.PlacementMode.ON_TARGET, 8, Trap.Id.ShadowPillarIII)
    .WithFXSpecifics(
        BaseSpecialEffect.Id.NONE, 0,
        BaseSpecialEffect.Id.ABOMINATION_SHADOW_PILLAR_CAST, 0.3f
     );

    /// <summary>
    /// The effect array holds seven ids, with the top-left and low-left rays each listed twice. The
    /// other values (10, Dice.d8.X(3), 7, DamageType.Shadow, 8, 0.25, false, 0) are positional and
    /// interpreted only by RaysAttack.
    /// </summary>
    public static readonly ActiveTalent ShadowAbominationEyeRays = new RaysAttack(TalentId.SHADOW_ABOMINATION_EYE_RAYS, "ShadowAbominationEyeRays", null, 1).WithSpecifics(
        10,
        Dice.d8.X(3),
        7,
        DamageType.Shadow,
        8, new BaseSpecialEffect.Id[] {
        BaseSpecialEffect.Id.ABOMINATION_TOP_LEFT_EYE_RAY,
        BaseSpecialEffect.Id.ABOMINATION_LOW_LEFT_EYE_RAY,
        BaseSpecialEffect.Id.ABOMINATION_TOP_RIGHT_EYE_RAY,
        BaseSpecialEffect.Id.ABOMINATION_LEFT_EYE_RAY,
        BaseSpecialEffect.Id.ABOMINATION_LOW_RIGHT_EYE_RAY,
        BaseSpecialEffect.Id.ABOMINATION_TOP_LEFT_EYE_RAY,
        BaseSpecialEffect.Id.ABOMINATION_LOW_LEFT_EYE_RAY
    }, 0.25f, false, 0);


    /// <summary>
    /// One shadow mass as a summon, on the farthest free tile up to 6 tiles away; no target needed.
    /// </summary>
    public static readonly ActiveTalent CallShadowMass =
 new CallGuard(TalentId.CALL_SHADOW_MASS, "CallShadowMass", null, 1, 7, NPCTemplate.Id.ShadowMass).WithSpecifics(
            1,
            1,
            true,
            maxDistance: 6,
            needsTarget: false,
            targetTileNeedsToBeFree: true,
            maxSummonDistance: 6

     ).WorkAsSummon()
    ;

    /// <summary>
    /// Spawns NPCTemplate.Id.ShadowLordSohge through the same BaseDieAndSpawn type as the blob
    /// splits. Its 1f is the largest float any BaseDieAndSpawn in this class receives; the others
    /// range from 0.4 to 0.8.
    /// </summary>
    public static readonly PassiveTalent ShadowAbominationTrueForm = new BaseDieAndSpawn(TalentId.SHADOW_ABOMINTAION_TRUE_FORM, "shadow.abomination.true.form", NPCTemplate.Id.ShadowLordSohge, 1, 1, 1f);

    /// <summary>
    /// DieAndHeal with 25, a healing-wave effect, an HP effect and 0.35.
    /// </summary>
    public static readonly ActiveTalent ShadowMassHealingSacrifice = new DieAndHeal(TalentId.SHADOW_MASS_HEALING_SACRIFICE, "monster.ability.ShadowMassHealingSacrifice", null, 1)
        .WithSpecifics(25f, BaseSpecialEffect.Id.SHADOW_MASS_HEALING_WAVE, BaseSpecialEffect.Id.SHADOW_MASS_HP_EFFECT, 0.35f);

    /// <summary>
    /// Same HitAround type as ShadowConstructHitAround and the drake tail swipes. It is the only
    /// one chaining WithSpecificAmountOfMinTargetsForAI(1), and its target effect slot is NONE.
    /// </summary>
    public static readonly ActiveTalent ShadowLordHitAround = new HitAround(TalentId.SHADOW_LORD_HIT_AROUND, "ShadowLordHitAround", null, 1).WithSpecifics(1.5f, 0.3f, 0, 1, 6, BaseSpecialEffect.Id.DRAKE_TAIL_SWIPE, BaseSpecialEffect.Id.NONE).WithSpecificAmountOfMinTargetsForAI(1);

    #endregion

    #region Insectoid

    /// <summary>
    /// Insectoid colossal strike.
    /// </summary>
    public static readonly ActiveTalent InsectoidColossalStrikeI = new InsectoidColossalStrikeI(ActionType.TalentAction.WithNewEnergyRequirment(2000));

    /// <summary>
    /// Insectoid colossal strike.
    /// </summary>
    public static readonly ActiveTalent InsectoidColossalStrikeII = new InsectoidColossalStrikeII(ActionType.TalentAction.WithNewEnergyRequirment(2000));

    /// <summary>
    /// Insectoid warrior and queen
    /// </summary>
    public static readonly ActiveTalent InsectoidLeapAttackI = new InsectoidLeapAttackI(ActionType.TalentAction.WithNewEnergyRequirment(1000));

    #endregion

    #region Trap

    /// <summary>
    /// Specific pilars poisons
    /// </summary>
    public static readonly PassiveTalent PoisonTrapI = new PoisonTrapI(-1, 12, 16, ModifierId.TrapPoison);
    public static readonly PassiveTalent PoisonTrapII = new PoisonTrapII(-3, 12, 16, ModifierId.TrapPoison);
    /// <summary>
    /// Tier III, first value -6.
    /// </summary>
    public static readonly PassiveTalent PoisonTrapIII = new PoisonTrapIII(-6, 12, 16, ModifierId.TrapPoison);
    /// <summary>
    /// Tier IV, first value -10.
    /// </summary>
    public static readonly PassiveTalent PoisonTrapIV = new PoisonTrapIV(-10, 12, 16, ModifierId.TrapPoison);
    /// <summary>
    /// Tier V, first value -20, the largest step between tiers.
    /// </summary>
    public static readonly PassiveTalent PoisonTrapV = new PoisonTrapV(-20, 12, 16, ModifierId.TrapPoison);


    /// <summary>
    /// Spikes pilar
    /// </summary>
    public static readonly PassiveTalent SpikesTrapI = new SpikesTrap(1, ItemRepository.SpikesTrapIWeapon).
        WithCrit(0.01f, 1.2f);

    public static readonly PassiveTalent SpikesTrapII = new SpikesTrap(2, ItemRepository.SpikesTrapIIWeapon).
        WithCrit(0.05f, 1.25f);

    /// <summary>
    /// Tier III: WithCrit(0.1, 1.3).
    /// </summary>
    public static readonly PassiveTalent SpikesTrapIII = new SpikesTrap(3, ItemRepository.SpikesTrapIIIWeapon).
        WithCrit(0.1f, 1.3f);

    /// <summary>
    /// Tier IV: WithCrit(0.2, 1.35).
    /// </summary>
    public static readonly PassiveTalent SpikesTrapIV = new SpikesTrap(4, ItemRepository.SpikesTrapIVWeapon).
        WithCrit(0.2f, 1.35f);

    /// <summary>
    /// Tier V: WithCrit(0.3, 1.4), the highest pair.
    /// </summary>
    public static readonly PassiveTalent SpikesTrapV = new SpikesTrap(5, ItemRepository.SpikesTrapVWeapon).
        WithCrit(0.3f, 1.4f);

    #endregion

    /// <summary>
    /// Human spirit increase critical chance in absense of HP
    /// </summary>
    public static readonly HumanSpirit HumanSpirit = new HumanSpirit(TalentId.HUMAN_SPIRIT, "HumanSpirit", "UI/Talents/HumanSpirit", 5);

    /// <summary>
    /// This PassiveTalent has the sole function of showing the effect of the otwok photosynthesis modifier.
    /// All logic to such effect is written at the OtwokPhotosynthesis file
    /// </summary>
    public static readonly ShowOnlyAbility OtwokPhotosynthesis = new ShowOnlyAbility(TalentId.OTWOK_PHOTOSINTESIS, "OtwokPhotosynthesis", "UI/Talents/OtwokPhotosynthesis", ModifierId.OtwokPhotosynthesis, FixedModifierType.ChangedFoodConsumption);
    /// <summary>
    /// Uses the four-argument Immunity constructor with an icon path, unlike the NPC immunities
    /// above, and takes TalentId.POISON_IMMUNITY.
    /// </summary>
    public static readonly PassiveTalent OtwokPoisonImmunity = new Immunity(TalentId.POISON_IMMUNITY, "OtwokPoisonImmunity", "UI/Talents/OtwokPoisonImmunity", DamageType.Id.Poison);
    /// <summary>
    /// Same ModifierId.VulnerableToFire and -0.5 as the NPC FireVulnerability, but with its own
    /// TalentId and an icon path. Two talents with distinct ids therefore feed one modifier id.
    /// </summary>
    public static readonly PassiveTalent OtwokFireVulnerability = new ChangeDamageResistance(
        TalentId.OTWOK_FIRE_VULNERABILITY,
        ModifierId.VulnerableToFire, "OtwokFireVulnerability", "UI/Talents/OtwokFireVulnerability",
        DamageType.Id.Fire, -0.5f
    );
    /// <summary>
    /// Display-only like OtwokPhotosynthesis. ShowOnlyAbility carries the modifier id and
    /// FixedModifierType.OtwokWoodenBody, and the field is typed ShowOnlyAbility rather than
    /// PassiveTalent.
    /// </summary>
    public static readonly ShowOnlyAbility OtwokWoodenBody = new ShowOnlyAbility(TalentId.OTWOK_WOODEN_BODY, "OtwokWoodenBody", "UI/Talents/OtwokWoodenBody", ModifierId.OtwokWoodenBody, FixedModifierType.OtwokWoodenBody);
    /// <summary>
    /// Same AbstractArmorPerfectionist type as the earth crusts and dragon skins, with specifics 1,
    /// 1, 9, 0 and an icon path.
    /// </summary>
    public static readonly PassiveTalent DwarfSturdiness = new AbstractArmorPerfectionist(TalentId.DWARF_STURDINESS, "DwarfSturdiness", "UI/Talents/DwarfSturdiness", 1)
        .WithSpecifics(1, 1, 9f, 0f);
    /// <summary>
    /// Multiplicative HP regeneration of 1.5 with an icon path. The same type gives NoRegeneration
    /// 0, Hybernation 2 and the shadow bosses 1.05 and 1.3.
    /// </summary>
    public static readonly PassiveTalent TrollRegeneration = new BaseMultiplicativeHPRegenerationChange(1.5f, TalentId.TROLL_REGENERATION, ModifierId.TrollRegeneration, "TrollRegeneration", "UI/Talents/TrollRegeneration");

    /// <summary>
    /// ChangeMaxHP with 1 and 1.3.
    /// </summary>
    public static readonly PassiveTalent TrollSize = new ChangeMaxHP(TalentId.TROLL_SIZE, "TrollSize", "UI/Talents/TrollSize", 1, 1.3f);

    /// <summary>
    /// Food consumption change of 1.1. SlowedMetabolism uses the same type with 0.8.
    /// </summary>
    public static readonly PassiveTalent TrollMetabolism = new BaseFoodConsumptionChange(1.1f, TalentId.TROLL_METABOLISM, ModifierId.TrollMetabolism, "TrollMetabolism", "UI/Talents/TrollMetabolism");
    /// <summary>
    /// BaseMultiplicativeSpeedChange with 0.9. The same type gives VerySlow 0.55, VinscianSpeed
    /// 1.12, IncredibleSpeed 2 and GooEnergy -1.
    /// </summary>
    public static readonly PassiveTalent TrollSlowness = new BaseMultiplicativeSpeedChange(0.9f, TalentId.TROLL_SLOWNESS, ModifierId.TrollSlowness, "TrollSlowness", "UI/Talents/TrollSlowness");
    /// <summary>
    /// The physical and magical cunning talents each pass 0.4 to their additive crit-damage type,
    /// under separate modifier ids.
    /// </summary>
    public static readonly PassiveTalent NagasPhysicalCunning = new PhysicalCritDamageAdditiveModifier(0.4f, TalentId.NAGAS_PHYSICAL_CUNNING, ModifierId.NagasPhysicalCunning, "NagasPhysicalCunning", "UI/Talents/NagasPhysicalCunning");
    public static readonly PassiveTalent NagasMagicalCunning = new MagicalCritDamageAdditiveModifier(0.4f, TalentId.NAGAS_MAGICAL_CUNNING, ModifierId.NagasMagicalCunning, "NagasMagicalCunning", "UI/Talents/NagasMagicalCunning");
    /// <summary>
    /// Ice resistance change of -0.4, against the -0.5 used by both fire vulnerabilities.
    /// </summary>
    public static readonly PassiveTalent NagasColdVulnerability = new ChangeDamageResistance(TalentId.COLD_VULNERABILITY, ModifierId.NagasColdVulnerability, "NagasColdVulnerability", "UI/Talents/NagasColdVulnerability", DamageType.Id.Ice, -0.4f);
    /// <summary>
    /// Speed change of 1.12 with an icon path.
    /// </summary>
    public static readonly PassiveTalent VinscianSpeed = new BaseMultiplicativeSpeedChange(1.12f, TalentId.VINSCIAN_SPEED, ModifierId.VinscianSpeed, "VinscianSpeed", "UI/Talents/VinscianSpeed");
    /// <summary>
    /// NPC volley on TalentId.KNIVES_VOLEY_NPC that reuses the VolleyOfKnifesI key and icon. Its
    /// specifics 0.4, 4, 3, 4 match none of the player tiers.
    /// </summary>
    public static readonly ActiveTalent VolleyOfKnifesNPC = new VolleyOfKnifes(TalentId.KNIVES_VOLEY_NPC, "VolleyOfKnifesI", "UI/Talents/Assassin/VolleyOfKnifesI", 1).WithSpecifics(0.4f, 4, 3, 4);
    /// <summary>
    /// BaseChangeLineOfSight with 1.
    /// </summary>
    public static readonly PassiveTalent ElvesSight = new BaseChangeLineOfSight(1, TalentId.ELVES_SIGHT, ModifierId.ElvesSight, "ElvesSight", "UI/Talents/ElvesSight");
    /// <summary>
    /// The item and float arrays pair by index: 0.50 with the regular mana gem, 0.35 with the great
    /// one and 0.15 with the epic one, summing to 1.0. The period passed is TICKS_IN_A_DAY * 2 =
    /// 576 ticks. SetInfluencedByFate is chained after construction.
    /// </summary>
    public static readonly ActiveTalent ElvesAstralConnection = new BaseCreateItem(new Item[] { ItemRepository.ManaGemRegular, ItemRepository.ManaGemGreat, ItemRepository.ManaGemEpic }, new float[] { 0.50f, 0.35f, 0.15f }, TICKS_IN_A_DAY * 2, TalentId.ELVES_ASTRAL_CONNECTION, "ElvesAstralConnection", "UI/Talents/ElvesAstralConnection", 1, BaseSpecialEffect.Id.CREATE_FOOD_SPELL).SetInfluencedByFate();

    /// <summary>
    /// PoolAttributes is called positionally here (0, 0, 0, 1, 0, 1, 0). Which two attributes get 1
    /// depends on that method's parameter order; the Great* fields use named arguments instead. The
    /// 0.1 is passed alongside.
    /// </summary>
    public static readonly PassiveTalent ElvesConstitution = new ChangeAttributesPassive(Attributes.PoolAttributes(0, 0, 0, 1, 0, 1, 0), 0.1f, TalentId.ELVEN_CONSTITUTION, ModifierId.ElvesConstitution, "ElvenConstitution", "UI/Talents/ElvenConstitution");
    /// <summary>
    /// The modifier order readonly static is equivalent to static readonly. JumpOver is configured
    /// with SetSpecifics(200, 10).
    /// </summary>
    public readonly static ActiveTalent JumpOver = new JumpOver(TalentId.JUMP_OVER, "JumpOver", "UI/Talents/JumpOver", ActionType.TalentAction, 1)
                                                        .SetSpecifics(200, 10);

    /// <summary>
    /// TICKS_IN_AN_HOUR * 30 = 360 ticks, passed next to 5000. The earlier values are 0.15, Dice.d6
    /// and 0.5.
    /// </summary>
    public readonly static ActiveTalent FirstAid = new HealSelf(TalentId.FIRST_AID, "FirstAid", "UI/Talents/FirstAid", ActionType.TalentAction, 1)
                                                        .SetSpecifics(0.15f, Dice.d6, 0.5f, BaseSpecialEffect.Id.FIRST_AID, TICKS_IN_AN_HOUR * 30, 5000);

    /// <summary>
    /// TICKS_IN_AN_HOUR * 2 = 24 ticks, after 5 and 0.1.
    /// </summary>
    public readonly static ActiveTalent Intimidate = new Intimidate(TalentId.INTIMIDATE, "Intimidate", "UI/Talents/Intimidate", 1)
                                                            .SetSpecifics(5, 0.1f, TICKS_IN_AN_HOUR * 2);

    /// <summary>
    /// Focus with SetSpecifics(1, 0, 8).
    /// </summary>
    public readonly static ActiveTalent Focus = new Focus(TalentId.FOCUS, "Focus", "UI/Talents/Focus", ActionType.TalentAction, 1).SetSpecifics(1f, 0, 8);

    /// <summary>
    /// CarryMoreWeight with 1.3.
    /// </summary>
    public readonly static PassiveTalent HeavyLifter = new CarryMoreWeight(TalentId.HEAVY_LIFTER, "HeavyLifter", "UI/Talents/HeavyLifter", 1, 1.3f);

    /// <summary>
    /// TICKS_IN_AN_HOUR * 72 = 864 ticks, the same number CallInsectoidRoyalGuard gets from
    /// TICKS_IN_A_DAY * 3.
    /// </summary>
    public readonly static ActiveTalent SummonMerchant = new SummonMerchant(TalentId.SUMMON_MERCHANT, "SummonMerchant", "UI/Talents/SummonMerchant", 1, TICKS_IN_AN_HOUR * 72);

    /// <summary>
    /// Ties ModifierId.SideStepMoves to StatusEffect.Id.SideStepMoves. The specifics are 0.5, 0, 3
    /// and 16, followed by its FX.
    /// </summary>
    public readonly static ActiveTalent SideStepMoves = new FlatDodgeIncrease(TalentId.SIDE_STEP_MOVES, "SideStepMoves", "UI/Talents/SideStepMoves", 1, ModifierId.SideStepMoves, StatusEffect.Id.SideStepMoves)
                                                            .SetSpecifics(0.5f, 0, 3, 16, BaseSpecialEffect.Id.SIDE_STEP_MOVES_FX);

    /// <summary>
    /// ChangeLootAmount with 1.1 under ModifierId.ThoroughCorpseLooter.
    /// </summary>
    public readonly static PassiveTalent ThoroughCorpseLooter = new ChangeLootAmount(TalentId.THOROUGH_CORPSE_LOOTER, "ThoroughCorpseLooter", "UI/Talents/ThoroughCorpseLooter", 1, 1.1f, ModifierId.ThoroughCorpseLooter);

    #endregion

    #endregion

    #region Player

    /// <summary>
    /// Both anti-magic tiers are built only with true; no id, key or numbers are passed here.
    /// </summary>
    public static readonly PassiveTalent WarriorsResistanceTrainingI = new AntiMagicTrainingI(true);
    public static readonly PassiveTalent WarriorsResistanceTrainingII = new AntiMagicTrainingII(true);

    #region Bonus
    /// <summary>
    /// Two-handed tiers set .2 and .35; the one-handed tiers below use the same pair.
    /// </summary>
    public static readonly PassiveTalent TwoHandedWeaponsSpecializationI = new TwoHandedSpecialization("TwoHandedWeaponsSpecializationI",
                                                                                                "UI/Talents/Warrior/TwoHandedWeaponsSpecializationI",
                                                                                                1)
                                                                            .WithSpecifics(.2f);
    /// <summary>
    /// Tier II, .35.
    /// </summary>
    public static readonly PassiveTalent TwoHandedWeaponsSpecializationII = new TwoHandedSpecialization("TwoHandedWeaponsSpecializationII",
                                                                                                "UI/Talents/Warrior/TwoHandedWeaponsSpecializationII",
                                                                                                2)
                                                                            .WithSpecifics(.35f);


    /// <summary>
    /// One-handed tier I, .2, with the same shape as the two-handed tier.
    /// </summary>
    public static readonly PassiveTalent OneHandedWeaponsSpecializationI = new OneHandedSpecialization("OneHandedWeaponsSpecializationI",
                                                                                                "UI/Talents/Warrior/OneHandedWeaponsSpecializationI",
                                                                                                1)
                                                                            .WithSpecifics(.2f);
    /// <summary>
    /// One-handed tier II, .35.
    /// </summary>
    public static readonly PassiveTalent OneHandedWeaponsSpecializationII = new OneHandedSpecialization("OneHandedWeaponsSpecializationII",
                                                                                                "UI/Talents/Warrior/OneHandedWeaponsSpecializationII",
                                                                                                2)
                                                                            .WithSpecifics(.35f);

    /// <summary>
    /// Built with only its key, icon path and 1; nothing is chained.
    /// </summary>
    public static readonly PassiveTalent PhasedShieldCoating = new PhasedShieldCoating("PhasedShieldCoating",
                                                                                        "UI/Talents/Warrior/PhasedShieldCoating",
                                                                                        1);

    #endregion

    #region WarriorTalents

    /// <summary>
    /// This talent boost Warrior damage based on the HP percentage.
    /// <para/> Very fun against big monsters, 
    /// </summary>
    public static readonly PassiveTalent WarriorsVengeance = new WarriorsVengeance().WithRarity(TalentRarity.LEGENDARY) as PassiveTalent;

    /// <summary>
    /// Charge and double hit.
    /// </summary>
    public static readonly ActiveTalent LeapAttackI = new LeapAttackI(ActionType.TalentAction.WithNewEnergyRequirment(1000)).WithRarity(TalentRarity.COMMON) as ActiveTalent;
    /// <summary>
    /// WithRarity's result is cast with as. If the returned object is not an ActiveTalent, as gives
    /// null instead of throwing, so the field would hold null. The leap tiers run COMMON, UNCOMMON,
    /// RARE and all use 1000 energy.
    /// </summary>
    public static readonly ActiveTalent LeapAttackII = new LeapAttackII(ActionType.TalentAction.WithNewEnergyRequirment(1000)).WithRarity(TalentRarity.UNCOMMON) as ActiveTalent;
    /// <summary>
    /// Leap tier III, RARE.
    /// </summary>
    public static readonly ActiveTalent LeapAttackIII = new LeapAttackIII(ActionType.TalentAction.WithNewEnergyRequirment(1000)).WithRarity(TalentRarity.RARE) as ActiveTalent;

    /// <summary>
    /// Colossal strike tiers use 2000 energy. Their rarities are UNCOMMON, UNCOMMON and LEGENDARY.
    /// </summary>
    public static readonly ActiveTalent ColossalStrikeI = new ColossalStrikeI(ActionType.TalentAction.WithNewEnergyRequirment(2000)).WithRarity(TalentRarity.UNCOMMON) as ActiveTalent;
    /// <summary>
    /// Tier II keeps UNCOMMON like tier I.
    /// </summary>
    public static readonly ActiveTalent ColossalStrikeII = new ColossalStrikeII(ActionType.TalentAction.WithNewEnergyRequirment(2000)).WithRarity(TalentRarity.UNCOMMON) as ActiveTalent;
    /// <summary>
    /// Tier III is LEGENDARY, like WarriorsVengeance.
    /// </summary>
    public static readonly ActiveTalent ColossalStrikeIII = new ColossalStrikeIII(ActionType.TalentAction.WithNewEnergyRequirment(2000)).WithRarity(TalentRarity.LEGENDARY) as ActiveTalent;

    /// <summary>
    /// Threat is set to TALENT_BASE_THREAD * 2.5 with 1200 energy; tier II repeats both values.
    /// </summary>
    public static readonly ActiveTalent WhirlwindAttackI = new WhirlwindAttackI(ActionType.TalentAction.WithNewEnergyRequirment(1200)).WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 2.5f);

    /// <summary>
    /// Same energy and threat multiplier as tier I.
    /// </summary>
    public static readonly ActiveTalent WhirlwindAttackII = new WhirlwindAttackII(ActionType.TalentAction.WithNewEnergyRequirment(1200)).WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 2.5f);

    /// <summary>
    /// Shield bash generates TALENT_BASE_THREAD * 3, the largest multiplier in this class, with
    /// 1000 energy.
    /// </summary>
    public static readonly ActiveTalent ShieldBashI = new ShieldBashI(ActionType.TalentAction.WithNewEnergyRequirment(1000)).WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 3);

    /// <summary>
    /// Same energy and threat as tier I.
    /// </summary>
    public static readonly ActiveTalent ShieldBashII = new ShieldBashII(ActionType.TalentAction.WithNewEnergyRequirment(1000)).WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 3);

    #region Bonuses

    /// <summary>
    /// Base strength
    /// </summary>
    public static readonly PassiveTalent GreatStrengthI = new BaseGreatAttribute(TalentId.GREAT_STRENGTH_ID,
                                                                    "GreatStrengthI",
                                                                    "UI/Talents/GreatStrengthI",
                                                                    1).WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(
                                                                                                strength: 6)
                                                                        )
                                                                        .WithRarity(TalentRarity.COMMON) as PassiveTalent;

    /// <summary>
    /// The named argument strength: 15 leaves the other PoolAttributes parameters at their
    /// defaults. Strength tiers give 6, 15 and 30.
    /// </summary>
    public static readonly PassiveTalent GreatStrengthII = new BaseGreatAttribute(TalentId.GREAT_STRENGTH_ID,
                                                                    "GreatStrengthII",
                                                                    "UI/Talents/GreatStrengthII",
                                                                    2).WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(
                                                                                                strength: 15)
                                                                        )
                                                                        .WithRarity(TalentRarity.RARE) as PassiveTalent;

    /// <summary>
    /// Tier III: 30 strength, RARE like tier II.
    /// </summary>
    public static readonly PassiveTalent GreatStrengthIII = new BaseGreatAttribute(TalentId.GREAT_STRENGTH_ID,
                                                                    "GreatStrengthIII",
                                                                    "UI/Talents/GreatStrengthIII",
                                                                    3).WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(
                                                                                                strength: 30)
                                                                        )
                                                                        .WithRarity(TalentRarity.RARE) as PassiveTalent;

    /// <summary>
    /// Constitution tiers give 6, 15 and 30, rated COMMON, UNCOMMON and RARE.
    /// </summary>
    public static readonly PassiveTalent GreatConstitutionI = new BaseGreatAttribute(TalentId.GREAT_CONSTITUTION_ID,
                                                                        "GreatConstitutionI",
                                                                        "UI/Talents/GreatConstitutionI",
                                                                        1).WithSpecificAttributeIncrease(
                                                                                Attributes.PoolAttributes(
                                                                                                    constitution: 6)
                                                                            )
                                                                            .WithRarity(TalentRarity.COMMON) as PassiveTalent;

    /// <summary>
    /// Tier II, 15 constitution.
    /// </summary>
    public static readonly PassiveTalent GreatConstitutionII = new BaseGreatAttribute(TalentId.GREAT_CONSTITUTION_ID,
                                                                        "GreatConstitutionII",
                                                                        "UI/Talents/GreatConstitutionII",
                                                                        2).WithSpecificAttributeIncrease(
                                                                                Attributes.PoolAttributes(
                                                                                                    constitution: 15)
                                                                            )
                                                                            .WithRarity(TalentRarity.UNCOMMON) as PassiveTalent;

    /// <summary>
    /// Tier III, 30 constitution.
    /// </summary>
    public static readonly PassiveTalent GreatConstitutionIII = new BaseGreatAttribute(TalentId.GREAT_CONSTITUTION_ID,
                                                                        "GreatConstitutionIII",
                                                                        "UI/Talents/GreatConstitutionIII",
                                                                        3).WithSpecificAttributeIncrease(
                                                                                Attributes.PoolAttributes(
                                                                                                    constitution: 30)
                                                                            )
                                                                            .WithRarity(TalentRarity.RARE) as PassiveTalent;

    /// <summary>
    /// Agility tiers start at UNCOMMON and end at RARE.
    /// </summary>
    public static readonly PassiveTalent GreatAgilityI = new BaseGreatAttribute(TalentId.GREAT_AGILITY,
                                                                    "GreatAgilityI",
                                                                    "UI/Talents/GreatAgilityI",
                                                                    1).WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(
                                                                                                agility: 6)
                                                                        )
                                                                        .WithRarity(TalentRarity.UNCOMMON) as PassiveTalent;

    /// <summary>
    /// Tier II, 15 agility.
    /// </summary>
    public static readonly PassiveTalent GreatAgilityII = new BaseGreatAttribute(TalentId.GREAT_AGILITY,
                                                                    "GreatAgilityII",
                                                                    "UI/Talents/GreatAgilityII",
                                                                    2).WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(
                                                                                                agility: 15)
                                                                        )
                                                                        .WithRarity(TalentRarity.UNCOMMON) as PassiveTalent;

    /// <summary>
    /// Tier III, 30 agility.
    /// </summary>
    public static readonly PassiveTalent GreatAgilityIII = new BaseGreatAttribute(TalentId.GREAT_AGILITY,
                                                                    "GreatAgilityIII",
                                                                    "UI/Talents/GreatAgilityIII",
                                                                    3).WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(
                                                                                                agility: 30)
                                                                        )
                                                                        .WithRarity(TalentRarity.RARE) as PassiveTalent;

    /// <summary>
    /// Perception tiers follow the same 6/15/30 steps and UNCOMMON, UNCOMMON, RARE rarities as
    /// agility.
    /// </summary>
    public static readonly PassiveTalent GreatPerceptionI = new BaseGreatAttribute(TalentId.GREAT_PERCEPTION,
                                                                        "GreatPerceptionI",
                                                                        "UI/Talents/GreatPerceptionI",
                                                                        1).WithSpecificAttributeIncrease(
                                                                                Attributes.PoolAttributes(
                                                                                                    perception: 6)
                                                                            )
                                                                            .WithRarity(TalentRarity.UNCOMMON) as PassiveTalent;

    /// <summary>
    /// Tier II, 15 perception.
    /// </summary>
    public static readonly PassiveTalent GreatPerceptionII = new BaseGreatAttribute(TalentId.GREAT_PERCEPTION,
                                                                        "GreatPerceptionII",
                                                                        "UI/Talents/GreatPerceptionII",
                                                                        2).WithSpecificAttributeIncrease(
                                                                                Attributes.PoolAttributes(
                                                                                                    perception: 15)
                                                                            )
                                                                            .WithRarity(TalentRarity.UNCOMMON) as PassiveTalent;

    /// <summary>
    /// Tier III, 30 perception.
    /// </summary>
    public static readonly PassiveTalent GreatPerceptionIII = new BaseGreatAttribute(TalentId.GREAT_PERCEPTION,
                                                                        "GreatPerceptionIII",
                                                                        "UI/Talents/GreatPerceptionIII",
                                                                        3).WithSpecificAttributeIncrease(
                                                                                Attributes.PoolAttributes(
                                                                                                    perception: 30)
                                                                            )
                                                                            .WithRarity(TalentRarity.RARE) as PassiveTalent;

    #endregion

    #endregion

    #region Mage Talents

    /// <summary>
    /// The mage tiers skip WithRarity, so no as cast is needed. WithSpecificAttributeIncrease
    /// already returns a type assignable to PassiveTalent. Spell power tiers give 6, 15 and 30.
    /// </summary>
    public static readonly PassiveTalent GreatSpellPowerI = new BaseGreatAttribute(TalentId.GREAT_SPELLPOWER,
                                                                        "GreaterSpellPowerI",
                                                                        "UI/Talents/Mage/GreaterSpellPowerI",
                                                                        1)
                                                                        .WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(spellPower: 6)
                                                                        );

    /// <summary>
    /// Tier II, 15 spell power.
    /// </summary>
    public static readonly PassiveTalent GreatSpellPowerII = new BaseGreatAttribute(TalentId.GREAT_SPELLPOWER,
                                                                        "GreaterSpellPowerII",
                                                                        "UI/Talents/Mage/GreaterSpellPowerII",
                                                                        2)
                                                                        .WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(spellPower: 15)
                                                                        );

    /// <summary>
    /// Tier III, 30 spell power.
    /// </summary>
    public static readonly PassiveTalent GreatSpellPowerIII = new BaseGreatAttribute(TalentId.GREAT_SPELLPOWER,
                                                                        "GreaterSpellPowerIII",
                                                                        "UI/Talents/Mage/GreaterSpellPowerIII",
                                                                        3)
                                                                        .WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(spellPower: 30)
                                                                        );

    /// <summary>
    /// Intelligence tiers give 6, 15 and 30, also without a rarity.
    /// </summary>
    public static readonly PassiveTalent GreatIntelligenceI = new BaseGreatAttribute(TalentId.GREAT_INTELLIGENCE,
                                                                        "GreaterIntelligenceI",
                                                                        "UI/Talents/Mage/GreaterIntelligenceI",
                                                                        1)
                                                                        .WithSpecificAttributeIncrease(
                                                                        Attributes.PoolAttributes(intelligence: 6)
                                                                    );

    /// <summary>
    /// Tier II, 15 intelligence.
    /// </summary>
    public static readonly PassiveTalent GreatIntelligenceII = new BaseGreatAttribute(TalentId.GREAT_INTELLIGENCE,
                                                                        "GreaterIntelligenceII",
                                                                        "UI/Talents/Mage/GreaterIntelligenceII",
                                                                        2)
                                                                        .WithSpecificAttributeIncrease(
                                                                        Attributes.PoolAttributes(intelligence: 15)
                                                                    );

    /// <summary>
    /// Tier III, 30 intelligence.
    /// </summary>
    public static readonly PassiveTalent GreatIntelligenceIII = new BaseGreatAttribute(TalentId.GREAT_INTELLIGENCE,
                                                                        "GreaterIntelligenceIII",
                                                                        "UI/Talents/Mage/GreaterIntelligenceIII",
                                                                        3)
                                                                        .WithSpecificAttributeIncrease(
                                                                        Attributes.PoolAttributes(intelligence: 30)
                                                                    );

    /// <summary>
    /// Unlike the spell power and intelligence fields, fate chains WithRarity and so needs the as
    /// cast. It uses TalentId.GREAT_FATE (140).
    /// </summary>
    public static readonly PassiveTalent GreatFateI = new BaseGreatAttribute(TalentId.GREAT_FATE,
                                                                        "GreatFateI",
                                                                        "UI/Talents/GreatFateI",
                                                                        1)
                                                                        .WithSpecificAttributeIncrease(
                                                                            Attributes.PoolAttributes(fate: 6)
                                                                        )
                                                                        .WithRarity(TalentRarity.UNCOMMON) as PassiveTalent;

    /// <summary>
    /// Tier II, 15 fate, RARE.
    /// </summary>
    public static readonly PassiveTalent GreatFateII = new BaseGreatAttribute(TalentId.GREAT_FATE,
                                                                    "GreatFateII",
                                                                    "UI/Talents/GreatFateII",
                                                                    2)
                                                                    .WithSpecificAttributeIncrease(
                                                                        Attributes.PoolAttributes(fate: 15)
                                                                    )
                                                                    .WithRarity(TalentRarity.RARE) as PassiveTalent;

    /// <summary>
    /// Tier III, 30 fate, RARE.
    /// </summary>
    public static readonly PassiveTalent GreatFateIII = new BaseGreatAttribute(TalentId.GREAT_FATE,
                                                                    "GreatFateIII",
                                                                    "UI/Talents/GreatFateIII",
                                                                    3)
                                                                    .WithSpecificAttributeIncrease(
                                                                        Attributes.PoolAttributes(fate: 30)
                                                                    )
                                                                    .WithRarity(TalentRarity.RARE) as PassiveTalent;

    #region Bonus

    /// <summary>
    /// SetDamageEnhancement(0.8).
    /// </summary>
    public static readonly PassiveTalent StaffDamageEnchantments = new StaffDamageEnchantment("StaffDamageEnchantments",
        "UI/Talents/Mage/StaffDamageEnchantments", 1)
        .SetDamageEnhancement(0.8f);

    /// <summary>
    /// SetRangeEnhancement(1).
    /// </summary>
    public static readonly PassiveTalent StaffRangeEnchantment = new StaffRangeEnchantment("StaffRangeEnchantments", "UI/Talents/Mage/StaffRangeEnchantments", 1)
        .SetRangeEnhancement(1);

    /// <summary>
    /// ManaCompression tiers pass 1.2, 1.45 and 2 to SetMaxManaModifier.
    /// </summary>
    public static readonly PassiveTalent ManaCompressionI = new ManaCompression("ManaCompressionI", "UI/Talents/Mage/ManaCompressionI", 1)
        .SetMaxManaModifier(1.2f);

    /// <summary>
    /// Tier II, 1.45.
    /// </summary>
    public static readonly PassiveTalent ManaCompressionII = new ManaCompression("ManaCompressionII", "UI/Talents/Mage/ManaCompressionII", 2)
        .SetMaxManaModifier(1.45f);

    /// <summary>
    /// Tier III, 2.
    /// </summary>
    public static readonly PassiveTalent ManaCompressionIII = new ManaCompression("ManaCompressionIII", "UI/Talents/Mage/ManaCompressionIII", 3)
        .SetMaxManaModifier(2f);

    /// <summary>
    /// Arcane thread additions of 2, 5 and 10 across the tiers.
    /// </summary>
    public static readonly PassiveTalent EnhancedArcaneWeaveI = new EnhancedArcaneWeave("EnhancedArcaneWeaveI", "UI/Talents/Mage/EnhancedArcaneWeaveI", 1)
        .SetTotalArcaneThreadsAddition(2);

    /// <summary>
    /// Tier II, 5.
    /// </summary>
    public static readonly PassiveTalent EnhancedArcaneWeaveII = new EnhancedArcaneWeave("EnhancedArcaneWeaveII", "UI/Talents/Mage/EnhancedArcaneWeaveII", 2)
        .SetTotalArcaneThreadsAddition(5);

    /// <summary>
    /// Tier III, 10.
    /// </summary>
    public static readonly PassiveTalent EnhancedArcaneWeaveIII = new EnhancedArcaneWeave("EnhancedArcaneWeaveIII", "UI/Talents/Mage/EnhancedArcaneWeaveIII", 3)
        .SetTotalArcaneThreadsAddition(10);

    #endregion

    #endregion

    #region Assasin Talents

    /// <summary>
    /// Stealth tiers lower the second constructor value 5, 4, 3. Their specifics step (.25, 0),
    /// (.5, .05), (.75, .12).
    /// </summary>
    public static readonly ActiveTalent StealthI = new Stealth("StealthI", "UI/Talents/Assassin/StealthI", 1, 5)
        .SetSpecifics(.25f, 0f);

    /// <summary>
    /// Tier II: 4, .5 and .05.
    /// </summary>
    public static readonly ActiveTalent StealthII = new Stealth("StealthII", "UI/Talents/Assassin/StealthII", 2, 4)
        .SetSpecifics(.5f, .05f);

    /// <summary>
    /// Tier III: 3, .75 and .12.
    /// </summary>
    public static readonly ActiveTalent StealthIII = new Stealth("StealthIII", "UI/Talents/Assassin/StealthIII", 3, 3)
        .SetSpecifics(.75f, .12f);

    /// <summary>
    /// Sprint tiers keep 6. The first specific falls .6, .5, .4 while the second rises 250, 350,
    /// 500 and the last 2, 3, 4; only tier III passes true.
    /// </summary>
    public static readonly ActiveTalent AssassinsSprintI = new AssassinsSprint("AssassinsSprintI", "UI/Talents/Assassin/AssassinsSprintI", 1, 6)
        .SetSpecifics(.6f, 250, false, 2);

    /// <summary>
    /// Tier II: .5, 350, false, 3.
    /// </summary>
    public static readonly ActiveTalent AssassinsSprintII = new AssassinsSprint("AssassinsSprintII", "UI/Talents/Assassin/AssassinsSprintII", 2, 6)
        .SetSpecifics(.5f, 350, false, 3);

    /// <summary>
    /// Tier III is the only sprint with true.
    /// </summary>
    public static readonly ActiveTalent AssassinsSprintIII = new AssassinsSprint("AssassinsSprintIII", "UI/Talents/Assassin/AssassinsSprintIII", 3, 6)
        .SetSpecifics(.4f, 500, true, 4);

    /// <summary>
    /// Backstab tiers pass 2, 3 and 4.
    /// </summary>
    public static readonly PassiveTalent BackstabI = new Backstab("BackstabI", "UI/Talents/Assassin/BackstabI", 1)
        .WithSpecifics(2f);

    /// <summary>
    /// Tier II, 3.
    /// </summary>
    public static readonly PassiveTalent BackstabII = new Backstab("BackstabII", "UI/Talents/Assassin/BackstabII", 2)
        .WithSpecifics(3f);
    /// <summary>
    /// Tier III, 4.
    /// </summary>
    public static readonly PassiveTalent BackstabIII = new Backstab("BackstabIII", "UI/Talents/Assassin/BackstabII", 3)
        .WithSpecifics(4f);

    /// <summary>
    /// Player volley tiers share TalentId.KNIVES_VOLEY. Their specifics step (0.5, 3, 2), (0.6, 4,
    /// 3), (0.7, 5, 4), with the last value always 4.
    /// </summary>
    public static readonly ActiveTalent VolleyOfKnifesI = new VolleyOfKnifes(TalentId.KNIVES_VOLEY, "VolleyOfKnifesI", "UI/Talents/Assassin/VolleyOfKnifesI", 1).WithSpecifics(0.5f, 3, 2, 4);
    /// <summary>
    /// Tier II: 0.6, 4, 3, 4.
    /// </summary>
    public static readonly ActiveTalent VolleyOfKnifesII = new VolleyOfKnifes(TalentId.KNIVES_VOLEY, "VolleyOfKnifesII", "UI/Talents/Assassin/VolleyOfKnifesII", 2).WithSpecifics(0.6f, 4, 3, 4);
    /// <summary>
    /// Tier III: 0.7, 5, 4, 4.
    /// </summary>
    public static readonly ActiveTalent VolleyOfKnifesIII = new VolleyOfKnifes(TalentId.KNIVES_VOLEY, "VolleyOfKnifesIII", "UI/Talents/Assassin/VolleyOfKnifesIII", 3).WithSpecifics(0.7f, 5, 4, 4);

    /// <summary>
    /// Player confuse tiers keep 4 and 8. ConfuseEnemyNPC reuses this BasicConfuseEnemy key with 10
    /// and different specifics.
    /// </summary>
    public static readonly ActiveTalent BasicConfuseEnemy = new ConfuseEnemy("BasicConfuseEnemy", "UI/Talents/Assassin/BasicConfuseEnemy", 1)
        .WithSpecifics(4, 8, 5, 8, true, false);

    /// <summary>
    /// Differs from the basic tier only in the final bool, now true.
    /// </summary>
    public static readonly ActiveTalent AdvancedConfuseEnemy = new ConfuseEnemy("AdvancedConfuseEnemy", "UI/Talents/Assassin/AdvancedConfuseEnemy", 2)
        .WithSpecifics(4, 8, 5, 8, true, true);

    /// <summary>
    /// Also raises 5 to 6 and adds Dice.d2.X(1) as a seventh argument.
    /// </summary>
    public static readonly ActiveTalent ExpertConfuseEnemy = new ConfuseEnemy("ExpertConfuseEnemy", "UI/Talents/Assassin/ExpertConfuseEnemy", 3)
        .WithSpecifics(4, 8, 6, 8, true, true, Dice.d2.X(1));

    /// <summary>
    /// Crit change of 1.5, with SetDifferentialWhenStealthed(2) chained. It registers under
    /// ModifierId.OrganTargeting.
    /// </summary>
    public static readonly PassiveTalent TargetWeakSpot = new BasePhysicalCritChangeIncrease(1.5f, TalentId.TARGET_WEAK_POINT,
    ModifierId.OrganTargeting, "TargetWeakSpot", "UI/Talents/Assassin/TargetWeakSpot", 1
    ).SetDifferentialWhenStealthed(2f);

    /// <summary>
    /// Rapid cuts tier I: .5, 4, 3, 5.
    /// </summary>
    public static readonly ActiveTalent RapidCutsI = new RapidCuts("RapidCutsI", "UI/Talents/Assassin/RapidCutsI", 1).WithSpecifics(.5f, 4, 3, 5);

    /// <summary>
    /// Tier II raises the first three values to .7, 7, 4 and keeps 5.
    /// </summary>
    public static readonly ActiveTalent RapidCutsII = new RapidCuts("RapidCutsII", "UI/Talents/Assassin/RapidCutsII", 2).WithSpecifics(.7f, 7, 4, 5);

    #endregion

    #region NPC

    /// <summary>
    /// Grows into NPCTemplate.Id.GrownFungalWarrior with 9 and 15, a spore effect and 0.65.
    /// </summary>
    public static readonly PassiveTalent FungalWarriorGrowth = new GrowsInto(TalentId.FUNGALE_GROWTH, "FungalWarriorGrowth", NPCTemplate.Id.GrownFungalWarrior, 9, 15, BaseSpecialEffect.Id.FUNGAL_SPORE_GROWTH, 0.65f);

    /// <summary>
    /// Barrel destruction effect.
    /// </summary>
    public static readonly PassiveTalent BarrilDestroy = new DoDestructionEffect(TalentId.BARRIL_DESTRUCTION, "BarrilDestroy", BaseSpecialEffect.Id.DESTROY_BARREL, DecorationManager.SpecialDecorationId.BrokenBarril, 0.2f);

    /// <summary>
    /// Shares the BarrilDestroy key with BarrilDestroy but has its own id, effect and broken-crate
    /// decoration.
    /// </summary>
    public static readonly PassiveTalent WoodenCrateDestroy = new DoDestructionEffect(TalentId.WOODEN_CRATE_DESTRUCTION, "BarrilDestroy", BaseSpecialEffect.Id.DESTROY_WOODEN_BOX, DecorationManager.SpecialDecorationId.BrokenWoodenCrate, 0.2f);

    /// <summary>
    /// All four pylon destruction fields share BrokenPylon and 0.2. They differ only in id, key and
    /// effect.
    /// </summary>
    public static readonly PassiveTalent PylonOfResistanceDestroyed = new DoDestructionEffect(TalentId.PILAR_OF_RESISTANCE_DESTRUCTION, "PilarOfResistanceDestroy", BaseSpecialEffect.Id.PYLON_OF_RESISTANCE_DESTRUCTION, DecorationManager.SpecialDecorationId.BrokenPylon, 0.2f);
    /// <summary>
    /// Health regeneration pylon counterpart.
    /// </summary>
    public static readonly PassiveTalent PylonOfHealthRegenerationDestroyed = new DoDestructionEffect(TalentId.PILAR_OF_HEALTH_REGENERATION_DESTRUCTION, "PylonOfHealthRegenerationDestroyed", BaseSpecialEffect.Id.PYLON_OF_HEALTH_REGENERATION_DESTRUCTION, DecorationManager.SpecialDecorationId.BrokenPylon, 0.2f);
    /// <summary>
    /// Mana regeneration pylon counterpart.
    /// </summary>
    public static readonly PassiveTalent PylonOfManaRegenerationDestroyed = new DoDestructionEffect(TalentId.PILAR_OF_MANA_REGENERATION_DESTRUCTION, "PylonOfManaRegenerationDestroyed", BaseSpecialEffect.Id.PYLON_OF_MANA_REGENERATION_DESTRUCTION, DecorationManager.SpecialDecorationId.BrokenPylon, 0.2f);
    /// <summary>
    /// Beaming pylon counterpart.
    /// </summary>
    public static readonly PassiveTalent PylonOfBeamingDestroyed = new DoDestructionEffect(TalentId.PILAR_OF_BEAMING_DESTRUCTION, "PylonOfBeamingDestroyed", BaseSpecialEffect.Id.PYLON_OF_BEAMING_DESTRUCTION, DecorationManager.SpecialDecorationId.BrokenPylon, 0.2f);




    /// <summary>
    /// Dragon skin tier I: specifics 3, 1, 6, 0.
    /// </summary>
    public static readonly PassiveTalent DragonSkinI = new AbstractArmorPerfectionist(TalentId.DRAGON_SKIN, "DragonSkinI", null, 1).WithSpecifics(3, 1, 6f, 0f);
    /// <summary>
    /// Tier II: 5, 1, 5, 0.
    /// </summary>
    public static readonly PassiveTalent DragonSkinII = new AbstractArmorPerfectionist(TalentId.DRAGON_SKIN, "DragonSkinII", null, 2).WithSpecifics(5, 1, 5f, 0f);

    /// <summary>
    /// Dragon breath tiers step 1 → 2 → 2 and Dice.d4 → d5 → d6, with 1.4, 1.7 and 1.8, keeping 8.
    /// </summary>
    public static readonly ActiveTalent DragonBreathI = new DragonBreath(TalentId.DRAGON_BREATH, "DragonBreathI", null, 1).WithSpecifics(
        1,
        Dice.d4,
        1.4f,
        8
    );
    /// <summary>
    /// Tier II: 2, Dice.d5, 1.7, 8.
    /// </summary>
    public static readonly ActiveTalent DragonBreathII = new DragonBreath(TalentId.DRAGON_BREATH, "DragonBreathII", null, 2).WithSpecifics(
        2,
        Dice.d5,
        1.7f,
        8
    );

    /// <summary>
    /// Tier III: 2, Dice.d6, 1.8, 8.
    /// </summary>
    public static readonly ActiveTalent DragonBreathIII = new DragonBreath(TalentId.DRAGON_BREATH, "DragonBreathIII", null, 3).WithSpecifics(
        2,
        Dice.d6,
        1.8f,
        8
    );

    /// <summary>
    /// Armor specifics 2, 1, 7, 0.
    /// </summary>
    public static readonly PassiveTalent InsectidQueenScale = new AbstractArmorPerfectionist(TalentId.INSECT_SCALE_I, "InsectidQueenScale", null, 1).WithSpecifics(2, 1, 7f, 0f);


    /// <summary>
    /// SingleEntityPull with 3, 2, 0, a pull-to and pull-from effect pair, and 0.5 twice.
    /// </summary>
    public static readonly ActiveTalent VinePull = new SingleEntityPull(TalentId.VINE_PULL, "VinePull", null, 1).WithSpecifics(3, 2, 0, BaseSpecialEffect.Id.VINE_PULL_TO, BaseSpecialEffect.Id.VINE_PULL_FROM, 0.5f, 0.5f);



    /// <summary>
    /// Same BaseMultiShot type as the player multishots, with 1, 2 and 4 on its own
    /// TalentId.CENTAUR_MULTISHOT.
    /// </summary>
    public static readonly ActiveTalent CentaurMultishot = new BaseMultiShot(TalentId.CENTAUR_MULTISHOT, "CentaurMultishot", null, 1).WithSpecifics(
           1f,
           2,
           4
       );


    #endregion

    #region Ranger

    #region Archer

    /// <summary>
    /// Four ammo kinds, then 15, 30, 5000 and TICKS_IN_A_DAY * 2 = 576 ticks.
    /// </summary>
    public static readonly ActiveTalent CreateAmmoI = new CreateAmmo("CreateAmmoI", "UI/Talents/CreateAmmoI", 1).SetUp(
        new Ammo[] {
            ItemRepository.ArrowsWood,
            ItemRepository.ProjectilesStone,
            ItemRepository.BoltsWood,
            ItemRepository.BulletsSteel,
        },

        BaseSpecialEffect.Id.CREATE_AMMO,
        15,
        30,
        5000,
        TICKS_IN_A_DAY * 2
    );

    /// <summary>
    /// Multishot tiers keep 0.7 and 5 and raise the middle value 3, 5, 8.
    /// </summary>
    public static readonly ActiveTalent MultishotI = new BaseMultiShot(TalentId.MULTISHOT, "MultishotI", "UI/Talents/MultishotI", 1).WithSpecifics(
        0.7f,
        3,
        5
    );

    /// <summary>
    /// Tier II, 5.
    /// </summary>
    public static readonly ActiveTalent MultishotII = new BaseMultiShot(TalentId.MULTISHOT, "MultishotII", "UI/Talents/MultishotII", 2).WithSpecifics(
        0.7f,
        5,
        5
    );

    /// <summary>
    /// Tier III, 8.
    /// </summary>
    public static readonly ActiveTalent MultishotIII = new BaseMultiShot(TalentId.MULTISHOT, "MultishotIII", "UI/Talents/MultishotIII", 3).WithSpecifics(
        0.7f,
        8,
        5
    );

    /// <summary>
    /// FlareShot with 3 and 1.
    /// </summary>
    public static readonly ActiveTalent FlareShot = new FlareShot("FlareShot", "UI/Talents/FlareShot", 1).WithSpecifics(
        3,
        1
    );

    /// <summary>
    /// ShotAndJump tier I: 2 and 4.
    /// </summary>
    public static readonly ActiveTalent ShotAndJumpI = new ShotAndJump("ShotAndJumpI", "UI/Talents/ShotAndJumpI", 1).WithSpecifics(
        2,
        4
    );

    /// <summary>
    /// Tier II reverses the trend: 4 and 3.
    /// </summary>
    public static readonly ActiveTalent ShotAndJumpII = new ShotAndJump("ShotAndJumpII", "UI/Talents/ShotAndJumpII", 2).WithSpecifics(
        4,
        3
    );
    #endregion

    /// <summary>
    /// Poison shot tiers keep 4 and 5. The first value goes 1.2, 2, 4.
    /// </summary>
    public static readonly ActiveTalent PoisonShotI = new PoisonShot("PoisonShotI", "UI/Talents/PoisonShotI", 1).WithSpecifics(
        1.2f,
        4,
        5
    );

    /// <summary>
    /// Tier II, 2.
    /// </summary>
    public static readonly ActiveTalent PoisonShotII = new PoisonShot("PoisonShotII", "UI/Talents/PoisonShotII", 2).WithSpecifics(
        2f,
        4,
        5
    );

    /// <summary>
    /// Tier III, 4.
    /// </summary>
    public static readonly ActiveTalent PoisonShotIII = new PoisonShot("PoisonShotIII", "UI/Talents/PoisonShotIII", 3).WithSpecifics(
        4f,
        4,
        5
    );

    /// <summary>
    /// Dirty shot tiers step (.08, 1, 3), (.15, 2, 4), (.25, 3, 5), keeping 6.
    /// </summary>
    public static readonly ActiveTalent DirtyShotI = new DirtyShot("DirtyShotI", "UI/Talents/Archer/DirtyShotI", 1).WithSpecifics(
        .08f,
        1,
        3,
        6
    );

    /// <summary>
    /// Tier II: .15, 2, 4, 6.
    /// </summary>
    public static readonly ActiveTalent DirtyShotII = new DirtyShot("DirtyShotII", "UI/Talents/Archer/DirtyShotII", 2).WithSpecifics(
        .15f,
        2,
        4,
        6
    );

    /// <summary>
    /// Tier III: .25, 3, 5, 6.
    /// </summary>
    public static readonly ActiveTalent DirtyShotIII = new DirtyShot("DirtyShotIII", "UI/Talents/Archer/DirtyShotIII", 3).WithSpecifics(
        .25f,
        3,
        5,
        6
    );

    /// <summary>
    /// Piercing shot tier I: 1.3 and 4.
    /// </summary>
    public static readonly ActiveTalent PiercingShotI = new PiercingShot("PiercingShotI", "UI/Talents/Archer/PiercingShotI", 1).WithSpecifics(
        1.3f,
        4
    );

    /// <summary>
    /// Tier II: 2 and 3.
    /// </summary>
    public static readonly ActiveTalent PiercingShotII = new PiercingShot("PiercingShotII", "UI/Talents/Archer/PiercingShotII", 2).WithSpecifics(
        2f,
        3
    );

    /// <summary>
    /// Same movement cost type as FastMovingI and FastMovingII, with 0.75 for tier I.
    /// </summary>
    public static readonly PassiveTalent LightOfFootI = new BaseMultiplicativeMovementCostChange(
        TalentId.LIGHT_OF_FOOT,
        ModifierId.LightOfFoot,
        "LightOfFootI", "UI/Talents/Archer/LightOfFootI", 1).WithSpecifics(0.75f);
    /// <summary>
    /// Tier II, 0.7.
    /// </summary>
    public static readonly PassiveTalent LightOfFootII = new BaseMultiplicativeMovementCostChange(
        TalentId.LIGHT_OF_FOOT,
        ModifierId.LightOfFoot,
        "LightOfFootII", "UI/Talents/Archer/LightOfFootII", 2).WithSpecifics(0.7f);

    /// <summary>
    /// Places Trap.Id.LegHoldTrap with its placement effect, 2000, 10 and 1.
    /// </summary>
    public static readonly ActiveTalent PlaceLegHoldTrap = new SetUpTrap(
        TalentId.PLACE_LEG_HOLD_TRAP,
        "PlaceLegHoldTrap",
        "UI/Talents/Archer/PlaceLegHoldTrap",
        1
    ).WithSpecifics(
        Trap.Id.LegHoldTrap,
        BaseSpecialEffect.Id.PLACE_LEG_HOLD_TRAP,
        2000,
        10,
        1f
    );

    /// <summary>
    /// The passive trap talent with 3, Dice.d3 and 0.15; its id LEG_HOLD_TRAP (228) sits next to
    /// PLACE_LEG_HOLD_TRAP (227).
    /// </summary>
    public static readonly PassiveTalent LegHoldTrap = new LegHoldTrap(
        TalentId.LEG_HOLD_TRAP,
        "LegHoldTrap",
        1
    ).WithSpecifics(
        3f,
        Dice.d3,
        0.15f
    );

    /// <summary>
    /// Built from a key, 2 and 5 with no TalentId argument, and WithSpecifics(1, 3).
    /// </summary>
    public static readonly ActiveTalent ThrowShadowNetsII = new ThrowShadowNets("SetShadowNets", 2, 5).WithSpecifics(
        1,
        3
    );

    #endregion

    #region Druid

    #region Aspects

    /// <summary>
    /// The six aspect ids handed to every aspect through SetLinkedTalents. It must stay above the
    /// aspect fields. Static initializers run in textual order, so a later position would pass null
    /// to each SetLinkedTalents call.
    /// </summary>
    private static readonly TalentId[] ASPECT_LINKED_TALENTS = new TalentId[] {
        TalentId.HUMANOID_ASPECT,
        TalentId.BEAR_ASPECT,
        TalentId.TIGER_ASPECT,
        TalentId.DRAKE_ASPECT,
        TalentId.SCORPION_ASPECT,
        TalentId.EAGLE_ASPECT
    };

    /// <summary>
    /// The two positional PoolAttributes sets split six of the seven positions between them: 1s at
    /// positions 1, 3, 6 in the first and 4, 5, 7 in the second. Position 2 is 0 in both.
    /// </summary>
    public static readonly PassiveTalent NaturesBalance = new NaturesBalance(
        TalentId.NATURES_BALANCE,
        ModifierId.NaturesBalance,
        "NaturesBalance",
        "UI/Talents/Druid/NaturesBalance",
        1
    )
    .SetSpecifics(
        Attributes.PoolAttributes(1, 0, 1, 0, 0, 1, 0),
        Attributes.PoolAttributes(0, 0, 0, 1, 1, 0, 1)
    );

    /// <summary>
    /// The only aspect with no body resource path (null), no SetSpecifics, no weapon damage type
    /// and a negative balance change of -0.002.
    /// </summary>
    public static readonly ActiveTalent HumanoidAspect = new HumanoidAspect(TalentId.HUMANOID_ASPECT, "HumanoidAspect", "UI/Talents/Druid/HumanoidAspect", 1, 1, null)
    .SetBalanceChange(-0.0020f)
    .SetLinkedTalents(ASPECT_LINKED_TALENTS);

    /// <summary>
    /// Bear sets BLUNT as the new weapon damage type and lists MELEE, BLUNT and SLASHING. Its
    /// balance change is 0.0025.
    /// </summary>
    public static readonly ActiveTalent BearAspect = new BearAspect(TalentId.BEAR_ASPECT, "BearAspect", "UI/Talents/Druid/BearAspect", 1, 1, "Characters/Aspects/BearAspect")
    .SetSpecifics(
        0.35f,
        1,
        10
    )
    .SetBalanceChange(0.0025f)
    .SetNewWeaponDamageType(WeaponType.DamageType.BLUNT, new WeaponType.DamageType[] {
        WeaponType.DamageType.MELEE,
        WeaponType.DamageType.BLUNT,
        WeaponType.DamageType.SLASHING
    })
    .SetLinkedTalents(ASPECT_LINKED_TALENTS);

    /// <summary>
    /// Tiger: SLASHING, listed with MELEE; balance change 0.002.
    /// </summary>
    public static readonly ActiveTalent TigerAspect = new TigerAspect(TalentId.TIGER_ASPECT, "TigerAspect", "UI/Talents/Druid/TigerAspect", 1, 1, "Characters/Aspects/TigerAspect")
    .SetSpecifics(
        0.25f,
        0.25f
    )
    .SetBalanceChange(0.002f)
    .SetNewWeaponDamageType(WeaponType.DamageType.SLASHING, new WeaponType.DamageType[] { WeaponType.DamageType.MELEE, WeaponType.DamageType.SLASHING })
    .SetLinkedTalents(ASPECT_LINKED_TALENTS);

    /// <summary>
    /// Scorpion: PIERCING with MELEE, SLASHING and PIERCING; balance change 0.0025.
    /// </summary>
    public static readonly ActiveTalent ScorpionAspect = new ScorpionAspect(TalentId.SCORPION_ASPECT, "ScorpionAspect", "UI/Talents/Druid/ScorpionAspect", 1, 1, "Characters/Aspects/ScorpionAspect")
    .SetSpecifics(
        0.5f,
        2f,
        3
    )
    .SetBalanceChange(0.0025f)
    .SetNewWeaponDamageType(WeaponType.DamageType.PIERCING, new WeaponType.DamageType[] {
        WeaponType.DamageType.MELEE,
        WeaponType.DamageType.SLASHING,
        WeaponType.DamageType.PIERCING
    })
    .SetLinkedTalents(ASPECT_LINKED_TALENTS);

    /// <summary>
    /// Eagle: PIERCING with MELEE; balance change 0.002.
    /// </summary>
    public static readonly ActiveTalent EagleAspect = new EagleAspect(TalentId.EAGLE_ASPECT, "EagleAspect", "UI/Talents/Druid/EagleAspect", 1, 1, "Characters/Aspects/EagleAspect")
    .SetSpecifics(
        0.15f,
        0.3f
    )
    .SetBalanceChange(0.0020f)
    .SetNewWeaponDamageType(WeaponType.DamageType.PIERCING, new WeaponType.DamageType[] { WeaponType.DamageType.MELEE, WeaponType.DamageType.PIERCING })
    .SetLinkedTalents(ASPECT_LINKED_TALENTS);

    /// <summary>
    /// Drake has the largest balance change, 0.005. It takes SLASHING with MELEE, SLASHING and
    /// BLUNT.
    /// </summary>
    public static readonly ActiveTalent DrakeAspect = new DrakeAspect(TalentId.DRAKE_ASPECT, "DrakeAspect", "UI/Talents/Druid/DrakeAspect", 1, 1, "Characters/Aspects/DrakeAspect")
    .SetSpecifics(
        0.4f,
        0.5f,
        1.3f
    )
    .SetBalanceChange(0.005f)
    .SetNewWeaponDamageType(WeaponType.DamageType.SLASHING, new WeaponType.DamageType[] {
        WeaponType.DamageType.MELEE,
        WeaponType.DamageType.SLASHING,
        WeaponType.DamageType.BLUNT
    })
    .SetLinkedTalents(ASPECT_LINKED_TALENTS);

    // Dependent talents
    public static readonly ActiveTalent DrakeAspectBreathI = new DragonBreath(TalentId.DRUID_DRAGON_BREATH, "DrakeAspectBreathI", "UI/Talents/Druid/DragonBreathI", 1)
    .WithSpecifics(
        1,
        Dice.d3,
        1.5f,
        7
    )
    .EnabledOnlyUnderThisEffect(TemporalModifierType.DrakeAspect) as ActiveTalent;

    /// <summary>
    /// Energy requirement 0 and cooldown 15. EnabledOnlyUnderThisEffect ties it to
    /// TemporalModifierType.TigerAspect, and the chain ends in an as cast like the rarity fields.
    /// </summary>
    public static readonly ActiveTalent TigerChargeI = new BaseFirstCharge(TalentId.TIGER_CHARGE, "TigerChargeI", "UI/Talents/Druid/TigerChargeI", ActionType.TalentAction.WithNewEnergyRequirment(0), 3f, 1, BaseSpecialEffect.Id.TIGER_CHARGE, 2)
    .InformsChange()
    .WithSpecificCoolDown(15)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.TigerAspect) as ActiveTalent;
    /// <summary>
    /// Tier II: 5 and 2 in place of 3 and 1, with a cooldown of 12.
    /// </summary>
    public static readonly ActiveTalent TigerChargeII = new BaseFirstCharge(TalentId.TIGER_CHARGE, "TigerChargeII", "UI/Talents/Druid/TigerChargeII", ActionType.TalentAction.WithNewEnergyRequirment(0), 5f, 2, BaseSpecialEffect.Id.TIGER_CHARGE, 2)
    .InformsChange()
    .WithSpecificCoolDown(12)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.TigerAspect) as ActiveTalent;
    /// <summary>
    /// SpeedChangeOnHPRatio with 2, gated by the tiger aspect.
    /// </summary>
    public static readonly PassiveTalent CorneredTiger = new SpeedChangeOnHPRatio(TalentId.CORNERED_TIGER, ModifierId.CorneredTirger, "CorneredTiger", "UI/Talents/Druid/CorneredTiger", 1, 2f)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.TigerAspect) as PassiveTalent;
    /// <summary>
    /// AvoidTraps, gated by the eagle aspect.
    /// </summary>
    public static readonly PassiveTalent AspectLowFlight = new AvoidTraps(TalentId.EAGLE_LOW_FLIGHT, ModifierId.AspectLowFlight, "AspectLowFlight", "UI/Talents/Druid/AspectLowFlight", 1)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.EagleAspect) as PassiveTalent;
    /// <summary>
    /// Same StrikeAndFlyBy type as StrikeAndFlyByI, with range (1, 3, 1) and gated by the eagle
    /// aspect.
    /// </summary>
    public static readonly ActiveTalent EagleDiveI = new StrikeAndFlyBy(TalentId.EAGLE_ASPECT_DIVE, "EagleDiveI", "UI/Talents/Druid/EagleDiveI", ActionType.TalentAction, 1, 1).WithSpecificRange(1, 3, 1)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.EagleAspect) as ActiveTalent;
    /// <summary>
    /// Tier II: range (1, 4, 0), matching ChampionStrikeAndFlyBy.
    /// </summary>
    public static readonly ActiveTalent EagleDiveII = new StrikeAndFlyBy(TalentId.EAGLE_ASPECT_DIVE, "EagleDiveII", "UI/Talents/Druid/EagleDiveII", ActionType.TalentAction, 2, 1).WithSpecificRange(1, 4, 0)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.EagleAspect) as ActiveTalent;

    /// <summary>
    /// BaseChargedHit with 2.5, gated by the bear aspect. The NPC charged hits use 1.5 and 2.
    /// </summary>
    public static readonly ActiveTalent PreparedBlowI = new BaseChargedHit(TalentId.BEAR_ASPECT_PREPARED_BLOW, "PreparedBlowI", "UI/Talents/Druid/PreparedBlowI", ActionType.TalentAction, 1, BaseSpecialEffect.Id.CHARGED_HIT, 1, 2.5f)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.BearAspect) as ActiveTalent;
    /// <summary>
    /// Tier II: 4.
    /// </summary>
    public static readonly ActiveTalent PreparedBlowII = new BaseChargedHit(TalentId.BEAR_ASPECT_PREPARED_BLOW, "PreparedBlowII", "UI/Talents/Druid/PreparedBlowII", ActionType.TalentAction, 2, BaseSpecialEffect.Id.CHARGED_HIT, 1, 4f)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.BearAspect) as ActiveTalent;
    /// <summary>
    /// HP regeneration multiplier 2, the largest among BaseMultiplicativeHPRegenerationChange uses,
    /// gated by the bear aspect.
    /// </summary>
    public static readonly PassiveTalent Hybernation = new BaseMultiplicativeHPRegenerationChange(2f, TalentId.HYBERNATION, ModifierId.Hybernation, "Hybernation", "UI/Talents/Druid/Hybernation")
    .EnabledOnlyUnderThisEffect(TemporalModifierType.BearAspect) as PassiveTalent;

    /// <summary>
    /// Lists only DamageType.Id.Fire, then 2, 1, 8, gated by the drake aspect.
    /// </summary>
    public static readonly PassiveTalent HardenedDrakeScales = new HardenedDrakeScales(TalentId.HARDENED_DRAKE_SCALES, "HardenedDrakeScales", "UI/Talents/Druid/HardenedDrakeScales")
    .WithSpecifics(
        new DamageType.Id[] { DamageType.Id.Fire },
        2, 1, 8
    )
    .EnabledOnlyUnderThisEffect(TemporalModifierType.DrakeAspect) as PassiveTalent;

    /// <summary>
    /// The lambda runs per target with the actor's strength read at call time. With strength 12 the
    /// target's energy changes by -12 through ChangeEnergyAndInform.
    /// </summary>
    public static readonly ActiveTalent DrakeTailSwipeI = new HitAround(TalentId.DRAKE_TAIL_SWIPE, "TailSwipeI", "UI/Talents/Druid/TailSwipeI", 1).WithSpecifics(1, 0.3f, 0f, 1, 5, BaseSpecialEffect.Id.DRAKE_TAIL_SWIPE, BaseSpecialEffect.Id.NONE)
        .AndApplyOnTargetsHit((actor, target) => target.ChangeEnergyAndInform(-actor.GetCurrentAttributes().strength))
    .EnabledOnlyUnderThisEffect(TemporalModifierType.DrakeAspect) as ActiveTalent;
    /// <summary>
    /// Doubles the drain: with strength 12 the target loses 24 energy. Its WithSpecifics starts
    /// with 2 instead of tier I's 1.
    /// </summary>
    public static readonly ActiveTalent DrakeTailSwipeII = new HitAround(TalentId.DRAKE_TAIL_SWIPE, "TailSwipeII", "UI/Talents/Druid/TailSwipeI", 2).WithSpecifics(2, 0.3f, 0f, 1, 5, BaseSpecialEffect.Id.DRAKE_TAIL_SWIPE, BaseSpecialEffect.Id.NONE)
        .AndApplyOnTargetsHit((actor, target) => target.ChangeEnergyAndInform(-actor.GetCurrentAttributes().strength * 2))
    .EnabledOnlyUnderThisEffect(TemporalModifierType.DrakeAspect) as ActiveTalent;

    /// <summary>
    /// Toxic gland values .8 and 3, gated by the scorpion aspect.
    /// </summary>
    public static readonly PassiveTalent EvolvedToxicGlandsI = new EvolvedToxicGlands("EvolvedToxicGlandsI", "UI/Talents/Druid/EvolvedToxicGlandsI", 1)
        .WithSpecifics(.8f, 3f)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.ScorpionAspect) as PassiveTalent;
    /// <summary>
    /// Tier II: 1 and 4.
    /// </summary>
    public static readonly PassiveTalent EvolvedToxicGlandsII = new EvolvedToxicGlands("EvolvedToxicGlandsII", "UI/Talents/Druid/EvolvedToxicGlandsII", 2)
        .WithSpecifics(1f, 4f)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.ScorpionAspect) as PassiveTalent;
    /// <summary>
    /// ParalizeTarget with 3 and 10, gated by the scorpion aspect.
    /// </summary>
    public static readonly ActiveTalent ParalizingToxinI = new ParalizeTarget(TalentId.SCORPION_PARALIZING_TOXIN, "ParalizingToxinI", "UI/Talents/Druid/ParalizingToxinI", 1).WithSpecifics(3, 10)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.ScorpionAspect) as ActiveTalent;
    /// <summary>
    /// Tier II raises 3 to 5.
    /// </summary>
    public static readonly ActiveTalent ParalizingToxinII = new ParalizeTarget(TalentId.SCORPION_PARALIZING_TOXIN, "ParalizingToxinII", "UI/Talents/Druid/ParalizingToxinII", 2).WithSpecifics(5, 10)
    .EnabledOnlyUnderThisEffect(TemporalModifierType.ScorpionAspect) as ActiveTalent;


    #endregion

    /// <summary>
    /// ChangeFaction limited to Race.Id.Animal and Race.Id.Insect. The values before them are 5, 3,
    /// 50 and 3.
    /// </summary>
    public static readonly ActiveTalent CommandBeast = new ChangeFaction(TalentId.COMMAND_BEAST, "CommandBeast", "UI/Talents/Druid/CommandBeast", 1).WithSpecifics(5, 3f, 50, 3, new Race.Id[] { Race.Id.Animal, Race.Id.Insect },
        BaseSpecialEffect.Id.COMMAND_BEAST);

    /// <summary>
    /// Gated by TemporalModifierType.InAspect rather than a single aspect type, with food
    /// consumption change 0.8.
    /// </summary>
    public static readonly PassiveTalent SlowedMetabolism = new BaseFoodConsumptionChange(
        0.8f,
        TalentId.ASPECT_SLOWED_METABOLISM,
        ModifierId.AspectSlowedMetabolism,
        "SlowedMetabolism",
        "UI/Talents/Druid/SlowedMetabolism"
    ).EnabledOnlyUnderThisEffect(TemporalModifierType.InAspect) as PassiveTalent;

    /// <summary>
    /// FastShapeshift tier I, .8.
    /// </summary>
    public static readonly PassiveTalent FastShapeshiftI = new FastShapeshift("FastShapeshiftI", "UI/Talents/Druid/FastShapeshiftI", 1).WithSpecifics(.8f);

    /// <summary>
    /// Tier II, .5.
    /// </summary>
    public readonly static PassiveTalent FastShapeshiftII = new FastShapeshift("FastShapeshiftII", "UI/Talents/Druid/FastShapeshiftII", 2).WithSpecifics(.5f);

    /// <summary>
    /// BalancedShapeshifting tier I, .01.
    /// </summary>
    public static readonly PassiveTalent BalancedShapeshiftingI = new BalancedShapeshifting("BalancedShapeshiftingI", "UI/Talents/Druid/BalancedShapeshiftingI", 1).WithSpecifics(.01f);

    /// <summary>
    /// Tier II, .03.
    /// </summary>
    public static readonly PassiveTalent BalancedShapeshiftingII = new BalancedShapeshifting("BalancedShapeshiftingII", "UI/Talents/Druid/BalancedShapeshiftingII", 2).WithSpecifics(.03f);

    #endregion

    /// <summary>
    /// Third argument TICKS_IN_A_DAY * 3 = 864 ticks, in the slot where CallShadowMass passes 7;
    /// rated LEGENDARY and cast with as.
    /// </summary>
    public static readonly ActiveTalent CallInsectoidRoyalGuard = new CallGuard(
        TalentId.CALL_INSECTOID_ROYAL_GUARD,
        "CallInsectoidRoyalGuard",
        "UI/Talents/CallInsectoidRoyalGuard",
        1,
        TICKS_IN_A_DAY * 3,
        NPCTemplate.Id.InsectoidRoyalGuard
    ).WithRarity(TalentRarity.LEGENDARY) as ActiveTalent;

    #endregion

    /// <summary>
    /// Compares and hashes TalentId values for dictionaries and sets that take an
    /// IEqualityComparer&lt;TalentId&gt;. A struct holds no state, so any instance behaves the
    /// same.
    /// </summary>
    public struct TalentIdEnumComparer : IEqualityComparer<TalentId>
    {
        /// <summary>
        /// Plain enum equality: two ids match only when their underlying integers match.
        /// </summary>
        public bool Equals(TalentId x, TalentId y)
        {
            return x == y;
        }

        /// <summary>
        /// The hash is the id's integer value, so distinct ids hash distinctly and NONE hashes to
        /// -1.
        /// </summary>
        public int GetHashCode(TalentId obj)
        {
            return (int)obj;
        }
    }
}
