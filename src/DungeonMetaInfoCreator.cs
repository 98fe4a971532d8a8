/*
 * Builds the metadata for generated dungeons and for the modifiers of the challenge dungeon. The
 * public creators (challenge, infinite and world map dungeons, plus CreateNextLevelMetaInfo for
 * the next floor) pick a starting point. They then call CreateRandomDungeonLevelMetaInfo or
 * CreateRandomDeepDungeonLevel, which link levels by id and size them through CreateLevelMetaInfo.
 * FinishAutoGeneration then stamps the type and champions and saves each level, before the caller
 * registers it and adds the portal. Challenge modifiers are player counters keyed by enum name,
 * and CreateLevelMetaInfo reads them on every new level, so each increase shows up on the
 * following floor.
 */
using UnityEngine;
using System.Collections;
using System;
using SmartLocalization;
using System.Collections.Generic;

public class DungeonMetaInfoCreator {

	/// <summary>
	/// Per-level chance of another level, raised to the relative depth: depth 1 gives 0.8, depth 2
	/// gives 0.64 and depth 3 about 0.51, so world map dungeons tend to end after a few floors.
	/// </summary>
	public static readonly float WORLD_MAP_DUNGEON_COMPOUNDED_LEVEL_DEPTH_CHANCE = 0.8f;

	/// <summary>
	/// Fifteen name keys for deep world map dungeons; CreateRandomDungeonsForWorldMap shuffles a
	/// copy and indexes it by the loop counter, so no key repeats within one call.
	/// </summary>
	public static readonly string[] I18N_AUTO_CREATED_DUNGEON_NAME_PREFIXES = {
		"auto.created.dungeon.name.1",
		"auto.created.dungeon.name.2",
		"auto.created.dungeon.name.3",
		"auto.created.dungeon.name.4",
		"auto.created.dungeon.name.5",
		"auto.created.dungeon.name.6",
		"auto.created.dungeon.name.7",
		"auto.created.dungeon.name.8",
		"auto.created.dungeon.name.9",
		"auto.created.dungeon.name.10",
		"auto.created.dungeon.name.11",
		"auto.created.dungeon.name.12",
		"auto.created.dungeon.name.13",
		"auto.created.dungeon.name.14",
		"auto.created.dungeon.name.15"
	};

	public static readonly string[] I18N_AUTO_CREATED_OPEN_LEVEL_NAME_PREFIXES = {
		"auto.created.open.level.name.1",
		"auto.created.open.level.name.2",
		"auto.created.open.level.name.3",
		"auto.created.open.level.name.4",
		"auto.created.open.level.name.5",
		"auto.created.open.level.name.6",
		"auto.created.open.level.name.7",
		"auto.created.open.level.name.8",
		"auto.created.open.level.name.9",
		"auto.created.open.level.name.10",
		"auto.created.open.level.name.11",
		"auto.created.open.level.name.12",
		"auto.created.open.level.name.13",
		"auto.created.open.level.name.14",
		"auto.created.open.level.name.15"
	};

	/// <summary>
	/// Cap per modifier, built lazily on the first ReachedChallengeDifficultyLimit call; modifiers
	/// without an entry have no cap.
	/// </summary>
	private static Dictionary<ChallengeDungeonDiffIncrease, int> challengeDifficultyLimits;

	/// <summary>
	/// TOWER has no generator, so CreateRandomDungeonLevelMetaInfo yields null for it.
	/// </summary>
	public enum DungeonType {
		DEEP,
		TOWER,
		HORIZONTAL
	}


	/// <summary>
	/// Member names are part of stored counter keys and i18n keys through string concatenation, so
	/// renaming a member changes both.
	/// </summary>
	public enum ChallengeDungeonDiffIncrease {
		DANGE_LEVEL,
		CHAMPIONS,
		DUNGEON_MAX_WIDTH_REDUCTION,
		DUNGEON_MAX_HEIGHT_REDUCTION,
		LESS_LOOT,
		HEALTHIER_ENEMIES,
		STRONGER_ENEMIES,
		POWERFULL_ENEMIES,
		NUM_ENEMIES,
		ENEMY_SPEED,
		DUNGEON_PYLONS
	}

	/// <summary>
	/// All modifiers in declaration order, read once so IncreasePlayerChallenge does not call
	/// Enum.GetValues on every level.
	/// </summary>
	private static readonly ChallengeDungeonDiffIncrease[] challengeDungeonDiffIncreasesCache = (ChallengeDungeonDiffIncrease[]) Enum.GetValues(typeof(ChallengeDungeonDiffIncrease));
	private static readonly string I18N_CHALLENGE_DUNGEON_PREFIX = "challenge.dungeon.prefix";
	/// <summary>
	/// The modifier's name is appended, e.g. "challenge.dungeon.diff.LESS_LOOT".
	/// </summary>
	private static readonly string I18N_CHALLENGE_DUNGEON_DIFF = "challenge.dungeon.diff.";
	private static readonly string I18N_CHALLENGE_DUNGEON_ON_LEVEL_CHANGE = "challenge.dungeon.on.level.change.";

	public static readonly int HEALTHIER_ENEMIES_HP_MOD_ADDITIVE = 6;
	public static readonly float STRONGER_ENEMIES_DMG_MULT_MOD = 0.1f;
	public static readonly float ENEMY_SPEED_MULT_MOD = 0.06f;
	public static readonly float CHALLENGE_DUNGEON_AVG_AMOUNT_OF_PYLONS_PER_INC = 0.75f;

	/// <summary>
	/// Caches the counter key per modifier so each key string is built only once.
	/// </summary>
	private static Dictionary<ChallengeDungeonDiffIncrease, string> challengeDungeonDiffIncreaseKeyById = new Dictionary<ChallengeDungeonDiffIncrease, string>(new ChallengeDungeonDiffIncreaseEnumComparer());

	/// <summary>
	/// Compares and hashes by the enum's integer value, so dictionary lookups need no
	/// general-purpose comparer for the enum.
	/// </summary>
	public struct ChallengeDungeonDiffIncreaseEnumComparer : IEqualityComparer<ChallengeDungeonDiffIncrease>{
		public bool Equals(ChallengeDungeonDiffIncrease x, ChallengeDungeonDiffIncrease y){
			return x == y;
		}
		public int GetHashCode(ChallengeDungeonDiffIncrease obj){
			return (int) obj;
		}
	}
		

	/// <summary>
	/// Joins the localized header with one line per modifier the player has above zero; with no
	/// modifiers the result is just the header and a newline.
	/// </summary>
	public static string GetChallengeDungeonStatusEffectDescription(){
		string agg = LanguageManager.Instance.GetTextValue (I18N_CHALLENGE_DUNGEON_PREFIX) + "\n";
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.DANGE_LEVEL);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.CHAMPIONS);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.DUNGEON_MAX_WIDTH_REDUCTION);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.DUNGEON_MAX_HEIGHT_REDUCTION);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.LESS_LOOT);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.HEALTHIER_ENEMIES);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.STRONGER_ENEMIES);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.POWERFULL_ENEMIES);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.NUM_ENEMIES);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.ENEMY_SPEED);
		agg += GetIndividualEffectStatus (ChallengeDungeonDiffIncrease.DUNGEON_PYLONS);
		return agg;
	}

	/// <summary>
	/// Returns an empty string for a zero count. Otherwise it returns a newline, the localized
	/// label and a value scaled by the count: STRONGER_ENEMIES at 3 gives 0.3 as a percentage,
	/// HEALTHIER_ENEMIES at 3 gives 18, and DUNGEON_PYLONS at 4 gives "3.00".
	/// </summary>
	private static string GetIndividualEffectStatus(ChallengeDungeonDiffIncrease diffIncrease){
		string agg = string.Empty;
		int amountOfInc = GetPlayerChallengeDungeonDiffIncreaseAmount (diffIncrease);
		if (amountOfInc > 0) {
			agg = "\n" + LanguageManager.Instance.GetTextValue (I18N_CHALLENGE_DUNGEON_DIFF + diffIncrease);
			// These modifiers show a derived amount; the rest show the raw count.
			if (diffIncrease == ChallengeDungeonDiffIncrease.STRONGER_ENEMIES) {
				agg += TranslateUtils.FormatAsPercentage (STRONGER_ENEMIES_DMG_MULT_MOD * amountOfInc);
			} else if (diffIncrease == ChallengeDungeonDiffIncrease.ENEMY_SPEED) {
				agg += TranslateUtils.FormatAsPercentage (ENEMY_SPEED_MULT_MOD * amountOfInc);
			} else if (diffIncrease == ChallengeDungeonDiffIncrease.HEALTHIER_ENEMIES) {
				agg += HEALTHIER_ENEMIES_HP_MOD_ADDITIVE * amountOfInc;
			} else if (diffIncrease == ChallengeDungeonDiffIncrease.DUNGEON_PYLONS) {
				agg += (CHALLENGE_DUNGEON_AVG_AMOUNT_OF_PYLONS_PER_INC * amountOfInc).ToString("0.00");
			} else {
				agg += amountOfInc;
			}
		}
		return agg;
	}

	/// <summary>
	/// Collects every modifier still under its cap and raises one picked at random. DANGE_LEVEL,
	/// HEALTHIER_ENEMIES, STRONGER_ENEMIES, POWERFULL_ENEMIES and ENEMY_SPEED have no cap, so the
	/// list is never empty.
	/// </summary>
	public static int IncreasePlayerChallenge(){
		List<ChallengeDungeonDiffIncrease> możliwyInkrease = new List<ChallengeDungeonDiffIncrease> ();
		for (int i = 0; i < challengeDungeonDiffIncreasesCache.Length; i ++) {
			ChallengeDungeonDiffIncrease diffInc = challengeDungeonDiffIncreasesCache [i];
			if (!ReachedChallengeDifficultyLimit (diffInc, GetPlayerChallengeDungeonDiffIncreaseAmount (diffInc))) {
				możliwyInkrease.Add (diffInc);
			}
		}
		// Integer Random.Range excludes the upper bound, so every index from 0 to Count-1 can be
		// drawn.
		ChallengeDungeonDiffIncrease choosenIncrease = możliwyInkrease [UnityEngine.Random.Range (0, możliwyInkrease.Count)];
		IncPlayerChallengeDungeonDiffIncreaseAmount (choosenIncrease);
		GameManager.instance.StartCoroutine (InformNewChallenge (choosenIncrease));
		// The 1 is added to the next level's danger by CreateNextLevelMetaInfo, so a DANGE_LEVEL
		// pick raises danger by two instead of one.
		return choosenIncrease == ChallengeDungeonDiffIncrease.DANGE_LEVEL ? 1 : 0;
	}

	/// <summary>
	/// Runs as a coroutine on GameManager because a static class cannot start one; the one-second
	/// wait delays the blue notice after the level change.
	/// </summary>
	private static IEnumerator InformNewChallenge(ChallengeDungeonDiffIncrease choosenIncrease) {
		yield return new WaitForSeconds (1f);
		GameManager.instance.player.uiDynamicWorldTextGroup.GenericInformValue (LanguageManager.Instance.GetTextValue (I18N_CHALLENGE_DUNGEON_ON_LEVEL_CHANGE + choosenIncrease), Color.blue);
	}

	/// <summary>
	/// Reads the player's counter stored under the modifier's key.
	/// </summary>
	public static int GetPlayerChallengeDungeonDiffIncreaseAmount(ChallengeDungeonDiffIncrease diffInc){
		// In editor mode every modifier reads as 0, so levels created there get no challenge
		// changes.
		if (GameManager.instance.inEditorMode) {
			return 0;
		}
		return GameManager.instance.player.GetCounterCount (GetChallengeDungeonDiffIncreaseKey (diffInc));
	}

	/// <summary>
	/// Adds one Counter under the modifier's key unless it is already at its cap; returns whether
	/// anything was added.
	/// </summary>
	public static bool IncPlayerChallengeDungeonDiffIncreaseAmount(ChallengeDungeonDiffIncrease diffInc){
		int currentInc = GetPlayerChallengeDungeonDiffIncreaseAmount (diffInc);
		if (ReachedChallengeDifficultyLimit (diffInc, currentInc)) {
			return false;
		}
		GameManager.instance.player.AddCounter (new Counter (GetChallengeDungeonDiffIncreaseKey (diffInc)));
		return true;
	}

	/// <summary>
	/// Builds keys like "challenge-dungeon-CHAMPIONS" on first use and reuses the cached string
	/// afterwards.
	/// </summary>
	private static string GetChallengeDungeonDiffIncreaseKey(ChallengeDungeonDiffIncrease diffInc){
		if (challengeDungeonDiffIncreaseKeyById.ContainsKey (diffInc)) {
			return challengeDungeonDiffIncreaseKeyById [diffInc];
		}
		challengeDungeonDiffIncreaseKeyById.Add (diffInc, "challenge-dungeon-" + diffInc);
		return challengeDungeonDiffIncreaseKeyById [diffInc];
	}

	/// <summary>
	/// True when the current count is at or above the cap; uncapped modifiers always return false.
	/// </summary>
	private static bool ReachedChallengeDifficultyLimit(ChallengeDungeonDiffIncrease diffInc, int currentDiffIncreaseAmount){
		if (challengeDifficultyLimits == null) {
			challengeDifficultyLimits = new Dictionary<ChallengeDungeonDiffIncrease, int> ();
			challengeDifficultyLimits.Add (ChallengeDungeonDiffIncrease.CHAMPIONS, 30);
			challengeDifficultyLimits.Add (ChallengeDungeonDiffIncrease.DUNGEON_MAX_WIDTH_REDUCTION, 10);
			challengeDifficultyLimits.Add (ChallengeDungeonDiffIncrease.DUNGEON_MAX_HEIGHT_REDUCTION, 10);
			challengeDifficultyLimits.Add (ChallengeDungeonDiffIncrease.LESS_LOOT, 3);
			challengeDifficultyLimits.Add (ChallengeDungeonDiffIncrease.NUM_ENEMIES, 10);
			challengeDifficultyLimits.Add (ChallengeDungeonDiffIncrease.DUNGEON_PYLONS, 18);
		}
		if (!challengeDifficultyLimits.ContainsKey (diffInc)) {
			return false;
		}
		return currentDiffIncreaseAmount >= challengeDifficultyLimits [diffInc];
	}

	/// <summary>
	/// Places a portal on a random free tile of the given level. If there is no free tile, nothing
	/// is created and challengeDungeonCreated stays unchanged.
	/// </summary>
	public static void CreateChallengeDungeon(Level level, LevelMetaInfo levelMetaInfo){
		Tile tileForPortal = level.GetRandomFreeTileForEntityPlacement ();
		WorldMetaInfo worldMetaInfo = WorldMetaInfo.GetWorldInfo (Campaign.ChallengeDungeon);
		if (tileForPortal != null) {
			// Starts at danger 1, one-way only, with a return portal only every 90000 levels, and
			// with a compounded chance of 1.0, so the one-way branch of
			// CreateRandomDeepDungeonLevel never ends the dungeon.
			int dungeonStartLvl = 1;
			DungeonGenerationTheme.Id theme = DungeonGenerationTheme.Id.STONE_DUNGEON; //this changes later on
			LevelMetaInfo lmi = DungeonMetaInfoCreator.CreateRandomDeepDungeonLevel (theme, 1.0f, levelMetaInfo, dungeonStartLvl, levelMetaInfo.id, tileForPortal.x, tileForPortal.y, true, 90000);
			// Passing the level's own champion count keeps it unless the level was marked as an
			// end.
			FinishAutoGeneration (DungeonType.DEEP, lmi, lmi.GetAmountOfChampionsOnCreation ());
			WorldMetaInfo.AddLevel(Campaign.ChallengeDungeon, lmi);
			GameManager.instance.levelManager.levelGenerator.AddLevelChange (levelMetaInfo, level, tileForPortal, lmi.id, LevelChange.LvlChangeType.InfiniteDungeon);
			GameManager.instance.currentGameInfo.challengeDungeonCreated = true;
		}
	}


	/// <summary>
	/// Creates a deep one-way dungeon behind a world map tile, starting at danger 18 and with a
	/// return portal every 6 levels. The return position is two tiles to the right of the portal
	/// tile.
	/// </summary>
	public static void CreateInfiniteDungeon(Level wm, LevelMetaInfo fromLevelMetaInfo, int wmLocationX, int wmLocationY){
		WorldMetaInfo worldMetaInfo = GameManager.instance.GetWorldMetaInfo ();
		Tile tileForPortal = wm.tiles [wmLocationX][wmLocationY];
		if (tileForPortal != null) {
			int dungeonStartLvl = 18;
			DungeonGenerationTheme.Id theme = (tileForPortal as WorldMapTile).tileFloor.GetFloorConfiguration ().GetDungeonTheme ();
			// The dungeon id is stored in currentGameInfo so the infinite dungeon can be
			// identified later.
			LevelMetaInfo lmi = DungeonMetaInfoCreator.CreateRandomDeepDungeonLevel (theme, 1.0f, fromLevelMetaInfo, dungeonStartLvl, fromLevelMetaInfo.id, wmLocationX + 2, wmLocationY, true, 6);
			FinishAutoGeneration (DungeonType.DEEP, lmi, lmi.GetAmountOfChampionsOnCreation ());
			GameManager.instance.currentGameInfo.infiniteAutoCreatedDungeonId = lmi.autoCreatedDungeonId;
			WorldMetaInfo.AddLevel(worldMetaInfo.currentCampaign, lmi);
			GameManager.instance.levelManager.levelGenerator.AddLevelChange (fromLevelMetaInfo, wm, tileForPortal, lmi.id, LevelChange.LvlChangeType.InfiniteDungeon);
		}
	}

	/// <summary>
	/// Places a random number of dungeons between the world map's min and max inclusive, hence the
	/// +1 on the exclusive integer bound. Each dungeon gets a tile, a danger level from its
	/// distance to a fixed tile, a theme from the tile's floor and a name key. The passed
	/// reservedTiles set is modified.
	/// </summary>
	public static void CreateRandomDungeonsForWorldMap(Level wm, LevelMetaInfo levelMetaInfo, HashSet<Tile> reservedTiles){
		WorldMetaInfo worldMetaInfo = GameManager.instance.GetWorldMetaInfo ();
		int numOfDungeons = UnityEngine.Random.Range (worldMetaInfo.minWorldMapOptionalDungoens, worldMetaInfo.maxWorldMapOptionalDungoens+1);
		Tile startingTile = wm.GetTileByCoordinates (new Coordinates (79, 15));

	
		var dungeonNameI18NKeys = new List<string>(I18N_AUTO_CREATED_DUNGEON_NAME_PREFIXES);
		// Shuffled copies give each world a different order of name keys while leaving the static
		// arrays untouched.
		CollectionUtils.Shuffle (dungeonNameI18NKeys);

		var openLevelNameI18NKeys = new List<string>(I18N_AUTO_CREATED_OPEN_LEVEL_NAME_PREFIXES);
		CollectionUtils.Shuffle (openLevelNameI18NKeys);

		for (int i = 0; i < numOfDungeons; i++) {
			Tile randAvailableTile = TryToGetTileForPlacement (wm, reservedTiles);
			if (randAvailableTile != null) {
				// Reserving the tile keeps later iterations from reusing it.
				reservedTiles.Add (randAvailableTile);
				int pathLength = AStarPathfinding.GetPathTo (startingTile, randAvailableTile, 250, AStarSearchHeuristic).Count;
				int rawDist = Tile.EightSideDistance (startingTile, randAvailableTile);
				// An empty path to a tile at nonzero distance is treated as length 250, the same
				// figure passed to the search, so such a dungeon gets a high danger instead of a
				// low one.
				if (rawDist != 0 && pathLength == 0) {
					pathLength = 250;
				}
				// Danger grows with the two-thirds power of path plus distance, minus 5: a sum of
				// 100 gives about 21.54 - 5, rounded to 17, and a sum of 280 gives 38. Sums below
				// about 11.2 clamp to 0.
				int dungeonStartLvl = Mathf.Max (0, Mathf.RoundToInt (Mathf.Pow (pathLength + rawDist, 0.6666667f) - 5));
				DungeonGenerationTheme.Id theme = (randAvailableTile as WorldMapTile).tileFloor.GetFloorConfiguration ().GetDungeonTheme ();
				DungeonType dungeonType = DungeonType.DEEP;
				// About 35% of world map dungeons are horizontal; the rest are deep.
				if (UnityEngine.Random.value < 0.35f) {
					dungeonType = DungeonType.HORIZONTAL;
				}
				LevelMetaInfo generatedLevelToVisitFromWorldMap = DungeonMetaInfoCreator.CreateRandomDungeonLevelMetaInfo (theme, dungeonType, WORLD_MAP_DUNGEON_COMPOUNDED_LEVEL_DEPTH_CHANCE, levelMetaInfo, dungeonStartLvl, levelMetaInfo.id, randAvailableTile.x, randAvailableTile.y, false, -1, 1);

				if (GameManager.instance.currentGameInfo.autoCreatedDungeonConfigs == null) {
					GameManager.instance.currentGameInfo.autoCreatedDungeonConfigs = new List<CurrentGameInfo.AutoCreatedDungeon> ();
				}
				string dungeonName = string.Empty;
				if (dungeonType == DungeonType.DEEP) {
					// The index is the loop counter, so failed placements still consume a key.
					// Past the fifteenth iteration the name stays empty and only a warning is
					// logged.
					if (i < dungeonNameI18NKeys.Count) {
						dungeonName = dungeonNameI18NKeys [i];
					} else {
						Debug.LogWarning ("Not so many dugeneon i18n name keys for auto generated dungeons");
					}
				} else {
					if (i < openLevelNameI18NKeys.Count) {
						dungeonName = openLevelNameI18NKeys [i];
					} else {
						Debug.LogWarning ("Not so many open level i18n name keys for auto generated dungeons");
					}
				}
				GameManager.instance.currentGameInfo.autoCreatedDungeonConfigs.Add (new CurrentGameInfo.AutoCreatedDungeon (generatedLevelToVisitFromWorldMap.autoCreatedDungeonId, dungeonName));
				WorldMetaInfo.AddLevel(worldMetaInfo.currentCampaign, generatedLevelToVisitFromWorldMap);
				GameManager.instance.levelManager.levelGenerator.AddLevelChange (levelMetaInfo, wm, randAvailableTile, generatedLevelToVisitFromWorldMap.id, LevelChange.LvlChangeType.Generic);
			}
		}
	}

	//currently heuristic that searches for everything walkable, because tiles are set to walkable on LevelMetaInfoCreator pass
	public static bool AStarSearchHeuristic(Tile t){
		return false;
	}

	/// <summary>
	/// Up to 15 random picks. A tile is rejected if it is not a WorldMapTile, has a level change,
	/// interactable or road, is reserved, is water or mountains, or has a river. Returns null when
	/// all picks fail, and the caller then skips that dungeon.
	/// </summary>
	private static Tile TryToGetTileForPlacement(Level level, HashSet<Tile> reservedTiles){
		for (int i = 0; i < 15; i++) {
			WorldMapTile randAvailableTile = level.GetRandomFreeTileWithoutWall () as WorldMapTile;
			if (randAvailableTile != null) {
				if (randAvailableTile.HasLevelChange () || randAvailableTile.HasInteractable () || randAvailableTile.HasRoad ()) {
					continue;
				}
				if (reservedTiles != null && reservedTiles.Contains (randAvailableTile)) {
					continue;
				}
				FloorConfiguration.Id floorConfigId = randAvailableTile.tileFloor.floorConfigId;
				if (floorConfigId == FloorConfiguration.Id.Water || floorConfigId == FloorConfiguration.Id.WMMountains || floorConfigId == FloorConfiguration.Id.Mountains || randAvailableTile.riverId != WorldMapRiver.Id.NoRiver) {
					continue;
				}
				return randAvailableTile;
			}
		}
		return null;
	}

	/// <summary>
	/// Builds the next floor of the dungeon that previusLevel belongs to, copying its theme, type,
	/// return target and portal spacing, with danger one higher.
	/// </summary>
	public static LevelMetaInfo CreateNextLevelMetaInfo(LevelMetaInfo previusLevel){
		LevelMetaInfo newLvl = null;
		if (GameManager.instance.campaign == Campaign.ChallengeDungeon) {
			// In the challenge campaign every floor first raises one modifier; a danger raise adds
			// one more level, e.g. danger 5 becomes 7 instead of 6.
			int wasDongerLevelIncreased = IncreasePlayerChallenge ();
			int inceasedChampion = GetPlayerChallengeDungeonDiffIncreaseAmount (ChallengeDungeonDiffIncrease.CHAMPIONS);
			// Champions are 1 plus the CHAMPIONS count, capped at 30 increases, so at most 31.
			newLvl = DungeonMetaInfoCreator.CreateRandomDungeonLevelMetaInfo (previusLevel.dungeonTheme.themeId, previusLevel.autoCreatedDungeonType, 1.0f, previusLevel, previusLevel.dungeonDangerLevel + 1 + wasDongerLevelIncreased, previusLevel.returnToStartingLevel, previusLevel.returnToStartingLevelX, previusLevel.returnToStartingLevelY, previusLevel.autoCreatedOneWayOnly, previusLevel.autoCreatedPortalToStartEveryXLevels, 1 + inceasedChampion);
		} else {
			// One-way dungeons use a chance of 1.0 and so never end; the rest use the 0.8 world
			// map chance.
			newLvl = DungeonMetaInfoCreator.CreateRandomDungeonLevelMetaInfo (previusLevel.dungeonTheme.themeId, previusLevel.autoCreatedDungeonType, previusLevel.autoCreatedOneWayOnly ? 1.0f : DungeonMetaInfoCreator.WORLD_MAP_DUNGEON_COMPOUNDED_LEVEL_DEPTH_CHANCE, previusLevel, previusLevel.dungeonDangerLevel + 1, previusLevel.returnToStartingLevel, previusLevel.returnToStartingLevelX, previusLevel.returnToStartingLevelY, previusLevel.autoCreatedOneWayOnly, previusLevel.autoCreatedPortalToStartEveryXLevels, 1);
		}
		return newLvl;
	}

	/// <summary>
	/// Dispatches on type and then finishes the level; the result is null for TOWER or for any
	/// unlisted type.
	/// </summary>
	public static LevelMetaInfo CreateRandomDungeonLevelMetaInfo (DungeonGenerationTheme.Id theme, DungeonType dugeonType, float compoundedChanceOfNewLevel, LevelMetaInfo fromLevelMetaInfo, int dangerLevel, string returnToStartingLevel, int returnToX, int returnToY, bool oneWayOnly, int portalToStartEveryXLevels, int championsMod){
		LevelMetaInfo lmi = null;
		switch (dugeonType) {
		case DungeonType.DEEP:
			lmi = DungeonMetaInfoCreator.CreateRandomDeepDungeonLevel(theme, compoundedChanceOfNewLevel, fromLevelMetaInfo, dangerLevel, returnToStartingLevel, returnToX, returnToY, oneWayOnly,portalToStartEveryXLevels);
			break;
		// No level is built here, so FinishAutoGeneration receives null and returns it unchanged.
		case DungeonType.TOWER:
			break;
		case DungeonType.HORIZONTAL:
			lmi = DungeonMetaInfoCreator.CreateRandomHorizontalDungeonLevel(theme, compoundedChanceOfNewLevel, fromLevelMetaInfo, dangerLevel, returnToStartingLevel, returnToX, returnToY);
			break;
		default:
			return null;
		}
		lmi = FinishAutoGeneration (dugeonType, lmi, championsMod);
		return lmi;
	}

	/// <summary>
	/// Sets the dungeon type, applies championsMod unless SignalEndOfAutoCreatedDungeon marked the
	/// level, then saves it. Null input skips all of this and returns null.
	/// </summary>
	private static LevelMetaInfo FinishAutoGeneration(DungeonType dugeonType, LevelMetaInfo levelMetaInfo, int championsMod){
		if (levelMetaInfo != null) {
			levelMetaInfo = levelMetaInfo.SetAutoCreatedDungeonType(dugeonType);
			// The final level, the one SignalEndOfAutoCreatedDungeon gave extra rewards, keeps its 3 champions.
			if (levelMetaInfo.exitLevelToAsignExtraRewards == null) {
				levelMetaInfo.SetAmountOfChampions (championsMod);
			}
			GameManager.instance.gameSaver.SaveAutoGeneratedLevelMetaInfo (GameManager.instance.gameName, levelMetaInfo, GameManager.instance.gameVersion);	
		}
		return levelMetaInfo;
	}

	/// <summary>
	/// A level with no parent, or a parent that is not auto-created, starts a new dungeon at
	/// relative depth 0. Otherwise the next relative depth is linked back to the parent and forward
	/// to either the next level or the return target.
	/// </summary>
	public static LevelMetaInfo CreateRandomHorizontalDungeonLevel(DungeonGenerationTheme.Id theme, float compoundedChanceOfNewLevel, LevelMetaInfo fromLevelMetaInfo, int dangerLevel, string returnToStartingLevel, int returnToX, int returnToY){
		// A horizontal level keeps its parent's depth instead of adding one; the world map counts
		// as depth 0.
		int dungeonDepth = 0;
		if (fromLevelMetaInfo != null && fromLevelMetaInfo != LevelMetaInfo.WORLD_MAP) {
			dungeonDepth = fromLevelMetaInfo.dungeonDepth;
		}
		// The first level leads to relative depth 1 and, when there is a parent, back to it, with
		// entry on any edge for both.
		if (fromLevelMetaInfo == null || !fromLevelMetaInfo.autoCreated) {
			int dungeonId = GameManager.instance.currentGameInfo.GetNewRandomDungeonId ();
			LevelMetaInfo lmi = CreateLevelMetaInfo (theme, dangerLevel, dungeonId, dungeonDepth, 0);
			string[] goToLevels = null;
			DungeonLocation[][] incomingEdgesByLevelId = null;
			if (fromLevelMetaInfo != null) {
				goToLevels = new string[]{ fromLevelMetaInfo.id, GetGeneratedLevelId (dungeonId, 1) };
				incomingEdgesByLevelId = new DungeonLocation[][]{ DungeonLocation.ALL_EDGES, DungeonLocation.ALL_EDGES };
			} else {
				goToLevels = new string[]{ GetGeneratedLevelId (dungeonId, 1) };
				incomingEdgesByLevelId = new DungeonLocation[][]{ DungeonLocation.ALL_EDGES  };
			}
			lmi.SetGoesToLevels (goToLevels, incomingEdgesByLevelId);
			lmi.SetReturnToLevel (returnToStartingLevel, returnToX, returnToY);
			return lmi;
		} else {
			int dungeonId = fromLevelMetaInfo.autoCreatedDungeonId;
			int relativeDepth = fromLevelMetaInfo.autoCreatedRelativeDepth + 1;
			LevelMetaInfo lmi = CreateLevelMetaInfo (theme, dangerLevel, dungeonId, dungeonDepth, relativeDepth);
			string[] goToLevels = null;
			DungeonLocation[][] incomingEdgesByLevelId = null;
			goToLevels = new string[]{ fromLevelMetaInfo.id, null };
			// Continues with probability chance^relativeDepth; otherwise the second exit goes to
			// the return target and the level is marked as the end.
			if (UnityEngine.Random.value < Mathf.Pow (compoundedChanceOfNewLevel, relativeDepth)) {
				goToLevels[1] = GetGeneratedLevelId (dungeonId, relativeDepth + 1);
			} else {
				goToLevels[1] = fromLevelMetaInfo.returnToStartingLevel;
				SignalEndOfAutoCreatedDungeon (lmi, goToLevels[1]);
			}
			incomingEdgesByLevelId = new DungeonLocation[][]{ DungeonLocation.ALL_EDGES, DungeonLocation.ALL_EDGES };
			// The exit to the return target may be placed anywhere; other links enter on the map
			// edges.
			if (goToLevels[1].Equals(fromLevelMetaInfo.returnToStartingLevel)) {
				incomingEdgesByLevelId[1] = new DungeonLocation[]{ DungeonLocation.ANYWHERE };
			} else {
				incomingEdgesByLevelId[1] = DungeonLocation.ALL_EDGES;
			}
			lmi.SetGoesToLevels (goToLevels, incomingEdgesByLevelId);
			lmi.SetReturnToLevel (fromLevelMetaInfo.returnToStartingLevel, fromLevelMetaInfo.returnToStartingLevelX, fromLevelMetaInfo.returnToStartingLevelY);
			return lmi;
		}
	}
		
	/// <summary>
	/// Depths above 1 keep the given theme. At depth 1 or below, fungal outdoors becomes fungal
	/// cave and volcano becomes hot dungeon; anything else is rolled as 60% cave, 20% stone dungeon
	/// or 20% dungeon.
	/// </summary>
	private static DungeonGenerationTheme.Id GetDungeonStartingTheme(DungeonGenerationTheme.Id theme, int depth){
		if (depth > 1) {
			return theme;
		}
		DungeonGenerationTheme.Id newTheme = DungeonGenerationTheme.Id.STONE_DUNGEON;
		if (theme == DungeonGenerationTheme.Id.FUNGAL_OUTDOORS) {
			newTheme = DungeonGenerationTheme.Id.FUNGAL_CAVE;
		} else if (theme == DungeonGenerationTheme.Id.VOLCANO) {
			newTheme = DungeonGenerationTheme.Id.HOT_DUNGEON;
		} else {
			float rand = UnityEngine.Random.value;
			if (rand < 0.6f) {
				newTheme = DungeonGenerationTheme.Id.CAVE;
			} else if (rand < 0.8f) {
				newTheme = DungeonGenerationTheme.Id.STONE_DUNGEON;
			} else {
				newTheme = DungeonGenerationTheme.Id.DUNGEON;
			}
		}
		return newTheme;
	}

	//without origin, like it was starting point in the world map
	public static LevelMetaInfo CreateRandomDeepDungeonLevel (DungeonGenerationTheme.Id theme, float compoundedChanceOfNewLevel, LevelMetaInfo fromLevelMetaInfo, int dangerLevel, string returnToStartingLevel, int returnToX, int returnToY, bool oneWayOnly, int portalToStartEveryXLevels){
		// Parents that are null or not generated (world map, authored levels) start a new dungeon
		// with a new id at relative depth 0. Generated parents add one level to the same dungeon.
		// One-way dungeons link forward only through an exit added on first load; two-way dungeons
		// list both neighbours.
		if (fromLevelMetaInfo == null || !fromLevelMetaInfo.isGenerated) {
			int dungeonDepth = 0;
			// Depth is parent depth plus one, except from the world map or no parent, where it
			// stays 0.
			if (fromLevelMetaInfo != null && fromLevelMetaInfo != LevelMetaInfo.WORLD_MAP) {
				dungeonDepth = fromLevelMetaInfo.dungeonDepth + 1;
			}
			int dungeonId = GameManager.instance.currentGameInfo.GetNewRandomDungeonId ();
			LevelMetaInfo lmi = CreateLevelMetaInfo (theme, dangerLevel, dungeonId, dungeonDepth, 0);
			string[] goToLevels = null;
			DungeonLocation[][] incomingEdgesByLevelId = null;
			// One-way levels list only the parent as a target; the way on is the exit added on
			// first load.
			if (oneWayOnly) {
				if (fromLevelMetaInfo != null) {
					goToLevels = new string[]{ fromLevelMetaInfo.id };
					incomingEdgesByLevelId = new DungeonLocation[1][];
					if (fromLevelMetaInfo == LevelMetaInfo.WORLD_MAP || dungeonDepth == 0) {
						incomingEdgesByLevelId [0] = DungeonLocation.ALL_EDGES;
					} //w przeciwnym wypadku jest nullem
				} 
				// The exit to relative depth 1 is added only when the level is first loaded,
				// rather than through goToLevels.
				lmi.WithOnFirstLoadAction (() => GameManager.instance.levelManager.levelGenerator.AddOneWayExitToLocation (lmi, GetGeneratedLevelId (dungeonId, 1), DungeonLocation.ANYWHERE, LevelChange.LvlChangeType.InfiniteDungeon, true));
			} else if (fromLevelMetaInfo != null) {
				goToLevels = new string[]{ fromLevelMetaInfo.id, GetGeneratedLevelId (dungeonId, 1) };
				incomingEdgesByLevelId = new DungeonLocation[2][];
				if (fromLevelMetaInfo == LevelMetaInfo.WORLD_MAP || dungeonDepth == 0) {
					incomingEdgesByLevelId [0] = DungeonLocation.ALL_EDGES;
				} else {
					incomingEdgesByLevelId [0] = new DungeonLocation[]{ DungeonLocation.ANYWHERE };
				}
				incomingEdgesByLevelId [1] = new DungeonLocation[]{ DungeonLocation.ANYWHERE };
			} else {
				goToLevels = new string[]{ GetGeneratedLevelId (dungeonId, 1) };
				incomingEdgesByLevelId = new DungeonLocation[1][];
				incomingEdgesByLevelId [0] = new DungeonLocation[]{ DungeonLocation.ANYWHERE };
			}
			lmi.autoCreatedOneWayOnly = oneWayOnly;
			lmi.autoCreatedPortalToStartEveryXLevels = portalToStartEveryXLevels;
			lmi.SetGoesToLevels (goToLevels, incomingEdgesByLevelId);
			lmi.SetReturnToLevel (returnToStartingLevel, returnToX, returnToY);
			return lmi;
		} else {
			int dungeonDepth = fromLevelMetaInfo.dungeonDepth + 1;
			int dungeonId = fromLevelMetaInfo.autoCreatedDungeonId;
			int relativeDepth = fromLevelMetaInfo.autoCreatedRelativeDepth + 1;

			DungeonGenerationTheme.Id newTheme = GetDungeonStartingTheme(theme, dungeonDepth);
			LevelMetaInfo lmi = CreateLevelMetaInfo (newTheme, dangerLevel, dungeonId, dungeonDepth, relativeDepth);
			string[] goToLevels = null;
			DungeonLocation[][] incomingEdgesByLevelId = null;
			if (oneWayOnly) {
				// Ends with probability 1 - chance^relativeDepth. Because Random.value never
				// exceeds 1, a chance of 1.0 never ends here.
				if (UnityEngine.Random.value > Mathf.Pow (compoundedChanceOfNewLevel, relativeDepth)) {
					goToLevels = new string[]{ fromLevelMetaInfo.returnToStartingLevel };
					incomingEdgesByLevelId = new DungeonLocation[1][];
					incomingEdgesByLevelId [0] = new DungeonLocation[]{ DungeonLocation.ANYWHERE };
					SignalEndOfAutoCreatedDungeon (lmi, goToLevels [0]);
				} else if (portalToStartEveryXLevels > 1 && relativeDepth > 0 && relativeDepth % portalToStartEveryXLevels == 0) {
					goToLevels = new string[]{ fromLevelMetaInfo.returnToStartingLevel };
					incomingEdgesByLevelId = new DungeonLocation[1][];
					incomingEdgesByLevelId [0] = new DungeonLocation[]{ DungeonLocation.ANYWHERE };
				}
				// When neither case applies, both arrays are null and the level has no listed
				// targets; its only exit is the one-way exit below.
				lmi.SetGoesToLevels (goToLevels, incomingEdgesByLevelId);
				lmi.WithOnFirstLoadAction (() => GameManager.instance.levelManager.levelGenerator.AddOneWayExitToLocation (lmi, GetGeneratedLevelId (dungeonId, relativeDepth + 1), DungeonLocation.ANYWHERE, LevelChange.LvlChangeType.InfiniteDungeon, true));
			} else {
				// Two-way levels always link back to the parent; the second slot is the next level
				// or, at the end, the return target.
				goToLevels = new string[]{ fromLevelMetaInfo.id, null};
				if (UnityEngine.Random.value < Mathf.Pow (compoundedChanceOfNewLevel, relativeDepth)) {
					goToLevels[1] = GetGeneratedLevelId (dungeonId, relativeDepth + 1);
				} else {
					goToLevels[1] = fromLevelMetaInfo.returnToStartingLevel;
					SignalEndOfAutoCreatedDungeon (lmi, goToLevels[1]);
				}
				incomingEdgesByLevelId = new DungeonLocation[2][];
				incomingEdgesByLevelId [0] = new DungeonLocation[]{ DungeonLocation.ANYWHERE };
				incomingEdgesByLevelId [1] = new DungeonLocation[]{ DungeonLocation.ANYWHERE };
				lmi.SetGoesToLevels (goToLevels, incomingEdgesByLevelId);

			}
			lmi.autoCreatedOneWayOnly = oneWayOnly;
			lmi.autoCreatedPortalToStartEveryXLevels = portalToStartEveryXLevels;
			lmi.SetReturnToLevel (fromLevelMetaInfo.returnToStartingLevel, fromLevelMetaInfo.returnToStartingLevelX, fromLevelMetaInfo.returnToStartingLevelY);
			return lmi;
		}
	}

	public static void SignalEndOfAutoCreatedDungeon(LevelMetaInfo levelMetaInfo, string exitLevelId){
		// The final level gets extra rewards near its exit and exactly 3 champions, which
		// FinishAutoGeneration keeps instead of its own count.
		levelMetaInfo.WithExtraRewardsNearExit (exitLevelId, 1, 2, 6);
		levelMetaInfo.SetAmountOfChampions (3);
	}

	/// <summary>
	/// Levels of one dungeon share the id and differ by depth, e.g. dungeon 42 at depth 3 is
	/// "generated-42-3"; the creators depend on this to link floors before they exist.
	/// </summary>
	public static string GetGeneratedLevelId(int dungeonId, int relativeDepth){
		return "generated-" + dungeonId + "-" + relativeDepth;
	}


	/// <summary>
	/// Sizes the level from random ranges shrunk by the challenge modifiers, derives traps, enemies
	/// and loot from the area and danger, sets the theme options, then marks it as auto-created
	/// with its dungeon id and relative depth.
	/// </summary>
	public static LevelMetaInfo CreateLevelMetaInfo(DungeonGenerationTheme.Id theme, int dungeonDangerLevel, int dungeonId, int dungeonDepth, int relativeDepth){
		string id = GetGeneratedLevelId (dungeonId, relativeDepth);
		LevelMetaInfo lmi = new LevelMetaInfo (id, UnityEngine.Random.Range (0.05f, 0.18f));

		int decWidth = GetPlayerChallengeDungeonDiffIncreaseAmount (ChallengeDungeonDiffIncrease.DUNGEON_MAX_WIDTH_REDUCTION);
		int decHeigh = GetPlayerChallengeDungeonDiffIncreaseAmount (ChallengeDungeonDiffIncrease.DUNGEON_MAX_HEIGHT_REDUCTION);
		// Pylons occur only in the challenge campaign or the shadow-forming theme; in the
		// challenge their average is 0.75 per DUNGEON_PYLONS increase, so 0 until that modifier is
		// first picked.
		bool canHavePylons = GameManager.instance.campaign == Campaign.ChallengeDungeon || theme == DungeonGenerationTheme.Id.SHADOW_FORMING_DUNGEON;
		float specAvgPil = 0.4f;
		if (GameManager.instance.campaign == Campaign.ChallengeDungeon) {
			specAvgPil = GetPlayerChallengeDungeonDiffIncreaseAmount (ChallengeDungeonDiffIncrease.DUNGEON_PYLONS) * CHALLENGE_DUNGEON_AVG_AMOUNT_OF_PYLONS_PER_INC;
		}

		// Integer bounds exclude the maximum, so width is 32 to 57 and height 28 to 43. With 10
		// reductions each, width is 32 to 47 and height 28 to 33.
		int width = UnityEngine.Random.Range (32, 58 - decWidth);
		int height = UnityEngine.Random.Range (28, 44 - decHeigh);
		DungeonGenerationTypeOption dgto = GetDugeonGeneration (theme);
		int traps = GetAvgTrapNumber (theme, width, height);
		int trapLvl = GetTrapLevel (traps, dungeonDangerLevel);
		int numOfEnemeies = GetNumEnemies (width, height);
		Range enemiesLevel = GetEnemyLevelRange (dungeonDangerLevel);
		lmi.Generated (width, height, dungeonDepth, dungeonDangerLevel, dgto, DungeonGenerationTheme.ById (theme), traps, trapLvl, traps == -1 ? 0.3f : 0.3f, numOfEnemeies, enemiesLevel);
		if (theme == DungeonGenerationTheme.Id.CAVE || theme == DungeonGenerationTheme.Id.FUNGAL_CAVE) {
			lmi.SetIrregualrRoomsConfig (true, 500);
			if (theme == DungeonGenerationTheme.Id.CAVE) {
				lmi.SetChanceOfFenceSectionReplace (0f);
			}
		}
		DungeonGenerationTheme dgtRef = DungeonGenerationTheme.ById (theme);
		lmi.SetSpecialRoomsConfig (dgtRef.IsSomeKindOfDungeonType (), 0.65f);
		lmi.SetCanHavePylons (canHavePylons);
		lmi.WithSpecificAvgAmountOfPylons (specAvgPil);
		lmi.SetDungeonItemLvl (dungeonDangerLevel);
		lmi.SetMinItemsLayingAround (0);
		// Loot scales with area less LESS_LOOT: 40 by 30 gives 1200/300 = 4, and 3 increases leave
		// 1.
		lmi.SetMaxItemsLayingAround (Mathf.Max (0, Mathf.RoundToInt (width * height / 300.0f - GetPlayerChallengeDungeonDiffIncreaseAmount (ChallengeDungeonDiffIncrease.LESS_LOOT))));
		lmi = SetUpEventfullDungeon (theme, lmi);
		lmi.SetAutoCreated (relativeDepth, dungeonId);
		// Reaching depth 25 in the challenge campaign on Hard shows the achievement when such a
		// level is created.
		if (lmi.dungeonDepth >= 25 && GameManager.instance.campaign == Campaign.ChallengeDungeon) {
			if (GameManager.instance.player.GetDifficulty () == Difficulty.Hard) {
				AchievementManager.Instance ().ShowAchievementIfNeeded (AchievementManager.AchievementId.THE_CHALLENGE_DUNGEON);
			}
		}
		return lmi;
	}

	/// <summary>
	/// Cave themes are checked first, so a cave theme gets Cave even if it also counts as a dungeon
	/// type; other non-dungeon themes get Forrest.
	/// </summary>
	private static DungeonGenerationTypeOption GetDugeonGeneration (DungeonGenerationTheme.Id themeId)
	{
		DungeonGenerationTypeOption res = DungeonGenerationTypeOption.RegularOnly;
		DungeonGenerationTheme theme = DungeonGenerationTheme.ById (themeId);
		if (theme.IsCaveType ()) {
			res =  DungeonGenerationTypeOption.Cave;
		} else if (!theme.IsSomeKindOfDungeonType ()) {
			res =  DungeonGenerationTypeOption.Forrest;
		}
		return res;
	}

	/// <summary>
	/// About one trap per 130 tiles, moved by -2 to +2: 40 by 30 gives 9, so 7 to 11. Non-dungeon
	/// themes return -1, meaning no traps.
	/// </summary>
	private static int GetAvgTrapNumber(DungeonGenerationTheme.Id theme, int width, int height){
		int traps = Mathf.RoundToInt (width * height / 130.0f);
		traps += UnityEngine.Random.Range (-2, 3);
		if (!DungeonGenerationTheme.ById (theme).IsSomeKindOfDungeonType ()) {
			traps = -1;
		}
		return traps;
	}

	/// <summary>
	/// Trap level is 0 when there are no traps or danger is below 5, 1 from danger 5, and danger/10
	/// + 1 from 10, e.g. 10 gives 2 and 25 gives 3.
	/// </summary>
	private static int GetTrapLevel(int avgNumTraps, int dungeonDangerLevel){
		int trapLvl = 0;
		if (avgNumTraps != -1) {
			if (dungeonDangerLevel >= 5) {
				trapLvl = 1;
			}
			if (dungeonDangerLevel >= 10) {
				trapLvl = dungeonDangerLevel / 10 + 1;
			}
		}
		return trapLvl;
	}

	/// <summary>
	/// About one enemy per 90 tiles, moved by roughly -1/12 to under +1/5 of that, plus the
	/// NUM_ENEMIES count: 48 by 30 gives 16, and Range(-1, 3) gives 15 to 18.
	/// </summary>
	private static int GetNumEnemies(int width, int height){
		int numOfEnemeies = Mathf.RoundToInt (width * height / 90.0f);
		return numOfEnemeies + UnityEngine.Random.Range (-Mathf.RoundToInt (numOfEnemeies / 12f), Mathf.RoundToInt (numOfEnemeies / 5f)) + GetPlayerChallengeDungeonDiffIncreaseAmount (ChallengeDungeonDiffIncrease.NUM_ENEMIES);
	}

	/// <summary>
	/// Enemy levels span danger-2 to danger, clamped to at least 0 and 1: danger 5 gives 3 to 5,
	/// danger 0 gives 0 to 1.
	/// </summary>
	private static Range GetEnemyLevelRange(int dungeonDangerLevel){
		int mid = Mathf.RoundToInt (dungeonDangerLevel);
		Range enemiesLevel = Range.Create(Mathf.Max(0, mid - 2), Mathf.Max(1, mid));
		return enemiesLevel;
	}

	/// <summary>
	/// Picks the event set by theme group (dungeon-like, hot or open), each with a chance of 0.08.
	/// </summary>
	private static LevelMetaInfo SetUpEventfullDungeon (DungeonGenerationTheme.Id theme, LevelMetaInfo lmi)
	{
		if (DungeonGenerationTheme.ById (theme).IsSomeKindOfDungeonType ()) {
			lmi.WithPosibleEventfullLevels (LevelConstants.DUNGEON_EVENTFULL_LEVEL_CONFIG, 0.08f);
		} else if(theme == DungeonGenerationTheme.Id.DESERT || theme == DungeonGenerationTheme.Id.VOLCANO || theme == DungeonGenerationTheme.Id.JUNGLE) {
			lmi.WithPosibleEventfullLevels (LevelConstants.HOT_LOCATION_EVENTFULL_LEVEL_CONFIG, 0.08f);
		} else {
			lmi.WithPosibleEventfullLevels (LevelConstants.IN_THE_OPEN_EVENTFULL_LEVEL_CONFIG, 0.08f);
		}
		return lmi;
	}
}
