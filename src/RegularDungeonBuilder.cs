/*
 * Builds a regular level by recursive binary space partitioning of its tile grid.
 * BuildNewRegularDungeon first copies the RegularDungeonType parameters into static fields that
 * every recursive call reads, so one build must finish before another starts. Each step splits a
 * block in two until steps run out or a part is small enough, places a room in each leaf, and
 * links the halves by a corridor. Extra links between overlapping rooms follow, and all corridors
 * go to the level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class RegularDungeonBuilder : BaseDungeonBuilder {

    # region ONLY STATIC DUNGEON BUILDING

    private static int recursiveRoomGenerationDepth;
    private static float chanceNoSplit;
    private static int minNumInitialSplits;
    private static float roomGenSplitMinRatio;
    private static float roomGenSplitMaxRatio;
    private static int maxRoomWidth;
    private static int maxRoomHeight;

    public static void BuildNewRegularDungeon(Level cl, LevelMetaInfo metaLevelInfo, RegularDungeonType dungeonInfo) {
        maxRoomWidth = dungeonInfo.maxRoomWidth;
        maxRoomHeight = dungeonInfo.maxRoomHeight;
        recursiveRoomGenerationDepth = dungeonInfo.recursiveRoomGenerationDepth;
        chanceNoSplit = dungeonInfo.chanceNoSplit;
        minNumInitialSplits = dungeonInfo.minNumInitialSplits;
        roomGenSplitMinRatio = dungeonInfo.roomGenSplitMinRatio;
        roomGenSplitMaxRatio = dungeonInfo.roomGenSplitMaxRatio;

        List<List<Tile>> corridors = new List<List<Tile>>();

        // The first split is vertical with chance 0.85, and stepsLeft starts at the configured
        // depth.
        List<DungeonRoom> rooms = RecursiveGenDungeonRooms(metaLevelInfo, cl, cl.tiles, recursiveRoomGenerationDepth, 0.85f, corridors);

        //try to generate have min 2 more generated connected rooms to each other (if it can)
        int goalNumberOfAdditionalCorridorsMin = UnityEngine.Random.Range(0, Mathf.Min(rooms.Count, 5)) + 2;
        // Int Random.Range excludes its maximum: with 10 rooms the goal is 0..4 plus 2, so 2 to 6;
        // with 1 room it is always 2.
        CreateAdditionalCorridors(corridors, rooms, goalNumberOfAdditionalCorridorsMin);
        cl.SetCorridors(corridors);
    }

    public static bool CanPutFence(Tile t) {
        if (t == null || !t.HasObstruction() || t.obstruction is Fence || t.topNeighbour == null || t.rightNeighbour == null || t.leftNeighbour == null || t.bottomNeighbour == null) {
            return false;
        }
        // Needs a tile with a non-fence obstruction and all four neighbours. True when the
        // obstruction separates two open, doorless tiles on opposite sides while at least one of
        // the other two neighbours is obstructed, in either orientation.
        return (!t.topNeighbour.HasObstruction() && !t.topNeighbour.HasDoor() && !t.bottomNeighbour.HasObstruction() && !t.bottomNeighbour.HasDoor() && (t.rightNeighbour.HasObstruction() || t.leftNeighbour.HasObstruction()))
            || (!t.rightNeighbour.HasObstruction() && !t.rightNeighbour.HasDoor() && !t.leftNeighbour.HasObstruction() && !t.leftNeighbour.HasDoor() && (t.topNeighbour.HasObstruction() || t.bottomNeighbour.HasObstruction()));
    }

    private static void CreateAdditionalCorridors(List<List<Tile>> corridors, List<DungeonRoom> rooms, int amountOfNewCorridors) {
        // Each iteration picks a room from the unshuffled list and adds nothing if that room is
        // already flagged. A fresh room links to every room whose x span strictly contains its x
        // start, or whose y span strictly contains its y start. For example, r2 at x 3 with width
        // 4 qualifies for r1 at x 5, since 3 < 5 < 7. Strict comparisons keep a room from linking
        // to itself.
        if (rooms.Count > 2) {
            List<DungeonRoom> roomsMod = new List<DungeonRoom>();
            roomsMod.AddRange(rooms);
            CollectionUtils.Shuffle(roomsMod);
            for (int i = 0; i < amountOfNewCorridors; i++) {
                DungeonRoom r1 = rooms[Random.Range(0, rooms.Count)];
                if (!r1.hasAdditionalPassage) {
                    r1.hasAdditionalPassage = true;
                    foreach (DungeonRoom r2 in roomsMod) {
                        if ((r2.GetXPosition() < r1.GetXPosition() && r1.GetXPosition() < (r2.GetXPosition() + r2.GetWidth())) ||
                             (r2.GetYPosition() < r1.GetYPosition() && r1.GetYPosition() < (r2.GetYPosition() + r2.GetHeight()))) {
                            corridors.Add(r1.MakeCorridorTo(r2));
                        }
                    }
                }
            }
        }
    }

    //recursive division of space, that randomly chooses if it should do vertical or horizontal split
    private static List<DungeonRoom> RecursiveGenDungeonRooms(LevelMetaInfo levelInfo, Level cl, Tile[][] tiles, int stepsLeft, float chanceSplitVertical, List<List<Tile>> corridors) {
        List<DungeonRoom> rooms = new List<DungeonRoom>();
        int width = tiles.Length,
            height = tiles[0].Length;

        // Blocks with fewer than 4 tiles on a side produce no room.
        if (width < 4 || height < 4) {
            return rooms;
        }

        //doable 'super nice trick' contingent on no split at the start, but not that important and needs a bit of balance
        if (recursiveRoomGenerationDepth - minNumInitialSplits >= stepsLeft &&
            Random.Range(0f, 1f) <= Mathf.Pow(chanceNoSplit, stepsLeft)) {
            // Once at least minNumInitialSplits levels are done, the block becomes a leaf with
            // chance chanceNoSplit raised to stepsLeft, which grows as the steps shrink. With 0.25
            // it is about 0.0039 at 4 steps left and 0.0625 at 2.
            stepsLeft = 1;
        }

        bool xBig = width > maxRoomWidth,
            yBig = height > maxRoomHeight;
        // A leaf room is placed when the steps run out or either side already fits its max room
        // size.
        if (stepsLeft == 1 || !xBig || !yBig) {
            // Leaves at least one tile free on each edge. Random.Range(3, maxX) excludes maxX, so
            // width 12 with maxRoomWidth 7 gives maxX 7 and rooms 3 to 6 wide.
            int maxX = Math.Min(width - 2, maxRoomWidth),
                maxY = Math.Min(height - 2, maxRoomHeight);
            if (maxX < 3 || maxY < 3) {
                return rooms;
            }

            int sizeX = UnityEngine.Random.Range(3, maxX),
                sizeY = UnityEngine.Random.Range(3, maxY);
            // Starting at 1 and staying below width − sizeX keeps index 0 and the last index
            // outside the room.
            int offStartX = UnityEngine.Random.Range(1, width - sizeX),
                offStartY = UnityEngine.Random.Range(1, height - sizeY);
            //set room and add
            DungeonRoom r = BuildAndClearRoom(levelInfo, cl, tiles, offStartX, offStartY, sizeX, sizeY);
            rooms.Add(r);
        } else {
            List<Tile[][]> splitted;
            if (Random.Range(0f, 1f) <= chanceSplitVertical) {
                //vertical split
                int sX = Random.Range(1 + (int)(width * roomGenSplitMinRatio), (width - 1) - (int)(width * (1 - roomGenSplitMaxRatio)));
                splitted = DoVerticalSplit(tiles, width, height, sX);
                // The shift is 0.05·1.5^stepsLeft. At 8 steps it is about 1.28, so the next split
                // almost surely turns the other way; at 2 steps it is only about 0.11. The value
                // handed to the children may leave 0..1.
                chanceSplitVertical -= (0.05f * (float)Math.Pow(1.5f, stepsLeft));
            } else {
                //horizontal split
                int sY = Random.Range(1 + (int)(height * roomGenSplitMinRatio), (height - 1) - (int)(height * (1 - roomGenSplitMaxRatio)));
                splitted = DoHorizontalSplit(tiles, width, height, sY);
                chanceSplitVertical += (0.05f * (float)Math.Pow(1.5f, stepsLeft)); ;
            }
            DungeonRoom leftRoom = null;
            DungeonRoom rightRoom = null;
            foreach (Tile[][] innerTile in splitted) {
                List<DungeonRoom> resultRooms = RecursiveGenDungeonRooms(levelInfo, cl, innerTile, stepsLeft - 1, chanceSplitVertical, corridors);
                if (resultRooms.Count > 0) {
                    if (leftRoom == null) {
                        leftRoom = resultRooms[0];
                    } else {
                        rightRoom = resultRooms[0];
                    }
                }
                rooms.AddRange(resultRooms);
            }
            // Only the first room of each half is linked, and only when both halves produced
            // rooms.
            if (leftRoom != null && rightRoom != null) {
                List<Tile> c = leftRoom.MakeCorridorTo(rightRoom);
                corridors.Add(c);
            }
        }
        return rooms;
    }

    /// <summary>
    /// Columns 0..xSplitVal go left and the rest go right, re-indexed from 0; width 20 with
    /// xSplitVal 9 gives 10 and 10 columns. The new arrays hold the same Tile references.
    /// </summary>
    private static List<Tile[][]> DoVerticalSplit(Tile[][] tiles, int width, int height, int xSplitVal) {
        List<Tile[][]> splitted = new List<Tile[][]>();
        Tile[][] leftTiles = new Tile[xSplitVal + 1][];
        Tile[][] rightTiles = new Tile[width - leftTiles.Length][];
        for (var x = 0; x < width; x++) {
            for (var y = 0; y < height; y++) {
                if (x <= xSplitVal) {
                    if (leftTiles[x] == null) {
                        leftTiles[x] = new Tile[height];
                    }
                    leftTiles[x][y] = tiles[x][y];
                } else {
                    if (rightTiles[x - xSplitVal - 1] == null) {
                        rightTiles[x - xSplitVal - 1] = new Tile[height];
                    }
                    rightTiles[x - xSplitVal - 1][y] = tiles[x][y];
                }
            }
        }
        splitted.Add(leftTiles);
        splitted.Add(rightTiles);
        return splitted;
    }

    /// <summary>
    /// Cuts each column at row ySplitVal: rows 0..ySplitVal go to the first part, and the rest,
    /// shifted to start at 0, go to the second.
    /// </summary>
    private static List<Tile[][]> DoHorizontalSplit(Tile[][] tiles, int width, int height, int ySplitVal) {
        List<Tile[][]> splitted = new List<Tile[][]>();
        Tile[][] upTiles = new Tile[width][];
        Tile[][] downTiles = new Tile[width][];
        int lenUp = ySplitVal + 1;
        int lenDown = height - lenUp;
        for (var x = 0; x < width; x++) {
            for (var y = 0; y < height; y++) {
                if (y <= ySplitVal) {
                    if (upTiles[x] == null) {
                        upTiles[x] = new Tile[lenUp];
                    }
                    upTiles[x][y] = tiles[x][y];
                } else {
                    if (downTiles[x] == null) {
                        downTiles[x] = new Tile[lenDown];
                    }
                    downTiles[x][y - ySplitVal - 1] = tiles[x][y];
                }
            }
        }
        splitted.Add(upTiles);
        splitted.Add(downTiles);
        return splitted;
    }
    #endregion
}
