/*
 * Defines the fixed set of level themes as static instances, each made once through a private
 * constructor that registers it under its Id in a shared dictionary, so ById can turn a stored Id
 * back into that instance. Every theme records whether it is outdoors and how many in-game minutes
 * pass per tick. That is 5 by default and 120 for the world map through the chaining setter.
 * Predicates group Ids into dungeon-like and cave themes, and equality and hashing compare the Id
 * alone.
 */
using System.Collections.Generic;

public class DungeonGenerationTheme {

    /// <summary>
    /// Declared above the theme fields because static initializers run in textual order, so the
    /// constructors already read 5 here rather than 0.
    /// </summary>
    private static readonly int NORMAL_MINUTES_PASSED_PER_TICK = 5;

    public static readonly DungeonGenerationTheme DUNGEON = new DungeonGenerationTheme(Id.DUNGEON, false);
    public static readonly DungeonGenerationTheme STONE_DUNGEON = new DungeonGenerationTheme(Id.STONE_DUNGEON, false);
    public static readonly DungeonGenerationTheme SHADOW_FORMING_DUNGEON = new DungeonGenerationTheme(Id.SHADOW_FORMING_DUNGEON, false);
    public static readonly DungeonGenerationTheme HOT_DUNGEON = new DungeonGenerationTheme(Id.HOT_DUNGEON, false);
    public static readonly DungeonGenerationTheme GRASSLANDS = new DungeonGenerationTheme(Id.GRASSLANDS, true);
    /// <summary>
    /// The world map chains an override of 120 minutes per tick, 24 times the normal 5, onto its
    /// freshly registered instance.
    /// </summary>
    public static readonly DungeonGenerationTheme WORLD_MAP = new DungeonGenerationTheme(Id.WORLD_MAP, false).WithSpecificTimePassedPerTickInTheme(120);
    public static readonly DungeonGenerationTheme SMALL_TOWN = new DungeonGenerationTheme(Id.SMALL_TOWN, true);
    public static readonly DungeonGenerationTheme DESERT = new DungeonGenerationTheme(Id.DESERT, true);
    public static readonly DungeonGenerationTheme COLD = new DungeonGenerationTheme(Id.COLD, true);
    public static readonly DungeonGenerationTheme VOLCANO = new DungeonGenerationTheme(Id.VOLCANO, true);
    public static readonly DungeonGenerationTheme JUNGLE = new DungeonGenerationTheme(Id.JUNGLE, true);
    public static readonly DungeonGenerationTheme SHADOW = new DungeonGenerationTheme(Id.SHADOW, false);
    public static readonly DungeonGenerationTheme DESERT_TOWN = new DungeonGenerationTheme(Id.DESERT_TOWN, true);
    public static readonly DungeonGenerationTheme ANCIENT_RUINS = new DungeonGenerationTheme(Id.ANCIENT_RUINS, true);
    public static readonly DungeonGenerationTheme FUNGAL_OUTDOORS = new DungeonGenerationTheme(Id.FUNGAL_OUTDOORS, true);
    public static readonly DungeonGenerationTheme FUNGAL_CAVE = new DungeonGenerationTheme(Id.FUNGAL_CAVE, false);
    public static readonly DungeonGenerationTheme CAVE = new DungeonGenerationTheme(Id.CAVE, false);

    public readonly Id themeId;
    public readonly bool isOutdoors;
    /// <summary>
    /// Not readonly, so WithSpecificTimePassedPerTickInTheme can overwrite the default that the
    /// constructor assigns.
    /// </summary>
    private int minutesPassedPerTickInTheme;

    public enum Id {
        DUNGEON, GRASSLANDS, WORLD_MAP, SMALL_TOWN, DESERT, COLD, VOLCANO, JUNGLE, STONE_DUNGEON, SHADOW_FORMING_DUNGEON, Special, HOT_DUNGEON, SHADOW, DESERT_TOWN, ANCIENT_RUINS, FUNGAL_OUTDOORS, FUNGAL_CAVE, CAVE, FORREST
    }

    /// <summary>
    /// Compares Ids by value and hashes each to its underlying integer; the lookup dictionary is
    /// built with it.
    /// </summary>
    public struct IdEnumComparer : IEqualityComparer<Id> {
        public bool Equals(Id x, Id y) {
            return x == y;
        }
        public int GetHashCode(Id obj) {
            return (int)obj;
        }
    }

    /// <summary>
    /// Has no initializer and is created by the first constructor call instead. An initializer here
    /// would run after the theme fields above and replace the dictionary they had already filled.
    /// </summary>
    private static Dictionary<Id, DungeonGenerationTheme> byThemeId;

    private DungeonGenerationTheme(Id themeId, bool isOutdoors) {
        this.isOutdoors = isOutdoors;
        this.themeId = themeId;
        if (byThemeId == null) {
            byThemeId = new Dictionary<Id, DungeonGenerationTheme>(new IdEnumComparer());
        }
        // Add throws ArgumentException on a repeated Id, so each Id can back at most one theme
        // instance.
        byThemeId.Add(themeId, this);
        minutesPassedPerTickInTheme = NORMAL_MINUTES_PASSED_PER_TICK;
    }

    public DungeonGenerationTheme WithSpecificTimePassedPerTickInTheme(int minutes) {
        minutesPassedPerTickInTheme = minutes;
        return this;
    }

    /// <summary>
    /// Throws KeyNotFoundException for Ids that have no instance, such as Special and FORREST.
    /// </summary>
    public static DungeonGenerationTheme ById(Id themeId) {
        return byThemeId[themeId];
    }

    public int GetBaseTimePerTurnInMinutes() {
        return minutesPassedPerTickInTheme;
    }

    public static int GetBaseMinutesPassedPerTurn() {
        return NORMAL_MINUTES_PASSED_PER_TICK;
    }

    /// <summary>
    /// Six Ids count as dungeon-like, including both cave Ids from IsCaveType; SHADOW, WORLD_MAP
    /// and the outdoor themes do not.
    /// </summary>
    public bool IsSomeKindOfDungeonType() {
        return themeId == Id.DUNGEON || themeId == Id.SHADOW_FORMING_DUNGEON || themeId == Id.STONE_DUNGEON || themeId == Id.FUNGAL_CAVE || themeId == Id.CAVE || themeId == Id.HOT_DUNGEON;
    }

    public bool IsCaveType() {
        return themeId == Id.FUNGAL_CAVE || themeId == Id.CAVE;
    }

    public override bool Equals(object obj) {
        // Equal exactly when the other object is a theme with the same Id.
        return obj is DungeonGenerationTheme && themeId.Equals((obj as DungeonGenerationTheme).themeId);
    }

    public override int GetHashCode() {
        return themeId.GetHashCode();
    }
}
