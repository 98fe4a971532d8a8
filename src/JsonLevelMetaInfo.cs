/*
 * Serializable description of a level as a whole rather than its tiles. It holds identity and
 * links to other levels, theme and music, generation chances and average counts for decorations,
 * traps, chests, altars, holes, rooms and rewards, enemy level range, spawn point and size, plus
 * settings for automatically created dungeons. It contains only fields and no behaviour. Most
 * fields start at their type default; dungeonItemLvl starts at 1 and maxItemsLayingAround at 5.
 */
using System;

public class JsonLevelMetaInfo
{
    public string id;
    public bool isGenerated;
    public int dungeonDepth;
    public int dungeonDangerLevel;
    public int dungeonItemLvl = 1;
    public string[] goesToLevels;
    public int[][] goesToLevelsLocations;
    public string hiddenGoesToLevel;
    public DungeonGenerationTheme.Id dungeonThemeId;
    public float floorDecorationChance;
    public MusicMood.Id musicMoodId;
    public float npcGegenerationChancePerTimeTick;
    public DungeonGenerationType.Id dungeonTypeId;
    public int avgEnemyCount;
    public StoryManager.StoryCardId storyCardId;
    public float magicianMerchantDisappearChance;
    public float magicianMerchantAppearChance;
    public float createItemOnRemoveObstructionChance;
    public float lockedDoorChance;
    public bool supportsClouds;
    public bool canHaveBarrelsAndBoxes;
    public float avgAmountOfBarrelsAndBoxes;
    public bool canHaveVinesInRooms;
    public bool canHaveVinesInCorridors;
    public float avgAmountOfVinesInRooms;
    public float avgAmountOfVinesInCorridors;
    public bool canHavePylons;
    public float avgAmountOfPylons;
    public bool autoCreated;
    public int autoCreatedRelativeDepth;
    public int autoCreatedDungeonId;
    public DungeonMetaInfoCreator.DungeonType autoCreatedDungeonType;
    public bool autoCreatedOneWayOnly;
    public int autoCreatedPortalToStartEveryXLevels;
    public string returnToStartingLevel;
    public int returnToStartingLevelX;
    public int returnToStartingLevelY;
    public bool canHaveChests;
    public float avgAmountOfChests;
    public bool canHaveAltars;
    public float avgAmountOfAltars;
    public int merchantRestockCostPerDangerLevel;
    /// <summary>
    /// Defaults to 5, while minItemsLayingAround below defaults to 0, so a fresh instance spans 0
    /// to 5.
    /// </summary>
    public int maxItemsLayingAround = 5;
    public int avgNumTrapsGenerated;
    public int trapsLevel;
    public float trapsLevelDeviation;
    public int enemiesMinLvlRange;
    public int enemiesMaxLvlRange;

    public int spawnCoordinatesX;
    public int spawnCoordinatesY;
    public int width;
    public int height;
    public LevelMetaInfo.LayeredDungeon[] layeredDungeons;
    public int minItemsLayingAround;
    public BaseEventfullLevelConfiguration.Type[] eventfullLevelConfigurations;
    public float eventfullLevelChance;
    public bool canHaveSpecialRooms;
    public float avgNumSpecialRooms;
    public bool canHaveIrregularRooms;
    public float avgNumIrregularRooms;
    public bool canHaveHoles;
    public float[] holeAmountDistributionArray;
    public bool allowsTeleportation;
    public int amountOfChampionsOnCreation;
    public string[] npcsThisDungeonCanHave;
    public string exitLevelToAsignExtraRewards;
    public int numGreaterTreasuresRewards;
    public int numLesserTreasuresRewards;
    public int numCoinsRewards;
    public float chanceOfFenceSectionReplace;
}
