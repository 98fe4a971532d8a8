/*
 * Converts a LevelMetaInfo to and from JsonLevelMetaInfo, a flat record built from primitives,
 * strings and arrays. GetFromJSON copies plain values across and turns stored ids back into
 * objects through their lookup methods. GetJson goes the other way, turning each object into the
 * id or name that the matching lookup accepts. The level-to-locations dictionary is stored as two
 * parallel arrays, and a missing spawn point is stored as -1 on both axes. Neither method keeps
 * any state, and each call builds a new object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LevelMetaInfo {

    /// <summary>
    /// Rebuilds a level description from its stored form. The id and floor decoration chance go
    /// through the constructor, and every other value is assigned afterwards.
    /// </summary>
    public static LevelMetaInfo GetFromJSON(JsonLevelMetaInfo json) {
        LevelMetaInfo info = new LevelMetaInfo(json.id, json.floorDecorationChance);

        info.isGenerated = json.isGenerated;

        info.width = json.width;
        info.height = json.height;

        info.dungeonDepth = json.dungeonDepth;
        info.dungeonDangerLevel = json.dungeonDangerLevel;

        // Type, theme and music mood are stored as ids. The lookups here are the counterparts of
        // GetId, themeId and id read in GetJson.
        info.dungeonType =  DungeonGenerationType.GetById(json.dungeonTypeId);
        info.dungeonTheme = DungeonGenerationTheme.ById(json.dungeonThemeId);

        info.avgNumTrapsGenerated = json.avgNumTrapsGenerated;
        info.trapsLevel = json.trapsLevel;
        info.trapsLevelDeviation = json.trapsLevelDeviation;

        info.avgEnemyCount = json.avgEnemyCount;
        // The stored min and max become a Range, and GetJson reads them back from its from and to
        // fields.
        info.enemiesLvlRange = Range.Create(json.enemiesMinLvlRange, json.enemiesMaxLvlRange);

        // The dictionary is always created, even when no links were stored, so a loaded level has
        // an empty map rather than none.
        info.goesToLevelsAndLocations = new Dictionary<string, DungeonLocation[]>();
        if (json.goesToLevels != null) {
            for (int i = 0; i < json.goesToLevels.Length; i++) {
                // goesToLevelsLocations must run parallel to goesToLevels: entry i holds the
                // location ids for level i, so it needs at least as many rows, and each row used
                // must be non-null.
                DungeonLocation[] locs = new DungeonLocation[json.goesToLevelsLocations[i].Length];
                for (int j = 0; j < json.goesToLevelsLocations[i].Length; j++) {
                    locs[j] = DungeonLocation.GetLocationsById(json.goesToLevelsLocations[i][j]);
                }
                // Dictionary.Add throws if a level name appears twice in goesToLevels.
                info.goesToLevelsAndLocations.Add(json.goesToLevels[i], locs);
            }
        }
        info.hiddenGoesToLevel = json.hiddenGoesToLevel;

        info.musicMood = MusicMood.GetById(json.musicMoodId);

        info.npcGegenerationChancePerTimeTick = json.npcGegenerationChancePerTimeTick;

        info.storyCardId = json.storyCardId;

        info.magicianMerchantDisappearChance = json.magicianMerchantDisappearChance;
        info.magicianMerchantAppearChance = json.magicianMerchantAppearChance;


        info.createItemOnRemoveObstructionChance = json.createItemOnRemoveObstructionChance;

        info.lockedDoorChance = json.lockedDoorChance;

        info.supportsClouds = json.supportsClouds;

        info.canHaveBarrelsAndBoxes = json.canHaveBarrelsAndBoxes;
        info.avgAmountOfBarrelsAndBoxes = json.avgAmountOfBarrelsAndBoxes;

        info.canHaveVinesInRooms = json.canHaveVinesInRooms;
        info.avgAmountOfVinesInRooms = json.avgAmountOfVinesInRooms;

        info.canHaveVinesInCorridors = json.canHaveVinesInCorridors;
        info.avgAmountOfVinesInCorridors = json.avgAmountOfVinesInCorridors;

        info.canHavePylons = json.canHavePylons;
        info.avgAmountOfPylons = json.avgAmountOfPylons;

        info.autoCreated = json.autoCreated;
        info.autoCreatedRelativeDepth = json.autoCreatedRelativeDepth;
        info.autoCreatedDungeonId = json.autoCreatedDungeonId;
        info.autoCreatedDungeonType = json.autoCreatedDungeonType;
        info.autoCreatedPortalToStartEveryXLevels = json.autoCreatedPortalToStartEveryXLevels;
        info.autoCreatedOneWayOnly = json.autoCreatedOneWayOnly;
        info.returnToStartingLevel = json.returnToStartingLevel;
        info.returnToStartingLevelX = json.returnToStartingLevelX;
        info.returnToStartingLevelY = json.returnToStartingLevelY;

        info.canHaveChests = json.canHaveChests;
        info.avgAmountOfChests = json.avgAmountOfChests;
        info.canHaveAltars = json.canHaveAltars;
        info.avgAmountOfAltars = json.avgAmountOfAltars;
        info.merchantRestockCostPerDangerLevel = json.merchantRestockCostPerDangerLevel;

        // A spawn point is only set when both axes are above zero. The -1 pair that GetJson writes
        // for a missing spawn point therefore reads back as unset, and so does any stored point
        // with 0 on either axis.
        if (json.spawnCoordinatesX > 0 && json.spawnCoordinatesY > 0) {
            info.spawnCoordinates = new Coordinates(json.spawnCoordinatesX, json.spawnCoordinatesY);
        }

        info.layeredDungeons = json.layeredDungeons;


        info.dungeonItemLvl = json.dungeonItemLvl;

        info.minItemsLayingAround = json.minItemsLayingAround;

        info.maxItemsLayingAround = json.maxItemsLayingAround;

        // When the stored array is null, this field keeps whatever the constructor gave it.
        // Otherwise each stored type is turned back into a configuration object by GetByType.
        if (json.eventfullLevelConfigurations != null) {
            info.eventfullLevelConfigurations = new BaseEventfullLevelConfiguration[json.eventfullLevelConfigurations.Length];
            for (int i = 0; i < json.eventfullLevelConfigurations.Length; i++) {
                info.eventfullLevelConfigurations[i] = BaseEventfullLevelConfiguration.GetByType(json.eventfullLevelConfigurations[i]);
            }
        }

        info.eventfullLevelChance = json.eventfullLevelChance;

        info.canHaveSpecialRooms = json.canHaveSpecialRooms;
        info.avgNumSpecialRooms = json.avgNumSpecialRooms;
        info.canHaveIrregularRooms = json.canHaveIrregularRooms;
        info.avgNumIrregularRooms = json.avgNumIrregularRooms;
        info.canHaveHoles = json.canHaveHoles;
        // Unlike the other arrays in this method, this one is assigned as it stands and is not
        // rebuilt entry by entry.
        info.holeAmountDistributionArray = json.holeAmountDistributionArray;

        info.allowsTeleportation = json.allowsTeleportation;
        info.amountOfChampionsOnCreation = json.amountOfChampionsOnCreation;

        // NPCs are stored by the name that GetJson reads from ccd.name, so that name must be what
        // NPCRepository.GetBaseEntityById looks up.
        if (json.npcsThisDungeonCanHave != null) {
            info.npcsThisDungeonCanHave = new NPCTemplate[json.npcsThisDungeonCanHave.Length];
            for (int i = 0; i < json.npcsThisDungeonCanHave.Length; i++) {
                info.npcsThisDungeonCanHave[i] = NPCRepository.GetBaseEntityById(json.npcsThisDungeonCanHave[i]);
            }
        }

        info.exitLevelToAsignExtraRewards = json.exitLevelToAsignExtraRewards;
        info.numCoinsRewards = json.numCoinsRewards;
        info.numGreaterTreasuresRewards = json.numGreaterTreasuresRewards;
        info.numLesserTreasuresRewards = json.numLesserTreasuresRewards;

        info.chanceOfFenceSectionReplace = json.chanceOfFenceSectionReplace;
       
        return info;
    }

    /// <summary>
    /// Flattens this level description into a JsonLevelMetaInfo that GetFromJSON can read back.
    /// Object references become ids, and the dictionary becomes two parallel arrays.
    /// </summary>
    public JsonLevelMetaInfo GetJson() {
        JsonLevelMetaInfo json = new JsonLevelMetaInfo();

        json.id = id;
        json.floorDecorationChance = floorDecorationChance;
        json.isGenerated = isGenerated;

        json.width = width;
        json.height = height;

        json.dungeonDepth = dungeonDepth;
        json.dungeonDangerLevel = dungeonDangerLevel;

        // dungeonType, dungeonTheme and musicMood are dereferenced without checks, so each must be
        // non-null or this throws a NullReferenceException.
        json.dungeonTypeId = dungeonType.GetId();
        json.dungeonThemeId = dungeonTheme.themeId;

        json.avgNumTrapsGenerated = avgNumTrapsGenerated;
        json.trapsLevel = trapsLevel;
        json.trapsLevelDeviation = trapsLevelDeviation;

        json.avgEnemyCount = avgEnemyCount;
        // enemiesLvlRange is split into its from and to bounds, which GetFromJSON joins again with
        // Range.Create.
        json.enemiesMinLvlRange = enemiesLvlRange.from;
        json.enemiesMaxLvlRange = enemiesLvlRange.to;

        // An empty or null map leaves both arrays as JsonLevelMetaInfo creates them. On load, that
        // state gives an empty dictionary whenever goesToLevels is null.
        if (goesToLevelsAndLocations != null && goesToLevelsAndLocations.Count > 0) {
            json.goesToLevels = new string[goesToLevelsAndLocations.Count];
            json.goesToLevelsLocations = new int[goesToLevelsAndLocations.Count][];
            // One counter indexes both arrays, so level name i and its location row i stay paired.
            // For example, with keys "a" and "b", row 0 holds the location ids for "a" and row 1
            // holds those for "b".
            int i = 0;
            // Rows are written in the dictionary's key enumeration order. GetFromJSON rebuilds the
            // map by key, so that order does not matter when reading back.
            foreach (string s in goesToLevelsAndLocations.Keys) {
                json.goesToLevels[i] = s;
                json.goesToLevelsLocations[i] = new int[goesToLevelsAndLocations[s].Length];
                for (int j = 0; j < goesToLevelsAndLocations[s].Length; j++) {
                    json.goesToLevelsLocations[i][j] = goesToLevelsAndLocations[s][j].GetId();
                }
                i++;
            }
        }
        json.hiddenGoesToLevel = hiddenGoesToLevel;

        json.musicMoodId = musicMood.id;

        json.magicianMerchantDisappearChance = magicianMerchantDisappearChance;
        json.magicianMerchantAppearChance = magicianMerchantAppearChance;


        json.createItemOnRemoveObstructionChance = createItemOnRemoveObstructionChance;

        json.npcGegenerationChancePerTimeTick = npcGegenerationChancePerTimeTick;

        json.storyCardId = storyCardId;


        json.lockedDoorChance = lockedDoorChance;
        json.supportsClouds = supportsClouds;

        json.canHaveBarrelsAndBoxes = canHaveBarrelsAndBoxes;
        json.avgAmountOfBarrelsAndBoxes = avgAmountOfBarrelsAndBoxes;

        json.canHaveVinesInRooms = canHaveVinesInRooms;
        json.avgAmountOfVinesInRooms = avgAmountOfVinesInRooms;

        json.canHaveVinesInCorridors = canHaveVinesInCorridors;
        json.avgAmountOfVinesInCorridors = avgAmountOfVinesInCorridors;

        json.canHavePylons = canHavePylons;
        json.avgAmountOfPylons = avgAmountOfPylons;

        json.autoCreated = autoCreated;
        json.autoCreatedRelativeDepth = autoCreatedRelativeDepth;
        json.autoCreatedDungeonId = autoCreatedDungeonId;
        json.autoCreatedDungeonType = autoCreatedDungeonType;
        json.autoCreatedPortalToStartEveryXLevels = autoCreatedPortalToStartEveryXLevels;
        json.autoCreatedOneWayOnly = autoCreatedOneWayOnly;

        json.returnToStartingLevel = returnToStartingLevel;
        json.returnToStartingLevelX = returnToStartingLevelX;
        json.returnToStartingLevelY = returnToStartingLevelY;

        json.canHaveChests = canHaveChests;
        json.avgAmountOfChests = avgAmountOfChests;
        json.canHaveAltars = canHaveAltars;
        json.avgAmountOfAltars = avgAmountOfAltars;

        json.merchantRestockCostPerDangerLevel = merchantRestockCostPerDangerLevel;

        // A null spawn point is written as -1 on both axes, which the greater-than-zero check in
        // GetFromJSON treats as absent.
        if (spawnCoordinates != null) {
            json.spawnCoordinatesX = spawnCoordinates.x;
            json.spawnCoordinatesY = spawnCoordinates.y;
        } else {
            json.spawnCoordinatesX = -1;
            json.spawnCoordinatesY = -1;
        }

        json.layeredDungeons = layeredDungeons;

        json.dungeonItemLvl = dungeonItemLvl;

        json.minItemsLayingAround = minItemsLayingAround;

        json.maxItemsLayingAround = maxItemsLayingAround;

        if (eventfullLevelConfigurations != null) {
            // Each configuration is reduced to its event type, the same value that
            // BaseEventfullLevelConfiguration.GetByType accepts when loading.
            json.eventfullLevelConfigurations = new BaseEventfullLevelConfiguration.Type[eventfullLevelConfigurations.Length];
            for (int i = 0; i < eventfullLevelConfigurations.Length; i++) {
                json.eventfullLevelConfigurations[i] = eventfullLevelConfigurations[i].GetEventType();
            }
        }

        json.eventfullLevelChance = eventfullLevelChance;

        json.canHaveSpecialRooms = canHaveSpecialRooms;
        json.avgNumSpecialRooms = avgNumSpecialRooms;
        json.canHaveIrregularRooms = canHaveIrregularRooms;
        json.avgNumIrregularRooms = avgNumIrregularRooms;
        json.canHaveHoles = canHaveHoles;
        // Assigned as it stands, as in GetFromJSON, and not copied entry by entry.
        json.holeAmountDistributionArray = holeAmountDistributionArray;

        json.allowsTeleportation = allowsTeleportation;
        json.amountOfChampionsOnCreation = amountOfChampionsOnCreation;

        // Each NPC is written as ccd.name, the key GetFromJSON passes to
        // NPCRepository.GetBaseEntityById. When the field is null, the stored array is left as
        // JsonLevelMetaInfo creates it.
        if (npcsThisDungeonCanHave != null) {
            json.npcsThisDungeonCanHave = new string[npcsThisDungeonCanHave.Length];

            for (int i = 0; i < npcsThisDungeonCanHave.Length; i++) {
                json.npcsThisDungeonCanHave[i] = npcsThisDungeonCanHave[i].ccd.name;
            }
        }

        json.exitLevelToAsignExtraRewards = exitLevelToAsignExtraRewards;
        json.numCoinsRewards = numCoinsRewards;
        json.numGreaterTreasuresRewards = numGreaterTreasuresRewards;
        json.numLesserTreasuresRewards = numLesserTreasuresRewards;

        json.chanceOfFenceSectionReplace = chanceOfFenceSectionReplace;

        return json;
    }
}
