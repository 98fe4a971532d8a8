using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public partial class LevelMetaInfo {

    private const float TIPICAL_CHANCE_TO_GENERATE_ENEMY_PER_TICK = 0.003f;
    private const float DEFAULT_MAGICIAN_MERCHANT_APPEAR_CHANCE = 0.001f;
    private const float DEFAULT_MAGICIAN_MERCHANT_DESAPPEAR_CHANCE = 0.0009f;
    private const float DEFAULT_LOCKED_DOOR_CHANCE = 0.09f;
    private const float REGULAR_AMOUNT_OF_BARREL_AND_BOXES = 15f;
    private const float REGULAR_AMOUNT_OF_CHESTS = 0.5f;
    private const float REGULAR_AMOUNT_OF_ALTARS = 0.1f;
    private const float REGULAR_AMOUNT_OF_VINES_IN_ROOMS = 10f;
    private const float REGULAR_AMOUNT_OF_VINES_IN_CORRIDORS = 6f;
    public const float DEFAULT_AMOUNT_OF_PYLONS = 0.4f;

    /**
     * (Optional) Id for this level meta info. This is usefull to have references to 
     * this objects in Debug mode to more easily manipulate the flow of the game.
     * It is not used or required otherwise and will change in production builds
     * 
     * Should be unique, not enforced yet (In Progress).
     */
    public string id;

    /**
     * If true, this is a random generated dungeon, so the game will generate it
     * filling up the width and height, with the specified kind os rooms and corridors
     * with enemies, treasures, altars, items etc. Max width/height is 64/64 given the
     * max available values for short numbers in C#
     * 
     * if false, then the width, height and theme are ignored.  
     * The game will load this dungeon from a template of type dungeon and ignore
     * all the configs above. (The system will try to load an asset at: Resoources/MapTemplates with filename <id>.json
     * 
     */
    public bool isGenerated;

    /**
     * Determines the "floor" of this dungeon. (Usefull if we want to arrange levels in an array floor by floor in
     * an indexer or something).
     */
    public int dungeonDepth;

    /**
     * Useful to return to player with some kind of suggestion on what to expect when enterring the
     * dungeon, or what to do to finish it. Will be used by the game internals to select which treasures
     * will be put in this dungeon and what enemies it will contain.
     */
    public int dungeonDangerLevel;

    /**
     * Indicates what levels we can come from or go to from this one
     * 
     * Should be Id, DungeonLocation[] where DungeonLocation[] is an array of possible places in this level that
     * the player may be instantiated when the new level is loaded. 
     */
    public Dictionary<string, DungeonLocation[]> goesToLevelsAndLocations;

    /**
     * Optional attribute that instruct the game to add an extra door to this level pointing to 
     * a new level, within a secret room. Thus adding more variety to gameplay
     */
    public string hiddenGoesToLevel;

    /**
     * Indicates the theme of this dungeon (Should define the tileset used, path theme, etc)
     */
    public DungeonGenerationTheme dungeonTheme;

    /**
     * Determines the room types that this dungeon is allowed to contain, and how 
     * to combine them to make the flow of the game (Like linear, stiched or random)
     */
    public float floorDecorationChance;
    private DungeonGenerationType dungeonType;

    private static HashSet<string> levelIds;

    /// <summary>
    /// Use this to make easier and faster to develop and test new dungeons (setting a lower spawn rate for it).
    /// This will only length the time until a new monster is spawned, not the type of monster which
    /// is defined by other means
    /// </summary>
    public MusicMood musicMood;
    public float npcGegenerationChancePerTimeTick;
    /// <summary>
    /// Avg amount of enemies in the dungeon at any time. At generation it will spawn this amount of enemies
    /// plus some few extra (or maybe minus), but then will wait until enemies are generated (npcGegenerationChancePerTimeTick)
    /// to keep the monsters flow under control at balance is off (specially on infinite dungeon)
    /// </summary>
    public int avgEnemyCount;

    public StoryManager.StoryCardId storyCardId;

    private float magicianMerchantDisappearChance;
    private float magicianMerchantAppearChance;
    private float createItemOnRemoveObstructionChance;
    private float lockedDoorChance;
    private bool supportsClouds = false;
    private bool canHaveBarrelsAndBoxes = false;
    private float avgAmountOfBarrelsAndBoxes;
    private bool canHaveVinesInRooms = false;
    private bool canHaveVinesInCorridors = false;
    private float avgAmountOfVinesInRooms;
    private float avgAmountOfVinesInCorridors;
    private bool canHavePylons = false;
    private float avgAmountOfPylons;
    /// <summary>
    /// A dungeon that will be created dinamically with a defined depth, starting another dungeon
    /// expantion area. Based from other existing dungeon with a "relative depth". 
    /// Examples:
    ///   - a tipical linear dungeon with several levels (with depth of, say, 5). 
    ///   - a "personal" dungeon with several levels and with a depth of ie: 5 (vines and merchant enabled)
    ///   - a branch of the dungeon of depth 2
    /// </summary>
    public bool autoCreated = false;
    public int autoCreatedRelativeDepth;
    public int autoCreatedDungeonId;
    public DungeonMetaInfoCreator.DungeonType autoCreatedDungeonType;
    public bool autoCreatedOneWayOnly = false;
    public int autoCreatedPortalToStartEveryXLevels;
    public float chanceOfFenceSectionReplace;
    private bool canHaveChests = false;
    private float avgAmountOfChests;
    private bool canHaveAltars = false;
    private float avgAmountOfAltars;
    private int merchantRestockCostPerDangerLevel;

    public int avgNumTrapsGenerated;
    public int trapsLevel;
    public float trapsLevelDeviation;
    public Range enemiesLvlRange;
    private Coordinates spawnCoordinates;
    public int width;
    public int height;
    public int dungeonItemLvl = 1;
    public LayeredDungeon[] layeredDungeons;
    public int minItemsLayingAround;
    public int maxItemsLayingAround = 5;

    private BaseEventfullLevelConfiguration[] eventfullLevelConfigurations;
    private float eventfullLevelChance;

    public Action OnFirstLoadAction;
    public Action OnLoadAction;
    public Action OnUnLoadAction;
    private bool canHaveSpecialRooms;
    private float avgNumSpecialRooms;
    private bool canHaveIrregularRooms;
    private float avgNumIrregularRooms;
    private bool canHaveHoles;
    private float[] holeAmountDistributionArray;
    private bool allowsTeleportation;
    private int amountOfChampionsOnCreation;
    private NPCTemplate[] npcsThisDungeonCanHave;
    private static Dictionary<string, LevelMetaInfo> metaInfoById;
    /// <summary>
    /// When the generic traveler is victim of an unfortunate portal malfunction, this is the behavior he will suffer, where he will go.
    /// In fact, this property would affect the normal "Go back to level" dinamics that already exists by default when entering a
    /// "One-way-dungeon".
    /// </summary>
    public string returnToStartingLevel;
    public int returnToStartingLevelX;
    public int returnToStartingLevelY;

    /// <summary>
    /// When exiting this dungeon with any exit point, if this property is set to not null, then it will set the "froceRewardsAmounts" for those 
    /// properties (number of beasts killed and treasures found), so in fact the player will get a reward, or a weaker reward, based on the info on this
    /// dungeon meta info for this property.
    /// </summary>
    public string exitLevelToAsignExtraRewards = null;
    public int numGreaterTreasuresRewards = 0;
    /// <summary>
    /// not used anymore, only numGreaterTreasures because boat merchant disappeared from game.
    /// </summary>
    public int numLesserTreasuresRewards = 0;
    public int numCoinsRewards = 0;

    /// <summary>
    /// Addaptation of the very important property spawnMonstersWhenLevelFirstLoaded variable into composition: This can be used in conjonction of wothware
    /// spawn, hardware spawn, both, none requirement options on this class and it will decide if additional enemies will be spawn
    /// when the level is first created and loaded on this stage:
    /// 
    /// 1.- If spawnMonstersWhenLevelFirstLoaded == true this value is ignored since that variable already tells the game to put monsters into and within;
    /// 2.- if spawnMonstersWhenLevelFirstLoaded == false, then all monsters will be caged to ensure non-agression and non starting terror of the player;
    /// 3.- In order to use this property, the dungeon must be loaded FIRST "off" the clock, by using some kind of "traveler", in order to ensure
    /// no monster will comme out when the player first arrives there.
    /// 
    /// - true: means the level will be generated with the "normal" enemies found by the wathware spawning system. 
    /// - false: means no monsters will spawn for the first time on this level, but after doing the request/solve puzzle action the monsters will become available to be spawned
    /// </summary>
    public bool spawnAdditionalMonstersOnFirstLoad;

    /// <summary>
    /// Chains to the two-argument form with a floor decoration chance of 0.1 and an empty layered
    /// dungeon array.
    /// </summary>
    public LevelMetaInfo(String levelId) : this(levelId, 0.1f) {

    }

    /// <summary>
    /// Passes an empty array rather than null, so layeredDungeons is non-null unless a caller
    /// supplies null explicitly.
    /// </summary>
    public LevelMetaInfo(String levelId, float floorDecorationChance) : this(levelId, new LevelMetaInfo.LayeredDungeon[0], floorDecorationChance) {
    }

    public LevelMetaInfo(String levelId, LevelMetaInfo.LayeredDungeon[] layeredDungeons) : this(levelId, layeredDungeons, 0.1f) {
    }

    /// <summary>
    /// Every convenience constructor ends here, so defaults for merchants, props, champions and
    /// registration are applied exactly once per instance, before any fluent setter runs.
    /// </summary>
    public LevelMetaInfo(String levelId, LevelMetaInfo.LayeredDungeon[] layeredDungeons, float floorDecorationChance) {
        this.id = levelId;
        this.spawnCoordinates = null;
        this.magicianMerchantAppearChance = DEFAULT_MAGICIAN_MERCHANT_APPEAR_CHANCE;
        this.magicianMerchantDisappearChance = DEFAULT_MAGICIAN_MERCHANT_DESAPPEAR_CHANCE;
        this.lockedDoorChance = DEFAULT_LOCKED_DOOR_CHANCE;
        // Both registries are static and shared by every instance; the first constructor call
        // creates them, so GetById and GetLevelIds are only usable after some level has been
        // built.
        if (levelIds == null) {
            levelIds = new HashSet<string>();
        }
        // levelIds is a set, so constructing two levels with the same id leaves one entry and does
        // not throw.
        levelIds.Add(levelId);
        this.supportsClouds = false;
        this.floorDecorationChance = floorDecorationChance;
        // Each level starts with one champion; DisableChampions sets this to 0 and
        // SetAmountOfChampions overrides it.
        this.amountOfChampionsOnCreation = 1; // Les change to one "officially" on 0.3.7 version since that IMHO it adds a sense of gretness.
        this.layeredDungeons = layeredDungeons;
        this.musicMood = MusicMood.General; // this is de deault config
        if (metaInfoById == null) {
            metaInfoById = new Dictionary<string, LevelMetaInfo>();
        }
        // A repeated id keeps the first instance in metaInfoById, so GetById returns the earlier
        // object, while levelIds silently absorbs the duplicate.
        if (!metaInfoById.ContainsKey(this.id)) {
            metaInfoById.Add(this.id, this);
        }
        this.npcGegenerationChancePerTimeTick = TIPICAL_CHANCE_TO_GENERATE_ENEMY_PER_TICK;
        this.storyCardId = StoryManager.StoryCardId.NONE;
        this.canHaveSpecialRooms = true;
        this.avgNumSpecialRooms = 0.65f;
        this.canHaveIrregularRooms = true;
        this.avgNumIrregularRooms = REGULAR_AMOUNT_OF_IRREGULAR_ROOMS;
        this.createItemOnRemoveObstructionChance = 0.05f;
        this.allowsTeleportation = true;
        this.canHaveBarrelsAndBoxes = true;
        this.avgAmountOfBarrelsAndBoxes = REGULAR_AMOUNT_OF_BARREL_AND_BOXES;
        this.canHaveChests = true;
        this.avgAmountOfChests = REGULAR_AMOUNT_OF_CHESTS;
        this.canHaveAltars = true;
        this.avgAmountOfAltars = REGULAR_AMOUNT_OF_ALTARS;
        this.merchantRestockCostPerDangerLevel = DEFAULT_MERCHANT_RESTOCK_COST_PER_DUNGEON_DANGE_LVL;
        this.npcsThisDungeonCanHave = null;
        // Holes start disabled even though a distribution is set; SetCanHaveHoles must be called
        // for the array to matter.
        this.canHaveHoles = false;
        // Weights for how many holes a level gets: index 0 carries 0.9, so most levels with holes
        // enabled still get the first outcome; the four weights sum to 1.0.
        this.holeAmountDistributionArray = new float[] { 0.9f, 0.05f, 0.03f, 0.02f };
        this.autoCreated = false;
        // Vines in rooms and corridors and pylons begin disabled here; Generated turns them on per
        // theme, while template levels keep them off unless set by hand.
        this.canHaveVinesInCorridors = false;
        this.avgAmountOfVinesInCorridors = REGULAR_AMOUNT_OF_VINES_IN_CORRIDORS;
        this.canHaveVinesInRooms = false;
        this.canHavePylons = false;
        this.avgAmountOfVinesInRooms = REGULAR_AMOUNT_OF_VINES_IN_ROOMS;
        // Starts with the default fence replace chance, but Generated resets it to 0.0 for every
        // theme that is not dungeon-like.
        this.chanceOfFenceSectionReplace = DEFAULT_CHANCE_OF_FENCE_SECTION_REPLACE; // a.k.a "vines"
        this.avgAmountOfPylons = DEFAULT_AMOUNT_OF_PYLONS;
    }

    /**
     * This adds extra power to monster as well as more tenacity to the kruztum field. Bad for player, a lot
     */
    private static void KruzdumShadowFieldCheck() {
        if (!GameManager.instance.inEditorMode) {
            if (GameManager.instance.currentGameInfo.lockedDwarfChoice != StoryManager.LOCKED_DWARF_CHOICE.RemovePowerField) {
                GameManager.instance.player.AddTemporalModifier(new KruztumShadowFieldEnemiesEnhancement(1.5f));
            }
            if (GameManager.instance.currentGameInfo.lockedDwarfChoice == StoryManager.LOCKED_DWARF_CHOICE.EmpowerPlayer) {
                GameManager.instance.player.AddTemporalModifier(new KruztumShadowFieldPlayerEnhancement(1.5f));
            }
        }
    }

    public LevelMetaInfo WithExtraRewardsNearExit(string exitLevelToAsignExtraRewards, int numGreaterTreasuresRewards, int numLesserTreasuresRewards, int numCoinsRewards) {
        this.exitLevelToAsignExtraRewards = exitLevelToAsignExtraRewards;
        this.numGreaterTreasuresRewards = numGreaterTreasuresRewards;
        this.numLesserTreasuresRewards = numLesserTreasuresRewards;
        this.numCoinsRewards = numCoinsRewards;
        return this;
    }

    public LevelMetaInfo SetAmountOfChampions(int amountOfChampionsOnCreation) {
        this.amountOfChampionsOnCreation = amountOfChampionsOnCreation;
        return this;
    }

    public LevelMetaInfo DisableTeleportation() {
        this.allowsTeleportation = false;
        return this;
    }

    /**
     * Alternative signature for last method that spawns enemies and also assigns DungeonType
     * based on enemies spawned in the level.
     */
    public LevelMetaInfo Generated(int width, int height, int dungeonDepth, int dungeonDangerLevel,
                                   DungeonGenerationTypeOption dungeonTypeOption, DungeonGenerationTheme theme,
                                   int avgNumTrapsGenerated, int trapsLevel, float trapsLevelDeviation, int avgEnemyCount,
                                   Range enemiesLvlRange) {
        this.isGenerated = true;
        // Generated levels never spawn extra monsters on first load unless
        // RespawnMonstersOnFirstCreation is called afterwards.
        this.spawnAdditionalMonstersOnFirstLoad = false;
        this.dungeonDepth = dungeonDepth;
        this.dungeonDangerLevel = dungeonDangerLevel;
        // Example: danger level 4 gives item level 4 until SetDungeonItemLvl overrides it.
        this.dungeonItemLvl = this.dungeonDangerLevel;
        this.enemiesLvlRange = enemiesLvlRange;
        this.dungeonType = dungeonTypeOption.GetDungeonType();
        this.dungeonTheme = theme;
        this.trapsLevelDeviation = trapsLevelDeviation;
        this.trapsLevel = trapsLevel;
        this.avgNumTrapsGenerated = avgNumTrapsGenerated;
        this.avgEnemyCount = avgEnemyCount;
        this.width = width;
        this.height = height;
        // Only dungeon-like themes get corridor vines and keep the fence replace chance;
        // grasslands and jungle get room vines instead, with fence replace set to 0.0.
        if (theme.IsSomeKindOfDungeonType()) {
            this.canHaveVinesInCorridors = true;
            this.chanceOfFenceSectionReplace = DEFAULT_CHANCE_OF_FENCE_SECTION_REPLACE;
        } else if (theme.themeId == DungeonGenerationTheme.Id.GRASSLANDS) {
            this.canHaveVinesInRooms = true;
            this.chanceOfFenceSectionReplace = 0.0f;
        } else if (theme.themeId == DungeonGenerationTheme.Id.JUNGLE) {
            this.canHaveVinesInRooms = true;
            this.chanceOfFenceSectionReplace = 0.0f;
            // Jungle doubles the regular room vine amount, 20 against the default 10.
            this.avgAmountOfVinesInRooms = 20f;
        } else {
            this.chanceOfFenceSectionReplace = 0.0f;
        }
        // Pylons are enabled only for the shadow-forming theme; this check runs apart from the
        // vine branches, so it adds to whatever they set.
        if (theme.themeId == DungeonGenerationTheme.Id.SHADOW_FORMING_DUNGEON) {
            this.canHavePylons = true;
        }
        return this;
    }

    public float GetChanceOfFenceSectionReplace() {
        return this.chanceOfFenceSectionReplace;
    }

    public LevelMetaInfo SetChanceOfFenceSectionReplace(float chanceOfFenceSectionReplace) {
        this.chanceOfFenceSectionReplace = chanceOfFenceSectionReplace;
        return this;
    }

    public LevelMetaInfo SetCanHaveHoles() {
        this.canHaveHoles = true;
        return this;
    }

    public bool CanHaveHoles() {
        return this.canHaveHoles;
    }

    public LevelMetaInfo DisableChampions() {
        this.amountOfChampionsOnCreation = 0;
        return this;
    }

    public int GetAmountOfChampionsOnCreation() {
        return this.amountOfChampionsOnCreation;
    }

    public LevelMetaInfo SetAutoCreated(int relativeDepth, int dungeonId) {
        this.autoCreated = true;
        this.autoCreatedRelativeDepth = relativeDepth;
        this.autoCreatedDungeonId = dungeonId;
        return this;
    }

    public LevelMetaInfo SetAutoCreatedDungeonType(DungeonMetaInfoCreator.DungeonType autoCreatedDungeonType) {
        this.autoCreatedDungeonType = autoCreatedDungeonType;
        return this;
    }

    public LevelMetaInfo SetHoleAmountDistributionArray(float[] distribution) {
        this.holeAmountDistributionArray = distribution;
        return this;
    }

    public float[] GetHoleAmountDistributionArray() {
        return this.holeAmountDistributionArray;
    }


    public int GetMerchantRestockCostPerDangerLevel() {
        return merchantRestockCostPerDangerLevel;
    }

    public LevelMetaInfo SetMerchantRestockCostPerDangerLevel(int merchantRestockCostPerDangerLevel) {
        this.merchantRestockCostPerDangerLevel = merchantRestockCostPerDangerLevel;
        return this;
    }

    public LevelMetaInfo SetGoesToLevels(String[] goesToLevels, DungeonLocation[][] levelChangeLocationPolicies) {
        // The lengths are only compared when policies are given; a null goesToLevels with non-null
        // policies throws NullReferenceException here before the null check below.
        if (levelChangeLocationPolicies != null && goesToLevels.Length != levelChangeLocationPolicies.Length) {
            throw new ArgumentException("goesToLevels amount (" + goesToLevels.Length + ") does not match");
        }
        // A null goesToLevels leaves any earlier mapping untouched; a non-null one replaces it
        // entirely.
        if (goesToLevels != null) {
            this.goesToLevelsAndLocations = new Dictionary<string, DungeonLocation[]>();
            for (int i = 0; i < goesToLevels.Length; i++) {
                // Without policies, each destination accepts arrival anywhere in the target level.
                if (levelChangeLocationPolicies == null) {
                    // Dictionary.Add throws ArgumentException if the same level id appears twice
                    // in goesToLevels.
                    this.goesToLevelsAndLocations.Add(goesToLevels[i], new DungeonLocation[] { DungeonLocation.ANYWHERE });
                } else {
                    this.goesToLevelsAndLocations.Add(goesToLevels[i], levelChangeLocationPolicies[i]);
                }
            }
        }
        return this;
    }

    public LevelMetaInfo SetReturnToLevel(string returnToStartingLevel, int returnToStartingLevelX, int returnToStartingLevelY) {
        this.returnToStartingLevel = returnToStartingLevel;
        this.returnToStartingLevelX = returnToStartingLevelX;
        this.returnToStartingLevelY = returnToStartingLevelY;
        return this;
    }

    public Dictionary<string, DungeonLocation[]> GetGoesToLevelsAndLocations() {
        return this.goesToLevelsAndLocations;
    }

    public LevelMetaInfo SetDungeonDangerLevel(int dangerLevel) {
        this.dungeonDangerLevel = dangerLevel;
        return this;
    }

    public LevelMetaInfo SetEnemiesLvlRange(Range enemiesLvlRange) {
        this.enemiesLvlRange = enemiesLvlRange;
        return this;
    }

    public LevelMetaInfo SetAvgEnemyAmount(int avgEnemyCount) {
        this.avgEnemyCount = avgEnemyCount;
        return this;
    }

    public bool AllowsTeleportation() {
        return allowsTeleportation;
    }

    public LevelMetaInfo AddCloudSupport() {
        this.supportsClouds = true;
        return this;
    }

    public bool SupportsClouds() {
        return this.supportsClouds;
    }

    /// <summary>
    /// Template levels take their layout from a map file, so size fields are not set; monsters are
    /// not spawned additionally on first load.
    /// </summary>
    public LevelMetaInfo LoadFromTemplate(DungeonGenerationTheme dungeonTheme) {
        this.isGenerated = false;
        this.dungeonTheme = dungeonTheme;
        this.spawnAdditionalMonstersOnFirstLoad = false;
        return this;
    }

    /**
 * Alternative signature for last method that removes the monsters and allows
 * to remove spawning of new monsters in the same level. 
 * 
 * Usefull to "warm" some dungeons (Locked zones)
 */
    public LevelMetaInfo LoadFromTemplate(DungeonGenerationTheme dungeonTheme, bool spawnAdditionalMonstersOnFirstLoad) {
        this.isGenerated = false;
        this.dungeonTheme = dungeonTheme;
        this.spawnAdditionalMonstersOnFirstLoad = spawnAdditionalMonstersOnFirstLoad;
        return this;
    }

    public LevelMetaInfo RespawnMonstersOnFirstCreation() {
        this.spawnAdditionalMonstersOnFirstLoad = true;
        return this;
    }

    public LevelMetaInfo WithSpecificSpawnLocation(Coordinates coordinates) {
        this.spawnCoordinates = coordinates;
        return this;
    }

    public LevelMetaInfo SetSpecialRoomsConfig(bool canHaveSpecialRooms, float avgSpecialRooms) {
        this.canHaveSpecialRooms = canHaveSpecialRooms;
        this.avgNumSpecialRooms = avgSpecialRooms;
        return this;
    }

    public LevelMetaInfo SetIrregualrRoomsConfig(bool canHaveIrregularRooms, float avgNumIrregularRooms) {
        this.canHaveIrregularRooms = canHaveIrregularRooms;
        this.avgNumIrregularRooms = avgNumIrregularRooms;
        return this;
    }

    public LevelMetaInfo SetBarrelsAndBoxesConfig(bool canHaveBarrelsAndBoxes, float avgAmountOfBarrelsAndBoxes) {
        this.canHaveBarrelsAndBoxes = canHaveBarrelsAndBoxes;
        this.avgAmountOfBarrelsAndBoxes = avgAmountOfBarrelsAndBoxes;
        return this;
    }

    public LevelMetaInfo SetChestsConfig(bool canHaveChests, float avgAmountOfChests) {
        this.canHaveChests = canHaveChests;
        this.avgAmountOfChests = avgAmountOfChests;
        return this;
    }

    public LevelMetaInfo SetAltarsConfig(bool canHaveAltars, float avgAmountOfAltars) {
        this.canHaveAltars = canHaveAltars;
        this.avgAmountOfAltars = avgAmountOfAltars;
        return this;
    }

    public LevelMetaInfo SetDungeonDepth(int dungeonDepth) {
        this.dungeonDepth = dungeonDepth;
        return this;
    }

    /// <summary>
    /// Despite the name, this stores the list of NPCs the dungeon can have; null, the constructor
    /// default, means no restriction is recorded here.
    /// </summary>
    public LevelMetaInfo ExcludeEnemiesToo(NPCTemplate[] npcsThisDungeonCanHave) {
        this.npcsThisDungeonCanHave = npcsThisDungeonCanHave;
        return this;
    }

    public NPCTemplate[] GetNpcsThisDungeonCanHave() {
        return this.npcsThisDungeonCanHave;
    }

    public LevelMetaInfo WithSpecificEnemyGenerationPerTick(float npcGegenerationChancePerTimeTick) {
        this.npcGegenerationChancePerTimeTick = npcGegenerationChancePerTimeTick;
        return this;
    }

    public bool CanHaveSpecialRooms() {
        return this.canHaveSpecialRooms;
    }

    public bool CanHaveIrregularRooms() {
        return this.canHaveIrregularRooms;
    }

    public bool CanHaveBarrilsAndBoxes() {
        return this.canHaveBarrelsAndBoxes;
    }

    public bool CanHavePathObstructionObjectsInRooms() {
        return this.canHaveVinesInRooms;
    }

    public bool CanHavePylons() {
        return this.canHavePylons;
    }

    public LevelMetaInfo SetCanHavePylons(bool canHavePylons) {
        this.canHavePylons = canHavePylons;
        return this;
    }

    public bool CanHaveVinesInCorridors() {
        return this.canHaveVinesInCorridors;
    }

    public bool CanHaveChests() {
        return this.canHaveChests;
    }

    public bool CanHaveAncientAltars() {
        return this.canHaveAltars;
    }

    public float GetCreateItemOnRemoveObstructionChance() {
        return this.createItemOnRemoveObstructionChance;
    }

    public float GetAvgNumSpecialRooms() {
        return this.avgNumSpecialRooms;
    }

    public float GetAvgNumIrregularRooms() {
        return this.avgNumIrregularRooms;
    }

    public float GetAvgAmountOfBarrelsAndBoxes() {
        return this.avgAmountOfBarrelsAndBoxes;
    }

    public float GetAvgAmountOfPathObstructionObjectsInRooms() {
        return this.avgAmountOfVinesInRooms;
    }

    public float GetAvgAmountOfPylons() {
        return this.avgAmountOfPylons;
    }

    public LevelMetaInfo WithSpecificAvgAmountOfPylons(float avgAmountOfPylons) {
        this.avgAmountOfPylons = avgAmountOfPylons;
        return this;
    }

    public float GetAvgAmountOfVinesInCorridors() {
        return this.avgAmountOfVinesInCorridors;
    }

    public float GetAvgAmountOfChests() {
        return this.avgAmountOfChests;
    }

    public float GetAvgAmountOfAltars() {
        return this.avgAmountOfAltars;
    }

    public LevelMetaInfo WithHidenGoesToLevel(String hiddenGoesToLevel) {
        this.hiddenGoesToLevel = hiddenGoesToLevel;
        return this;
    }

    public String GetHiddenGoesToLevelId() {
        return this.hiddenGoesToLevel;
    }

    public LevelMetaInfo WithOnFirstLoadAction(Action onLoadAction) {
        this.OnFirstLoadAction = onLoadAction;
        return this;
    }

    public LevelMetaInfo WithOnLoadAction(Action onLoadAction) {
        this.OnLoadAction = onLoadAction;
        return this;
    }

    public LevelMetaInfo WithOnUnLoadAction(Action onUnLoadAction) {
        this.OnUnLoadAction = onUnLoadAction;
        return this;
    }

    public LevelMetaInfo WithSpecificMagicianMerchantAppearChances(float magicianMerchantAppearChance, float magicianMerchantDisappearChance) {
        this.magicianMerchantAppearChance = magicianMerchantAppearChance;
        this.magicianMerchantDisappearChance = magicianMerchantDisappearChance;
        return this;
    }

    public LevelMetaInfo WithPosibleEventfullLevels(BaseEventfullLevelConfiguration[] eventfullLevelConfigurations, float eventfullLevelChance) {
        this.eventfullLevelConfigurations = eventfullLevelConfigurations;
        this.eventfullLevelChance = eventfullLevelChance;
        return this;
    }

    public float GetEventfullLevelChance() {
        return this.eventfullLevelChance;
    }

    public BaseEventfullLevelConfiguration[] GetEventfullLevelConfigurations() {
        return this.eventfullLevelConfigurations;
    }

    public BaseEventfullLevelConfiguration GetEventfullLevelConfigByType(BaseEventfullLevelConfiguration.Type eventfullLvlType) {
        // Throws NullReferenceException when no eventful configurations were set; check
        // CanBeEventfullLevel first. Returns the first match when several share a type, or null
        // when none does.
        foreach (var each in this.eventfullLevelConfigurations) {
            if (each.GetEventType() == eventfullLvlType) {
                return each;
            }
        }
        return null;
    }

    /// <summary>
    /// True as soon as any array is assigned, even an empty one or one paired with a zero chance.
    /// </summary>
    public bool CanBeEventfullLevel() {
        return this.eventfullLevelConfigurations != null;
    }

    public Coordinates GetSpawnLocation() {
        return spawnCoordinates;
    }

    public LevelMetaInfo WithSpecificLockedDoorChance(float lockedDoorChance) {
        this.lockedDoorChance = lockedDoorChance;
        return this;
    }

    public float GetLockedDoorChance() {
        return lockedDoorChance;
    }

    public bool CanHaveTraps() {
        // -1 is the sentinel for "no traps"; 0 still counts as able to have traps.
        return avgNumTrapsGenerated != -1;
    }


    // STATIC getter and setters

    public static HashSet<string> GetLevelIds() {
        return LevelMetaInfo.levelIds;
    }

    /**
     * Returns the DungeonGenerationType for this dungeon, for unityEditor mode, is always a customizable
     * type, so we allow to regenerate our dungeons as many times we need for testing matters, etc...
     */
    public DungeonGenerationType GetDungeonType() {
        // A level that never went through Generated has a null type and falls back to the
        // customizable regular type.
        if (this.dungeonType == null) { // Special case for UnityEditor Unly. (We could eventuallyassign the real type by convention but for now this will do).
            return DungeonGenerationType.REGULAR_FOR_CUSTOMIZATION;
        }
        return this.dungeonType;
    }

    public DungeonGenerationTheme GetDungeonTheme() {
        return dungeonTheme;
    }

    public override string ToString() {
        // Depends on GameManager.instance, its current game info and campaign being set; calling
        // this outside a running game throws.
        return this.ToString(GameManager.instance.currentGameInfo, GameManager.instance.campaign.GetId());
    }

    public string ToString(CurrentGameInfo gameInfo, Campaign.Id campaign) {
        string autoCreatesI18nNamePrefix = null;
        // Find returns null when no config matches autoCreatedDungeonId, and reading
        // i18nNamePrefix then throws NullReferenceException from this method, outside the try in
        // the static overload.
        if (gameInfo.autoCreatedDungeonConfigs != null) {
            autoCreatesI18nNamePrefix = gameInfo.autoCreatedDungeonConfigs.Find(match => match.autoCreatedDungeonId == this.autoCreatedDungeonId).i18nNamePrefix;
        }
        // The infinite-dungeon flag is derived by comparing this level's auto-created dungeon id
        // with the game's infinite one.
        return ToString(this.id, campaign, this.autoCreated, this.autoCreatedRelativeDepth, this.autoCreatedDungeonId == gameInfo.infiniteAutoCreatedDungeonId, autoCreatesI18nNamePrefix);
    }

    /// <summary>
    /// Returns a translated name of this dungeon level for user
    /// Maybe we should only receive a currentGameInfo and the campaign to create to use otherparameters
    /// </summary>
    public static string ToString(string levelId, Campaign.Id campaign, bool isAutoCreated, int relativeDepth, bool isInfiniteDungeon, string autoCreatesI18nNamePrefix) {
        // The outer catch turns any translation failure into a fixed fallback name and a logged
        // error, so callers always get a string.
        try {
            if (isAutoCreated) {
                // The challenge campaign check comes first, so a challenge level is named as such
                // even if it is also the infinite dungeon.
                if (campaign == Campaign.ChallengeDungeon.GetId()) {
                    return LanguageManager.Instance.GetTextValue(I18N_CHALLENGE_DUNGEON) + TranslateUtils.TranslateDungeonLevel(relativeDepth);
                }
                if (isInfiniteDungeon) {
                    // Depth 0 is the base level and uses its own key with no depth suffix; deeper
                    // levels get the depth appended, for example depth 3 gives the infinite
                    // dungeon name plus the translated level 3.
                    if (relativeDepth == 0) {
                        return LanguageManager.Instance.GetTextValue(I18N_INFINITE_DUNGEON_BASE);
                    } else {
                        return LanguageManager.Instance.GetTextValue(I18N_INFINITE_DUNGEON) + TranslateUtils.TranslateDungeonLevel(relativeDepth);
                    }
                } else {
                    // For other auto-created dungeons a failed lookup falls back to the raw prefix
                    // key itself, which may be null.
                    try {
                        string autoTranslated = LanguageManager.Instance.GetTextValue(autoCreatesI18nNamePrefix);
                        if (relativeDepth == 0) {
                            return autoTranslated + " " + TranslateUtils.AutoGeneratedBaseLevelNameSufix();
                        } else {
                            return autoTranslated + " " + TranslateUtils.TranslateDungeonLevel(relativeDepth);
                        }
                    } catch (Exception e) {
                        Debug.LogError("autoCreatesI18nNamePrefix: " + autoCreatesI18nNamePrefix + "\n" + e);
                        return autoCreatesI18nNamePrefix;
                    }
                }
            } else {
                // Hand-made levels are translated by the location prefix followed by the level id,
                // so each id needs a matching key.
                return LanguageManager.Instance.GetTextValue(I18N_LOCATION_PREFIX + levelId);
            }
        } catch (Exception e) {
            Debug.LogError("Error while trying to translate name for dungeon <" + levelId + "> Stack Was:\n\n" + e);
            return "Unknowns Location";
        }
    }

    public LevelMetaInfo SetDungeonItemLvl(int dungeonItemLvl) {
        this.dungeonItemLvl = dungeonItemLvl;
        return this;
    }

    public LevelMetaInfo SetMinItemsLayingAround(int minItemsLayingAround) {
        this.minItemsLayingAround = minItemsLayingAround;
        return this;
    }

    public LevelMetaInfo SetMaxItemsLayingAround(int maxItemsLayingAround) {
        this.maxItemsLayingAround = maxItemsLayingAround;
        return this;
    }

    public float GetMagicianMerchantDisappearChance() {
        return magicianMerchantDisappearChance;
    }

    public float GetMagicianMerchantAppearChance() {
        return magicianMerchantAppearChance;
    }

    public LevelMetaInfo SetMusicMood(MusicMood musicMood) {
        this.musicMood = musicMood;
        return this;
    }

    public LevelMetaInfo SetStoryPoint(StoryManager.StoryCardId storyCardId) {
        this.storyCardId = storyCardId;
        return this;
    }

    public static LevelMetaInfo GetById(string id) {
        // Throws NullReferenceException if called before any LevelMetaInfo has been constructed,
        // since the registry is created lazily; returns null for an unknown id.
        if (metaInfoById.ContainsKey(id)) {
            return metaInfoById[id];
        }
        return null;
    }
}
