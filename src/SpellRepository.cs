/*
 * Declares every spell template as a static readonly field, each built by a constructor followed
 * by chained configuration calls such as WithDescription, WithTearing,
 * WithSpecificArcaneThreadsCost and SetAsNonLearnable. Static field initializers run once, in
 * textual order, when the class is first used. The three lookup tables have no initializer here,
 * so they stay null until assigned. Spell's constructor and JsonSpell.BuildOriginal index
 * spellsById to turn an id into a template, and GetLearnableSpellsFor reads
 * learnableSpellsByClass.
 */
using System.Collections.Generic;
using SmartLocalization;

public class SpellRepository
{

    /// <summary>
    /// Spell and JsonSpell.BuildOriginal index this table by id, so a spell can only resolve ids
    /// that have an entry here.
    /// </summary>
    public static Dictionary<SpellTemplate.Id, SpellTemplate> spellsById;
    public static List<SpellTemplate> learnableSpells;
    public static Dictionary<EntityClass.Id, List<SpellTemplate>> learnableSpellsByClass;

    /// <summary>
    /// A known class gets the stored list itself, so edits by the caller change the table. An
    /// unknown class gets a new empty list on each call, so edits to it are lost. ContainsKey
    /// throws if the table was never assigned.
    /// </summary>
    public static List<SpellTemplate> GetLearnableSpellsFor(EntityClass.Id entityClass)
    {
        if (learnableSpellsByClass.ContainsKey(entityClass))
        {
            return learnableSpellsByClass[entityClass];
        }
        return new List<SpellTemplate>();
    }
    
    #region Spells

    /// <summary>
    /// Unlike the summon entries, this constructor takes no SpellTemplate.Id argument. The field is
    /// typed SpellTemplate, so the chain needs no cast back.
    /// </summary>
    public static readonly SpellTemplate SyphoningBolt = new SyphoningBolt(7, 1, 3, 3, new Dice[] { Dice.d4, Dice.d4, Dice.d3 })
        .SetAsNonLearnable();

    /// <summary>
    /// Typed SpellTemplate, so no as-cast follows. Its summon bounds are 2 and 4, the widest range
    /// among the summon entries here.
    /// </summary>
    public static readonly SpellTemplate SummonCraws = new SummonSpell(
        SpellTemplate.Id.SummonCraws,
        12,
        0,
        6,
        SpellTemplate.SchoolType.Earth,
        new NPCTemplate.Id[] { NPCTemplate.Id.CrawSpawn },
        amountOfSummonsLow: 2,
        amountOfSummonsHigh: 4)
        .SetAsNonLearnable();

    /// <summary>
    /// Sets an energy change of 100 and 160 for the target and an explicit arcane threads cost of
    /// 0.
    /// </summary>
    public static readonly SpellTemplate TharandumSunBolt = new SunBoltSpell(
        2,
        1,
        5,
        1,
        new Dice[] { Dice.d6 })
        .WithEnergyChangeForTarget(100, 160)
        .WithSpecificArcaneThreadsCost(0)
        .SetAsNonLearnable();

    /// <summary>
    /// Shares its NPC pool and the "SummonBeast" description key with SummonBeast below, so both
    /// show the same text. This one has bounds 1 and 2, tearing 0 and threads cost 2, and it is
    /// non-learnable. The trailing as SummonSpell gives the chain's result back its declared type,
    /// and it yields null rather than throwing if the runtime type differs.
    /// </summary>
    public static readonly SummonSpell SummonBeastNPC = new SummonSpell(
        SpellTemplate.Id.SummonBeastNPC,
        15,
        0,
        6,
        SpellTemplate.SchoolType.Earth,
        new NPCTemplate.Id[] { NPCTemplate.Id.Wolf, NPCTemplate.Id.BlackSnake, NPCTemplate.Id.Panther, NPCTemplate.Id.MutatedScorpion },
        amountOfSummonsLow: 1,
        amountOfSummonsHigh: 2)
        .WithTearing(0)
        .WithDescription("SummonBeast")
        .WithSpecificArcaneThreadsCost(2)
        .SetAsNonLearnable() as SummonSpell;

    /// <summary>
    /// The learnable counterpart of SummonBeastNPC: bounds 1 and 1, tearing 0.03 and threads cost
    /// 3.
    /// </summary>
    public static readonly SummonSpell SummonBeast = new SummonSpell(
        SpellTemplate.Id.SummonBeast,
        15,
        0,
        6,
        SpellTemplate.SchoolType.Earth,
        new NPCTemplate.Id[] { NPCTemplate.Id.Wolf, NPCTemplate.Id.BlackSnake, NPCTemplate.Id.Panther, NPCTemplate.Id.MutatedScorpion },
        amountOfSummonsLow: 1, 
        amountOfSummonsHigh: 1)
        .WithTearing(0.03f)
        .WithDescription("SummonBeast")
        .WithSpecificArcaneThreadsCost(3) as SummonSpell;

    /// <summary>
    /// Arcane school, with tearing 0.08, the highest of the summon entries, and threads cost 4.
    /// </summary>
    public static readonly SummonSpell SummonLesserElementals = new SummonSpell(
        SpellTemplate.Id.SummonLesserElementals,
        26,
        0,
        6,
        SpellTemplate.SchoolType.Arcane,
        new NPCTemplate.Id[] { NPCTemplate.Id.LesserAirElemental, NPCTemplate.Id.LesserEarthElemental, NPCTemplate.Id.LesserFireElemental, NPCTemplate.Id.LesserWaterElemental },
        amountOfSummonsLow: 1,
        amountOfSummonsHigh: 1)
        .WithTearing(0.08f)
        .WithDescription("SummonLesserElementals")
        .WithSpecificArcaneThreadsCost(4) as SummonSpell;

    /// <summary>
    /// Dark school with a three-NPC pool, tearing 0.02, and non-learnable.
    /// </summary>
    public static readonly SummonSpell SummonShadowArmy = new SummonSpell(
        SpellTemplate.Id.SummonShadowArmy, 
        24, 
        0, 
        6, 
        SpellTemplate.SchoolType.Dark,
        new NPCTemplate.Id[] { NPCTemplate.Id.LesserShadowFiend, NPCTemplate.Id.GreaterShadowFiend, NPCTemplate.Id.LesserShadowGhoul },
        amountOfSummonsLow: 1,
        amountOfSummonsHigh: 1)
        .WithTearing(0.02f)
        .WithDescription("SummonShadowArmy")
        .WithSpecificArcaneThreadsCost(3)
        .SetAsNonLearnable() as SummonSpell;

    /// <summary>
    /// Dark school with a pool of two skeleton types, tearing 0.05 and threads cost 3; it stays
    /// learnable.
    /// </summary>
    public static readonly SummonSpell RaiseLesserUndead = new SummonSpell(
        SpellTemplate.Id.RaiseLesserUndead, 
        20, 
        0, 
        6, 
        SpellTemplate.SchoolType.Dark,
        new NPCTemplate.Id[] { NPCTemplate.Id.SkeletonArcher, NPCTemplate.Id.SkeletonWarrior },
        amountOfSummonsLow: 1,
        amountOfSummonsHigh: 1)
        .WithTearing(0.05f)
        .WithDescription("RaiseLesserUndead")
        .WithSpecificArcaneThreadsCost(3) as SummonSpell;

    /// <summary>
    /// The only entry that chains DoNotCountForSummonerPool, IgnoreSPAndLevelOnSummonAmount and
    /// ForceSummonArea(1). Both summon bounds are 9, and it sets no tearing.
    /// </summary>
    public static readonly SummonSpell RaiseVineWall = new SummonSpell(
        SpellTemplate.Id.RaiseVineWall,
        12,
        0,
        6,
        SpellTemplate.SchoolType.Earth,
        new NPCTemplate.Id[] { NPCTemplate.Id.SummonedVineWall },
        amountOfSummonsLow: 9,
        amountOfSummonsHigh: 9)
        .DoNotCountForSummonerPool()
        .IgnoreSPAndLevelOnSummonAmount()
        .IgnoreSummonsDieOnSummmonerDeath()
        .ForceSummonArea(1)
        .WithDescription("RaiseVineWall")
        .WithSpecificArcaneThreadsCost(1) as SummonSpell;

    /// <summary>
    /// The field is named SummonRoyalGuard but registers SpellTemplate.Id.SummonQueensGuard, so
    /// id-based lookups find it under that id. It has no WithDescription call.
    /// </summary>
    public static readonly SummonSpell SummonRoyalGuard = new SummonSpell(
        SpellTemplate.Id.SummonQueensGuard,
        16,
        0,
        6,
        SpellTemplate.SchoolType.Earth,
        new NPCTemplate.Id[] { NPCTemplate.Id.InsectoidRoyalGuard },
        amountOfSummonsLow: 1,
        amountOfSummonsHigh: 2)
        .WithTearing(0.05f)
        .WithSpecificArcaneThreadsCost(2)
        .SetAsNonLearnable() as SummonSpell;

    /// <summary>
    /// Arcane school, with no tearing or description call, threads cost 1, and non-learnable.
    /// </summary>
    public static readonly SummonSpell SummonTownGuard = new SummonSpell(
        SpellTemplate.Id.SummonTownGuard,
        16,
        0,
        6,
        SpellTemplate.SchoolType.Arcane,
        new NPCTemplate.Id[] { NPCTemplate.Id.TownsGuard },
        amountOfSummonsLow: 1,
        amountOfSummonsHigh: 2)
        .WithSpecificArcaneThreadsCost(1)
        .SetAsNonLearnable() as SummonSpell;

    /// <summary>
    /// Shares IgnoreSummonsDieOnSummmonerDeath with RaiseVineWall and sets tearing 0 explicitly.
    /// </summary>
    public static readonly SummonSpell SummonFungalSpores = new SummonSpell(
        SpellTemplate.Id.SummonFungalSpores,
        15,
        0,
        6,
        SpellTemplate.SchoolType.Earth,
        new NPCTemplate.Id[] { NPCTemplate.Id.FungalSpore },
        amountOfSummonsLow: 1,
        amountOfSummonsHigh: 2)
        .IgnoreSummonsDieOnSummmonerDeath()
        .WithTearing(0)
        .SetAsNonLearnable() as SummonSpell;

    /// <summary>
    /// Its pool holds only LesserShadowGhoul. Only SetAsNonLearnable is chained.
    /// </summary>
    public static readonly SummonSpell SummonSmallShadowFiends = new SummonSpell(
        SpellTemplate.Id.SummonSmallShadowFiends,
        14,
        0,
        6,
        SpellTemplate.SchoolType.Dark,
        new NPCTemplate.Id[] { NPCTemplate.Id.LesserShadowGhoul },
        amountOfSummonsLow: 1,
        amountOfSummonsHigh: 2)
        .SetAsNonLearnable() as SummonSpell;

    /// <summary>
    /// The trailing constructor argument 2 has no counterpart in the other entries; only
    /// SetAsNonLearnable is chained.
    /// </summary>
    public static readonly TeleportAwaySpell TeleportAway = new TeleportAwaySpell(SpellTemplate.Id.TeleportAway,
        16,
        0,
        6,
        2)
        .SetAsNonLearnable() as TeleportAwaySpell;

    /// <summary>
    /// Unlike SummonLesserElementals, it chains no description, tearing or threads cost, and it has
    /// bounds 1 and 2.
    /// </summary>
    public static readonly SummonSpell SummonGreaterElementals = new SummonSpell(
        SpellTemplate.Id.SummonGreaterElementals,
        24,
        0,
        6,
        SpellTemplate.SchoolType.Arcane,
        new NPCTemplate.Id[] { NPCTemplate.Id.GreaterAirElemental, NPCTemplate.Id.GreaterEarthElemental, NPCTemplate.Id.GreaterFireElemental, NPCTemplate.Id.GreaterWaterElemental },
        amountOfSummonsLow: 1, 
        amountOfSummonsHigh: 2)
        .SetAsNonLearnable() as SummonSpell;

    /// <summary>
    /// Takes no SpellTemplate.Id argument, like SyphoningBolt and the other spells built without
    /// one.
    /// </summary>
    public static readonly NaturesTwister NaturesTwister = new NaturesTwister(
        10,
        1,
        2,
        1,
        Dice.d3.X(3))
        .WithDescription("NaturesTwister") as NaturesTwister;

    /// <summary>
    /// Gets two dice entries and an arcane threads cost of 4.
    /// </summary>
    public static readonly MagicMissilesSpell MagicMissiles = new MagicMissilesSpell(
        SpellTemplate.Id.MagicMissiles,
        20,
        1,
        2,
        2,
        2,
        new Dice[] { Dice.d4, Dice.d4 })
        .WithDescription("MagicMissiles") 
        .WithSpecificArcaneThreadsCost(4) as MagicMissilesSpell;

    /// <summary>
    /// Takes two separate dice expressions as its last arguments.
    /// </summary>
    public static readonly LightningShock LightningShock = new LightningShock(
        SpellTemplate.Id.LightningShock,
        8,
        1,
        2,
        2,
        Dice.d15.X(1),
        Dice.d100.X(1))
        .WithDescription("LightningShock") as LightningShock;

    public static readonly FireFlareSpell FireFlare = new FireFlareSpell(
        SpellTemplate.Id.FireFlare,
        8,
        1,
        2,
        3,
        Dice.d4.X(3))
        .WithDescription("FireFlare") as FireFlareSpell;

    public static readonly WaterSplashSpell WaterSplash = new WaterSplashSpell(
        SpellTemplate.Id.WaterSplash,
        6,
        1,
        2,
        2,
        Dice.d3.X(3),
        1)
        .WithDescription("WaterSplash") as WaterSplashSpell;

    /// <summary>
    /// Shares FireBallSpell with FireBall below. This one uses mana 8, base damage 2, spreadArea 0
    /// and spread multiplier 0, plus its own effects: FLAMING_BOLT with 0.12 and SMALL_EXPLOTION.
    /// </summary>
    public static readonly FireBallSpell FlamingBolt = new FireBallSpell(
        manaCost: 8,
        maxRange: 3,
        baseDamage: 2,
        dice: Dice.d3.X(4),
        spreadArea: 0,
        spreadAreaDiceMultiplier: 0,
        spellId: SpellTemplate.Id.FlamingBolt)
        .WithFXSpecifics(BaseSpecialEffect.Id.FLAMING_BOLT, 0.12f, BaseSpecialEffect.Id.SMALL_EXPLOTION)
        .WithDescription("FlamingBolt") as FireBallSpell;

    /// <summary>
    /// Uses mana 12, base damage 4, spreadArea 1 and spread multiplier 0.4, and it keeps
    /// FireBallSpell's default effects because no WithFXSpecifics call is made.
    /// </summary>
    public static readonly FireBallSpell FireBall = new FireBallSpell(
        manaCost: 12,
        maxRange: 3,
        baseDamage: 4,
        dice: Dice.d3.X(5),
        spreadArea: 1,
        spreadAreaDiceMultiplier: 0.4f,
        spellId: SpellTemplate.Id.FireBall)
        .WithDescription("FireBall") as FireBallSpell;

    /// <summary>
    /// Uses the same SetBaseStun(60, ...) arguments as ChainLightning.
    /// </summary>
    public static readonly LightningBoltSpell LightningBolt = new LightningBoltSpell(
        manaCost: 10,
        maxRange: 3, 
        baseDamage: 4,
        dice: Dice.d6.X(4))
        .SetBaseStun(60, Dice.d100.X(1))
        .WithDescription("LightningBolt") as LightningBoltSpell;

    /// <summary>
    /// Adds SetChainConfig(2, 2) and arcane threads cost 3 on top of the stun settings that
    /// LightningBolt uses.
    /// </summary>
    public static readonly ChainLightningSpell ChainLightning = new ChainLightningSpell(
        15,
        4,
        3,
        Dice.d5.X(8))
        .SetBaseStun(60, Dice.d100.X(1))
        .SetChainConfig(2, 2)
        .WithDescription("ChainLightning")
        .WithSpecificArcaneThreadsCost(3) as ChainLightningSpell;

    public static readonly FallingBoulderSpell FallingBoulder = new FallingBoulderSpell(
        12,
        2,
        5,
        Dice.d4.X(6))
        .WithDescription("FallingBoulder") as FallingBoulderSpell;

    /// <summary>
    /// FrostNova and FrostBolt both pass baseTurnsFreezed 2. The nova is defined by baseDistance 2,
    /// the bolt by maxRange 3.
    /// </summary>
    public static readonly FrostNovaSpell FrostNova = new FrostNovaSpell(
        manaCost: 15,
        baseDistance: 2,
        baseTurnsFreezed: 2,
        baseDamage: 1,
        dice: Dice.d3.X(1))
        .WithDescription("FrostNova")
        .WithSpecificArcaneThreadsCost(3) as FrostNovaSpell;

    public static readonly FrostBoltSpell FrostBolt = new FrostBoltSpell(
        manaCost: 8,
        maxRange: 3,
        baseTurnsFreezed: 2,
        baseDamage: 3,
        dice: Dice.d3.X(2))
        .WithDescription("FrostBolt") as FrostBoltSpell;

    /// <summary>
    /// Mana 5 with two dice and SetShatteringMultiplier(3).
    /// </summary>
    public static readonly ShatteringBoltSpell ShatteringBolt = new ShatteringBoltSpell(
        manaCost: 5,
        maxRange: 3, 
        baseDamage: 1,
        dice: new Dice[] { Dice.d2, Dice.d3 })
        .SetShatteringMultiplier(3) 
        .WithDescription("ShatteringBolt") as ShatteringBoltSpell;

    /// <summary>
    /// Adds SetUndeadMultiplier(2) to an otherwise plain bolt.
    /// </summary>
    public static readonly HolyBoltSpell HolyBolt = new HolyBoltSpell(
        manaCost: 8,
        maxRange: 3,
        baseDamage: 2,
        dice: Dice.d3.X(3))
        .SetUndeadMultiplier(2)
        .WithDescription("HolyBolt") as HolyBoltSpell;

    /// <summary>
    /// Sets a feedback health damage percentage of 0.3 and maxRange 4, one more than the other
    /// named bolts.
    /// </summary>
    public static readonly DimensionalShatterSpell DimensionalShatter = new DimensionalShatterSpell(
        manaCost: 8,
        maxRange: 4,
        baseDamage: 5,
        dice: Dice.d5.X(8))
        .SetFeedbackHealthDamagePercentage(0.3f)
        .WithDescription("DimensionalShatter") as DimensionalShatterSpell;

    /// <summary>
    /// SetAcidSpecifics receives 15, 10 and 5, and the spell is non-learnable.
    /// </summary>
    public static readonly AcidBoltSpell AcidBolt = new AcidBoltSpell(
        manaCost: 12,
        maxRange: 3,
        baseDamage: 4,
        dice: Dice.d3.X(3))
        .SetAcidSpecifics(15, 10, 5)
        .WithDescription("AcidBolt")
        .SetAsNonLearnable() as AcidBoltSpell;

    public static readonly ShadowRaySpell ShadowRay = new ShadowRaySpell(
        8,
        6,
        2,
        Dice.d2.X(3))
        .SetAsNonLearnable() as ShadowRaySpell;
     

    /// <summary>
    /// The only entry whose positional arguments include a float, 0.2f; it is non-learnable.
    /// </summary>
    public static readonly BlackHoleSpell BlackHole = new BlackHoleSpell(
        15,
        2,
        4,
        0.2f,
        8)
        .SetAsNonLearnable() as BlackHoleSpell;

    /// <summary>
    /// The field name differs from its id: it registers SpellTemplate.Id.Teleportation.
    /// </summary>
    public static readonly TeleportRandomSpell TeleportRandomly = new TeleportRandomSpell(
        SpellTemplate.Id.Teleportation,
        20,
        0,
        5,
        14)
        .WithDescription("TeleportRandomly") as TeleportRandomSpell;

    /// <summary>
    /// Typed BaseEnchantment while the chain is cast to DetectTrapsEnchantment. It sets a base TTL
    /// of 260.
    /// </summary>
    public static readonly BaseEnchantment DetectTrapsEnchantment = new DetectTrapsEnchantment(11, 0, 5)
        .WithSpecificBaseTTL(260)
        .WithDescription("DetectTrapsEnchantment") as DetectTrapsEnchantment;

    /// <summary>
    /// Unlock and Lock share LockingSpell and differ in Mode, mana (6 and 7) and tearing: only
    /// Unlock sets 0.05.
    /// </summary>
    public static readonly LockingSpell UnlockSpell= new LockingSpell(
        SpellTemplate.Id.Unlock, 6, 1, 3, 
        SpellTemplate.SchoolType.Arcane, 
        LockingSpell.Mode.Unlock)
        .WithDescription("Unlock")
        .WithTearing(0.05f) as LockingSpell;
        

    public static readonly LockingSpell LockSpell = new LockingSpell(
        SpellTemplate.Id.Lock, 7, 1, 3, 
        SpellTemplate.SchoolType.Arcane,
        LockingSpell.Mode.Lock)
        .WithDescription("Lock") as LockingSpell;

    /// <summary>
    /// Sets tearing 0.15, the highest value in this table, and a literal spell threat of 6, where
    /// the other threat entries scale ThreatDefines.SPELL_BASE_THREAD.
    /// </summary>
    public static readonly CreateFoodSpell CreateFood = new CreateFoodSpell(13, SpellTemplate.SchoolType.Arcane, 1, 2)
        .WithDescription("CreateFood")
        .WithTearing(0.15f)
        .WithSpecificSpellThreat(6) as CreateFoodSpell;

    public static readonly PhantomPresenceSpell PhantomPresence = new PhantomPresenceSpell(10)
        .WithDescription("PhantomPresence") as PhantomPresenceSpell;

    /// <summary>
    /// Only WithDescription is chained after the constructor.
    /// </summary>
    public static readonly CreateDoorSpell CreateDoor = new CreateDoorSpell(16, 1)
        .WithDescription("CreateDoor") as CreateDoorSpell;

    /// <summary>
    /// ClearPath sets tearing 0.05, the same as Unlock and RaiseLesserUndead.
    /// </summary>
    public static readonly ClearPathSpell ClearPath = new ClearPathSpell(16, 2)
        .WithDescription("ClearPath")
        .WithTearing(0.05f) as ClearPathSpell;

    /// <summary>
    /// Threat is 1.4 times SPELL_BASE_THREAD, the same factor used by DivineAegis, WindShield and
    /// both deflection shields.
    /// </summary>
    public static readonly WaterShieldSpell WaterShield = new WaterShieldSpell(
        spellId: SpellTemplate.Id.WaterShield,
        manaCost: 3,
        baseMinRange: 0,
        baseMaxRange: 4,
        baseHPShieldedPerManaPoint: 0.3f)
        .WithDescription("WaterShield")
        .WithSpecificSpellThreat(ThreatDefines.SPELL_BASE_THREAD * 1.4f) as WaterShieldSpell;

    /// <summary>
    /// The last argument, 2, is positional after named ones; C# accepts this because it sits in its
    /// declared position.
    /// </summary>
    public static readonly DivineAegisSpell DivineAegis = new DivineAegisSpell(
        spellId: SpellTemplate.Id.DivineAegis,
        manaCost: 20,
        baseMinRange: 0,
        baseMaxRange: 4,
        2)
        .WithDescription("DivineAegis")
        .WithSpecificSpellThreat(ThreatDefines.SPELL_BASE_THREAD * 1.4f) as DivineAegisSpell;

    /// <summary>
    /// Its threat factor of 1.6 is the highest multiple of SPELL_BASE_THREAD here. It also sets TTL
    /// 8, a casting sound and threads cost 4.
    /// </summary>
    public static readonly HPRegeneration NatureRegeneration = new HPRegeneration(
        spellId: SpellTemplate.Id.NatureRegeneration,
        manaCost: 16,
        baseMinRange: 0,
        baseMaxRange: 3,
        baseFlatHealing: 1,
        dice: Dice.d1.X(3))
        .WithSpecificTTL(8)
        .WithSoundCastingSound("NatureRegenerationInitial")
        .WithDescription("NatureRegeneration")
        .WithSpecificArcaneThreadsCost(4)
        .WithSpecificSpellThreat(ThreatDefines.SPELL_BASE_THREAD * 1.6f) as HPRegeneration;

    /// <summary>
    /// With a spell power modifier of 1, level 1 gives a miss factor of max(0, 1 - (0.5 + 0.015)) =
    /// 0.485 and a duration of 160; level 3 gives 0.455 and 224.
    /// </summary>
    public static readonly WindShieldSpell WindShield = new WindShieldSpell(
        spellId: SpellTemplate.Id.WindShield,
        manaCost: 16,
        baseMinRange: 0,
        baseMaxRange: 4,
        baseMissRatingModifier: 0.5f,
        itemBaseTTL: 160)
        .WithDescription("WindShield")
        .WithSpecificSpellThreat(ThreatDefines.SPELL_BASE_THREAD * 1.4f) as WindShieldSpell;

    /// <summary>
    /// Its threat factor is 1.5, and it is the only entry that chains WithSpecifics and
    /// WithSpecialFXSpecifics.
    /// </summary>
    public static readonly GiveArmorRatingSpell BarkSkin = new GiveArmorRatingSpell(
        spellId: SpellTemplate.Id.BarkSkin,
        manaCost: 16,
        baseMinRange: 0,
        baseMaxRange: 4,
        baseTTL: 160,
        schoolType: SpellTemplate.SchoolType.Earth,
        modifierId: ModifierId.BarkSkin,
        buffId: StatusEffect.Id.BarkSkin)
        .WithSpecifics(
            amountOfArmorRating: 25, 
            spellLevelAdditiveMultiplier: 10)
        .WithSpecialFXSpecifics(
            BaseSpecialEffect.Id.BARK_SKIN,
            castFXTime: 0.5f)
        .WithDescription("BarkSkin")
        .WithSpecificArcaneThreadsCost(2)
        .WithSpecificSpellThreat(ThreatDefines.SPELL_BASE_THREAD * 1.5f) as GiveArmorRatingSpell;

    /// <summary>
    /// The two deflection shields receive identical arguments and chains and differ only in class.
    /// </summary>
    public static readonly MagicDeflectionShield MagicDeflectionShield = new MagicDeflectionShield(7, 0, 4, 1)
        .WithSpecificSpellThreat(ThreatDefines.SPELL_BASE_THREAD * 1.4f) 
        .SetAsNonLearnable() as MagicDeflectionShield;

    public static readonly PhysicalDeflectionShield PhysicalDeflectionShield = new PhysicalDeflectionShield(7, 0, 4, 1)
        .WithSpecificSpellThreat(ThreatDefines.SPELL_BASE_THREAD * 1.4f) 
        .SetAsNonLearnable() as PhysicalDeflectionShield;
    #endregion
}
