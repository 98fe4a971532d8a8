/*
 * Defines NPC templates: the fixed stats, assets, factions, merchant data and champion options
 * from which NPCs are built. The main constructor fills every field with a default, loads the
 * sprite and hit sounds from Resources paths built from the sprite sheet and sprite ids, and
 * records the instance in a static id lookup and in NPCRepository. Chained setters that return the
 * same instance then override the defaults. A few query methods are read-only, and
 * GetSpellUpgrades rolls random extra spell levels for NPCs spawned deeper than their first
 * appearance depth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPCTemplate
{
    public Sprite sprite;
    /// <summary>
    /// Key in the static byId lookup. It is set once in the constructor, so a template cannot
    /// change its id after it has been registered.
    /// </summary>
    public readonly Id npcTemplateId;

    public DungeonDepthNPCAppearance dungeonLevelsAppearance;

    public EntityType entityType;
    public EntityTier entityTier;
    public CurrentlyEquiped currentlyEquiped;

    /// <summary>
    /// Full Resources path of the entity sprite, built by the constructor and kept for error
    /// messages.
    /// </summary>
    public string entitySpriteresourceLocation;
    public CharacterCreationData ccd;

    public MusicMood mood;
    public float itemsDropChance;
    public float avgAmountOfItemDrop;
    /// <summary>
    /// A value of -1, set by the constructor, means no specific drop item.
    /// WithSpecificItemDropIfAvailable replaces it with an item template id.
    /// </summary>
    public int specificDropItemTemplateId;

    public Action<Entity> OnDestroyAction;
    public Action<Entity> OnAppearAction;
    public Action<Entity> OnPlayerFirstViewAction;

    public Talent[] intrinsicTalents;
    public SpellTemplate[] intrinsicSpells;
    public int[] intrinsicSpellsLevels;
    /// <summary>
    /// Number of levels above the appearance depth that each spell-upgrade roll in GetSpellUpgrades
    /// covers. The default is 20.
    /// </summary>
    float levelAmountForSpellUpgradeChance;
    /// <summary>
    /// Chance from 0 to 1 that a single upgrade roll adds a spell level. The default is 0.4.
    /// </summary>
    float chanceForSpellUpgrade;

    public AudioClip[] getsHitSounds;

    public HashSet<EntityFaction> factions;

    public string[] i18nTalkPhrases;
    public Action<Entity, Entity> SpecialInteractionWhenTalking;
    /// <summary>
    /// Damage multipliers for incoming damage, keyed by damage type. Types without an entry read as
    /// 1 in GetDamageModifierByIncomingDamageType.
    /// </summary>
    Dictionary<WeaponType.DamageType, float> damageModifierByIncomingDamageType;

    BaseSpecialEffect.Id summonFXId;


    bool isMerchant;
    public List<ItemType> limitedToItemTypes;
    public int minMerchandicedItems;
    public int maxMerchandicedItems;
    public float sellMargin;
    public float buyMargin;
    /// <summary>
    /// Defaults to 0 and only changes through SetMerchant.
    /// </summary>
    public int merchandGoldPerDangerLevel;

    public Vector3 bodyPosChange;
    int entitySize;

    bool isStaticTillEngaged;
    /// <summary>
    /// The inline 0 is replaced by DEFAULT_RANGED_PASS_THROUGH_RATE in the constructor, so a new
    /// template starts at 0.2 unless WithSpecificRangedPassThroughRate changes it.
    /// </summary>
    float rangedPassThroughRate = 0f;
    public bool hasUniqueName;

    Ammo specifcAmmoTemplate;

    public int levelsToUpgradeAfterAppearance;
    public float damageIncreasePerUpgrade;
    public float baseHPMultiplier;

    bool canNotSpawnWhenEventfull;

    /// <summary>
    /// A value of -1 means none. HasSpecificXP treats any value of 0 or more as set.
    /// </summary>
    public int specificXP;

    public ChampionTemplate.Base[] championTemplateOptionsBase;
    public Talent[] championPosibleTalents;
    public SpellTemplate[] championPosibleIntrinsicSpells;
    public int[] championIntrinsicSpellsLevels;

    public AIStartegy aiStrategy;

    static readonly float STANDARD_ITEM_DROP_CHANCE = 0.4f;
    static readonly float STANDARD_ITEM_DROP_AMOUNT = 0.8f;
    static readonly float DEFAULT_RANGED_PASS_THROUGH_RATE = 0.2f;
    /// <summary>
    /// Default sell and buy margins written into every template. SetMerchant overwrites both.
    /// </summary>
    static readonly float DEFAUL_SELL_MARGIN = 2f;
    static readonly float DEFAUL_BUY_MARGIN = 0.1f;
    /// <summary>
    /// Marker value for levelOfItemsSelling. Any template left at 2 reports that its stock is tied
    /// to the dungeon level.
    /// </summary>
    static readonly int LEVEL_OF_ITEMS_SELLING_TIED_TO_DUNGEON = 2;

    /// <summary>
    /// These segments are joined in the constructor. With sheet id A and sprite id B, the sprite
    /// path is "Monsters/A/Specific/B/EntitySprite".
    /// </summary>
    static readonly string BASE_ENEMY_RESOURCE_LOCATION = "Monsters/";
    static readonly string CONCRETES_BASE_ENEMY_RESOURCE_LOCATION = "/Specific/";
    static readonly string BASE_ENEMY_SPRITE_RESOURCE_NAME = "/EntitySprite";
    static readonly string BASE_ENEMY_SOUNDS_RESOURCE_LOCATION = "/Sounds/";
    static readonly string BASE_ENEMY_HIT_SOUND_RESOURCE_LOCATION = "WasHit/";

    /// <summary>
    /// The champion base lists below share the same four entries. The caster list adds BigManaPool
    /// and the fighter list adds Fighter.
    /// </summary>
    public static readonly ChampionTemplate.Base[] DEFAULT_BASE_CHAMPION_OPTIONS =
        new ChampionTemplate.Base[] {
            ChampionTemplate.Base.Average,
            ChampionTemplate.Base.Fast,
            ChampionTemplate.Base.AttributesMaster,
            ChampionTemplate.Base.Tank
        };

    public static readonly ChampionTemplate.Base[] CASTER_BASE_CHAMPION_OPTIONS =
        new ChampionTemplate.Base[] {
            ChampionTemplate.Base.Average,
            ChampionTemplate.Base.Fast,
            ChampionTemplate.Base.AttributesMaster,
            ChampionTemplate.Base.Tank,
            ChampionTemplate.Base.BigManaPool
        };

    public static readonly ChampionTemplate.Base[] FIGHTER_BASE_CHAMPION_OPTIONS =
        new ChampionTemplate.Base[] {
            ChampionTemplate.Base.Average,
            ChampionTemplate.Base.Fast,
            ChampionTemplate.Base.AttributesMaster,
            ChampionTemplate.Base.Tank,
            ChampionTemplate.Base.Fighter
        };

    public static readonly Talent[] FIGHTER_CHAMPION_TALENT_OPTIONS =
        new Talent[] { TalentRepository.ConfuseEnemyNPC, TalentRepository.EnrageI, TalentRepository.LeapAttackII, TalentRepository.MagmaBlobExplode, TalentRepository.OtwokPoisonImmunity,
            TalentRepository.VolleyOfKnifesNPC, TalentRepository.StealthI, TalentRepository.ChampionPoisonWeapon, TalentRepository.AssesinEnergyBoostII, TalentRepository.VampireBiteI, TalentRepository.WarriorsResistanceTrainingII,
            TalentRepository.NPCDisarmII, TalentRepository.DestroyObstacle, TalentRepository.CorrosiveSkinI, TalentRepository.GhoulHungerII };

    /// <summary>
    /// The same list as FIGHTER_CHAMPION_TALENT_OPTIONS without VolleyOfKnifesNPC.
    /// </summary>
    public static readonly Talent[] NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS =
        new Talent[] { TalentRepository.ConfuseEnemyNPC, TalentRepository.EnrageI, TalentRepository.LeapAttackII, TalentRepository.MagmaBlobExplode, TalentRepository.OtwokPoisonImmunity,
             TalentRepository.StealthI, TalentRepository.ChampionPoisonWeapon, TalentRepository.AssesinEnergyBoostII, TalentRepository.VampireBiteI, TalentRepository.WarriorsResistanceTrainingII,
            TalentRepository.NPCDisarmII, TalentRepository.DestroyObstacle, TalentRepository.CorrosiveSkinI, TalentRepository.GhoulHungerII };

    public static readonly Talent[] CASTER_CHAMPION_TALENT_OPTIONS =
       new Talent[] { TalentRepository.ConfuseEnemyNPC, TalentRepository.MagmaBlobExplode, TalentRepository.OtwokPoisonImmunity,
           TalentRepository.StealthI, TalentRepository.SiphonManaNPC, TalentRepository.GreatSpellPowerIII };

    /// <summary>
    /// The fighter list without VolleyOfKnifesNPC and DestroyObstacle, with ChampionStrikeAndFlyBy
    /// added.
    /// </summary>
    public static readonly Talent[] FLIGHT_CHAMPION_TALENT_OPTIONS =
       new Talent[] { TalentRepository.ConfuseEnemyNPC, TalentRepository.EnrageI, TalentRepository.LeapAttackII, TalentRepository.MagmaBlobExplode, TalentRepository.OtwokPoisonImmunity,
            TalentRepository.StealthI, TalentRepository.ChampionPoisonWeapon, TalentRepository.AssesinEnergyBoostII, TalentRepository.VampireBiteI, TalentRepository.WarriorsResistanceTrainingII,
        TalentRepository.ChampionStrikeAndFlyBy, TalentRepository.NPCDisarmII, TalentRepository.CorrosiveSkinI, TalentRepository.GhoulHungerII };

    public static readonly Talent[] ARCHER_CHAMPION_TALENT_OPTIONS =
        new Talent[] { TalentRepository.ConfuseEnemyNPC, TalentRepository.EnrageI, TalentRepository.FlareShot, TalentRepository.MagmaBlobExplode, TalentRepository.OtwokPoisonImmunity,
         TalentRepository.ChampionPoisonWeapon, TalentRepository.AssesinEnergyBoostII, TalentRepository.WarriorsResistanceTrainingII, TalentRepository.ShotAndJumpI, TalentRepository.MultishotII,
         TalentRepository.ShockingShotNPC, TalentRepository.DirtyShotIII };

    /// <summary>
    /// Pairs with DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS by index, with 19 entries in each. For
    /// example, FireBall at index 2 gets level 2 and BarkSkin at index 18 gets level 4. Adding or
    /// removing a spell means editing both arrays at the same position.
    /// </summary>
    public static readonly SpellTemplate[] DEFAULT_CHAMPION_SPELL_OPTIONS =
        new SpellTemplate[] { SpellRepository.AcidBolt, SpellRepository.DivineAegis, SpellRepository.FireBall, SpellRepository.FrostBolt, SpellRepository.LightningBolt,
            SpellRepository.RaiseLesserUndead, SpellRepository.NatureRegeneration, SpellRepository.NaturesTwister, SpellRepository.FallingBoulder, SpellRepository.ShatteringBolt,
            SpellRepository.SyphoningBolt, SpellRepository.WaterSplash, SpellRepository.WaterShield, SpellRepository.ShadowRay, SpellRepository.TeleportAway, SpellRepository.TharandumSunBolt,
            SpellRepository.WindShield, SpellRepository.RaiseVineWall, SpellRepository.BarkSkin };

    public static readonly int[] DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS =
        new int[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 1,
            2, 2, 3, 1, 2, 2, 2, 2, 4 };

    /// <summary>
    /// Each spell list and its _LEVELS array below must stay the same length and in the same order.
    /// Here FlamingBolt, the fifth entry, pairs with level 2.
    /// </summary>
    public static readonly SpellTemplate[] FIRE_ORIENTED_CHAMPION_SPELL_OPTIONS =
        new SpellTemplate[] { SpellRepository.FireFlare, SpellRepository.FireBall, SpellRepository.TeleportAway, SpellRepository.DivineAegis, SpellRepository.FlamingBolt };
    public static readonly int[] FIRE_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS =
        new int[] { 2, 2, 2, 1, 2 };

    public static readonly SpellTemplate[] WATER_ORIENTED_CHAMPION_SPELL_OPTIONS =
        new SpellTemplate[] { SpellRepository.WaterShield, SpellRepository.WaterSplash, SpellRepository.FrostBolt, SpellRepository.TeleportAway, SpellRepository.DivineAegis, SpellRepository.RaiseVineWall };
    public static readonly int[] WATER_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS =
        new int[] { 3, 2, 1, 2, 1, 2 };

    public static readonly SpellTemplate[] AIR_ORIENTED_CHAMPION_SPELL_OPTIONS =
        new SpellTemplate[] { SpellRepository.LightningBolt, SpellRepository.LightningShock, SpellRepository.NaturesTwister, SpellRepository.TeleportAway, SpellRepository.DivineAegis, SpellRepository.WindShield };
    public static readonly int[] AIR_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS =
         new int[] { 1, 2, 2, 2, 1, 4 };

    /// <summary>
    /// Created lazily by the first constructed template, so it stays null until a template exists.
    /// </summary>
    static Dictionary<Id, NPCTemplate> byId;

    /// <summary>
    /// Convenience overload that forwards a null talent array, which the main constructor turns
    /// into an empty array.
    /// </summary>
    public NPCTemplate(Id npcTemplateId, EntityType entityType, EntityTier entityTier, string spriteSheetId, string spriteId,
        DungeonDepthNPCAppearance depthNPCAppearance, CharacterCreationData characterCreationData, CurrentlyEquiped equipmentSetup) : this(npcTemplateId, entityType, entityTier, spriteSheetId, spriteId,
        depthNPCAppearance, characterCreationData, equipmentSetup, null)
    {

    }

    /// <summary>
    /// The field initializer runs before the constructor body, so every template starts marked as
    /// tied to the dungeon level until SetMerchant passes another value.
    /// </summary>
    int levelOfItemsSelling = NPCTemplate.LEVEL_OF_ITEMS_SELLING_TIED_TO_DUNGEON;
    /// <summary>
    /// Every field gets a default before the template is published to byId and NPCRepository. The
    /// chained With and Set methods can then adjust it after construction.
    /// </summary>
    public NPCTemplate(Id npcTemplateId, EntityType entityType, EntityTier entityTier, string spriteSheetId,
        string spriteId, DungeonDepthNPCAppearance depthNPCAppearance, CharacterCreationData characterCreationData, CurrentlyEquiped equipmentSetup,
        Talent[] talentIds)
    {

        this.npcTemplateId = npcTemplateId;
        this.ccd = characterCreationData;
        hasUniqueName = false;
        this.dungeonLevelsAppearance = depthNPCAppearance;
        this.entityType = entityType;
        this.entityTier = entityTier;

        sellMargin = DEFAUL_SELL_MARGIN;
        buyMargin = DEFAUL_BUY_MARGIN;

        rangedPassThroughRate = DEFAULT_RANGED_PASS_THROUGH_RATE;

        this.currentlyEquiped = equipmentSetup;
        // The two-argument Vector3 constructor sets z to 0, so this is the zero offset.
        bodyPosChange = new Vector3(0, 0);
        entitySize = 1;
        specificDropItemTemplateId = -1;

        canNotSpawnWhenEventfull = false;

        isStaticTillEngaged = false;

        this.merchandGoldPerDangerLevel = 0;

        damageModifierByIncomingDamageType = new Dictionary<WeaponType.DamageType, float>();

        // Continuing the example with sheet A and sprite B, the path is
        // "Monsters/A/Specific/B/EntitySprite".
        entitySpriteresourceLocation = BASE_ENEMY_RESOURCE_LOCATION + spriteSheetId + CONCRETES_BASE_ENEMY_RESOURCE_LOCATION + spriteId + BASE_ENEMY_SPRITE_RESOURCE_NAME;

        specificXP = -1;

        // HasSpecificBody is virtual and is called here from the base constructor. An override
        // runs before the subclass constructor body, so it cannot rely on fields that body sets.
        // If HasSpecificBody returns true, no sprite is loaded and sprite stays null.
        if (!HasSpecificBody())
        {
            sprite = Resources.Load<Sprite>(entitySpriteresourceLocation);
            if (sprite == null)
            {
                // A failed load is only logged, and construction goes on with a null sprite. The
                // message reads ccd.name, so ccd must not be null here.
                Debug.LogError("Could not load resource " + ccd.name + " at: " + entitySpriteresourceLocation);
            }
        }

        // Looks first in the sprite-specific folder "Monsters/A/Specific/B/Sounds/WasHit/".
        this.getsHitSounds = Resources.LoadAll<AudioClip>(BASE_ENEMY_RESOURCE_LOCATION + spriteSheetId + CONCRETES_BASE_ENEMY_RESOURCE_LOCATION + spriteId
            + BASE_ENEMY_SOUNDS_RESOURCE_LOCATION + BASE_ENEMY_HIT_SOUND_RESOURCE_LOCATION);

        // LoadAll returns an empty array when nothing is found. In that case the constructor falls
        // back to the sheet-wide folder "Monsters/A/Sounds/WasHit/".
        if (getsHitSounds.Length <= 0)
        {
            this.getsHitSounds = Resources.LoadAll<AudioClip>(BASE_ENEMY_RESOURCE_LOCATION + spriteSheetId + BASE_ENEMY_SOUNDS_RESOURCE_LOCATION + BASE_ENEMY_HIT_SOUND_RESOURCE_LOCATION);
        }

        if (byId == null)
        {
            byId = new Dictionary<Id, NPCTemplate>();
        }

        // On a duplicate id, the template already in byId keeps the slot and this one is only
        // logged. Construction still goes on and reaches NPCRepository.Register.
        if (byId.ContainsKey(npcTemplateId))
        {
            Debug.LogError("There alreaddy exists an entity with id " + npcTemplateId + " please review the EntityRepository");
        }
        else
        {
            byId.Add(this.npcTemplateId, this);
        }

        if (talentIds != null)
        {
            this.intrinsicTalents = talentIds;
        }
        else
        {
            this.intrinsicTalents = new Talent[0];
        }

        // Spells start empty, so a template without WithSpells has no intrinsic spells, and both
        // arrays are non-null.
        intrinsicSpells = new SpellTemplate[0];
        intrinsicSpellsLevels = new int[0];

        aiStrategy = new StandardAIStrategy();

        itemsDropChance = STANDARD_ITEM_DROP_CHANCE;
        avgAmountOfItemDrop = STANDARD_ITEM_DROP_AMOUNT;

        // Every template starts in the Object faction. Only templates of the Object tier stay out
        // of Enemy.
        this.factions = new HashSet<EntityFaction>();
        this.factions.Add(EntityFaction.Object);

        if (entityTier != EntityTier.Object)
        {
            this.factions.Add(EntityFaction.Enemy);
        }

        this.isMerchant = false;

        summonFXId = BaseSpecialEffect.Id.SUMMON_MONSTER;

        // Assigns the shared static array, not a copy. Writing to its elements through any
        // template would change the default for every template.
        this.championTemplateOptionsBase = DEFAULT_BASE_CHAMPION_OPTIONS;
        this.championPosibleTalents = new Talent[0];
        this.championPosibleIntrinsicSpells = new SpellTemplate[0];
        this.championIntrinsicSpellsLevels = new int[0];

        this.levelsToUpgradeAfterAppearance = 9;
        this.damageIncreasePerUpgrade = 0.25f;

        // Appearance depths up to 4 get no HP bonus. From depth 5 the bonus is 0.045 per level, so
        // 5 gives 0.225 and 10 gives 0.45. WithBaseHPMultiplier overrides this.
        if (dungeonLevelsAppearance.minLevel <= 4)
        {
            this.baseHPMultiplier = 0f;
        }
        else
        {
            this.baseHPMultiplier = dungeonLevelsAppearance.minLevel * 0.045f;
        }

        this.levelAmountForSpellUpgradeChance = 20f;
        this.chanceForSpellUpgrade = 0.4f;


        // Runs last, so the repository receives a template whose defaults are all set. Values from
        // later chained setters are not yet applied at this point.
        NPCRepository.Register(this);
    }

    public NPCTemplate SetSpecificDmgIncreaseAfterLevelingBeyondAppearance(int levelsToUpgradeDmgAfterAppearance, float damageIncreasePerUpgrade)
    {
        this.levelsToUpgradeAfterAppearance = levelsToUpgradeDmgAfterAppearance;
        this.damageIncreasePerUpgrade = damageIncreasePerUpgrade;
        return this;
    }

    public NPCTemplate SetSpecificSpellIncreaseInfoOnLevelUp(float levelAmountForSpellUpgradeChance, float chanceForSpellUpgrade)
    {
        this.levelAmountForSpellUpgradeChance = levelAmountForSpellUpgradeChance;
        this.chanceForSpellUpgrade = chanceForSpellUpgrade;
        return this;
    }

    /// <summary>
    /// Dictionary.Add throws on an existing key, so call this at most once per template. The four
    /// arguments map in order to MAGIC, BLUNT, PIERCING and SLASHING.
    /// </summary>
    public NPCTemplate SetDamageModifierByIncomingDamageType(float magicResist, float bludgeonResist, float pierceResist, float bladeResist)
    {
        this.damageModifierByIncomingDamageType.Add(WeaponType.DamageType.MAGIC, magicResist);
        this.damageModifierByIncomingDamageType.Add(WeaponType.DamageType.BLUNT, bludgeonResist);
        this.damageModifierByIncomingDamageType.Add(WeaponType.DamageType.PIERCING, pierceResist);
        this.damageModifierByIncomingDamageType.Add(WeaponType.DamageType.SLASHING, bladeResist);
        return this;
    }

    /// <summary>
    /// Returns 1 for any damage type with no entry, which is every type unless
    /// SetDamageModifierByIncomingDamageType was called.
    /// </summary>
    public float GetDamageModifierByIncomingDamageType(WeaponType.DamageType damageType)
    {
        if (damageModifierByIncomingDamageType.ContainsKey(damageType))
        {
            return damageModifierByIncomingDamageType[damageType];
        }

        return 1f;
    }

    public NPCTemplate WithBaseHPMultiplier(float baseHPMultiplier)
    {
        this.baseHPMultiplier = baseHPMultiplier;
        return this;
    }

    public NPCTemplate WithSpecificRangedPassThroughRate(float rangedPassThroughRate)
    {
        this.rangedPassThroughRate = rangedPassThroughRate;
        return this;
    }

    /// <summary>
    /// The Vector2 argument converts implicitly to Vector3 with z set to 0.
    /// </summary>
    public NPCTemplate MoveBody(Vector2 bodyPosChange)
    {
        this.bodyPosChange = bodyPosChange;
        return this;
    }

    public NPCTemplate SetHasUniqueName()
    {
        this.hasUniqueName = true;
        return this;
    }

    public float GetRangedPassThroughRate()
    {
        return rangedPassThroughRate;
    }

    public NPCTemplate SetStaticTillEngaged()
    {
        this.isStaticTillEngaged = true;
        return this;
    }

    public bool IsStaticTillEngaged()
    {
        return this.isStaticTillEngaged;
    }

    public bool CanNotSpawnWhenEventfull()
    {
        return this.canNotSpawnWhenEventfull;
    }

    public NPCTemplate SetCanNotSpawnWhenEventfull()
    {
        this.canNotSpawnWhenEventfull = true;
        return this;
    }

    public NPCTemplate SetSpecificXP(int specificXP)
    {
        this.specificXP = specificXP;
        return this;
    }

    /// <summary>
    /// Becomes true only after SetSpecificXP with 0 or more. A negative argument leaves it false.
    /// </summary>
    public bool HasSpecificXP()
    {
        return this.specificXP >= 0;
    }

    /// <summary>
    /// Both arrays are stored as given, with no length check or copy.
    /// </summary>
    public NPCTemplate WithSpells(SpellTemplate[] templates, int[] spellLvls)
    {
        intrinsicSpells = templates;
        intrinsicSpellsLevels = spellLvls;
        return this;
    }

    public NPCTemplate SetSpecificSummonFX(BaseSpecialEffect.Id fxId)
    {
        this.summonFXId = fxId;
        return this;
    }

    public NPCTemplate WithTalkPhrases(string[] i18nTalkPhrases)
    {
        this.i18nTalkPhrases = i18nTalkPhrases;
        return this;
    }

    public NPCTemplate WithSpecialInteraction(Action<Entity, Entity> specialInteractionWhenTalking)
    {
        this.SpecialInteractionWhenTalking = specialInteractionWhenTalking;
        return this;
    }

    /// <summary>
    /// Replaces the constructor's default factions with the given set plus one object faction.
    /// Enemy or ObjectFriendlyNPCs adds Object. Otherwise Insectoid adds ObjectInsectoid, and
    /// anything else adds ObjectFriendlyNPCs. The checks run in that order, so {Enemy, Insectoid}
    /// gets only Object, while {Insectoid} gets ObjectInsectoid.
    /// </summary>
    public NPCTemplate WithSpecificFactionsInAdditionToObjects(EntityFaction[] factions)
    {
        this.factions.Clear();
        this.factions.UnionWith(factions);

        if (this.factions.Contains(EntityFaction.Enemy) || this.factions.Contains(EntityFaction.ObjectFriendlyNPCs))
        {
            this.factions.Add(EntityFaction.Object);
        }
        else if (this.factions.Contains(EntityFaction.Insectoid))
        {
            this.factions.Add(EntityFaction.ObjectInsectoid);
        }
        else
        {
            this.factions.Add(EntityFaction.ObjectFriendlyNPCs);
        }

        return this;
    }

    public BaseSpecialEffect.Id GetSummonFX()
    {
        return this.summonFXId;
    }

    public NPCTemplate SetChampionBaseConfiguration(ChampionTemplate.Base[] championTemplateOptions)
    {
        this.championTemplateOptionsBase = championTemplateOptions;
        return this;
    }

    public NPCTemplate SetChampionPosibleTalentsConfiguration(Talent[] championPosibleTalents)
    {
        this.championPosibleTalents = championPosibleTalents;
        return this;
    }

    public NPCTemplate SetChampionPosibleSpellsConfiguration(SpellTemplate[] championPosibleIntrinsicSpells, int[] championIntrinsicSpellsLevels)
    {
        this.championPosibleIntrinsicSpells = championPosibleIntrinsicSpells;
        this.championIntrinsicSpellsLevels = championIntrinsicSpellsLevels;
        return this;
    }

    public NPCTemplate WithSpecificItemDropChance(float itemsDropChance, float avgAmountOfItemDrop)
    {
        this.itemsDropChance = itemsDropChance;
        this.avgAmountOfItemDrop = avgAmountOfItemDrop;
        return this;
    }

    /// <summary>
    /// Stores only the item's template id, not the item. The item must be non-null.
    /// </summary>
    public NPCTemplate WithSpecificItemDropIfAvailable(Item item)
    {
        this.specificDropItemTemplateId = item.GetItemTemplateId();
        return this;
    }

    /// <summary>
    /// Uses the dictionary indexer, so an id with no constructed template throws
    /// KeyNotFoundException. Before any template exists, byId is still null.
    /// </summary>
    public static NPCTemplate GetNPCTemplateById(Id baseEntityId)
    {
        return byId[baseEntityId];
    }

    public virtual bool HasSpecificBody()
    {
        return false;
    }

    public NPCTemplate WithMusicOnEngage(MusicMood mood)
    {
        this.mood = mood;
        return this;
    }

    public NPCTemplate WithSpecificSize(int entitySize)
    {
        this.entitySize = entitySize;
        return this;
    }

    public NPCTemplate WithSpecificAIStrategy(AIStartegy specificStartegy)
    {
        this.aiStrategy = specificStartegy;
        return this;
    }

    public int GetEntitySize()
    {
        return this.entitySize;
    }

    /// <summary>
    /// The first parameter is the appear action and the second the destroy action, while the
    /// assignments below are written in the opposite order.
    /// </summary>
    public NPCTemplate WithOnAppearAndOnDestroyActions(Action<Entity> OnAppearAction, Action<Entity> OnDestroyAction)
    {
        this.OnDestroyAction = OnDestroyAction;
        this.OnAppearAction = OnAppearAction;
        return this;
    }

    public NPCTemplate WithOnPlayerFirstViewAction(Action<Entity> OnPlayerFirstViewAction)
    {
        this.OnPlayerFirstViewAction = OnPlayerFirstViewAction;
        return this;
    }

    /// <summary>
    /// Copies the item types into a new list, sets the selling level, then delegates to the
    /// five-argument overload. Passing a null array throws when the list is built.
    /// limitedToItemTypes stays null unless this overload is used.
    /// </summary>
    public NPCTemplate SetMerchant(int minMerchandicedItems, int maxMerchandicedItems,
          float sellMargin, float buyMargin, int merchandGoldPerDangerLevel, int levelOfItemsSelling, ItemType[] limitedToItemTypes)
    {
        this.limitedToItemTypes = new List<ItemType>(limitedToItemTypes);
        this.levelOfItemsSelling = levelOfItemsSelling;
        return SetMerchant(minMerchandicedItems, maxMerchandicedItems, sellMargin, buyMargin, merchandGoldPerDangerLevel);
    }

    /// <summary>
    /// Sets only the selling level before delegating. Any limitedToItemTypes list stays as it was.
    /// </summary>
    public NPCTemplate SetMerchant(int minMerchandicedItems, int maxMerchandicedItems,
          float sellMargin, float buyMargin, int merchandGoldPerDangerLevel, int levelOfItemsSelling)
    {
        this.levelOfItemsSelling = levelOfItemsSelling;
        return SetMerchant(minMerchandicedItems, maxMerchandicedItems, sellMargin, buyMargin, merchandGoldPerDangerLevel);
    }

    /// <summary>
    /// The shared end of all three overloads. It is the only place isMerchant becomes true, and it
    /// overwrites the default margins.
    /// </summary>
    public NPCTemplate SetMerchant(int minMerchandicedItems, int maxMerchandicedItems,
         float sellMargin, float buyMargin, int merchandGoldPerDangerLevel)
    {
        isMerchant = true;
        this.minMerchandicedItems = minMerchandicedItems;
        this.maxMerchandicedItems = maxMerchandicedItems;
        this.sellMargin = sellMargin;
        this.buyMargin = buyMargin;
        this.merchandGoldPerDangerLevel = merchandGoldPerDangerLevel;
        return this;
    }

    public bool IsMerchant()
    {
        return isMerchant;
    }

    /// <summary>
    /// Compares against the marker value 2. A merchant that passes 2 explicitly cannot be told
    /// apart from one that keeps the default.
    /// </summary>
    public bool ItemsSellingAreTiedToDungeonLevel()
    {
        return this.levelOfItemsSelling == LEVEL_OF_ITEMS_SELLING_TIED_TO_DUNGEON;
    }

    public int GetLevelOfItemsSelling()
    {
        return this.levelOfItemsSelling;
    }

    public NPCTemplate SetSpecificAmmo(Ammo specifcAmmoTemplate)
    {
        this.specifcAmmoTemplate = specifcAmmoTemplate;
        return this;
    }

    public Ammo GetSpecificAmmo()
    {
        return this.specifcAmmoTemplate;
    }

    /// <summary>
    /// A non-null ammo template counts as specific. Nothing in this class assigns one except
    /// SetSpecificAmmo.
    /// </summary>
    public bool HasSpecificAmmo()
    {
        return specifcAmmoTemplate != null;
    }

    /// <summary>
    /// One random roll is made per started block of levelAmountForSpellUpgradeChance levels above
    /// the appearance depth. Each roll adds a level with probability chanceForSpellUpgrade.
    /// </summary>
    public int GetSpellUpgrades(int npcLevel)
    {
        int addedLevels = 0;
        int lvlsHigherThanAppearance = npcLevel - this.dungeonLevelsAppearance.minLevel;
        if (lvlsHigherThanAppearance <= 0)
        {
            return 0; //no upgrade for same or lower level
        }

        // This is float division because the divisor is a float. With minLevel 10 and the default
        // block of 20, level 50 gives 2.0 and level 45 gives 1.75.
        float lvlAmounForUpgradRolls = lvlsHigherThanAppearance / levelAmountForSpellUpgradeChance;
        // The loop runs once for each whole or partial unit. A ratio of 2.0 gives 2 rolls (2, then
        // 1), 1.75 also gives 2 (1.75, then 0.75), and 0.05 gives 1. The number of rolls is the
        // ratio rounded up.
        while (lvlAmounForUpgradRolls > 0)
        {
            lvlAmounForUpgradRolls--;
            if (UnityEngine.Random.value < chanceForSpellUpgrade)
            {
                addedLevels++;
            }
        }

        return addedLevels;
    }



    /// <summary>
    /// Every member has an explicit value, running contiguously from 1 to 137. No member is 0, so
    /// default(Id) matches no named template. The byId lookup is keyed by these values.
    /// </summary>
    public enum Id
    {
        Wolf = 1,
        GreenBlob = 2,
        BlueBlob = 3,
        HugeBat = 4,
        RedBlob = 5,
        MutatedScorpion = 6,
        MeanSpider = 7,
        Lich = 8,
        Panther = 9,
        SkeletonArcher = 10,
        SkeletonWarrior = 11,
        GreenBlobSpawn = 12,
        BlueBlobSpawn = 13,
        RedBlobSpawn = 14,
        GreenGoo = 15,
        TheAncientEagleDruidTharandum = 16,
        CrawSpawn = 17,
        GreenSnake = 18,
        GiantRat = 19,
        OutlawVinscianArcher = 20,
        OutlawVinscianAssesin = 21,
        OutlawVinscianAssesinLeader = 22,
        CorruptedOtwokDruid = 23,
        GnomeThief = 24,
        Craws = 25,
        MagicianMerchant = 26,
        LesserAirElemental = 27,
        LesserFireElemental = 28,
        GnomeSlinger = 29,
        LesserEarthElemental = 30,
        BlackSnake = 31,
        FungalWarrior = 32,
        LesserWaterElemental = 33,
        YoungBear = 34,
        ShadowLieutenantKxarr = 35,
        TrollBrute = 36,
        LesserWraith = 37,
        LesserShadowGhoul = 38,
        ArensalMerchant = 39,
        Paladin = 40,
        ArensalVillagerMale1 = 41,
        ArensalVillagerMale2 = 42,
        ArensalVillagerFemale1 = 43,
        ArensalVillagerFemale2 = 44,
        ArensalVillageMayor = 45,
        FungalSpore = 46,
        FungalMagician = 47,
        GreenDrake = 48,
        Tiger = 49,
        MagmaBlob = 50,
        Crocodile = 51,
        InsectoidWorker = 52,
        InsectoidWarrior = 53,
        InsectoidRoyalGuard = 54,
        InsectoidQueen = 55,
        ShadowArcherXindi = 56,
        OtwokSageMasterThunderLeaf = 57,
        VoidWarlockLuxkes = 58,
        GreaterLich = 59,
        InsectoidEgg = 60,
        YagxsorTheDevourer = 61,
        ShadowBlob = 62,
        DarkSisterInsix = 63,
        DarkSisterXisni = 64,
        Harpy = 65,
        Barrel = 66,
        WoodenCrate = 67,
        ExplodingBarrel = 68,
        ExplodingWoodenCrate = 69,
        RatFilledBarrel = 70,
        RatFilledWoodenCrate = 71,
        TownsGuard = 72,
        ShadowPup = 73,
        Zombie = 74,
        NagaWizard = 75,
        RedWorm = 76,
        LesserVampire = 77,
        GiantWolfSpider = 78,
        GiantWolfSpiderling = 79,
        LockedUpDwarfSage = 80,
        ShadowConstruct = 81,
        MutatedPumpkin = 82,
        LesserShadowFiend = 83,
        DwarfBerserker = 84,
        GreaterAirElemental = 85,
        GreaterEarthElemental = 86,
        GreaterFireElemental = 87,
        ElvenArcher = 88,
        GreaterWaterElemental = 89,
        GreaterShadowFiend = 90,
        PylonOfResistance = 91,
        VineWall = 92,
        LesserGhoul = 93,
        GreaterGhoul = 94,
        CentaurArcher = 95,
        GreaterWraith = 96,
        RedDrake = 97,
        Mummy = 98,
        Dryad = 99,
        Minotaur = 100,
        Hezrou = 101,
        Kobolt = 102,
        OrcArcher = 103,
        OrcWarrior = 104,
        ArcaneMistressMexi = 105,
        PylonOfManaRegeneration = 106,
        PylonOfHealthRegeneration = 107,
        PylonOfBeaming = 108,
        DwarfArmySoldier = 109,
        GeneralGrok = 110,
        DwarvenMarksMan = 111,
        ElvenSoldier = 112,
        ShadowGateKeeperGrom = 113,
        VinscianCaravanWeaponMerchant = 114,
        Barricade = 115,
        VinscianCaravanPotionMerchant = 116,
        VinscianCaravanGeneralMerchant = 117,
        VinscianCaravanLeader = 118,
        VinscianCaravanFolk1 = 119,
        VinscianCaravanFolk2 = 120,
        VinscianCaravanFolk3 = 121,
        VinscianCaravanFolk4 = 122,
        VinscianCaravanFolk5 = 123,
        VinscianCaravanFolk6 = 124,
        VinscianCaravanFolk7 = 125,
        ShadowAbomination = 126,
        ShadowMass = 127,
        ShadowLordSohge = 128,
        ElvenArmyCampMerchant = 129,
        MalRokDemon = 130,
        SummonedVineWall = 131,
        Dog = 132,
        ElementalGuardian = 133,
        JumpSpider = 134,
        FishmanWizzard = 135,
        RedWormSpawn = 136,
        GrownFungalWarrior = 137,
    }
}
