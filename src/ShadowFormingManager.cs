/*
 * Spreads a shadow across the world map over game time and reports how much of the map is covered.
 * On first use it loads from the current game info, or builds, a fixed order of all world map
 * tiles sorted by noisy distance from a source tile. On each game tick it works out from the total
 * minutes passed how many tiles should be shadowed, then converts those not yet done, in that
 * order. The count grows faster with more shadow lieutenants alive and slower under the
 * EthistosIsStrong enhancements. When the computed coverage reaches 100%, the end story is shown,
 * then the high score dialog and, outside Easy, an achievement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShadowFormingManager : MonoBehaviour, ICallOnGameTick {

	/// <summary>
	/// Recomputed on every CheckStructure call as the total lieutenant count minus those killed.
	/// </summary>
	public int shadowLiutenantsAlive;

	/// <summary>
	/// Tile indices in the order they turn to shadow; each index is x plus y times the level width.
	/// </summary>
	private List<int> flattenedTileList;
	/// <summary>
	/// Position in flattenedTileList of the next tile to shadow; all earlier entries are already
	/// converted.
	/// </summary>
	private int shadowedTilesIndex;

	private float shadowFormingPerMinute = 0.002f;

	public UIShadowAdvance uiShadowAdvance;

	public static readonly string I18N_TILE_TRANSFORMED = "world.map.tile.transformed.into.shadows";

	void Start()
	{
		// Registering here makes CallOnTick run on every game tick.
		GameManager.instance.AddCallOnTick(this);
		CheckStructure();
	}

	public void CallOnTick()
	{
		Level cl = GameManager.instance.GetCurrentLevel();


		if (cl.GetCorrespondingLevelMetaInfo() == LevelMetaInfo.WORLD_MAP)
		{
			// Runs on every tick, so the order is built the first time the world map is current
			// and the lieutenant count stays up to date.
			CheckStructure();

			long minutesPassed = GameManager.instance.totalMinutesPassed;
			float adjustment = GetShadowPropagationAdjustment();

			// Target number of shadowed tiles since the start; for example, 10000 minutes with
			// adjustment 1 and 5 lieutenants alive gives 10000 × 1 × 0.002 × (0.5 + 0.5) = 20
			// tiles.
			int amountOfTilesToConvert = Mathf.FloorToInt(minutesPassed * adjustment * shadowFormingPerMinute * (0.5f + shadowLiutenantsAlive * 0.1f));

			if (shadowedTilesIndex < flattenedTileList.Count)
			{
				// Only entries between the stored index and the target are converted, so each
				// entry is converted once even though the target is recomputed from the total
				// every tick.
				while (shadowedTilesIndex < amountOfTilesToConvert && shadowedTilesIndex < flattenedTileList.Count)
				{
					try {
						GetTileFromFlattenedIndex(flattenedTileList[shadowedTilesIndex], cl).SetShadowForming();
					} catch (Exception e) {
						Debug.LogError("Error while shadowing tile. cl.width: " + cl.width + " cl.height:" + cl.height + "Stack: \n" + e);
					}
					// The index advances even after an error, so a failing tile is skipped rather
					// than retried on every tick.
					shadowedTilesIndex++;
				}
			}
		}
		// The progress display and the end check run on every tick, including away from the world
		// map.
		uiShadowAdvance.UpdateProgress();

		if (GetWorldInShadowsPercentage() >= 1f)
		{
			GameManager.instance.storyManager.ShowStoryIfNeeded(StoryManager.StoryCardId.MAIN_END_SHADOW_TOOK_OVER, delegate {
				HighScoreManager.OpenHighScoreDialog(HighScoreManager.SpeedRunRecord.DAWN_SHADOW_TOOK_OVER);
				if (GameManager.instance.player.GetDifficulty() != Difficulty.Easy) {
					AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.THE_DAWN_OF_SHADOWS);
				}
			});
		}
	}

	private WorldMapTile GetTileFromFlattenedIndex(int index, Level cl)
	{
		// Row-major decoding: with width 10, index 23 gives x 3 and y 2. A tile that is not a
		// WorldMapTile comes back as null.
		int x = index % cl.width;
		int y = index / cl.width;

		return cl.tiles[x][y] as WorldMapTile;
	}

	public void CheckStructure()
	{
		Level cl = GameManager.instance.GetCurrentLevel();

		if (this.flattenedTileList == null)
		{
			// A saved order and index from the current game take precedence over building a new
			// one.
			this.flattenedTileList = GameManager.instance.currentGameInfo.shadowFormingFlattenedWMTiles;
			this.shadowedTilesIndex = GameManager.instance.currentGameInfo.shadowFormingWMTileIndex;
		}

		this.shadowLiutenantsAlive = WorldMetaInfo.NUM_SHADOW_LIUTENANTS - GameManager.instance.currentGameInfo.numShadowLieutenantsKilled;

		// A new order is built only on the world map, because the tile grid comes from the current
		// level.
		if (this.flattenedTileList == null && cl.GetCorrespondingLevelMetaInfo() == LevelMetaInfo.WORLD_MAP)
		{
			int tilesAmount = cl.height * cl.width;
			flattenedTileList = new List<int>(tilesAmount);

			for (int i = 0; i < tilesAmount; i++)
			{
				flattenedTileList.Add(i);
			}

			shadowedTilesIndex = 0;

			// Fixed tile at x 3, y 9 where the shadow starts; tiles nearer to it tend to be
			// converted first.
			Tile shadowSource = cl.tiles[3][9];

			// Normal noise with spread 33 is added to each tile's distance, making the front
			// ragged, so the result varies between runs.
			flattenedTileList = flattenedTileList.OrderBy(idx => Tile.StdDistance(GetTileFromFlattenedIndex(idx, cl), shadowSource) + RandomFromDistribution.RandomNormalDistribution(0, 33)).ToList();
		}
	}

	private void BubbleToAddRandomness(Level cl, int halfWay, Tile shadowSource)
	{

		for (int i = 0; i < halfWay; i++)
		{
			WorldMapTile tile1 = GetTileFromFlattenedIndex(flattenedTileList[i], cl);
			WorldMapTile tile2 = GetTileFromFlattenedIndex(flattenedTileList[i + 1], cl);

			if (Tile.StdDistance(tile1, shadowSource) > Tile.StdDistance(tile2, shadowSource))
			{
				int temp = flattenedTileList[i];
				flattenedTileList[i] = flattenedTileList[i + 1];
				flattenedTileList[i + 1] = flattenedTileList[halfWay + i];
				flattenedTileList[halfWay + i] = temp;
			} else {
				int temp = flattenedTileList[i + 1];
				flattenedTileList[i + 1] = flattenedTileList[halfWay + i];
				flattenedTileList[halfWay + i] = temp;
			}
		}
	}

	public List<int> GetShadowFormingFlattenedWMTiles()
	{
		// The saved game info wins when its index is further along than the in-memory one, so the
		// more advanced progress is returned; GetShadowFormingWMTileIndex applies the same test.
		if (GameManager.instance.currentGameInfo.shadowFormingWMTileIndex > shadowedTilesIndex) {
			return GameManager.instance.currentGameInfo.shadowFormingFlattenedWMTiles;
		}

		return this.flattenedTileList;
	}

	public int GetShadowFormingWMTileIndex()
	{
		if (GameManager.instance.currentGameInfo.shadowFormingWMTileIndex > shadowedTilesIndex) {
			return GameManager.instance.currentGameInfo.shadowFormingWMTileIndex;
		}

		return this.shadowedTilesIndex;
	}

	/// <summary>
	/// Only the higher EthistosIsStrong tier applies; without either the shadow spreads at full pace.
	/// </summary>
	private float GetShadowPropagationAdjustment()
	{
		if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.EthistosIsStrongII)) {
			return ((EthistosIsStrong) SoulEnhancement.GetById(SoulEnhancement.Id.EthistosIsStrongII)).shadowPropagationModifier;
		} else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.EthistosIsStrongI)) {
			return ((EthistosIsStrong) SoulEnhancement.GetById(SoulEnhancement.Id.EthistosIsStrongI)).shadowPropagationModifier;
		}
		return 1;
	}

	public float GetWorldInShadowsPercentage()
	{
		long minutesPassed = GameManager.instance.totalMinutesPassed;

		// Uses the same formula as CallOnTick, with the lieutenant count last set by
		// CheckStructure.
		int amountOfTilesToConvert = Mathf.FloorToInt(minutesPassed * GetShadowPropagationAdjustment() * shadowFormingPerMinute * (0.5f + shadowLiutenantsAlive * 0.1f));

		float totalAmount = float.PositiveInfinity;

		if (this.flattenedTileList != null && this.flattenedTileList.Count > 0) {
			totalAmount = flattenedTileList.Count;
		}

		// Dividing by infinity gives 0 when there is no order yet; for example, 20 tiles due out
		// of 2000 gives 0.01. The value is not capped, so it can exceed 1 once every tile is due.
		return (amountOfTilesToConvert / totalAmount);
	}
}
