/*
 * Turns an already generated dungeon room into a special room. The room type is picked at random,
 * weighted by the chances in availableRoomFeatures. GenerateRandomFeature skips rooms near the
 * player, chooses a feature id and sends it to one generator. That generator rewrites the room's
 * tiles: it adds traps, a chest or item, an altar, a champion, goo, gold or enemies. Most
 * generators end by sealing the room with special locked doors in CloseWithDoors. Each returns
 * false when it leaves the room unconverted.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomFeatureGenerator : MonoBehaviour {
    /// <summary>
    /// chance is a weight handed to RandomFromDistribution together with the other configs'
    /// chances.
    /// </summary>
    [System.Serializable]
    public struct RoomFeatureConfig {
        public RoomFeatureID id;
        public float chance;
    }

    public enum RoomFeatureID {
        /// <summary>
        /// Each member has its own case in GenerateRandomFeature's switch.
        /// </summary>
        FullOfEnemies = 1, GooProtectedTreasure = 2, TrapProtectedItem = 3, AncientAltar = 4, Champion = 5, Treasury = 6
    }

    //dependencies
    public LevelGenerator levelGenerator;
    public GameObject specialDoorPrefab;

    //local
    public List<RoomFeatureConfig> availableRoomFeatures;
    /// <summary>
    /// Probability per free tile of getting a floor trap in GenerateRoomWithTrapProtectedItem.
    /// </summary>
    private static readonly float CHANCE_OF_TRAP_IN_TILE = 0.55f;

    // Use this for initialization
    void Awake() {

    }

    /// <summary>
    /// Returns false when the room is left unchanged, so the caller can treat it as ordinary. Rooms
    /// whose middle is within 5 tiles (eight-way) of the player are never converted, so a door is
    /// never sealed around the player's position; the level editor has no player.
    /// </summary>
    public bool GenerateRandomFeature(DungeonRoom room, Level cl, LevelMetaInfo levelInfo) {
        if(!GameManager.instance.inEditorMode && Tile.EightSideDistance(GameManager.instance.player.tile, room.GetMiddleTile()) <= 5) {
            return false;
        }

        // Two parallel lists, so the index returned by the distribution helper maps straight back
        // to a feature id.
        List<float> distribution = new List<float> (availableRoomFeatures.Count);
        List<RoomFeatureID> featureIds = new List<RoomFeatureID>(availableRoomFeatures.Count);
        foreach (RoomFeatureConfig roomFeature in availableRoomFeatures) {
            distribution.Add(roomFeature.chance);
            featureIds.Add(roomFeature.id);
        }
        int distributionIndex = RandomFromDistribution.RandomChoiceFollowingDistribution(distribution);
        switch (featureIds[distributionIndex]) {
            case RoomFeatureID.FullOfEnemies:
            return GenerateRoomFullOfMonsters(room, cl, levelInfo);
            case RoomFeatureID.GooProtectedTreasure:
            return GenerateRoomWithGooProtectedChest(room, cl, levelInfo);
            case RoomFeatureID.TrapProtectedItem:
            return GenerateRoomWithTrapProtectedItem(room, cl, levelInfo);
            case RoomFeatureID.Champion:
            return GenerateRoomWithChampion(room, cl, levelInfo);
            case RoomFeatureID.AncientAltar:
            return GenerateRoomWithAltar(room, cl, levelInfo);
            case RoomFeatureID.Treasury:
            return GenerateRoomWithTreasure(room, cl, levelInfo);
        }
        // Reached only for an id value that is not one of the six named members.
        return false;
    }

    /// <summary>
    /// Clears the room's items and every entity inside it. It then traps each free, untrapped tile
    /// with 55% chance and puts the reward on the center tile. The room is sealed with doors.
    /// </summary>
    private bool GenerateRoomWithTrapProtectedItem(DungeonRoom room, Level cl, LevelMetaInfo levelInfo) {
        room.RemoveItems();
        foreach (Tile[] row in room.GetTileLayout()) {
            foreach (Tile tile in row) {
                if (tile.HasEntity()) { tile.RemoveEntity(); }
                if (!tile.HasObstruction() && !tile.HasTrap() && Random.value < CHANCE_OF_TRAP_IN_TILE) {
                    GameManager.instance.trapsManager.CreateNewFloorTrap(tile, levelInfo.trapsLevel,
                        levelInfo.trapsLevelDeviation);
                }
            }
        }
        Tile centerTile = room.GetCenterTile();
        Chest chest = null;
        // 30% chance of a greater chest, otherwise a lesser one.
        if (Random.value < 0.3f) {
            chest = GameManager.instance.levelManager.levelGenerator.CreateGreaterChest(centerTile);
        } else chest = GameManager.instance.levelManager.levelGenerator.CreateLesserChest(centerTile);
        if (chest != null) {
            chest.SetUpChest(1.0f);
            centerTile.AddInteractable(chest);
        } else {
            // Used when no chest is created. This item is generated seven item levels and five
            // danger levels above the dungeon's, compared with +4 and +0 in the goo room.
            Item item = GameManager.instance.ig.CreateNewItem(levelInfo.dungeonItemLvl + 7, levelInfo.dungeonDangerLevel + 5, 0f, 5f);
            centerTile.AddItem(item);
        }
        CloseWithDoors(room);
        return true;
    }

    private bool GenerateRoomWithAltar(DungeonRoom room, Level cl, LevelMetaInfo levelInfo) {
        // Rejects the room only when both sides are under 3. A 2×5 room still passes.
        if(room.GetWidth() < 3 && room.GetHeight() < 3) {
            return false;
        }
        Tile centerTile = room.GetCenterTile();
        //remove items in the center
        while (centerTile.HasAnyItem()) { centerTile.PickUpItem(); }
        GameManager.instance.levelManager.levelGenerator.CreateAltar(centerTile);
        CloseWithDoors(room);
        return true;
    }

    private bool GenerateRoomWithChampion(DungeonRoom room, Level cl, LevelMetaInfo levelInfo) {
        if(room.GetWidth() < 3 && room.GetHeight() < 3) {
            return false; // This could change with the introduction of small room templates
        }
        Tile centerTile = room.GetCenterTile();

        //Create a new entity in the middle of the room and if there is one already, continue
        if (!centerTile.HasEntity()) {
            // A new enemy that the tile refuses is destroyed, so no stray object is left behind.
            NPC newNPCInstance = GameManager.instance.eg.CreateNewEnemy(levelInfo, 1, cl.IsEventfullLevel());
            if (!centerTile.AddEntity(newNPCInstance)) {
                GameObject.Destroy(newNPCInstance.gameObject);
            }
        }

        // An NPC already standing on the center also becomes the champion. A non-NPC entity there
        // means no champion, but the room is still sealed and counts as converted.
        if(centerTile.HasEntity() && centerTile.entity is NPC) {
            (centerTile.entity as NPC).MakeChampion(levelInfo);
        }
        CloseWithDoors(room);

        return true;
    }

    private bool GenerateRoomWithGooProtectedChest(DungeonRoom room, Level cl, LevelMetaInfo levelInfo) {
        if(room.GetWidth() < 3 && room.GetHeight() < 3) {
            return false; // This could change with the introduction of small room templates
        }
        room.RemoveItems();
        Tile centerTile = room.GetCenterTile();
        Chest chest = null;
        if (Random.value < 0.3f) {
            chest = GameManager.instance.levelManager.levelGenerator.CreateGreaterChest(centerTile);
        } else chest = GameManager.instance.levelManager.levelGenerator.CreateLesserChest(centerTile);
        if (chest != null) {
            chest.SetUpChest(1.0f);
            centerTile.AddInteractable(chest);
        } else {
            Item item = GameManager.instance.ig.CreateNewItem(levelInfo.dungeonItemLvl + 4, levelInfo.dungeonDangerLevel, 0f, 4f);
            centerTile.AddItem(item);
        }
        CloseWithDoors(room);

        // Each unobstructed tile returned around the center loses its entity and gets a green goo.
        // The goo's level is the top of the enemy level range plus 10.
        HashSet<Tile> tilesAround = Tile.GetAround(centerTile, 1, true);
        foreach (Tile tile in tilesAround) {
            if (!tile.HasObstruction()) {
                if (tile.HasEntity()) { tile.RemoveEntity(); }
                Entity greenGoo = GameManager.instance.eg.CreateEntity(NPCRepository.GreenGoo, levelInfo.enemiesLvlRange.to + 10);
                if (!tile.AddEntity(greenGoo)) {
                    GameObject.Destroy(greenGoo);
                    Debug.LogError("Not possible to add goo. This should not be happening.");
                }
                
            }
        }

        return true;
    }

    private bool GenerateRoomWithTreasure(DungeonRoom room, Level cl, LevelMetaInfo levelInfo) {
        // Drops gold coins on every tile of the room. Any exception is logged and gives false, but
        // coins or doors already placed stay where they are.
        try {
            foreach (Tile[] row in room.GetTileLayout()) {
                foreach (Tile tile in row) {
                    tile.AddItem(GameManager.instance.ig.CreateNewItemFromTemplate(ItemRepository.GoldCoins, levelInfo.dungeonDangerLevel + 2));
                }
            }
            CloseWithDoors(room);
            return true;
        } catch (System.Exception e) {
            Debug.LogError(e);
        }

        return false;
    }

    /// <summary>
    /// Tries to put a new enemy on each tile without an entity. An enemy that a tile refuses is
    /// destroyed.
    /// </summary>
    private bool GenerateRoomFullOfMonsters(DungeonRoom room, Level cl, LevelMetaInfo levelInfo) {
        foreach (Tile[] row in room.GetTileLayout()) {
            foreach (Tile tile in row) {
                if (!tile.HasEntity()) {
                    NPC newNPCInstance = GameManager.instance.eg.CreateNewEnemy(levelInfo, 1, cl.IsEventfullLevel());
                    if (!tile.AddEntity(newNPCInstance)) {
                        GameObject.Destroy(newNPCInstance.gameObject);
                    }
                }
            }
        }

        CloseWithDoors(room);
        return true;
    }

    //Surround this room with doors
    private void CloseWithDoors(DungeonRoom room) {
        // Places a door only on a border tile that is free, is not a level change and passes
        // Tile.IsPathBlockingIfBlocked. Any entity standing there is removed first.
        foreach (Tile tile in room.GetBorderTiles()) {
            if (!tile.HasObstruction() && !tile.HasLevelChange() && Tile.IsPathBlockingIfBlocked(tile)) {
                if (tile.HasEntity()) { tile.RemoveEntity(); }
                List<Key.KeyType> availableDoorKeys = Key.GetRandomDoorKeyTypes();
                // Random.Range with int arguments excludes its upper bound, so each available key
                // type has an equal chance.
                Key.KeyType keyType = availableDoorKeys[Random.Range(0, availableDoorKeys.Count)];
                Door.Create(Door.DoorGraphics.Special, tile, true, keyType);
            }
        }
    }
}
