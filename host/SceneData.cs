/*
 * Fills the game's managers and UI components with the prefabs, sprites, clips and settings they
 * would otherwise get from the scene, so the game's scripts can run. Each public method takes one
 * already-made component and sets its arrays or child objects. Most arrays get one entry per enum
 * value through All, so adding an enum value adds an entry without code changes. A few static
 * tables are read by more than one method: floors feeds both the themed floor prefabs in Themes
 * and the world-map terrain icons in StatusEffects. The UI builders create child objects through
 * Wiring and Ui, and some read fields the caller must have set first, such as LevelUp's container
 * and draw screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using F = FloorConfiguration.Id;
using T = Temperature.Id;
using Theme = DungeonGenerationTheme.Id;

/// <summary>
/// The arrays the scene holds where the code looks an entry up by an enum id: one entry per id, with plain
/// working values (floors per theme with the terrain and temperature the theme implies; traps with their
/// level and effect; chests, doors, exits, effects, achievements, story cards, bodies, fog and UI icons).
/// </summary>
public static class SceneData
{
    /// <summary>
    /// Enum.GetValues lists each name, so two names with the same value would give that value
    /// twice; Distinct keeps one, so each id gets exactly one entry in the arrays built from it.
    /// </summary>
    static E[] All<E>() where E : struct, Enum => Enum.GetValues<E>().Distinct().ToArray();

    /// <summary>Each theme's floors (what BoardSetup picks from at random) and obstructions.</summary>
    static readonly Dictionary<Theme, (F config, T temperature)[]> floors = new Dictionary<Theme, (F, T)[]>
    {
        // Themes indexes this table with every Theme value, so a theme missing here throws
        // KeyNotFoundException there. Each pair becomes one floor prefab. The WORLD_MAP list also
        // sets the world map's terrain icons, one per pair.
        [Theme.DUNGEON] = new[] { (F.Dungeon, T.Temperate) },
        [Theme.GRASSLANDS] = new[] { (F.Grass, T.Temperate), (F.Flat, T.Temperate) },
        [Theme.WORLD_MAP] = new[] { (F.Flat, T.Temperate), (F.Woods, T.Temperate), (F.Hills, T.Temperate), (F.Mountains, T.Temperate),
            (F.Water, T.Temperate), (F.WMVolcanic, T.Hot), (F.WMMountains, T.Cold), (F.WMJungle, T.Hot), (F.WMDesert, T.Hot),
            (F.WMSnowy, T.Cold), (F.WMSnowyWoods, T.Cold), (F.WMFungal, T.Temperate), (F.WMFungalForest, T.Temperate) },
        [Theme.SMALL_TOWN] = new[] { (F.Grass, T.Temperate) },
        [Theme.DESERT] = new[] { (F.Flat, T.Hot) },
        [Theme.COLD] = new[] { (F.Flat, T.Cold) },
        [Theme.VOLCANO] = new[] { (F.Dungeon, T.Hot) },
        [Theme.JUNGLE] = new[] { (F.Grass, T.Hot) },
        [Theme.STONE_DUNGEON] = new[] { (F.Dungeon, T.Temperate) },
        [Theme.SHADOW_FORMING_DUNGEON] = new[] { (F.Dungeon, T.Cold) },
        [Theme.Special] = new[] { (F.Dungeon, T.Temperate) },
        [Theme.HOT_DUNGEON] = new[] { (F.Dungeon, T.Hot) },
        [Theme.SHADOW] = new[] { (F.Dungeon, T.Cold) },
        [Theme.DESERT_TOWN] = new[] { (F.Flat, T.Hot) },
        [Theme.ANCIENT_RUINS] = new[] { (F.Grass, T.Temperate) },
        [Theme.FUNGAL_OUTDOORS] = new[] { (F.Fungal, T.Temperate) },
        [Theme.FUNGAL_CAVE] = new[] { (F.Fungal, T.Temperate) },
        [Theme.CAVE] = new[] { (F.Cave, T.Temperate) },
        [Theme.FORREST] = new[] { (F.Grass, T.Temperate) },
    };

    /// <summary>
    /// Floors whose config is in this list are made with Prefabs.Floor's last argument true. For
    /// example, WORLD_MAP's Mountains, Water and WMMountains pairs get true, and its Flat pair gets
    /// false.
    /// </summary>
    static readonly F[] obstructionFloors = { F.Mountains, F.Water, F.WMMountains };

    /// <summary>
    /// Sets the floors, obstructions, rivers and roads for every theme.
    /// </summary>
    public static void Themes(DungeonThemeManager m)
    {
        // The four obstruction prefabs are made once and shared by every theme's entry. The fence
        // is the only one made with false as the second argument.
        GameObject wall = Prefabs.Obstruction(typeof(Wall), true), outdoor = Prefabs.Obstruction(typeof(GrasslandObstacle), true);
        GameObject fence = Prefabs.Obstruction(typeof(Fence), false), simple = Prefabs.Obstruction(typeof(SimpleObstruction), true);
        // Floor prefabs are named by theme and config, such as "GRASSLANDS Flat", so a theme with
        // two floors gets two prefabs with different names.
        m.floorTiles = All<Theme>().Select(theme => new DungeonThemeManager.ThemedFloors
        {
            theme = theme,
            floorTiles = floors[theme].Select(f => Prefabs.Floor(theme + " " + f.config, f.config, f.temperature, obstructionFloors.Contains(f.config))).ToArray(),
        }).ToArray();
        // Themes that Outdoors flags get the GrasslandObstacle prefab, and all others get the Wall
        // one. The fence and the simple obstruction are the same for every theme.
        m.obstructionsByTheme = All<Theme>().Select(theme => new DungeonThemeManager.ObstructionPrefabByTheme
        {
            theme = theme,
            obstructionPrefab = Outdoors(theme) ? outdoor : wall,
            passingLightObstruction = fence,
            simpleObstructionPrefab = simple,
        }).ToArray();
        // Every river and road id gets its own sprite piece, named with its id.
        m.worldMapRiverById = All<WorldMapRiver.Id>().Select(id => new DungeonThemeManager.WMRiverById { riverType = id, riverPrefab = Piece("River " + id) }).ToArray();
        m.worldMapRoadsById = All<WorldMapRoad.Id>().Select(id => new DungeonThemeManager.WMRoadById { roadType = id, roadPrefab = Piece("Road " + id) }).ToArray();
    }

    /// <summary>A few slow clouds over the levels that have them.</summary>
    public static void Clouds(CloudManager m)
    {
        // One cloud prefab serves every cloud. Its sprite and its shadow are separate children,
        // each with its own renderer.
        GameObject cloud = Engine.CreateAsset("Cloud");
        Cloud c = cloud.AddComponent<Cloud>();
        c.cloudSpriteRenderer = Wiring.Child(cloud, "Cloud").AddComponent<SpriteRenderer>();
        c.cloudShadowRenderer = Wiring.Child(cloud, "Shadow").AddComponent<SpriteRenderer>();
        c.fullColor = Color.white;
        // The shadow is black at 30% alpha, while the cloud itself is fully white.
        c.fullShadowColor = new Color(0, 0, 0, 0.3f);
        // Growing and dying both take the same time, 3.
        c.lifetimeGrowing = c.lifetimeDying = 3;
        m.cloudPrefabs = new[] { cloud };
        // Speed ranges from 0.2 to 0.5 and scale from 1 to 2. Durations centre on 30 with a
        // deviation of 10. A new cloud comes every 10, and 2 to 5 clouds are there at the start.
        m.minCloudSpeed = 0.2f;
        m.maxCloudSpeed = 0.5f;
        m.minCloudScale = 1;
        m.maxCloudScale = 2;
        m.cloudDurationMean = 30;
        m.cloudDurationDeviation = 10;
        m.timeBetweenCloudGeneration = 10;
        m.minStartingClouds = 2;
        m.maxStartingClouds = 5;
    }

    /// <summary>One wall and one floor decoration for each theme, and each special decoration.</summary>
    public static void Decorations(DecorationManager m)
    {
        // Each theme gets one wall and one floor decoration, named by theme, such as "DUNGEON wall
        // decoration". Each special decoration id gets one piece named by its id.
        m.posibleWallDecorations = All<Theme>().Select(t => new DecorationManager.DecorationContainer { theme = t, decoPrefabs = new[] { Piece(t + " wall decoration") } }).ToArray();
        m.posibleFloorDecorations = All<Theme>().Select(t => new DecorationManager.DecorationContainer { theme = t, decoPrefabs = new[] { Piece(t + " floor decoration") } }).ToArray();
        m.posibleSpecialDecorations = All<DecorationManager.SpecialDecorationId>().Select(id => new DecorationManager.SpecialDecorationContainer { id = id, decoPrefab = Piece(id.ToString()) }).ToArray();
    }

    /// <summary>The game's own flag; the two themes it makes no instance for are a forest (outdoors) and the special rooms.</summary>
    static bool Outdoors(Theme theme) => theme == Theme.FORREST || theme != Theme.Special && DungeonGenerationTheme.ById(theme).isOutdoors;

    /// <summary>
    /// An empty asset with only a SpriteRenderer. Rivers, roads and decorations are made from it.
    /// </summary>
    static GameObject Piece(string name)
    {
        GameObject go = Engine.CreateAsset(name);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Floor traps by kind and rank (the rank is the trap level, 0 to 4, and the effect's level, 1 to 5); the
    /// kinds whose effect the game has: poison, spikes, teleport and freezing. The special traps are placed by
    /// talents and spells.
    /// </summary>
    public static void Traps(TrapsManager m)
    {
        // Gathers the floor traps, four kinds for each of five ranks, 20 in all.
        var floor = new List<BaseFloorTrap>();
        // The rank suffixes used in the trap ids. Rank 0 reads "I" and rank 4 reads "V".
        string[] ranks = { "I", "II", "III", "IV", "V" };
        // Rank 2, for example, makes FloorPoisonTrapIII, FloorSpikesTrapIII, TeleportTrapIII and
        // FreezeTrapIII, each at trap level 2 with effect level 3.
        for (int rank = 0; rank < 5; rank++)
        {
            // The id is parsed from its name, so Enum.Parse throws ArgumentException if a
            // kind-and-rank name has no Trap.Id member. Poison and spikes take 0.9 as the third
            // argument and a talent as their effect.
            floor.Add(Prefabs.TrapTemplate<BaseFloorTrap>(Enum.Parse<Trap.Id>("FloorPoisonTrap" + ranks[rank]), rank, 0.9f, TalentRepository.TalentId.POISON_TRAP, effectLevel: rank + 1));
            floor.Add(Prefabs.TrapTemplate<BaseFloorTrap>(Enum.Parse<Trap.Id>("FloorSpikesTrap" + ranks[rank]), rank, 0.9f, TalentRepository.TalentId.DO_DAMAGE_AS_WEAPON, effectLevel: rank + 1));
            // Teleport and freeze pass default for the talent and a spell instead, with 0.8 as the
            // third argument. The effect level is passed by position here, as rank + 1.
            floor.Add(Prefabs.TrapTemplate<BaseFloorTrap>(Enum.Parse<Trap.Id>("TeleportTrap" + ranks[rank]), rank, 0.8f, default, SpellTemplate.Id.Teleportation, rank + 1));
            floor.Add(Prefabs.TrapTemplate<BaseFloorTrap>(Enum.Parse<Trap.Id>("FreezeTrap" + ranks[rank]), rank, 0.8f, default, SpellTemplate.Id.FrostBolt, rank + 1));
        }
        m.floorTraps = floor.ToArray();
        // The special traps have fixed levels. The three shadow pillars rise from 2 to 4 and carry
        // no talent or spell. The black hole uses a spell, and the shadow net and leg-hold trap
        // use talents.
        m.specialTraps = new Trap[]
        {
            Prefabs.TrapTemplate<Trap>(Trap.Id.ShadowNet, 2, 1f, TalentRepository.TalentId.THROW_SHADOW_NETS, effectLevel: 2),
            Prefabs.TrapTemplate<BlackHole>(Trap.Id.BackHole, 4, 1f, default, SpellTemplate.Id.CreateBlackHole),
            Prefabs.TrapTemplate<ShadowPillar>(Trap.Id.ShadowPillarI, 2, 1f, default),
            Prefabs.TrapTemplate<ShadowPillar>(Trap.Id.ShadowPillarII, 3, 1f, default),
            Prefabs.TrapTemplate<ShadowPillar>(Trap.Id.ShadowPillarIII, 4, 1f, default),
            Prefabs.TrapTemplate<Trap>(Trap.Id.LegHoldTrap, 1, 1f, TalentRepository.TalentId.LEG_HOLD_TRAP),
        };
    }

    public static void Interactables(TileInteractableManager m)
    {
        // Maps each interactable id to the component type its prefab gets and an optional step
        // that sets that component's fields. A null step leaves the fields as they are.
        var kinds = new Dictionary<TileInteractable.Id, (Type type, Action<TileInteractable> setUp)>
        {
            [TileInteractable.Id.OrbOfFate] = (typeof(OrbOfFate), null),
            [TileInteractable.Id.CheapRiverFerry] = (typeof(RiverFerry), i => Ferry(i, 1, 2, 5)),
            [TileInteractable.Id.FairRiverFerry] = (typeof(RiverFerry), i => Ferry(i, 1, 3, 10)),
            [TileInteractable.Id.ExpensiveRiverFerry] = (typeof(RiverFerry), i => Ferry(i, 2, 4, 20)),
            [TileInteractable.Id.Shelter] = (typeof(Shelter), null),
            [TileInteractable.Id.InsectoidThrone] = (typeof(InsectoidThrone), null),
            [TileInteractable.Id.Forge] = (typeof(InsectoidForge), null),
            [TileInteractable.Id.DoorOpeningLever] = (typeof(Lever), null),
            [TileInteractable.Id.WoodenChest] = (typeof(Chest), i => ((Chest)i).chestType = Chest.ChestType.Wooden),
            [TileInteractable.Id.GoldenChest] = (typeof(Chest), i => ((Chest)i).chestType = Chest.ChestType.Epic),
            [TileInteractable.Id.OpenTheShadowGate] = (typeof(OpenTheShadowGate), null),
            [TileInteractable.Id.FinalPortalShadowPillar] = (typeof(PilarEffectActivable), null),
            [TileInteractable.Id.AncientAltarOfTheArcane] = (typeof(AncientAltarOfPower), i => ((AncientAltarOfPower)i).altarType = AncientAltarOfPower.AltarType.AncientAltarOfTheArcane),
            [TileInteractable.Id.AncientAltarOfTheWarrior] = (typeof(AncientAltarOfPower), i => ((AncientAltarOfPower)i).altarType = AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior),
            [TileInteractable.Id.AncientAltarOfTheNimble] = (typeof(AncientAltarOfPower), i => ((AncientAltarOfPower)i).altarType = AncientAltarOfPower.AltarType.AncientAltarOfTheNimble),
        };
        // The five shadow-fielded cities all share one component type. The indexer adds them and
        // would replace an entry already in the table.
        foreach (TileInteractable.Id city in new[] { TileInteractable.Id.ShadowFieldedTandor, TileInteractable.Id.ShadowFieldedLuminthal,
            TileInteractable.Id.ShadowFieldedPrrunsen, TileInteractable.Id.ShadowFieldedWuthurr, TileInteractable.Id.ShadowFieldedKruztum })
            kinds[city] = (typeof(TriggerMessageInteractable), null);
        // One prefab per table entry, made by Prefabs.Interactable with that entry's type and
        // set-up step.
        m.interactablePrefabs = kinds.Select(k => new TileInteractableManager.TileInteractablePrefabDef { type = k.Key, prefab = Prefabs.Interactable(k.Key, k.Value.type, k.Value.setUp) }).ToArray();
        // Wooden chests open with a bronze or silver key at difficulty 1 and add 0 to 1 to item
        // and mod levels. Epic chests need a golden key at difficulty 2 and add 1 to 3 to item
        // levels and 1 to 2 to mod levels.
        m.possibleConfigurations = new[]
        {
            ChestConfig(Chest.ChestType.Wooden, 1f, new[] { Key.KeyType.BronzeRoundKey, Key.KeyType.SilverRoundKey }, 0, 1, 0, 1),
            ChestConfig(Chest.ChestType.Epic, 2f, new[] { Key.KeyType.GoldenRoundKey }, 1, 3, 1, 2),
        };
    }

    /// <summary>
    /// Casts its argument to RiverFerry, so it must only be the set-up step of a RiverFerry entry,
    /// or the cast throws.
    /// </summary>
    static void Ferry(TileInteractable i, int min, int max, int baseMultiplier)
    {
        var ferry = (RiverFerry)i;
        ferry.minPriceMultiplier = min;
        ferry.maxPriceMultiplier = max;
        ferry.baseMultiplier = baseMultiplier;
    }

    /// <summary>
    /// The sprites are new, empty Sprite objects. The lock clip is 4410 mono samples at 44100 Hz,
    /// which is a tenth of a second.
    /// </summary>
    static TileInteractableManager.ChestConfig ChestConfig(Chest.ChestType type, float difficulty, Key.KeyType[] keys, int minItem, int maxItem, int minMod, int maxMod) =>
        new TileInteractableManager.ChestConfig
        {
            chestType = type, unlockingDificultyModifier = difficulty, keyTypes = keys,
            closedSprite = new Sprite(), openedSprite = new Sprite(), lockAudio = AudioClip.Create("lock", 4410, 1, 44100, false),
            minPlusItemLvl = minItem, maxPlusItemLvl = maxItem, minPlusModLvl = minMod, maxPlusModLvl = maxMod,
        };

    /// <summary>Each door and exit kind, and each special room feature, all as likely.</summary>
    public static void Exits(LevelGenerator g)
    {
        // One door prefab per DoorGraphics value and one level-change prefab per LvlChangeType,
        // each made by its Prefabs template.
        g.doorTypes = All<Door.DoorGraphics>().Select(d => new LevelGenerator.DoorPrefab { type = d, doorGO = Prefabs.DoorTemplate(d) }).ToArray();
        g.levelChanges = All<LevelChange.LvlChangeType>().Select(t => new LevelGenerator.LevelChangePrefab { lvlChangeType = t, levelChangeGO = Prefabs.LevelChangeTemplate(t) }).ToArray();
    }

    /// <summary>Each kind of special room, equally likely.</summary>
    public static void RoomFeatures(RoomFeatureGenerator g) =>
        g.availableRoomFeatures = All<RoomFeatureGenerator.RoomFeatureID>().Select(id => new RoomFeatureGenerator.RoomFeatureConfig { id = id, chance = 1 }).ToList();

    /// <summary>
    /// The effects that Effects makes as BlastSpecialEffect.
    /// </summary>
    static readonly BaseSpecialEffect.Id[] blasts = { BaseSpecialEffect.Id.WATER_SPLASH_FX, BaseSpecialEffect.Id.FIRE_FLARE,
        BaseSpecialEffect.Id.LIGHTNING_SHOCK_I, BaseSpecialEffect.Id.THROWN_KNIVE };

    /// <summary>Every effect: the blasts and the lightning as their kinds, the rest as projectiles, which also play in place.</summary>
    public static void Effects(FXManager m)
    {
        // NONE gets no prefab. FIRE_FLARE, for example, becomes a blast, LIGHTNING_BOLT a
        // LightningEffect, and every other id a ProjectilHaloFX.
        m.specialEffects = All<BaseSpecialEffect.Id>().Where(id => id != BaseSpecialEffect.Id.NONE).Select(id => Prefabs.Effect(id,
            blasts.Contains(id) ? typeof(BlastSpecialEffect) : id == BaseSpecialEffect.Id.LIGHTNING_BOLT ? typeof(LightningEffect) : typeof(ProjectilHaloFX))).ToArray();
    }

    /// <summary>
    /// Every achievement except NONE is listed as not secret, with an empty sprite.
    /// </summary>
    public static void Achievements(AchievementManager m) =>
        m.achievements = All<AchievementManager.AchievementId>().Where(id => id != AchievementManager.AchievementId.NONE)
            .Select(id => new AchievementManager.Achievement { id = id, icon = new Sprite(), isSecret = false }).ToList();

    /// <summary>
    /// The story cards with their own music mood. Stories falls back to a default mood for the
    /// cards not listed here.
    /// </summary>
    static readonly Dictionary<StoryManager.StoryCardId, MusicMood.Id> storyMusic = new Dictionary<StoryManager.StoryCardId, MusicMood.Id>
    {
        [StoryManager.StoryCardId.PRELUDE_INTRO] = MusicMood.Id.PreludeStoryPointFirst,
        [StoryManager.StoryCardId.PRELUDE_MUST_GO_ON] = MusicMood.Id.PreludeStoryPointSecond,
        [StoryManager.StoryCardId.PRELUDE_GETTING_CLOSER] = MusicMood.Id.PreludeStoryPointThird,
        [StoryManager.StoryCardId.PRELUDE_INTO_THE_CHAMBER] = MusicMood.Id.PreludeStoryPointForth,
        [StoryManager.StoryCardId.PRELUDE_ORB] = MusicMood.Id.PreludeStoryPointFifth,
        [StoryManager.StoryCardId.MAIN_TOWER_OF_THE_SAGES] = MusicMood.Id.TowerOfTheSages,
        [StoryManager.StoryCardId.SHADOW_GATE] = MusicMood.Id.ShadowGate,
        [StoryManager.StoryCardId.SHADOW_FORTRESS] = MusicMood.Id.ShadowFortress,
        [StoryManager.StoryCardId.MAIN_END_SHADOW_EMBRACED] = MusicMood.Id.JoinTheShadowEnding,
        [StoryManager.StoryCardId.MAIN_END_SHADOW_INTERRUPTED] = MusicMood.Id.InterruptTheShadowEnding,
        [StoryManager.StoryCardId.MAIN_END_SHADOW_DISRUPTED] = MusicMood.Id.DisruptTheShadowEnding,
        [StoryManager.StoryCardId.MAIN_END_SHADOW_TOOK_OVER] = MusicMood.Id.ShadowTookOver,
    };

    /// <summary>
    /// PRELUDE_ORB, for example, takes its mood from the table. A card not in the table whose name
    /// starts with "MAIN_CAMPAING_INTRO" gets Home, and any other gets General. NONE gets no card.
    /// </summary>
    public static void Stories(StoryManager m) =>
        m.stories = All<StoryManager.StoryCardId>().Where(id => id != StoryManager.StoryCardId.NONE).Select(id => new StoryManager.StoryCard
        {
            id = id, BackgroundImage = new Sprite(),
            musicMood = storyMusic.TryGetValue(id, out MusicMood.Id mood) ? mood : id.ToString().StartsWith("MAIN_CAMPAING_INTRO") ? MusicMood.Id.Home : MusicMood.Id.General,
        }).ToList();

    /// <summary>The story window: its picture fades in over a second, then its text scrolls up from below for three.</summary>
    public static void StoryWindow(UIStoryPoint w)
    {
        // The illustration's appearance time is 1, and the text speed is 100.
        w.storyIllustrationApperanceTime = 1;
        w.textSpeed = 100;
        // The text container is a new child that starts 400 below its parent's origin.
        w.textContainer = Wiring.Child(w.gameObject, "Text Container");
        w.textContainer.transform.localPosition = new Vector3(0, -400, 0);
    }

    /// <summary>
    /// Every NPC id shares the same "body" prefab.
    /// </summary>
    public static void Bodies(BodyManager m) =>
        m.bodyHandlers = All<NPCTemplate.Id>().Select(id => new BodyManager.BodyHandlerForEntity { entityId = id, bodyPrefab = Prefabs.Get("body") }).ToArray();

    /// <summary>One minute-long song for each mood the game defines, and the dodge, pick-up and drop sounds.</summary>
    public static void Music(AudioManager m)
    {
        // One clip per mood from MusicMood.GetMoods, each 44100 × 60 mono samples at 44100 Hz,
        // which is 60 seconds.
        m.songsInMoods = MusicMood.GetMoods().Select(mood => new AudioManager.SongsInMood { musicMod = mood.id, clips = new[] { AudioClip.Create(mood.id.ToString(), 44100 * 60, 1, 44100, false) } }).ToArray();
        // The dodge, pick-up and drop sounds are each a tenth of a second: 4410 samples at 44100
        // Hz.
        m.gameStaticSounds = new AudioManager.StaticGameSounds { dodgeSound = AudioClip.Create("dodge", 4410, 1, 44100, false),
            pickupItem = AudioClip.Create("pickup", 4410, 1, 44100, false), dropItem = AudioClip.Create("drop", 4410, 1, 44100, false) };
    }

    /// <summary>
    /// Each inner fog id gets an empty sprite.
    /// </summary>
    public static void Fog(FogTransitionManager m) =>
        m.configurations = All<FogTransitionManager.InnerFogId>().Select(id => new FogTransitionManager.InnerFogConfiguration { id = id, sprite = new Sprite() }).ToArray();

    /// <summary>
    /// Each cursor target type gets an empty sprite.
    /// </summary>
    public static void Cursors(CursorManager m) =>
        m.targetsAvailable = All<CursorManager.TargetType>().Select(t => new CursorManager.TargetByType { type = t, targetSprite = new Sprite() }).ToArray();

    /// <summary>One icon per status effect, made under the group that shows them, and one for each that the levels switch
    /// on and off themselves (the Challenge Dungeon's and the eventful levels').</summary>
    public static void StatusEffects(UIStatusEffectsGroup g)
    {
        // Creates one child icon with an Image and a UIStatusEffect. The id is stored both on the
        // component and in the returned struct.
        UIStatusEffectsGroup.UIStatusEffectStruct Icon(StatusEffect.Id id, string name)
        {
            GameObject icon = Wiring.Child(g.gameObject, name, false);
            icon.AddComponent<Image>();
            UIStatusEffect effect = icon.AddComponent<UIStatusEffect>();
            effect.statusEffectId = id;
            return new UIStatusEffectsGroup.UIStatusEffectStruct { statusEffectId = id, uiStatusEffect = effect };
        }
        // Regular icons are named by the id alone.
        g.uiStatusEffects = All<StatusEffect.Id>().Select(id => Icon(id, id.ToString())).ToArray();
        // The level-driven ids are the eventful levels' status effects plus ChallengeDungeon.
        // Their icons get the " (level)" suffix so their names differ from the regular icons made
        // for the same ids.
        g.manuallySwitched = BaseEventfullLevelConfiguration.ALL_EVENTFULL_TYPES_STATUS_EFFECTS.Append(StatusEffect.Id.ChallengeDungeon)
            .Select(id => Icon(id, id + " (level)")).ToArray();
        // Built from the same WORLD_MAP pairs as the world map's floors, so there are 13 icons,
        // one per floor config and temperature pair. Their tooltip keys are empty strings.
        g.uiWorldMapTerrainIcons = floors[Theme.WORLD_MAP].Select(f => new UIStatusEffectsGroup.UIWorldMapTerrainStruct
            { floorType = f.config, temperature = f.temperature, icon = new Sprite(), i18nTooltipKey = "" }).ToArray();
        // The world map's terrain icon, whose sprite follows the tile the player stands on.
        g.uiWorldMapTerrainStatus = Wiring.Child(g.gameObject, "WorldMapTerrain", false);
        // The terrain status only gets an Image, with no sprite set here.
        g.uiWorldMapTerrainStatus.AddComponent<Image>();
    }

    /// <summary>
    /// Only Easy, Normal and Hard get a localization key, the difficulty prefix followed by the
    /// id's name. Every other difficulty gets an empty string.
    /// </summary>
    public static void DungeonDifficulty(UIDungeonDifficulty d) =>
        d.byDifficulty = All<UIDungeonDifficulty.DungeonDifficulty>().Select(id => new UIDungeonDifficulty.ByDungeonDifficulty
        {
            id = id, sprite = new Sprite(),
            i18n = id == UIDungeonDifficulty.DungeonDifficulty.Easy || id == UIDungeonDifficulty.DungeonDifficulty.Normal || id == UIDungeonDifficulty.DungeonDifficulty.Hard
                ? UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_PREFIX + id : "",
        }).ToArray();

    /// <summary>
    /// NONE keeps the default values. LOW pulses alpha between 0.1 and 0.3 at speed 0.5, and
    /// VERY_LOW pulses between 0.3 and 0.6 at speed 1.
    /// </summary>
    public static void LowHp(LowHP l) => l.configurations = new[]
    {
        new LowHP.Config { level = LowHP.Level.NONE },
        new LowHP.Config { level = LowHP.Level.LOW, alphaMinIntensity = 0.1f, alphaMaxIntensity = 0.3f, intensityChangeSpeed = 0.5f },
        new LowHP.Config { level = LowHP.Level.VERY_LOW, alphaMinIntensity = 0.3f, alphaMaxIntensity = 0.6f, intensityChangeSpeed = 1f },
    };

    /// <summary>The focus options and the talent cards the level-up screens show, each a button.</summary>
    public static void LevelUp(UILevelUpHandler h)
    {
        // One focus entry per contemplation id, and frames for levels 1 to 3, all with empty
        // sprites.
        h.allFocusOptions = All<LvLUpContemplation.Id>().Select(id => new UILevelUpHandler.FocusStruct { id = id, icon = new Sprite() }).ToArray();
        h.frames = Enumerable.Range(1, 3).Select(level => new UILevelUpHandler.FrameByLevel { level = level, frameImage = new Sprite() }).ToArray();
        // Makes four focus buttons, "Focus 1" to "Focus 4", under h.levelUpContainer, which must
        // already be set. They start hidden.
        h.uiFocusOptions = Enumerable.Range(1, 4).Select(i =>
        {
            // The button is made without a click action because the UILevelUpFocus it should call
            // does not exist yet. The listener is added once the component is made.
            Button b = Ui.Button(h.levelUpContainer, "Focus " + i, null);
            b.gameObject.SetActive(false);
            UILevelUpFocus focus = b.gameObject.AddComponent<UILevelUpFocus>();
            focus.uiLevelUpHandler = h;
            b.onClick.AddListener(focus.ChooseFocus);
            return focus;
        }).ToArray();
        // Reads the draw screen already set on the handler, so it must be assigned before this
        // runs.
        UILevelUpTalentDrawScreen draw = h.uiLevelUpTalentDrawScreen;
        // Each slot's click calls ChooseOption with its own index, 0 to 3, because i is the Select
        // lambda's parameter. The buttons are named "Talent 1" to "Talent 4".
        draw.slots = Enumerable.Range(0, 4).Select(i =>
        {
            Button b = Ui.Button(draw.gameObject, "Talent " + (i + 1), () => draw.ChooseOption(i));
            UILevelUpTalentSlot slot = b.gameObject.AddComponent<UILevelUpTalentSlot>();
            slot.uiLevelUpTalentDrawScreen = draw;
            return slot;
        }).ToList();
    }

    /// <summary>
    /// One equipped-item slot per body part that holds gear (the ammo one a quiver, with its amount; the second weapon set's hands too,
    /// where an item goes when the first set's are taken), in the inventory window, named for the part ("BodySlot");
    /// each with its hover tooltip, a hidden panel holding the item's details.
    /// </summary>
    public static void EquipmentSlots(UIInventoryInfo inventory)
    {
        // Every body part but None gets a slot named for it, such as "AmmoSlot".
        foreach (BodyPart.Id part in All<BodyPart.Id>().Except(new[] { BodyPart.Id.None }))
        {
            GameObject go = Wiring.Child(inventory.gameObject, part + "Slot");
            // Only the ammo slot is a quiver, and only the quiver gets an amount label.
            UIEquipedSlot slot = part == BodyPart.Id.Ammo ? go.AddComponent<UIEquipedQuiver>() : go.AddComponent<UIEquipedSlot>();
            slot.typeId = part;
            slot.uiInventoryInfo = inventory;
            if (slot is UIEquipedQuiver quiver) quiver.amountTxt = Ui.Label(go, "Amount", "");
            // The tooltip is added to Watcher.windows, a list shared with other code.
            GameObject tooltip = Wiring.Child(go, part + " Tooltip", false);
            Watcher.windows.Add(tooltip);
            slot.uiToolTipItemDetailedInformation = Wiring.Child(tooltip, "Details").AddComponent<UIItemDetailedInformation>();
        }
    }

    /// <summary>
    /// The inventory's category tabs: a button for each group (weapons, armor, other) followed by its container of
    /// category buttons, one per item type, each with its tooltip; all shown until a group is picked.
    /// </summary>
    public static void InventoryCategories(UIInventoryHolder holder)
    {
        // Each group's tab is followed by its category container, both children of the categories
        // container.
        holder.categoriesContainer = Wiring.Child(holder.gameObject, "Categories");
        var groups = new (string name, ItemType.Id[] types)[]
        {
            ("Weapons", new[] { ItemType.Id.OneHandedWeapon, ItemType.Id.TwoHandedWeapon, ItemType.Id.RangedWeapon, ItemType.Id.Staff }),
            ("Armor", new[] { ItemType.Id.Shield, ItemType.Id.BodyArmor, ItemType.Id.HeadGear, ItemType.Id.Shoulders, ItemType.Id.Hands, ItemType.Id.Wrist,
                ItemType.Id.Waist, ItemType.Id.Legs, ItemType.Id.Feet, ItemType.Id.Ring }),
            ("Other", new[] { ItemType.Id.Potion, ItemType.Id.Food, ItemType.Id.Wand, ItemType.Id.Scroll, ItemType.Id.SpellBook, ItemType.Id.GemsAndRunes,
                ItemType.Id.Ammo, ItemType.Id.Key, ItemType.Id.Tool }),
        };
        var containers = new List<GameObject>();
        for (int i = 0; i < groups.Length; i++)
        {
            // The click action captures group while it is still null. It reads the variable only
            // when the tab is clicked, after the component has been added below. The same holds
            // for category in the inner loop.
            UIInventoryGroupedCategory group = null;
            Button tab = Ui.Button(holder.categoriesContainer, groups[i].name, () => group.ToggleCategory());
            group = tab.gameObject.AddComponent<UIInventoryGroupedCategory>();
            // The group's id is its index: Weapons is 0, Armor 1 and Other 2.
            group.id = i;
            group.inventoryHolder = holder;
            group.groupedCategoryContainer = Wiring.Child(holder.categoriesContainer, groups[i].name + " Categories");
            containers.Add(group.groupedCategoryContainer);
            foreach (ItemType.Id type in groups[i].types)
            {
                UIItemCategoryButton category = null;
                // The button's text is the localized subtype name, so LanguageManager.Instance
                // must be ready before this runs.
                Button b = Ui.Button(group.groupedCategoryContainer, SmartLocalization.LanguageManager.Instance.GetTextValue(ItemType.I18N_ITEM_SUBTYPE_PREFIX + type), () => category.ShowItemCategory());
                Wiring.Child(b.gameObject, "Tooltip").AddComponent<ToolTip>();
                category = b.gameObject.AddComponent<UIItemCategoryButton>();
                category.inventoryHolder = holder;
                category.itemTypeId = type;
            }
        }
        // Linked only after the loop, once all three containers exist. Each group then holds all
        // three containers, its own included. Passing true also finds groups that are inactive.
        foreach (UIInventoryGroupedCategory group in holder.categoriesContainer.GetComponentsInChildren<UIInventoryGroupedCategory>(true))
            group.groupedCategoryContainers = containers.ToArray();
    }

    /// <summary>
    /// The altar's two tabs and their sections: the rune offering (three rune slots, each with its glow, and the
    /// not-enough-runes note), the forge (the legendary options and the chosen one's details) and the rune extraction
    /// (the owned artefacts and the chosen one's details), each section holding its own button.
    /// </summary>
    public static void AltarOfPower(UIAltarOfPowerPopUp p)
    {
        // The altar window's title text starts empty.
        p.titleTxt = Ui.Label(p.gameObject, "Title", "");
        p.craftLegendarySection = Wiring.Child(p.gameObject, "Legendary");
        p.runeOfferingSection = Wiring.Child(p.craftLegendarySection, "Rune Offering");
        // Three rune images, "Rune 1" to "Rune 3", each with a "Glow" image child.
        p.runes = Enumerable.Range(1, 3).Select(i =>
        {
            Image rune = Wiring.Child(p.runeOfferingSection, "Rune " + i).AddComponent<Image>();
            Wiring.Child(rune.gameObject, "Glow").AddComponent<Image>();
            return rune;
        }).ToArray();
        p.notEnoughRunes = Ui.Label(p.runeOfferingSection, "Not Enough Runes", "Three runes are needed.");
        // Wiring.Add returns a Component, so it is cast to Button.
        p.runeOfferingBtn = (Button)Wiring.Add(Wiring.Child(p.runeOfferingSection, "runeOfferingBtn"), typeof(Button));
        p.forgeSection = Wiring.Child(p.craftLegendarySection, "Forge");
        p.legendaryItemOptionsContainer = Wiring.Child(p.forgeSection, "Options");
        p.selectedOptionInformation = Wiring.Child(p.forgeSection, "Chosen").AddComponent<UIItemDetailedInformation>();
        p.forgeBtn = (Button)Wiring.Add(Wiring.Child(p.forgeSection, "forgeBtn"), typeof(Button));
        // The extraction section is a sibling of the legendary section, not a child. It is made
        // with false as Wiring.Child's third argument, unlike the sections above.
        p.extractRunesSection = Wiring.Child(p.gameObject, "Extract Runes", false);
        p.actorLegendaryItemsContainer = Wiring.Child(p.extractRunesSection, "Owned");
        p.selectedOwnedArtefactInformation = Wiring.Child(p.extractRunesSection, "Chosen").AddComponent<UIItemDetailedInformation>();
        p.doRuneExtractionBtn = (Button)Wiring.Add(Wiring.Child(p.extractRunesSection, "doRuneExtractionBtn"), typeof(Button));
    }

    /// <summary>
    /// The merchant window's parts: the player's and the merchant's gold under their labels, the chosen item's details
    /// and price, the compare panel, the restock price beside its button, and the sell-for-less question with its two
    /// buttons, hidden until the merchant cannot pay in full.
    /// </summary>
    public static void MerchantWindow(UIMerchantWindow w)
    {
        // Each labelled value returns only its value text, so the window writes numbers there
        // while the label text stays fixed.
        w.amountOfGoldText = Labelled(w.gameObject, "Your Gold", "Your gold:");
        w.amountOfGoldForMerchantText = Labelled(w.gameObject, "Merchant Gold", "Merchant's gold:");
        w.itemsContainer = Wiring.Child(w.gameObject, "Items");
        w.uiItemDetailedInformation = Wiring.Child(w.gameObject, "Details").AddComponent<UIItemDetailedInformation>();
        w.itemValueText = Labelled(w.gameObject, "Price", "Price:");
        w.feedbackText = Ui.Label(w.gameObject, "Feedback", "");
        w.compareGO = Wiring.Child(w.gameObject, "Compare", false);
        w.compareTitle = Ui.Label(w.compareGO, "Title", "");
        w.compareText = Ui.Label(w.compareGO, "Text", "");
        w.uiComparedItemDetailedInformation = Wiring.Child(w.compareGO, "Equipped").AddComponent<UIItemDetailedInformation>();
        w.restockGO = Wiring.Child(w.gameObject, "Restock");
        w.restockPrice = Labelled(w.restockGO, "Restock Price", "Restock price:");
        w.restockBtn = (Button)Wiring.Add(Wiring.Child(w.restockGO, "restockBtn"), typeof(Button));
        // The sell-for-less question is made with false as Wiring.Child's third argument. Its
        // buttons call the window's own sell and close methods.
        w.sellForLessContainer = Wiring.Child(w.gameObject, "Sell For Less", false);
        Ui.Label(w.sellForLessContainer, "Question", "The merchant cannot pay all of it. Sell for the gold it has left?");
        Ui.Button(w.sellForLessContainer, "Sell", w.SellItemForWhatIsLeft);
        // Only the Keep button's ButtonKeyboardNavegator is stored, taken from the button
        // Ui.Button returns.
        w.cancelSellForLessBtnKeyboardNavigator = Ui.Button(w.sellForLessContainer, "Keep", w.CloseSellForWhatIsLeftWindow).GetComponent<ButtonKeyboardNavegator>();
    }

    /// <summary>A value shown after its label.</summary>
    static Text Labelled(GameObject parent, string name, string label)
    {
        // Makes a child named name with two texts, the fixed label and an empty value, and returns
        // only the value.
        GameObject go = Wiring.Child(parent, name);
        Ui.Label(go, "Label", label);
        return Ui.Label(go, "Value", "");
    }

    /// <summary>
    /// Every supporter type gets an empty sprite and the same tooltip key.
    /// </summary>
    public static void Supporters(UISupportersWindow w) =>
        w.supporterConfigurations = All<UISupportersWindow.SupporterType>().Select(t => new UISupportersWindow.SupporterConfiguration
            { supporterType = t, sprite = new Sprite(), i18nToolTipKey = "ui.mainMenu.supporters" }).ToArray();
}
