/*
 * Builds dungeon rooms and their contents from static helpers shared by the concrete builders.
 * Setup stores the room prefab and door graphics in static fields, so it has to run before
 * BuildRoom or CreateDoor. BuildRoom only places and sizes the room object. BuildAndClearRoom adds
 * clearing, decorating and tile registration on top of that, and SetupRoomFromLoading links an
 * already loaded room to its tiles without altering them. PutTraps and CreateDoor hand the work
 * off to the traps manager and the door factory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseDungeonBuilder{

	private static GameObject roomPrefab;
	private static Door.DoorGraphics doorType;

	protected BaseDungeonBuilder(){

	}

	public static void Setup (GameObject roomPrefabObj, Door.DoorGraphics doorTypeToAsign){
		roomPrefab = roomPrefabObj;
		doorType = doorTypeToAsign;
	}

	/// <summary>
	/// Picks one key type uniformly from the list Key returns, so that list is expected to be
	/// non-empty.
	/// </summary>
	public static Door CreateDoor(Tile t, bool isLocked){
		List<Key.KeyType> doorKeyTypes = Key.GetRandomDoorKeyTypes ();
		Key.KeyType keyTypeSelected = doorKeyTypes [UnityEngine.Random.Range (0, doorKeyTypes.Count)];
		Door d = Door.Create (doorType, t, isLocked, keyTypeSelected);
		return d;
	}

	public static void PutTraps(Level cl, LevelMetaInfo metaLevelInfo) {
		if (metaLevelInfo.CanHaveTraps()) {
			// The trap count is drawn from a normal distribution around the level's average with
			// deviation 2, floored at 0 and rounded, so a draw of 3.6 gives 4 attempts.
			int maxTraps = Mathf.RoundToInt(Mathf.Max(0, RandomFromDistribution.RandomNormalDistribution(metaLevelInfo.avgNumTrapsGenerated, 2)));
			int trapsLevel = metaLevelInfo.trapsLevel;
			float trapsLevelDeviation = metaLevelInfo.trapsLevelDeviation;
			while (maxTraps-- > 0) {
				Tile t = cl.GetRandomFreeTileWithoutWall ();
				// Each attempt picks a random free tile. If that tile already holds a trap the
				// attempt is spent anyway, so maxTraps is an upper bound rather than an exact
				// count.
				if (!t.HasTrap()) {
					GameManager.instance.trapsManager.CreateNewFloorTrap(t, trapsLevel, trapsLevelDeviation);
				}
			}
		}
	}

	public static DungeonRoom BuildRoom(Level cl, Tile[][] dungeon, int roomXStart, int roomYStart, int roomWidthSize, int roomHeightSize){
		GameObject roomGO = GameObject.Instantiate(roomPrefab, new Vector3(roomXStart, roomYStart, 0f), Quaternion.identity);
		roomGO.transform.localScale = new Vector3 (roomWidthSize, roomHeightSize, 0);
		roomGO.transform.SetParent (cl.roomHolder.transform);

		// Dividing by 2f keeps the half-size fractional: a width of 5 gives an offset of 2,
		// centring on the third tile, while a width of 4 gives 1.5, between the second and third.
		float roomCenter = (roomWidthSize / 2f) - 0.5f;
		float roomMiddle = (roomHeightSize / 2f) - 0.5f;
		roomGO.transform.position = dungeon [roomXStart] [roomYStart].transform.position + new Vector3 (roomCenter, roomMiddle, 0f);

		DungeonRoom room = roomGO.GetComponent<DungeonRoom> ();
		room.CreationSetUp (roomWidthSize, roomHeightSize);
		return room;
	}

	protected static DungeonRoom BuildAndClearRoom(LevelMetaInfo levelInfo, Level cl, Tile[][] dungeon, int roomXStart, int roomYStart, int roomWidthSize, int roomHeightSize){
		DungeonRoom room = BuildRoom (cl, dungeon, roomXStart, roomYStart, roomWidthSize, roomHeightSize);

		Tile[][] roomTiles = new Tile[room.GetWidth()][];
		// The room rectangle must lie inside the dungeon grid. Each tile is cleared, tagged with
		// the room and copied into a room-local array whose indices start at 0.
		for (int i = roomXStart; i < roomXStart + roomWidthSize; i++) {
			roomTiles[i - roomXStart] = new Tile[room.GetHeight()];
			for (int j = roomYStart; j < roomYStart + roomHeightSize; j++) {
				DoNoObstructionTile (dungeon [i] [j], room, levelInfo);
				dungeon [i] [j].room = room;
				roomTiles[i - roomXStart][j - roomYStart] = dungeon[i][j];
			}
		}
		
		
		room.SetTiles (roomTiles);
		
		// The border rectangle starts one tile before the room and is clamped to the grid, and
		// dungeon[0].Length is used as the height of every column.
		room.SetUpRoomBorderTiles(dungeon,
		                          Mathf.Max(0, roomXStart - 1),
		                          Mathf.Max(0, roomYStart - 1),
		                          Mathf.Min(dungeon.Length - 1, roomXStart + roomWidthSize + 1),
		                          Mathf.Min(dungeon [0].Length - 1, roomYStart + roomHeightSize + 1)
		                          );

		cl.AddRoom (room);
		return room;
	}

	public static void SetupRoomFromLoading(DungeonRoom room, int roomXStart, int roomYStart, Level cl, Tile[][] dungeon) {
		// Repeats the tile linking of BuildAndClearRoom but takes the size from the room and skips
		// clearing and decorations, so loaded tiles keep their state.
		Tile[][] roomTiles = new Tile[room.GetWidth()][];
		int roomWidthSize = room.GetWidth();
		int roomHeightSize = room.GetHeight();
		for (int i = roomXStart; i < roomXStart + roomWidthSize; i++) {
			roomTiles[i - roomXStart] = new Tile[room.GetHeight()];
			for (int j = roomYStart; j < roomYStart + roomHeightSize; j++) {
				dungeon [i] [j].room = room;
				roomTiles[i - roomXStart][j - roomYStart] = dungeon[i][j];
			}
		}
		room.SetTiles (roomTiles);
		
		room.SetUpRoomBorderTiles(dungeon,
		                          Mathf.Max(0, roomXStart - 1),
		                          Mathf.Max(0, roomYStart - 1),
		                          Mathf.Min(dungeon.Length - 1, roomXStart + roomWidthSize + 1),
		                          Mathf.Min(dungeon [0].Length - 1, roomYStart + roomHeightSize + 1)
		                          );
		
		cl.AddRoom (room);
	}

	protected static void BuildTileDecorations(Tile tile, LevelMetaInfo levelInfo){
		float decorationChance = levelInfo.floorDecorationChance;
		// Random.value lies in [0, 1], so a chance of 0 never decorates. The id returned by the
		// decoration manager is stored on the tile.
		if (UnityEngine.Random.value < decorationChance) {
			int decorationId = GameManager.instance.decorationManager.AddFloorDecoration(
				tile.gameObject,
				levelInfo.dungeonTheme.themeId,
				tile);
			
			tile.SetDecorationId(decorationId);
		}
	}

	protected static void DoNoObstructionTile (Tile tile, DungeonRoom room, LevelMetaInfo levelInfo) {
		tile.RemoveObstruction();
		room.AddFeatureFreeRoomTile(tile);
		BuildTileDecorations(tile, levelInfo);
	}
}
