/*
 * Maps dungeon themes and world-map river and road ids to prefabs assigned in the Unity inspector.
 * Each getter casts its id to int and uses it as an array index, so entries must be listed in
 * enum-value order; the id stored inside each entry is never read.
 */
using System;
using UnityEngine;

public class DungeonThemeManager : MonoBehaviour
{
	[Serializable]
	public struct ObstructionPrefabByTheme
	{
		public DungeonGenerationTheme.Id theme;

		public GameObject obstructionPrefab;

		public GameObject passingLightObstruction;

		public GameObject simpleObstructionPrefab;
	}

	[Serializable]
	public struct ThemedFloors
	{
		public DungeonGenerationTheme.Id theme;

		public GameObject[] floorTiles;
	}

	[Serializable]
	public struct WMRiverById
	{
		public WorldMapRiver.Id riverType;

		public GameObject riverPrefab;
	}

	[Serializable]
	public struct WMRoadById
	{
		public WorldMapRoad.Id roadType;

		public GameObject roadPrefab;
	}

	public ThemedFloors[] floorTiles;

	public ObstructionPrefabByTheme[] obstructionsByTheme;

	public WMRiverById[] worldMapRiverById;

	public WMRoadById[] worldMapRoadsById;

	/// <summary>
	/// Example: a themeId that casts to 2 returns floorTiles[2].floorTiles, and an id past the
	/// array's end throws IndexOutOfRangeException.
	/// </summary>
	public GameObject[] GetFloorTiles(DungeonGenerationTheme theme)
	{
		return floorTiles[(int)theme.themeId].floorTiles;
	}

	public GameObject GetObstructionPrefab(DungeonGenerationTheme theme)
	{
		return obstructionsByTheme[(int)theme.themeId].obstructionPrefab;
	}

	public GameObject GetPassingLightObstructionPrefab(DungeonGenerationTheme theme)
	{
		return obstructionsByTheme[(int)theme.themeId].passingLightObstruction;
	}

	public GameObject GetSimpleObstructionPrefab(DungeonGenerationTheme theme)
	{
		return obstructionsByTheme[(int)theme.themeId].simpleObstructionPrefab;
	}

	/// <summary>
	/// The lookup goes by position and riverType is ignored, so reordering the array changes which
	/// prefab each id returns.
	/// </summary>
	public GameObject GetWorldMapRiverPrefabById(WorldMapRiver.Id riverId)
	{
		return worldMapRiverById[(int)riverId].riverPrefab;
	}

	public GameObject GetWorldMapRoadPrefabById(WorldMapRoad.Id roadId)
	{
		return worldMapRoadsById[(int)roadId].roadPrefab;
	}
}
