/*
 * Unity component for one rectangular room of a generated level, holding its tile grid, its origin
 * and size, and its border tiles grouped by side. SetTiles and SetUpRoomBorderTiles fill in the
 * grid and the border. After that, MakeCorridorTo carves L-shaped corridors to other rooms,
 * IsWellFormed checks the borders, and the tile queries pick random walkable or feature-free tiles
 * for placing content. GetJson writes origin and size, while FillFromJson restores only the size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/**
 * These are the Rooms of the generated Dungeon.
 * If additional Stuff should be added to the Rooms later on, this is good place to do it.
 */
public class DungeonRoom : MonoBehaviour, IJsonSerializable<JsonRoom> {

    public enum Border { Left, Right, Top, Bottom }

    /// <summary>
    /// Jagged grid whose first index is x and second y, so tiles.Length is the width.
    /// </summary>
    [HideInInspector]
    private Tile[][] tiles;
    private int width;
    private int height;
    /// <summary>
    /// Level coordinates of tiles[0][0], taken in SetTiles; IncludesTile measures against them.
    /// </summary>
    private int roomXStart;
    private int roomYStart;
    /// <summary>
    /// hasAdditionalPassage is set by RegularDungeonBuilder's extra-corridor pass, which skips the
    /// room once it is set.
    /// </summary>
    public bool hasAdditionalPassage, isSpecial, isIrregular;

    // util fields
    private List<GameObject> featureFreeRoomTiles;
    private Dictionary<Border, List<Tile>> borderTilesByBorder;
    /// <summary>
    /// Union of the four side lists; a tile shared by two lists, such as the start corner in both
    /// Top and Left, appears once.
    /// </summary>
    private HashSet<Tile> borderTiles;
    private bool hasLevelChange;

    #region setUp

    // Use this for initialization
    void Awake() {
        // The list has to exist before AddFeatureFreeRoomTile is first called, and Awake creates
        // it when Unity creates the component.
        featureFreeRoomTiles = new List<GameObject>();
        hasAdditionalPassage = false;
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Sets only the size; SetTiles later replaces both values with the dimensions of the grid it
    /// receives.
    /// </summary>
    public void CreationSetUp(int width, int height) {
        this.width = width;
        this.height = height;
    }
    #endregion
    #region General Util Methods
    public int GetXPosition() {
        return roomXStart;
    }

    public int GetYPosition() {
        return roomYStart;
    }

    public int GetWidth() {
        return width;
    }

    public int GetHeight() {
        return height;
    }

    public List<Tile> MakeCorridorTo(DungeonRoom anotherRoom) {
        List<Tile> corridorTiles = new List<Tile>();

        // Int Random.Range excludes the maximum, so each end of the corridor is a uniform tile
        // inside its room.
        Tile r1Tile = tiles[UnityEngine.Random.Range(0, this.width)][UnityEngine.Random.Range(0, this.height)];
        Tile r2Tile = anotherRoom.tiles[UnityEngine.Random.Range(0, anotherRoom.width)][UnityEngine.Random.Range(0, anotherRoom.height)];
        Tile currentTile = r1Tile;
        int xStart = (int)r1Tile.transform.position.x;
        int yStart = (int)r1Tile.transform.position.y;
        int xEnd = (int)r2Tile.transform.position.x;
        int yEnd = (int)r2Tile.transform.position.y;

        // Squared offsets compare distances without Math.Abs; the longer axis is carved first, and
        // a tie goes vertical first. For start (2,3) and end (10,5), 64 > 4, so the corridor runs
        // 8 tiles right to x 10 and then 2 tiles with CarveUp to y 5. The start tile itself is not
        // returned.
        if ((xStart - xEnd) * (xStart - xEnd) > (yStart - yEnd) * (yStart - yEnd)) {
            currentTile = CarveHorizontaly(currentTile, xStart, xEnd, corridorTiles);
            currentTile = CarveVerticaly(currentTile, yStart, yEnd, corridorTiles);
        } else {
            currentTile = CarveVerticaly(currentTile, yStart, yEnd, corridorTiles);
            currentTile = CarveHorizontaly(currentTile, xStart, xEnd, corridorTiles);
        }
        return corridorTiles;
    }

    public bool IncludesTile(Tile t) {
        if (t == null) return false;
        // Half-open bounds: a room at x 4 with width 5 covers x 4 through 8.
        return (t.x < roomXStart + width) && (t.x >= roomXStart) && (t.y < roomYStart + height) && (t.y >= roomYStart);
    }

    /// <summary>
    /// Needs the border from SetUpRoomBorderTiles. A room fails as soon as one side has more than
    /// two tiles without an obstruction; two open tiles on every side still pass.
    /// </summary>
    public bool IsWellFormed() {
        foreach (var tilesOnB in borderTilesByBorder.Values) {
            int passableTiles = 0;
            foreach (Tile t in tilesOnB) {
                if (!t.HasObstruction()) {
                    passableTiles++;
                }
            }
            if (passableTiles > 2) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Moves yEnd − yStart tiles with CarveUp when going up, otherwise yStart − yEnd tiles with
    /// CarveDown, and none when equal. Returning the last tile lets the second carve continue from
    /// the corner.
    /// </summary>
    private static Tile CarveVerticaly(Tile currentTile, int yStart, int yEnd, List<Tile> corridorTiles) {
        if (yStart < yEnd) {
            for (int y = yStart; y < yEnd; y++) {
                if (y == yEnd) {
                    currentTile = currentTile.CarveUp(true);
                } else {
                    currentTile = currentTile.CarveUp(false);
                }
                if (Tile.IsPathBlockingIfBlocked(currentTile)) {
                    corridorTiles.Add(currentTile);
                }
            }
        } else {
            for (int y = yStart; y > yEnd;) {
                y--;
                currentTile = currentTile.CarveDown();
                if (Tile.IsPathBlockingIfBlocked(currentTile)) {
                    corridorTiles.Add(currentTile);
                }
            }
        }
        return currentTile;
    }

    private static Tile CarveHorizontaly(Tile currentTile, int xStart, int xEnd, List<Tile> corridorTiles) {
        if (xStart < xEnd) {
            for (int x = xStart; x < xEnd; x++) {
                currentTile = currentTile.CarveRight();
                if (Tile.IsPathBlockingIfBlocked(currentTile)) {
                    corridorTiles.Add(currentTile);
                }
            }
        } else {
            for (int x = xStart; x > xEnd;) {
                x--;
                currentTile = currentTile.CarveLeft();
                if (Tile.IsPathBlockingIfBlocked(currentTile)) {
                    corridorTiles.Add(currentTile);
                }
            }
        }
        return currentTile;
    }

    /// <summary>
    /// Expects a non-empty rectangular grid; 5 columns of 4 tiles give width 5 and height 4, with
    /// the origin at the first tile.
    /// </summary>
    public void SetTiles(Tile[][] roomTiles) {
        roomXStart = roomTiles[0][0].x;
        roomYStart = roomTiles[0][0].y;
        tiles = roomTiles;
        width = roomTiles.Length;
        height = roomTiles[0].Length;
    }

    public Tile[][] GetTileLayout() {
        return tiles;
    }
    #endregion
    #region Feature Handling Methods
    public void AddFeatureFreeRoomTile(Tile tile) {
        featureFreeRoomTiles.Add(tile.gameObject);
    }

    /**
     * Returns Middle tile of this room.
     */
    public Tile GetMiddleTile() {
        // Uses integer halves of the grid sizes: width 5 and height 4 give tiles[2][2].
        // GetCenterTile computes the same tile.
        return tiles[tiles.Length / 2][tiles[0].Length / 2];
    }

    /**
     * Returns randomly a feature free room tile. Flags it also as having a feature.
     */
    public Tile GetRandomFreeTileAndFlagFeature() {
        // The chosen tile is removed from the list so it is not handed out again. With the list
        // empty, Random.Range(0, 0) returns 0 and the index read throws.
        int i = Random.Range(0, featureFreeRoomTiles.Count);
        Tile t = featureFreeRoomTiles[i].GetComponent<Tile>();
        featureFreeRoomTiles.RemoveAt(i);
        return t;
    }

    private void SetBorderTiles(Dictionary<Border, List<Tile>> borderTilesByBorder) {
        this.borderTilesByBorder = borderTilesByBorder;
        borderTiles = new HashSet<Tile>();
        foreach (var tilesOnB in borderTilesByBorder.Values) {
            borderTiles.UnionWith(tilesOnB);
        }
    }

    /// <summary>
    /// Tries to get a Free Tile. Flagged for features AND for entity path blocking, which is better, but not guranteed. Will try until maxTries has been reached.
    /// </summary>
    /// <returns>The non-path-blocking tile.</returns>
    public Tile TryToGetNonePathBlockingEntityFreeTile() {
        // Each of up to 8 attempts draws afresh from all walkable tiles. Null comes back if none
        // exists or if all 8 draws could be path blocking.
        int maxTries = 8;
        while (maxTries-- > 0) {
            Tile t = TryToGetEntityFreeTile();
            if (t != null && !t.CouldBePathBlocking()) {
                return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Scans the whole grid on every call and picks uniformly among tiles an entity can walk to, or
    /// returns null when there are none.
    /// </summary>
    public Tile TryToGetEntityFreeTile() {
        List<Tile> candidates = new List<Tile>();
        foreach (Tile[] tileArr in tiles) {
            foreach (Tile t in tileArr) {
                if (t.EntityCanWalkTo()) {
                    candidates.Add(t);
                }
            }
        }
        if (candidates.Count > 0) {
            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }
        return null;
    }

    /// <summary>
    /// Returns the stored dictionary itself, so changes to its lists show up in IsWellFormed but
    /// not in the set from GetBorderTiles.
    /// </summary>
    public Dictionary<Border, List<Tile>> GetBorderTilesByBorder() {
        return borderTilesByBorder;
    }

    public HashSet<Tile> GetBorderTiles() {
        return borderTiles;
    }

    public Tile GetCenterTile() {
        return tiles[tiles.Length / 2][tiles[0].Length / 2];
    }

    #endregion

    public void RemoveItems() {
        foreach (Tile[] tileArr in tiles) {
            foreach (Tile t in tileArr) {
                while (t.HasAnyItem()) {
                    t.PickUpItem();
                }
            }
        }
    }
    #region TileInitializing Methods

    /// <summary>
    /// Coordinates are level indices into dungeon. Top and Bottom take rows borderYStart and
    /// borderYEnd for x from borderXStart to borderXEnd − 1; Left and Right take columns
    /// borderXStart and borderXEnd for y from borderYStart to borderYEnd − 1. For start (4,4) and
    /// end (10,8), each row side gets 6 tiles and each column side gets 4.
    /// </summary>
    public void SetUpRoomBorderTiles(Tile[][] dungeon,
            int borderXStart, int borderYStart, int borderXEnd, int borderYEnd) {
        Dictionary<Border, List<Tile>> borderTilesByBorder = new Dictionary<Border, List<Tile>>();

        List<Tile> topBorderTiles = new List<Tile>();
        for (int x = borderXStart; x < borderXEnd; x++) {
            topBorderTiles.Add(dungeon[x][borderYStart]);
        }
        borderTilesByBorder.Add(Border.Top, topBorderTiles);

        List<Tile> bottomBorderTiles = new List<Tile>();
        for (int x = borderXStart; x < borderXEnd; x++) {
            bottomBorderTiles.Add(dungeon[x][borderYEnd]);
        }
        borderTilesByBorder.Add(Border.Bottom, bottomBorderTiles);
        //tiles on left
        List<Tile> leftBorderTiles = new List<Tile>();
        for (int y = borderYStart; y < borderYEnd; y++) {
            leftBorderTiles.Add(dungeon[borderXStart][y]);
        }
        borderTilesByBorder.Add(Border.Left, leftBorderTiles);
        //tiles on right
        List<Tile> rightSideTiles = new List<Tile>();
        for (int y = borderYStart; y < borderYEnd; y++) {
            rightSideTiles.Add(dungeon[borderXEnd][y]);
        }
        borderTilesByBorder.Add(Border.Right, rightSideTiles);

        this.SetBorderTiles(borderTilesByBorder);
    }
    #endregion

    public void SetHasLevelChange(bool hasLevelChange) {
        this.hasLevelChange = hasLevelChange;
    }

    public bool HasLevelChange() {
        return hasLevelChange;
    }

    #region IJsonSerializable methods

    public void FillFromJson(JsonRoom jsonRoom) {
        // The stored origin is not read here; SetTiles sets it when it runs.
        this.CreationSetUp(jsonRoom.width, jsonRoom.height);
    }

    public JsonRoom GetJson() {
        JsonRoom jsonRoom = new JsonRoom();
        jsonRoom.roomXStart = roomXStart;
        jsonRoom.roomYStart = roomYStart;
        jsonRoom.width = width;
        jsonRoom.height = height;
        return jsonRoom;
    }
    #endregion
}
