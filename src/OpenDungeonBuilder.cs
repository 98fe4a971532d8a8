/*
 * Turns the whole level into one open room: every tile strictly inside the outer ring is cleared
 * with probability one minus the dungeon type's wall chance, and all of those tiles are assigned
 * to the room.
 */
using UnityEngine;

public class OpenDungeonBuilder:BaseDungeonBuilder {
	public OpenDungeonBuilder():base(){
	}

	public static void BuildNewDungeon(Level cl, LevelMetaInfo metaLevelInfo){
		OpenDungeonType odt = metaLevelInfo.GetDungeonType() as OpenDungeonType;
		int widthSize = cl.tiles.Length - 1;
		int heightSize = cl.tiles[0].Length - 1;


		Tile[][] dungeon = cl.tiles;
		DungeonRoom room = BaseDungeonBuilder.BuildRoom(cl, dungeon, 1, 1, widthSize, heightSize);
		float wallChance = odt.GetWallChance();
		// Setup the map tiles:
		for (int i = 1; i < widthSize; i++) {
			for (int j = 1; j < heightSize; j++) {
				if (Random.value > wallChance) {
					BaseDungeonBuilder.DoNoObstructionTile(dungeon[i][j], room, metaLevelInfo);
				}
				dungeon[i][j].room = room;
			}
		}
		cl.AddRoom(room);
		// Unlike BuildAndClearRoom, the room receives the full level tile array rather than a
		// room-local copy.
		room.SetTiles(cl.tiles);

	}

}
