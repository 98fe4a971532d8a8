/*
 * Keeps one dungeon level: a grid of tiles indexed tiles[x][y], plus lists derived from it (free
 * tiles for placing entities, wall-free tiles, exit tiles, entities, NPCs, traps, rooms,
 * corridors). Generation and loading code keep those lists in step with the tiles by calling the
 * Inform* methods, and the random placement helpers draw from them. OnLoadFinish runs after a
 * level becomes active: it sets music, skybox and status effects and regenerates entities for the
 * turns the player was away. UnLoad destroys the tiles and empties the lists. GetJson and
 * FillFromJson save and restore the grid. UpdateDijksraMapForAutoExplore fills tile.diskraValue by
 * running three passes in a fixed order: clean, seed exits, relax.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// The component is created on a GameObject, and Awake must run before any Inform* call, because
/// Awake allocates every list those calls use except rooms and corridors.
/// </summary>
public class Level : MonoBehaviour, IJsonSerializable<JsonLevel>
{
    //this is supossed to be aligned to the room map//
    public Tile[][] tiles;

    /// <summary>
    /// Key passed to LevelMetaInfo.GetById, and written out as the json id.
    /// </summary>
    public string levelId;

    /// <summary>
    /// Set by NotifyOfMagicianMerchantAppearance, cleared by DoMagicianMerchantDisappear, and saved
    /// in json; the merchant Entity reference itself is not saved.
    /// </summary>
    public bool hasMagicianMerchant;
    public Entity magicianMerchant;

    //building holders//
    [HideInInspector]
    public Transform boardHolder;

    /// <summary>
    /// Parent of the "Rooms" holder created in Awake.
    /// </summary>
    [HideInInspector]
    public Transform roomHolder;

    /// <summary>
    /// Parent of the "OuterWalls" holder created in Awake.
    /// </summary>
    [HideInInspector]
    public Transform outerWallHolderHolder;

    //rooms//
    private List<DungeonRoom> rooms;

    //corridors//
    private List<List<Tile>> corridors;

    //doors//
    //CAUTION! this collection is not stored as part of json level//
    [HideInInspector]
    public List<Door> doors;

    /// <summary>
    /// Set by SetUpTileMatrix and FillFromJson; GetJson instead reads the size from the tiles
    /// arrays.
    /// </summary>
    public int width;
    public int height;

    /// <summary>
    /// Tiles with no entity, no wall and no closed or locked door, used by
    /// GetRandomFreeTileForEntityPlacement; adds are not checked for duplicates, and List.Remove
    /// drops only the first occurrence.
    /// </summary>
    private List<Tile> freeTilesForEntityPlacement;
    /// <summary>
    /// Every entity registered through InformNewEntity, including the player and NPCs.
    /// </summary>
    private List<Entity> entities;
    private List<NPC> npcs;
    /// <summary>
    /// A HashSet, so registering the same trap twice keeps one entry.
    /// </summary>
    private HashSet<Trap> traps;
    /// <summary>
    /// Every tile registered through InformNewLevelChange, in registration order; it drives
    /// LookAtExit and the exit targets of auto-explore.
    /// </summary>
    private List<Tile> tilesWithExits;
    /// <summary>
    /// Tiles without an obstruction; this list also holds tiles that have entities on them.
    /// </summary>
    private List<Tile> wallFreeTiles;

    private bool isLoaded;
    /// <summary>
    /// Game turn count saved when the player left; OnLoadFinish regenerates entities only when it
    /// is above zero, then resets it to zero.
    /// </summary>
    private long turnsPassedWhenPlayerExitedIt;
    /// <summary>
    /// None means an ordinary level; any other value turns on the eventful message, status effect
    /// and skybox in OnLoadFinish.
    /// </summary>
    private BaseEventfullLevelConfiguration.Type eventfullLevelType;
    public  bool eventfullLevelRewardGiven;


    public enum LocationSafety
    {
        Open,
        Closed,
        Locked
    }

    /// <summary>
    /// For each target level id, the first exit tile registered for it; later exits to the same
    /// target are added to tilesWithExits but not to this map.
    /// </summary>
    private Dictionary<string, Tile> levelChangeLocationsByTargetLevel;
    /// <summary>
    /// Chosen tile prefab, obstruction prefabs, time per turn and skybox choice all depend on this
    /// theme.
    /// </summary>
    private DungeonGenerationTheme theme;

    /// <summary>
    /// Skybox used by OnLoadFinish for every theme other than the three dungeon themes.
    /// </summary>
    public Material exteriorThemedSkyboxMaterial;
    public Material dungeonThemedSkyboxMaterial;
    /// <summary>
    /// Used instead of the themed skyboxes whenever eventfullLevelType is not None, because
    /// OnLoadFinish sets it last.
    /// </summary>
    public Material eventfullThemedSkyboxMaterial;

    /// <summary>
    /// Saved in json only outside editor mode.
    /// </summary>
    private Coordinates lastKnownPlayerCoordinates;

    private static readonly string I18N_NO_REGULAR_EXIT_FOUND = "no.exit.found";
    private static readonly string I18N_NO_REGULAR_EXIT_EXISTS = "no.regular.exit.exits";
    /// <summary>
    /// Exploration numbers on world-map tiles are shown only while Camera.main.orthographicSize is
    /// below this value.
    /// </summary>
    private static readonly float ORTOGRAPHIC_SIZE_BELOW_WHICH_SHOW_EXPLORATION = 1.8f;

    /// <summary>
    /// Added to npcs.Count by CurrentAmountOfLivingNPC, and saved in json.
    /// </summary>
    private int virtualEnemyCount;

   /// <summary>
   /// Set together with damagePerTickOnlyToPlayer through SetDoesDamagePerTick.
   /// </summary>
   private Dice[] damagePerTick;
   [HideInInspector]
   public bool damagePerTickOnlyToPlayer;

    /// <summary>
    /// Position in the list of explored exits that LookAtExit shows next; it wraps modulo that
    /// list's size.
    /// </summary>
    private int exitIndexShowing;
    public Tile lookingAtTileWithExit;
    /// <summary>
    /// Exit tiles in auto-explore order, nearest to the player first; the head of the queue is the
    /// current exit target.
    /// </summary>
    private Queue<Tile> tilesWithExitsVisitedQueue;
    private Tile lastExitVisited;
    /// <summary>
    /// Static buffer for the eight neighbour values read in BuildDijksraValues, shared by every
    /// Level and overwritten for each tile.
    /// </summary>
    private static int[] diskraHelperArray =new int[8];

    /// <summary>
    /// Creates the list on first use, since Awake does not allocate rooms; FillFromJson replaces it
    /// with a new list.
    /// </summary>
    public void AddRoom(DungeonRoom room)
    {
        if (rooms == null)
        {
            rooms = new List<DungeonRoom>();
        }

        rooms.Add(room);
    }


    public Coordinates GetLastKnownPlayerCoordinates()
    {
        return this.lastKnownPlayerCoordinates;
    }

    public void SetLastKnownPlayerCoordinates(Coordinates coordinates)
    {
        this.lastKnownPlayerCoordinates = coordinates;
    }

    public List<DungeonRoom> GetRooms()
    {
        return rooms;
    }

    /// <summary>
    /// ANYWHERE picks a uniformly random room. Otherwise the rooms are folded pairwise through
    /// dungeonLocation.GetNearestRoom, keeping the winner of each comparison; an empty list gives
    /// null.
    /// </summary>
    public DungeonRoom GetRoomNearestTo(DungeonLocation dungeonLocation)
    {
        if (dungeonLocation == DungeonLocation.ANYWHERE)
        {
            return this.rooms[Random.Range(0, rooms.Count)];
        }
        if (this.rooms.Count == 1)
            return this.rooms[0]; //only one room

        DungeonRoom nearestRoom = null;
        foreach (DungeonRoom room in this.rooms)
        {
            if (nearestRoom == null)
                nearestRoom = room;
            else
                nearestRoom = dungeonLocation.GetNearestRoom(room, nearestRoom);
        }

        return nearestRoom;
    }

    /// <summary>
    /// Each call moves the camera to the next explored exit and wraps round. With three explored
    /// exits the index goes 0, 1, 2, 0. OnBackToPlayer clears lookingAtTileWithExit when the camera
    /// returns.
    /// </summary>
    public void LookAtExit()
    {
        if (tilesWithExits != null && tilesWithExits.Count > 0)
        {
            // Only exits on explored tiles can be shown; unexplored ones are skipped so that
            // hidden exits are not revealed.
            List<Tile> exitsExplored = tilesWithExits.FindAll(t => !t.IsUnexplored());

            if (exitsExplored != null && exitsExplored.Count > 0)
            {
                this.lookingAtTileWithExit = exitsExplored[this.exitIndexShowing];
                this.exitIndexShowing = (this.exitIndexShowing + 1) % exitsExplored.Count;

                GameManager.instance.GetMainCamera().GoToTargetTemporarily(this.lookingAtTileWithExit.transform,
                    1.5f, false, OnBackToPlayer);
            }
            else
            {
                GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_NO_REGULAR_EXIT_FOUND);
            }
        }
        else
        {
            GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_NO_REGULAR_EXIT_EXISTS);
        }
    }

    public void SetCorridors(List<List<Tile>> corridors)
    {
        this.corridors = corridors;
    }

    public List<List<Tile>> GetCorridors()
    {
        return corridors;
    }

    private void OnBackToPlayer()
    {
        this.lookingAtTileWithExit = null;
    }

    /// <summary>
    /// Returns the ring just inside the outer border, not the border itself. With width 10,
    /// EAST_EDGE is column 8 with y from 1 to height-2, and NORTH_EDGE is row height-2, so y grows
    /// northward.
    /// </summary>
    public List<Tile> GetTilesOnSpecificEdge(DungeonLocation location)
    {
        List<Tile> tilesInEdge = new List<Tile>(height + width);

        if (location == DungeonLocation.ANYWHERE)
        {
            // Other locations that match no branch return an empty list rather than throwing.
            throw new System.MethodAccessException("Can not be used whith DungeonLocation.ANYWHERE");
        }

        if (location == DungeonLocation.EAST_EDGE)
        {
            for (int i = 1; i < height - 1; i++)
            {
                tilesInEdge.Add(tiles[width - 2][i]);
            }
        }

        if (location == DungeonLocation.WEST_EDGE)
        {
            for (int i = 1; i < height - 1; i++)
            {
                tilesInEdge.Add(tiles[1][i]);
            }
        }

        if (location == DungeonLocation.NORTH_EDGE)
        {
            for (int i = 1; i < width - 1; i++)
            {
                tilesInEdge.Add(tiles[i][height - 2]);
            }
        }

        if (location == DungeonLocation.SOUTH_EDGE)
        {
            for (int i = 1; i < width - 1; i++)
            {
                tilesInEdge.Add(tiles[i][1]);

              
            }
        }

        return tilesInEdge;
    }

    public bool ShouldShowExplorationNumbers()
    {
        return Camera.main.orthographicSize < ORTOGRAPHIC_SIZE_BELOW_WHICH_SHOW_EXPLORATION;
    }

    /// <summary>
    /// Acts only on the world map outside editor mode, and casts every tile the player can view to
    /// WorldMapTile. When zoomed in, it shows text only on tiles with some exploration; when zoomed
    /// out, it hides the text on all of them.
    /// </summary>
    public void InformCameraZoom()
    {
        if (this.theme == DungeonGenerationTheme.WORLD_MAP && ! GameManager.instance.inEditorMode)
        {
            if(ShouldShowExplorationNumbers())
            {
                foreach (var canViewTile in GameManager.instance.player.canView)
                {
                    if ((canViewTile as WorldMapTile).amountExplored > 0)
                    {
                        (canViewTile as WorldMapTile).ShowExplorationText();
                    }
                }
            }
            else
            {
                if (!GameManager.instance.inEditorMode)
                {
                    foreach (var canViewTile in GameManager.instance.player.canView)
                    {
                        (canViewTile as WorldMapTile).HideExplorationText();
                    }
                }
            }
        }

    }

    /// <summary>
    /// Removes every occurrence of each given tile, since RemoveAll is used rather than Remove.
    /// </summary>
    public void RemoveFromFreeOfWallTiles(HashSet<Tile> tilesToRemove)
    {
        this.wallFreeTiles.RemoveAll(t => tilesToRemove.Contains(t));
    }
    public void SetDoesDamagePerTick(Dice[] damagePerTick, bool onlyToPlayer)
    {
        this.damagePerTick = damagePerTick;
        this.damagePerTickOnlyToPlayer = onlyToPlayer;
    }

    public Dice[] GetDamagePerTick()
    {
        return this.damagePerTick;
    }

    /// <summary>
    /// The tile is taken out of the bookkeeping before it goes away. It is deactivated and
    /// unparented at once, because Object.Destroy only takes effect at the end of the frame; its
    /// grid slot becomes null.
    /// </summary>
    public void RemoveTile(Tile t)
    {
        if (!t.HasEntity())
        {
            freeTilesForEntityPlacement.Remove(t);
        }

        if (t.HasLevelChange())
        {
            tilesWithExits.Remove(t);
            // Removes the map entry for this exit's target even if the map held a different tile
            // for that target.
            levelChangeLocationsByTargetLevel.Remove(t.levelChange.targetLevelId);
        }

        t.gameObject.SetActive(false);
        t.gameObject.transform.SetParent(null);
        tiles[t.x][t.y] = null;
        Object.Destroy(t.gameObject);
    }

    public void SetTheme(DungeonGenerationTheme theme)
    {
        this.theme = theme;
    }

    public DungeonGenerationTheme GetTheme()
    {
        return this.theme;
    }

    /// <summary>
    /// True only for the interior, which excludes index 0 and the last index on each axis; with 10
    /// columns, x must be 1 to 8.
    /// </summary>
    public bool IsInside(int x, int y)
    {
        if (x < 1 || x >= tiles.Length - 1)
            return false;
        if (y < 1 || y >= tiles[0].Length - 1)
            return false;

        return true;
    }

    /// <summary>
    /// Reads the theme from the level's meta info rather than from the theme field, and is always
    /// false in editor mode.
    /// </summary>
    public bool IsWorldMap()
    {
        if (GameManager.instance.inEditorMode)
            return false;

        return GetCorrespondingLevelMetaInfo().dungeonTheme == DungeonGenerationTheme.WORLD_MAP;
    }

    public GameObject GetObstructionPrefab()
    {
        return GameManager.instance.dungeonThemeManager.GetObstructionPrefab(this.theme);
    }

    public GameObject GetPassingLightObstructionPrefab()
    {
        return GameManager.instance.dungeonThemeManager.GetPassingLightObstructionPrefab(this.theme);
    }

    public GameObject GetSimpleObstructionPrefab()
    {
        return GameManager.instance.dungeonThemeManager.GetSimpleObstructionPrefab(this.theme);
    }

    public HashSet<Trap> GetTraps()
    {
        return this.traps;
    }

    public bool IsEventfullLevel()
    {
        return BaseEventfullLevelConfiguration.Type.None != eventfullLevelType;
    }

    public void SetEventfullLevelType(BaseEventfullLevelConfiguration.Type  type)
    {
        this.eventfullLevelType = type;
    }

    public BaseEventfullLevelConfiguration.Type GetEventFullLevelType()
    {
        return this.eventfullLevelType;
    }

    public LevelMetaInfo GetCorrespondingLevelMetaInfo()
    {
        return LevelMetaInfo.GetById(this.levelId);
    }

    /// <summary>
    /// Allocates the collections and creates the Board, Rooms and OuterWalls holders as children of
    /// this object, so that generation can parent tiles under them.
    /// </summary>
    void Awake()
    {
        this.virtualEnemyCount = 0;
        exitIndexShowing = 0;
        eventfullLevelRewardGiven = false;
        this.levelChangeLocationsByTargetLevel = new Dictionary<string, Tile>();

        boardHolder = new GameObject("Board").transform;
        roomHolder = new GameObject("Rooms").transform;
        outerWallHolderHolder = new GameObject("OuterWalls").transform;
        boardHolder.SetParent(transform);
        roomHolder.SetParent(transform);
        outerWallHolderHolder.SetParent(transform);
        freeTilesForEntityPlacement = new List<Tile>();
        entities = new List<Entity>();
        npcs = new List<NPC>();
        wallFreeTiles = new List<Tile>();
        tilesWithExits = new List<Tile>();
        doors = new List<Door>();
        traps = new HashSet<Trap>();
    }

    void Update()
    {
    }

    /// <summary>
    /// Allocates a jagged array of width columns, each of height slots; every slot is null until a
    /// tile is stored in it.
    /// </summary>
    public void SetUpTileMatrix(int width, int height)
    {
        this.tiles = new Tile[width][];
        for (int x = 0; x < width; x++)
        {
            this.tiles[x] = new Tile[height];
        }
        this.height = height;
        this.width = width;
    }

    /// <summary>
    /// Turns off fog and explored rendering on every tile, so every slot must hold a tile.
    /// </summary>
    public void ViewAllTiles()
    {
        foreach (Tile[] xTiles in tiles)
        {
            foreach (Tile tile in xTiles)
            {
                tile.unexploredRender.enabled = false;
                tile.exploredRenderer.enabled = false;
                tile.innerFogTransitionContainer.SetActive(false);
            }
        }
    }

    public Tile GetRandomFreeTileForEntityPlacement()
    {
        return GetRandomFreeTileForEntityPlacement(false);
    }
    /// <summary>
    /// Makes at most 10 random picks. A pick that is null or sits behind a closed or locked door is
    /// pruned from the list and counts as a try. A pick rejected only because it could block a path
    /// stays in the list. Returns null when the list is empty or all 10 tries fail.
    /// </summary>
    public Tile GetRandomFreeTileForEntityPlacement(bool forceNonePathBlocking)
    {
        int reSelectionTries = 10;
        Tile tile = null;
        if (freeTilesForEntityPlacement == null || freeTilesForEntityPlacement.Count <= 0)
        {
            Debug.LogWarning("No freeTilesForEntityPlacement!");
            return null;
        }
        while (reSelectionTries-- > 0)
        {
            int result = Random.Range(0, freeTilesForEntityPlacement.Count);
            tile = freeTilesForEntityPlacement[result];
            if (tile != null && ( ! tile.HasDoor() || tile.door.IsOpenOrBroken()))
            {
                if (! forceNonePathBlocking || !tile.CouldBePathBlocking())
                {
                    return tile;
                }
            }
            else
            {
                freeTilesForEntityPlacement.RemoveAt(result);
                Debug.LogWarning("Tile "+tile+" was hadd a ablocking door and was not free for entity placement!");
            }
        }

        return null;
    }

    public Tile GetRandomFreeTileWithoutWall()
    {
        if (wallFreeTiles == null || wallFreeTiles.Count <= 0)
        {
            return null;
        }

        return wallFreeTiles[Random.Range(0, wallFreeTiles.Count)];
    }
    /// <summary>
    /// Reservoir sampling. The first amountOfTiles entries fill the buffer; each later entry i
    /// replaces slot j when a random j in 0..i is below amountOfTiles. For 3 of 5 tiles, entry 3
    /// replaces with chance 3/4 and entry 4 with chance 3/5, so each tile ends up chosen with
    /// chance 3/5. If amountOfTiles is at least the count, every tile is returned in list order.
    /// </summary>
    public List<Tile> GetRandomFreeTilesWithoutWalls(int amountOfTiles)
    {
        List<Tile> buffer = new List<Tile>(amountOfTiles);

        int i;
        int limit = Mathf.Min(amountOfTiles, wallFreeTiles.Count);

        for (i = 0; i < limit; i++)
        {
            buffer.Add(wallFreeTiles[i]);
        }

        for (; i < wallFreeTiles.Count; i++)
        {
            int j = Random.Range(0, i + 1);

            if (j < amountOfTiles)
            {
                buffer[j] = wallFreeTiles[i];
            }
        }

        return buffer;
    }

    public List<Tile> GetWallFreeTiles()
    {
        return wallFreeTiles;
    }

    /// <summary>
    /// Clamps a random index into 1..length-2 on each axis, so a draw of the border index 0 or
    /// length-1 lands on 1 or length-2. With 10 columns, x = 1 and x = 8 are each twice as likely
    /// as 2 to 7.
    /// </summary>
    public Tile GetRandomTile()
    {
        return tiles[Mathf.Max(1, Mathf.Min(Random.Range(0, tiles.Length), tiles.Length - 2))][Mathf.Max(1, Mathf.Min(Random.Range(0, tiles[0].Length), tiles[0].Length - 2))];
    }

    public void NotifyOfMagicianMerchantAppearance(Entity merchant)
    {
        this.magicianMerchant = merchant;
        this.hasMagicianMerchant = true;
    }

    /// <summary>
    /// Clears the merchant from its tile before dropping the reference; the GameObject itself is
    /// destroyed only in UnLoad.
    /// </summary>
    public void DoMagicianMerchantDisappear()
    {
        this.hasMagicianMerchant = false;
        if (magicianMerchant != null && magicianMerchant.tile != null)
        {
            magicianMerchant.tile.RemoveEntity();
        }
        this.magicianMerchant = null;
    }

    //informing to the level of a new map generated tile//
    public void InformNewTile(Tile t)
    {
        // A tile with no obstruction always counts as wall-free. It is also free for placement if
        // it has no entity and any door on it is open or broken.
        if (!t.HasObstruction())
        {
            wallFreeTiles.Add(t);
            if (t.entity == null)
            {
                if (!t.HasDoor() ||  t.door.IsOpenOrBroken())
                {
                    freeTilesForEntityPlacement.Add(t);
                }
            }
        }
    }

    /// <summary>
    /// Adds the tile whether or not it has a wall or a closed door, so callers must check those
    /// first.
    /// </summary>
    public void InformTileHasNoEntity(Tile t)
    {
        if (t.entity == null)
        {
            freeTilesForEntityPlacement.Add(t);
        }
    }

    public void InformTileHasNoWall(Tile t)
    {
        wallFreeTiles.Add(t);
    }

    public void InformTileHasNoWallNorEntity(Tile t)
    {
        InformTileHasNoWall(t);
        InformTileHasNoEntity(t);
    }

    /// <summary>
    /// Keeps both lists consistent with the new wall by removing the tile from each.
    /// </summary>
    public void InformWallAddedToTile(Tile t)
    {
        wallFreeTiles.Remove(t);
        freeTilesForEntityPlacement.Remove(t);
    }

    /// <summary>
    /// Entities of size 3 also take the neighbouring tiles from GetNeighbouringTilesUsed, so those
    /// leave the free list too. Only the centre tile's entity is set here.
    /// </summary>
    public void InformNewEntity(Tile t, Entity e)
    {
        freeTilesForEntityPlacement.Remove(t);
        if (e.GetSize() == 3)
        {
            foreach (Tile usedTile in e.GetNeighbouringTilesUsed())
            {
                freeTilesForEntityPlacement.Remove(usedTile);
            }
        }
        t.entity = e;
        entities.Add(e);
    }

    /// <summary>
    /// Returns the centre tile and, for size 3, each neighbouring tile to the free list, and clears
    /// their entity, without checking for walls or doors.
    /// </summary>
    public void InformEntityRemoved(Tile t, Entity e)
    {
        freeTilesForEntityPlacement.Add(t);

        if (e.GetSize() == 3)
        {
            foreach (Tile usedTile in e.GetNeighbouringTilesUsed())
            {
                usedTile.entity = null;
                freeTilesForEntityPlacement.Add(usedTile);
            }
        }

        t.entity = null;
        entities.Remove(e);
    }

    /// <summary>
    /// The player is registered as an ordinary entity before SetUp runs, so it is in the entities
    /// list when SetUp runs.
    /// </summary>
    public void InformOfPlayer(Tile t, Player p)
    {
        this.InformNewEntity(t, p);
        p.SetUp();
    }

    /// <summary>
    /// NPCs go in both lists: entities for placement and lookup, npcs for the living count and for
    /// destruction in UnLoad.
    /// </summary>
    public void InformNewNPC(Tile t, NPC e)
    {
        this.InformNewEntity(t, e);
        this.npcs.Add(e);
    }

    public void InformNewDoor(Tile t, Door door)
    {
        // Only a closed or locked door takes the tile off the free list; opening a door later does
        // not put it back here.
        if (door.IsClosedOrLocked())
        {
            this.freeTilesForEntityPlacement.Remove(t);
        }
    }

    public void InformNewTrap(Trap t)
    {
        traps.Add(t);
    }

    //========================//

    public void InformNPCRemoved(Tile t, NPC e)
    {
        InformEntityRemoved(t, e);
        npcs.Remove(e);
    }

    //========================//

    public int CurrentAmountOfLivingNPC()
    {
        return this.npcs.Count + this.virtualEnemyCount;
    }

    public void SetVirtualAliveEnemyCount(int virtualEnemyCount)
    {
        this.virtualEnemyCount = virtualEnemyCount;
    }

    public List<NPC> GetNPCs()
    {
        return npcs;
    }

    public int GetTimePerTurnInMinutes()
    {
        return this.theme.GetBaseTimePerTurnInMinutes();
    }

    /// <summary>
    /// Every exit tile is appended, even a repeat, but only the first tile per target id is
    /// recorded for GetLevelChangeLocationByTargetLevel.
    /// </summary>
    public void InformNewLevelChange(LevelChange lvlChange,Tile t)
    {
        tilesWithExits.Add(t);
        string targetLevelId = lvlChange.targetLevelId;
        //this is the tile with the STAIRS UP to the dungeon with id=targetLevelId
        if (! levelChangeLocationsByTargetLevel.ContainsKey(targetLevelId))
        {
            levelChangeLocationsByTargetLevel.Add(targetLevelId, t);
        }
    }

    public Tile GetLevelChangeLocationByTargetLevel(string targetLevelId)
    {
        if (levelChangeLocationsByTargetLevel.ContainsKey(targetLevelId))
        {
            return levelChangeLocationsByTargetLevel[targetLevelId];
        }
        return null;
    }

    //in case of level id changes//
    public void ReasignLevelChangeLocationByTargetLevel(string targetLevelId,Tile t)
    {
        if (levelChangeLocationsByTargetLevel.ContainsKey(targetLevelId))
        {
            levelChangeLocationsByTargetLevel.Remove(targetLevelId);
        }

        levelChangeLocationsByTargetLevel.Add(targetLevelId, t);
    }

    public void InformRemoveExit(Tile t)
    {
        tilesWithExits.Remove(t);
    }

    public List<Tile> GetTilesWithExit()
    {
        return tilesWithExits;
    }

    /// <summary>
    /// Assumes every tile in tilesWithExits still has a levelChange.
    /// </summary>
    public List<Tile> GetTilesWithExitGoingDeeper()
    {
        List<Tile> exitsTraversingDeeper = new List<Tile>();
        foreach (Tile tileWithExit in tilesWithExits)
        {
            if (tileWithExit.levelChange.StairsGoDown())
            {
                exitsTraversingDeeper.Add(tileWithExit);
            }
        }
        return exitsTraversingDeeper;
    }

    public bool IsLoaded()
    {
        return isLoaded;
    }

    /// <summary>
    /// Plays the level's music mood only if it is not already playing, so staying in the same mood
    /// does not restart it.
    /// </summary>
    public void OnLoadFinish(LevelMetaInfo metaInfo)
    {
        AudioManager audioManager = GameManager.instance.audioManager;

        if (!audioManager.IsPlayingThisMood(metaInfo.musicMood))
        {
            audioManager.InterruptAndPlay(metaInfo.musicMood);
        }

        // All camera, status-effect, story, level-manager and rich-presence work is skipped in
        // editor mode; regeneration below still runs there.
        if ( ! GameManager.instance.inEditorMode )
        {

            // The three dungeon themes get the dungeon skybox and all other themes get the
            // exterior one; an eventful level overrides either further down.
            if ((theme.Equals(DungeonGenerationTheme.DUNGEON) || theme.Equals(DungeonGenerationTheme.SHADOW_FORMING_DUNGEON) || theme.Equals(DungeonGenerationTheme.STONE_DUNGEON)))
            {
                Camera.main.GetComponent<SmartCamera>().SetNewSkyBoxMaterial(this.dungeonThemedSkyboxMaterial);
            }
            else
            {
                Camera.main.GetComponent<SmartCamera>().SetNewSkyBoxMaterial(this.exteriorThemedSkyboxMaterial);
            }

            if (GameManager.instance.campaign.GetId().Equals(Campaign.Id.ChallengeDungeon) &&  GetCorrespondingLevelMetaInfo().autoCreated)
            {
                GameManager.instance.uiHandler.uiTopGameGUI.currentStatusEffects.ManuallyOn(StatusEffect.Id.ChallengeDungeon);
            }

            // Shows the eventful message for one second and turns on its status effect; an
            // ordinary level turns off all eventful status effects left from a previous level.
            if (eventfullLevelType != BaseEventfullLevelConfiguration.Type.None)
            {
                GameManager.instance.player.uiDynamicWorldTextGroup.TimedGenericInformValue(BaseEventfullLevelConfiguration.GetOnLevelEnterMessage(eventfullLevelType), 1.00f);
                GameManager.instance.uiHandler.uiTopGameGUI.currentStatusEffects
                    .ManuallyOn(BaseEventfullLevelConfiguration.GetStatusEffect(eventfullLevelType));

                Camera.main.GetComponent<SmartCamera>().SetNewSkyBoxMaterial(this.eventfullThemedSkyboxMaterial);
            }
            else
            {
                GameManager.instance.uiHandler.uiTopGameGUI.currentStatusEffects
                    .ManuallyOff(BaseEventfullLevelConfiguration.ALL_EVENTFULL_TYPES_STATUS_EFFECTS);
            }

            GameManager.instance.storyManager.ShowStoryIfNeeded(metaInfo.storyCardId);
            GameManager.instance.levelManager.InformLevelLoadFinished();
            ShowRichPresenceIfPossible();
        }

        // Recovery is 2% of the maximum per turn away, capped at what was lost. After 30 turns,
        // 0.6 of max HP 50 rounds to 30, so an entity missing 40 HP recovers 30. After 50 or more
        // turns the factor reaches 1 or more, which gives a full heal.
        long turnsPassedSinceExit = GameManager.instance.currentGameInfo.turnsPassed - turnsPassedWhenPlayerExitedIt;
        float percentageOfRecovery = turnsPassedSinceExit * 0.02f; //per turn

        foreach (Entity e in entities)
        {
            if (e.GetSize() == 3)
            {
                // Links the neighbouring tiles of each size-3 entity back to it through _entity.
                // These links may be gone after a save and restore, since FillFromJson sets only
                // the centre tile.
                foreach (Tile usedTile in e.GetNeighbouringTilesUsed())
                {
                    usedTile._entity = e;
                }
            }
            // Zero means no exit turn was recorded, as for a fresh level or a second call, so no
            // regeneration happens.
            if (turnsPassedWhenPlayerExitedIt >0 && turnsPassedSinceExit > 0)
            {
                //== update regeneration ==//
                int hpLost = e.maxHitPoints - e.GetHitPoints();
                if (hpLost  > 0)
                {
                    e.RecoverHitPoints(Mathf.Min(hpLost, Mathf.RoundToInt(e.maxHitPoints* percentageOfRecovery)), false, false);
                    e.bodyHandler.UpdateHPBar(e.GetHitPoints(), e.maxHitPoints);
                }
                int maxMana = e.GetCurrentMaxMana();
                int mpLost =  maxMana - e.GetCurrentMana();  
                if (mpLost > 0)
                {
                    e.RecoverMana(Mathf.Min(mpLost, Mathf.RoundToInt(maxMana * percentageOfRecovery)),false);
                }
            }
        }

        // Resets the exit turn so that a later call without a new exit does not regenerate again.
        this.turnsPassedWhenPlayerExitedIt = 0;
        this.isLoaded = true;
    }

    /// <summary>
    /// Runs only when Steam is initialized and the game is not doing setup. Each rich-presence key
    /// is set in its own try block, so a failure on one key still lets the others be set.
    /// </summary>
    public static void ShowRichPresenceIfPossible()
    {
        if (SteamManager.Initialized && !GameManager.instance.doingSetup)
        {
            try
            {
                Steamworks.SteamFriends.SetRichPresence("location", GameManager.instance.levelManager.GetLevelTranslatedName());
            }
            catch
            {
            }
            try
            {
                Steamworks.SteamFriends.SetRichPresence("lvl", GameManager.instance.player.level.ToString());
            }
            catch
            {
            }
            try
            
            {
                Steamworks.SteamFriends.SetRichPresence("race", GameManager.instance.player.race.ToString());
            }
            catch
            {
            }

            try
            {
                Steamworks.SteamFriends.SetRichPresence("class", GameManager.instance.player.entityClass.ToString());
            }
            catch
            {
            }

            try
            {
                Steamworks.SteamFriends.SetRichPresence("steam_display", "#Playing");
            }
            catch
            {
            }
        }
    }
    public void SetTurnsPassedWhenPlayerExitedIt(long turnsPassedWhenPlayerExitedIt)
    {
        this.turnsPassedWhenPlayerExitedIt = turnsPassedWhenPlayerExitedIt;
    }

    /// <summary>
    /// Empties the lists, then destroys the merchant, NPCs, obstructions, tiles and rooms, and
    /// finally runs the meta info OnUnLoadAction if there is one. Entities that are not NPCs are
    /// dropped from the list but not destroyed here; doors, rooms and the dungeon location fields
    /// are handled separately.
    /// </summary>
    public void UnLoad()
    {
        this.freeTilesForEntityPlacement.Clear();
        this.entities.Clear();
        this.tilesWithExits.Clear();

        if (this.magicianMerchant != null)
        {
            Object.Destroy(this.magicianMerchant.gameObject);
            this.magicianMerchant = null;
        }

        if (corridors != null)
        {
            foreach (List<Tile> corridor in corridors)
            {
                if (corridor != null)
                {
                    corridor.Clear();
                } 
            }
            corridors.Clear();
        }

        if (traps != null)
        {
            traps.Clear();
        }

        if (wallFreeTiles != null)
        {
            wallFreeTiles.Clear();
        }

        if (levelChangeLocationsByTargetLevel != null)
        {
            levelChangeLocationsByTargetLevel.Clear();
        }

        if (lookingAtTileWithExit!= null)
        {
            lookingAtTileWithExit = null;
        }

        if (npcs != null)
        {
            foreach (NPC npc in npcs)
            {
                if (npc != null)
                {
                    Object.Destroy(npc.gameObject);
                }
            }
            this.npcs.Clear();
        }

        if (tiles != null)
        {
            for (int x = 0; x < this.tiles.Length; x++)
            {
                // Every column is walked with the length of column 0, since the columns were all
                // allocated with the same height.
                for (int y = 0; y < this.tiles[0].Length; y++)
                {
                    Tile t = tiles[x][y];
                    if (t != null)
                    {
                        // The door goes with its tile at the frame's end: it must not update meanwhile against the cleared obstructions.
                        if (t.door != null) t.door.enabled = false;
                         if (t.obstruction != null)
                        {
                            // A decoration goes back to the pool only if the obstruction is active
                            // and has a decoration id of 0 or more; otherwise it goes with the
                            // tile.
                            if (t.decoration != null && t.obstruction.isActiveAndEnabled && 
                                t.obstruction.decorationId > -1)
                            {
                                GameManager.instance.decorationManager.ReleaseWallDecorationToPool(t.decoration, theme.themeId, t.obstruction.decorationId);
                                t.decoration = null;
                            }

                            Object.Destroy(t.obstruction.gameObject);
                            t.obstruction = null;
                        }
                        Object.Destroy(t.gameObject);
                    }
                }
            }
        }

        // With tiles null, GetJson, IsInside and the dijkstra passes would throw until the grid is
        // rebuilt.
        this.tiles = null;

        if (rooms != null)
        {
            foreach (DungeonRoom room in rooms)
            {
                Object.Destroy(room.gameObject);
            }
            this.rooms.Clear();
        }

        LevelMetaInfo metaInfo = this.GetCorrespondingLevelMetaInfo();
        if (metaInfo != null && metaInfo.OnUnLoadAction!= null)
        {
            metaInfo.OnUnLoadAction();
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the tops are one past x + maxDistance and
    /// y + maxDistance; both ends are kept off the outer ring.
    /// </summary>
    public Tile GetAnyTileWithinRange(Tile center, int maxDistance)
    {

        int x = center.x;
        int y = center.y;

        // With center x 2, maxDistance 3 and 10 columns, x0Bound = max(1, -1) = 1 and xnBound =
        // min(9, 6) = 6, so x is drawn from 1 to 5.
        int x0Bound = Mathf.Max(1, x - maxDistance);
        int xnBound = Mathf.Min(tiles.Length - 1, x + maxDistance + 1);
        int y0Bound = Mathf.Max(1, y - maxDistance);
        int ynBound = Mathf.Min(tiles[0].Length - 1, y + maxDistance + 1);

        return tiles[Random.Range(x0Bound, xnBound)][Random.Range(y0Bound, ynBound)];

    }

    /// <summary>
    /// Draws an index, skips it past the inner square row by row, then splits it into a column and
    /// row of a square threshold wide, which is clamped into 1..length-2 on each axis.
    /// </summary>
    public Tile GetAnyTileWithinBetween(Tile center ,int minDistance, int maxDistance)
    {
        // Caps maxDistance at the larger grid dimension minus one.
        maxDistance = Mathf.Min(maxDistance, Mathf.Max(tiles.Length - 1, tiles[0].Length - 1));

        // With minDistance 1 and maxDistance 3: boardWith 3, threshold 7, innerCount 3, outerCount
        // 9 - 3 = 6, step 2 and scanIndex 2*7 + 2 = 16.
        int boardWith = 2 * minDistance + 1;
        int threshold = 2 * maxDistance + 1;
        int innerCount = boardWith * minDistance;
        int outerCount = maxDistance * maxDistance - innerCount;
        int randomParameter = Random.Range(0, outerCount);

        // step size when scanning the outer ring
        int outerRingForwardStepLength = (threshold - boardWith) / 2;

        int result = randomParameter;
        
        int scanIndex = outerRingForwardStepLength * threshold + outerRingForwardStepLength;
        int border = innerCount;

        for (int i = border; i > 0; i--)
        {
            // if still within the outer ring chasm, skip ahead
            if (result > scanIndex)
            {
                result = result + boardWith;
                // The scan advances by 2*step + boardWith, which equals threshold, so each skip
                // moves one full row; the loop runs at most innerCount times.
                scanIndex = scanIndex + outerRingForwardStepLength * 2 + boardWith;
            }
            else
            { // already within the board: correct result and leave loop
                break;
            }
        }


        // An index of 5 with threshold 7 gives x 5 and y 0; the clamp below then raises y to 1.
        int x = result % threshold;
        int y = result / threshold;

        return tiles[Mathf.Max(1, Mathf.Min(x, tiles.Length - 2))][Mathf.Max(1, Mathf.Min(y, tiles[0].Length - 2))];
    }

    /// <summary>
    /// Width and height come from the tile arrays, so every slot must hold a tile. Rooms are saved
    /// through room.GetJson, and an absent room list gives an empty list.
    /// </summary>
    public JsonLevel GetJson()
    {
        JsonLevel level = new JsonLevel();
        level.turnsPassedWhenPlayerExitedIt    = this.turnsPassedWhenPlayerExitedIt;
        level.id            = this.levelId;
        level.virtualEnemyCount = this.virtualEnemyCount;
        level.width = this.tiles.Length;
        level.eventfullLevelRewardGiven = this.eventfullLevelRewardGiven;
        level.eventfullLevelType = eventfullLevelType;
        level.height = this.tiles[0].Length;
        level.themeId = this.GetTheme().themeId;
        level.hasMagicianMerchant = this.hasMagicianMerchant;
        level.tiles = new JsonTile[level.width][];

        for (int x = 0; x < level.width; x++)
        {
            level.tiles[x] = new JsonTile[level.height];
            for (int y = 0; y < level.height; y++)
            {
                JsonTile jsonTile = tiles[x][y].GetJson();
                level.tiles[x][y] = jsonTile;
            }
        }

        level.rooms = new List<JsonRoom>();
        if (rooms != null)
        {
            foreach (DungeonRoom room in rooms)
            {
                level.rooms.Add(room.GetJson());
            }
        }

        if (! GameManager.instance.inEditorMode)
        {
            level.lastKnownPlayerCoordinates = lastKnownPlayerCoordinates;
        }
        
        return level;
    }

    /// <summary>
    /// Rebuilds a saved level in three passes. First, every tile is created from the theme's prefab
    /// in column order and filled from its json. Second, obstruction info is applied in row order,
    /// and each tile without an active obstruction is noted, added to the free list if its json has
    /// no entity, and has its exit registered. Third, the noted tiles have their obstruction
    /// removed. Rooms are then rebuilt from their saved bounds.
    /// </summary>
    public void FillFromJson(JsonLevel jsonLevel)
    {
        this.SetTheme(DungeonGenerationTheme.ById(jsonLevel.themeId));
        this.turnsPassedWhenPlayerExitedIt    = jsonLevel.turnsPassedWhenPlayerExitedIt;
        this.eventfullLevelType = jsonLevel.eventfullLevelType;
        this.eventfullLevelRewardGiven = jsonLevel.eventfullLevelRewardGiven;
        this.width            = jsonLevel.width;
        this.virtualEnemyCount = jsonLevel.virtualEnemyCount;
        this.height           = jsonLevel.height;
        this.levelId          = jsonLevel.id;
        this.hasMagicianMerchant = jsonLevel.hasMagicianMerchant;
        this.lastKnownPlayerCoordinates = jsonLevel.lastKnownPlayerCoordinates;
        // The tiles are collected first and cleared after the scan, so that no obstruction is
        // removed while neighbouring tiles are still being filled from json.
        LinkedList<Tile> copyNeeded = new LinkedList<Tile>();

        this.tiles = new Tile[width][];
    
        GameObject myPrefab = GameManager.instance.levelManager.levelGenerator.GetTilePrefab(this.theme);

        for (int x = 0; x < width; x++)
        {
            this.tiles[x] = new Tile[height];
            for (int y = 0; y < height; y++)
            {
                Tile t = Tile.Create(myPrefab, this, x, y);
                JsonTile jTile = jsonLevel.tiles[x][y];

                t.FillFromJson(jTile);
                tiles[x][y] = t;
              
            }
        }

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                JsonTile jTile = jsonLevel.tiles[x][y];
                JsonObstruction obs = jTile.obstruction;

                Tile t = tiles[x][y];
                t.FillObstructionInfoFromJson(obs);
                if (obs == null || !obs.isActive)
                {
                    copyNeeded.AddLast(t);

                    if (jTile.entity == null)
                    {
                        this.freeTilesForEntityPlacement.Add(t);
                    }

                    // An exit is registered only for a tile without an active obstruction.
                    if (t.levelChange != null)
                    {
                        InformNewLevelChange(t.levelChange, t);
                    }
                }
            }
        }

        foreach (Tile t in copyNeeded)
        {
            t.RemoveObstruction(false);
        }

        if (jsonLevel.rooms != null)
        {
            // The old room list, if any, is replaced with a new empty list before the rooms are
            // rebuilt.
            this.rooms = new List<DungeonRoom>();
            foreach (JsonRoom jRoom in jsonLevel.rooms)
            {
                DungeonRoom restoredRoom = BaseDungeonBuilder.BuildRoom(this, tiles, jRoom.roomXStart, jRoom.roomYStart, jRoom.width, jRoom.height);
                BaseDungeonBuilder.SetupRoomFromLoading(restoredRoom, jRoom.roomXStart, jRoom.roomYStart, this, tiles);
            }
        }
    }

    /// <summary>
    /// Order matters. Cleaning sets goals to 0 and blockers or visited tiles to high values; exits
    /// are seeded next; relaxation then spreads the goal values. Each open tile ends close to one
    /// more than its lowest neighbour.
    /// </summary>
    public void UpdateDijksraMapForAutoExplore()
    {
        CleanDijksraMapValues();

        SetDijkraValuesForExits();

        BuildDijksraValues();

    }

    /// <summary>
    /// Sweeps every interior tile repeatedly, at most 600 times. A plain open tile at least 2 above
    /// its lowest of 8 neighbours is set to that minimum plus 1, and another sweep is requested.
    /// For example, a 1999 tile next to a 0 goal becomes 1, and the next tile becomes 2. The loop
    /// ends when a sweep requests no rerun.
    /// </summary>
    void BuildDijksraValues()
    {
        bool shouldRerun = true;
        int upperBond = 600;
        int min;
        while (shouldRerun)
        {
            if (upperBond-- <= 0)
            {
                Debug.LogWarning("build diskra values took more than "+ 600 + " iterations, breaking loop");
                break;
            }

            shouldRerun = false;
            for (int y = 1; y < height - 1; y++)
            {
                for (int x = 1; x < width - 1; x++)
                {
                    // Obstructed tiles keep the value given during cleaning and never take part in
                    // relaxation.
                    if (! tiles[x][y].HasObstruction())
                    {
                        diskraHelperArray[0] = tiles[x - 1][y].diskraValue;
                        diskraHelperArray[1] = tiles[x + 1][y].diskraValue;
                        diskraHelperArray[2] = tiles[x][y + 1].diskraValue;
                        diskraHelperArray[3] = tiles[x][y - 1].diskraValue;
                        diskraHelperArray[4] = tiles[x - 1][y + 1].diskraValue;
                        diskraHelperArray[5] = tiles[x - 1][y - 1].diskraValue;
                        diskraHelperArray[6] = tiles[x + 1][y + 1].diskraValue;
                        diskraHelperArray[7] = tiles[x + 1][y - 1].diskraValue;
                        min = Mathf.Min(diskraHelperArray);

                        bool leave = false;

                        if (tiles[x][y].HasEntity() && tiles[x][y].entity.entityTier.id.Equals(EntityTier.Id.Object))
                        {
                            Entity entity = tiles[x][y].entity;
                            //entites like barrels will block thepass way
                            if (entity is NPC && (entity as NPC).IsPathObstructionObject())
                            {
                                // Path-blocking objects stay 10 above their lowest neighbour. This
                                // assignment never requests another sweep.
                                tiles[x][y].diskraValue = min + 10;
                            }
                            else if (entity.wasExploredFlag && tiles[x][y].diskraValue != 1200 && 1200 >= min + 2)
                            {
                                shouldRerun = true;
                                tiles[x][y].diskraValue = 1200;
                            }

                            else if (tiles[x][y].diskraValue != 1200) //an object will be reachable
                            {
                                leave = true;
                            }
                        }
                        else if (tiles[x][y].HasDoor() && tiles[x][y].door.IsLocked() && Door.IsDoorRelevantForAutoexplore(tiles[x][y]))
                        {
                            // Locked doors that matter to auto-explore are kept 200 above their
                            // lowest neighbour, without requesting another sweep.
                            tiles[x][y].diskraValue = min + 200;
                        }
                        else if (tiles[x][y].HasEntity() && tiles[x][y].entity is NPC && (tiles[x][y].entity as NPC).IsMerchant())
                        {
                            // An explored merchant is fixed at 800; an unexplored one relaxes like
                            // open floor, so it is reached like any other goal.
                            if (tiles[x][y].entity.wasExploredFlag && tiles[x][y].diskraValue != 800 && tiles[x][y].diskraValue >= min + 2)
                            {
                                tiles[x][y].diskraValue = 800;
                                shouldRerun = true;
                            }
                            else if (tiles[x][y].diskraValue != 800) //a unexplored merchant npc will be reachable
                            {
                                leave = true;
                            }

                        }
                        else if (tiles[x][y].HasInteractable())
                        {
                            // An explored interactable is fixed at 1400 regardless of its
                            // neighbours; an unexplored one relaxes.
                            if (tiles[x][y].interactable.wasExploredFlag && tiles[x][y].diskraValue != 1400)
                            {
                                shouldRerun = true;
                                tiles[x][y].diskraValue = 1400;
                            }
                            else if (tiles[x][y].diskraValue != 1400) //an interactable will be availabless
                            {
                                leave = true;
                            }
                        }
                        else
                        {
                            leave = true;
                        }

                        if (leave && tiles[x][y].diskraValue >= min + 2)
                        {
                            tiles[x][y].diskraValue = min + 1;
                            shouldRerun = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the exit queue when it does not exist, when its size differs from the exit list, or
    /// when it holds a tile that is no longer an exit. The rebuilt queue is sorted nearest-first by
    /// Tile.StdDistance from the player, and every exit is set to 1999. The head of the queue, or
    /// the only exit when there is just one, then gets 500, which sits between the 0 of goals and
    /// the 1999 default.
    /// </summary>
    void SetDijkraValuesForExits()
    {
        Tile playerLocation = GameManager.instance.player.tile;
        //first time or exits changed//
        if (this.tilesWithExitsVisitedQueue == null || this.tilesWithExitsVisitedQueue.Count != this.tilesWithExits.Count || this.tilesWithExitsVisitedQueue.Any(t => !this.tilesWithExits.Contains(t)))
        {
            this.tilesWithExitsVisitedQueue = new Queue<Tile>();
            List<Tile> toOrder = new List<Tile>(this.tilesWithExits);
            toOrder.Sort((t1, t2) => Tile.StdDistance(playerLocation, t1).CompareTo(Tile.StdDistance(playerLocation, t2)));

            for (int i = 0; i < toOrder.Count; i++)
            {
                this.tilesWithExitsVisitedQueue.Enqueue(toOrder[i]);
                toOrder[i].diskraValue = 1999;
                if (i == 0)
                {
                    this.lastExitVisited = toOrder[i];
                }
            }
        }


    
        if (this.tilesWithExitsVisitedQueue.Count == 0)
        {
            return;
        }
        // Standing on the current target exit rotates it to the back of the queue, so the next
        // exit becomes the target. With exits A then B, standing on A gives the order B, A, and B
        // gets 500.
        if (this.tilesWithExitsVisitedQueue.Peek() == playerLocation)
        {
            Tile exitVisited = this.tilesWithExitsVisitedQueue.Dequeue();
            this.lastExitVisited = exitVisited;
            this.tilesWithExitsVisitedQueue.Enqueue(exitVisited);
        }

        foreach (Tile exitTile in this.tilesWithExits)
        {
            if (exitTile == this.tilesWithExitsVisitedQueue.Peek() || tilesWithExits.Count == 1)
            {
                exitTile.diskraValue = 500;
            }
        }
    }

    /// <summary>
    /// Covers every tile, including the outer ring. Unexplored open tiles, unvisited item bags and
    /// unexplored interactables become 0 goals. A chest that was looted is marked explored and gets
    /// 1999. Path-blocking objects and locked doors get 750. Everything else gets 1999.
    /// </summary>
    void CleanDijksraMapValues()
    {
        Tile tileLoop;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                tileLoop = tiles[x][y];
                if (tileLoop.IsUnexplored() && ! tileLoop.HasObstruction())
                {
                    tileLoop.diskraValue = 0;
                }
                else if (tileLoop.HasAnyItem()  ) 
                {
                    //visited before?
                    if (tileLoop.GetItemBag().wasNotExploredFlag)
                    {
                        tileLoop.diskraValue = 0;
                    }
                    else
                    {
                        tileLoop.diskraValue = 1999;
                    }
                }
                else if (tileLoop.HasInteractable())
                {
                    if (! tileLoop.interactable.wasExploredFlag)
                    {
                        if (tileLoop.interactable is Chest && (tileLoop.interactable as Chest).wasLooted  )
                        {
                            tileLoop.interactable.wasExploredFlag = true;
                            tileLoop.diskraValue = 1999;
                        }
                        else
                        {
                            tileLoop.diskraValue = 0;
                        }
                        
                    }
                    else
                    {
                        tileLoop.diskraValue = 1999;
                    }
                }
                else if (tileLoop.HasEntity() && tileLoop.entity.entityTier.id.Equals(EntityTier.Id.Object) && (tileLoop.entity as NPC).IsPathObstructionObject() )
                {
                    tileLoop.diskraValue = 750;
                }
                //unknown doors will have aura
                  else if (tileLoop.HasDoor() && tileLoop.door.IsLocked() )
                  {
                      tileLoop.diskraValue = 750;
                  }
                else
                {
                    tileLoop.diskraValue = 1999;
                }
            }
        }
    }

    /// <summary>
    /// Prints rows from y = height-1 down to 0, so north is at the top. Each value is padded to
    /// four digits and the player's tile shows as @@@@.
    /// </summary>
    void DebugDijksraMapForAutoExplore()
    {
        var debugInformation = string.Empty;
        for (int y = height - 1; y >= 0; y--)
        {
            var line = string.Empty;
            for (int x = 0; x < width; x++)
            {
                if (tiles[x][y].HasPlayer())
                {
                    line += "@@@@ ";
                }
                else
                {
                    line += tiles[x][y].diskraValue.ToString("0000") + " ";

                }
            }

            debugInformation += line+"\n";
        }


        Debug.Log(debugInformation);
    }

    /// <summary>
    /// No break in the loop, so the last living entity with a matching name wins; null means none
    /// matched.
    /// </summary>
    public Entity FindEntityByName(string name)
    {
        Entity found = null;

        foreach (Entity entity in entities)
        {
            if (!entity.IsDead() && entity.entityName.Equals(name))
            {
                found = entity;
            }
        }
        return found;
    }

    /// <summary>
    /// No bounds check; coordinates outside the grid throw.
    /// </summary>
    public Tile GetTileByCoordinates(Coordinates coordinates)
    {
        return tiles[coordinates.x][coordinates.y];
    }

    public List<Entity> GetAllEntities()
    {
        return this.entities;
    }

    //used in scapes from level, eventfulls or exits.
    public static Tile GetPosibleLocationLevelChangeCreatedByEntity(Tile entityLocation)
    {
        //we get the first tile without a decoration (item,trap,door) around that is free of walls/objects
        HashSet<Tile>.Enumerator tilesAround = Tile.GetAround(entityLocation, 1, true).GetEnumerator();
        Tile current = null;
        while (tilesAround.MoveNext())
        {
            current = tilesAround.Current;
            if (current != null)
            {
                if (current.CanPlaceLevelChange())
                {
                    if (!current.HasAnyItem() || entityLocation.HasLevelChange())
                    {
                        return current;
                    }
                }
            }
        }

        return entityLocation;
    }
}
