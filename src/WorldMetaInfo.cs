using System.Collections.Generic;

public class WorldMetaInfo {
    public static readonly int NUM_SHADOW_LIUTENANTS = 8;

	/// <summary>
	/// Set by GetWorldInfo for Prelude, Main and ChallengeDungeon; for any other campaign it keeps
	/// whatever value it had, which is null on a freshly built instance.
	/// </summary>
	public string startingLevelId;
	/// <summary>
	/// Has no initializer, so the starting clock begins at minute 0 unless it is assigned.
	/// </summary>
	public int startingMinutesInHour;

	/// <summary>
	/// Default starting calendar: hour 9, day 1, month 1, year 678.
	/// </summary>
	public int startingHoursInDay = 9;
	public int startingDaysInMonth = 1;
	public int startingMonthsInYear = 1;
	public int startingYear = 678;

	/// <summary>
	/// Both bounds are 15 here, so the range they describe holds a single value.
	/// </summary>
	public int minWorldMapOptionalDungoens = 15;
	public int maxWorldMapOptionalDungoens = 15;

	public float worldMapTileAvgExplorables = 0.4f;
	public float worldMapTileExplorablesDeviation = 1.8f;

	/// <summary>
	/// Chosen by GetWorldInfo; every instance lookup below, and the AddLevel call in
	/// LoadAutoGenerated, goes through this key.
	/// </summary>
	public Campaign currentCampaign;
	/// <summary>
	/// Maps campaign to level id to level info. LoadStructure gives every campaign from
	/// Campaign.GetAll an empty inner table, so indexing by campaign throws only for one outside
	/// that list.
	/// </summary>
	public Dictionary<Campaign, Dictionary<string, LevelMetaInfo>> levelsForCampaign;

	/// <summary>
	/// Maps campaign to temperature to floor configuration to chance. Every combination is seeded
	/// with 0f, so a combination never set by LoadStandartEncounterChance reads as 0 rather than
	/// throwing.
	/// </summary>
	public Dictionary<Campaign, Dictionary<Temperature, Dictionary<FloorConfiguration, float>>> encounterChanceForCampaign;

	public static WorldMetaInfo instance;

    /// <summary>
    /// Scale vector that halves x and y and keeps z at 1.
    /// </summary>
    public static readonly UnityEngine.Vector3 WM_SCALE = new UnityEngine.Vector3(.5f, .5f, 1);

	/// <summary>
	/// Rebuilds the whole structure when there is no instance yet, and on every call while
	/// GameManager reports editor mode. Each editor-mode call therefore starts from freshly
	/// registered levels and discards cached ones. LoadStructure must come first because the Load
	/// methods write into the tables it creates.
	/// </summary>
	public static WorldMetaInfo GetWorldInfo(Campaign campaign) {
		// The GameManager null check lets this run before any GameManager exists; in that case
		// only a missing instance triggers a build.
		if (instance == null || (GameManager.instance != null && GameManager.instance.inEditorMode)) {
			LoadStructure ();
			LoadPrelude ();
			LoadChallengeDungeon ();
			LoadRogueEmpire ();
		}

		// Written on the shared instance, so it switches the campaign for every holder of the
		// reference, not only for this caller.
		instance.currentCampaign = campaign;

		// Only three campaigns get a start level here; any other campaign leaves startingLevelId
		// untouched.
		if (campaign == Campaign.Prelude) {
			instance.startingLevelId = LevelMetaInfo.LEVEL_0.id;
		} else if (campaign == Campaign.Main) {
			instance.startingLevelId = LevelMetaInfo.HOME.id;
		} else if(campaign == Campaign.ChallengeDungeon) {
			instance.startingLevelId = LevelMetaInfo.CHALLENGE_DUNGEON_START.id;
		}

		return instance;
	}

	/// <summary>
	/// Adds a level only if its id is absent, so the first level registered under an id wins and
	/// later duplicates are dropped silently. It needs instance and the campaign's table to exist,
	/// so it fails if called before LoadStructure has run.
	/// </summary>
	public static void AddLevel(Campaign campaign, LevelMetaInfo lvl) {
		if (!instance.levelsForCampaign [campaign].ContainsKey (lvl.id)) {
			instance.levelsForCampaign [campaign].Add (lvl.id, lvl);
		}
	}
	/// <summary>
	/// Creates the empty nested tables. The innermost loop adds one 0f entry per temperature and
	/// floor configuration, so with 3 temperatures and 10 configurations each campaign gets 30
	/// entries.
	/// </summary>
	private static void LoadStructure()
	{
		// Assigning instance first lets the loops below and the later Load methods reach the new
		// object through the static field.
		instance = new WorldMetaInfo ();
		instance.levelsForCampaign = new Dictionary<Campaign, Dictionary<string, LevelMetaInfo>> ();

		// Campaign.GetAll is walked once per table, so both tables cover the same campaigns.
		foreach (Campaign campaign in Campaign.GetAll()) {
			instance.levelsForCampaign.Add (campaign, new Dictionary<string, LevelMetaInfo> ());
		}

		instance.encounterChanceForCampaign = new Dictionary<Campaign, Dictionary<Temperature, Dictionary<FloorConfiguration, float>>> ();
		foreach (Campaign campaign in Campaign.GetAll()) {
			instance.encounterChanceForCampaign.Add (campaign, new Dictionary<Temperature, Dictionary<FloorConfiguration, float>> ());
			foreach (Temperature temp in Temperature.AllTemperatures()) {
				instance.encounterChanceForCampaign [campaign].Add (temp, new Dictionary<FloorConfiguration, float> ());
				foreach (FloorConfiguration terrain in FloorConfiguration.AllFloorConfigurations()) {
					// A 0f seed reads as no chance until LoadStandartEncounterChance overwrites
					// selected entries.
					instance.encounterChanceForCampaign [campaign] [temp].Add (terrain, 0f);
				}
			}
		}
	}

	/// <summary>
	/// Builds a new quest on each call from the current campaign: one requirement for Prelude, and
	/// six in a fixed order for Main. Any other campaign, ChallengeDungeon included, gets null,
	/// which callers have to handle.
	/// </summary>
	public BaseQuest GetMainQuest() {
		if (currentCampaign == Campaign.Prelude) {
			List<BaseQuestRequirement> reqirements = new List<BaseQuestRequirement> ();
			reqirements.Add (new AdquireTheOrbOfFateRequirement ());
			return new BaseQuest (BaseQuest.QuestType.AdquireTheOrbOfFate, reqirements, null);
		} else if (currentCampaign == Campaign.Main) {
			List<BaseQuestRequirement> reqirements = new List<BaseQuestRequirement> ();
			reqirements.Add (new DestroyTheBarriersRequirement ());
			reqirements.Add (new DestroyTheBarriersExploreFendorQuestRequirement());
			reqirements.Add (new DestroyTheBarriersExploreTheTowerOfSagesRequirement());
			reqirements.Add (new DestroyTheBarriersAttuneTheGemRequirement());
			reqirements.Add (new DestroyTheBarriersOpenTheShadowGateRequirement());
			reqirements.Add (new DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement());
			return new BaseQuest (BaseQuest.QuestType.DestroyTheBarriers, reqirements, null);
		}

		return null;
	}

	/// <summary>
	/// Shortcut that takes the saver, game name and version from GameManager and passes false for
	/// doNotRemoveOldFileType.
	/// </summary>
	public LevelMetaInfo GetLevelById(string levelId) {
		return GetLevelById(levelId, GameManager.instance.gameSaver, GameManager.instance.gameName, GameManager.instance.gameVersion, false);
	}
		
	public LevelMetaInfo GetLevelById(string levelId, GameSaver gameSaver, string gameName, string gameVersion, bool doNotRemoveOldFileType) {
		try {
			if(!levelsForCampaign[currentCampaign].ContainsKey(levelId)) {
				// is it an autogenerated world map level?
				return LoadAutoGenerated(levelId, gameSaver, gameName, gameVersion, doNotRemoveOldFileType);
			}
			// Reached only after the key was confirmed present, so this indexer finds the entry.
			return levelsForCampaign[currentCampaign][levelId];	
		} catch (System.Collections.Generic.KeyNotFoundException e) {
			UnityEngine.Debug.LogError ("Could not get level. Combination [" + currentCampaign.ToString () + ", " + levelId + "]");
			throw e;
		}

	}
		
	/// <summary>
	/// Has no fallback: the three indexers throw only for a campaign, temperature or configuration
	/// absent from the lists LoadStructure walked, and unset combinations return 0.
	/// </summary>
	public float GetEncounterChancesByTemperatureAndTerrain(Temperature temp, FloorConfiguration terrain) {
		return encounterChanceForCampaign[currentCampaign][temp][terrain];
	}

	/// <summary>
	/// Non-null results are added to the current campaign's table, so the next lookup of that id is
	/// served from memory. A null result is not cached, so each later lookup asks the saver again.
	/// </summary>
	private LevelMetaInfo LoadAutoGenerated(string levelId, GameSaver gameSaver, string gameName, string gameVersion, bool doNotRemoveOldFileType) {
		LevelMetaInfo info = gameSaver.LoadAutoGeneratedLevelMetaInfo (levelId, currentCampaign, gameName, gameVersion, doNotRemoveOldFileType);
		if(info != null) {
			AddLevel (currentCampaign, info);	
		}
		return info;
	}

	/// <summary>
	/// Registers only the start level and sets no encounter chances, so every ChallengeDungeon
	/// chance stays at the 0 seeded by LoadStructure.
	/// </summary>
	private static void LoadChallengeDungeon() {
		AddLevel (Campaign.ChallengeDungeon, LevelMetaInfo.CHALLENGE_DUNGEON_START);
	}

	/// <summary>
	/// Registers LEVEL_0 through LEVEL_20, 21 levels in all, then the shared encounter table.
	/// </summary>
	private static void LoadPrelude() {
		// LEVEL_0 is the Prelude start level chosen in GetWorldInfo; registering it lets
		// GetLevelById find it in the table instead of going to the save.
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_0);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_1);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_2);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_3);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_4);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_5);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_6);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_7);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_8);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_9);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_10);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_11);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_12);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_13);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_14);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_15);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_16);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_17);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_18);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_19);
		AddLevel (Campaign.Prelude, LevelMetaInfo.LEVEL_20);
		// Must follow LoadStructure, since SetEncounterChance indexes into the Prelude tables it
		// created.
		LoadStandartEncounterChance (Campaign.Prelude);
	}

	/// <summary>
	/// Registers the fixed Main campaign levels. Order only affects dictionary insertion, and
	/// AddLevel ignores a repeated id, so listing a level twice has no effect.
	/// </summary>
	private static void LoadRogueEmpire() {
		// HOME is the Main start level picked by GetWorldInfo; registering it keeps its lookup in
		// memory.
		AddLevel (Campaign.Main, LevelMetaInfo.HOME);
		AddLevel (Campaign.Main, LevelMetaInfo.HOME_WOODS_1);
		AddLevel (Campaign.Main, LevelMetaInfo.HOME_WOODS_2);

		AddLevel (Campaign.Main, LevelMetaInfo.WORLD_MAP);
		AddLevel (Campaign.Main, LevelMetaInfo.ARENSAL);
		AddLevel (Campaign.Main, LevelMetaInfo.SMALL_DUNGEON_0);
		AddLevel (Campaign.Main, LevelMetaInfo.SMALL_DUNGEON_1);
		AddLevel (Campaign.Main, LevelMetaInfo.SMALL_DUNGEON_2);

		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_ENCHANTED_WOODS_1);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_ENCHANTED_WOODS_2A);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_ENCHANTED_WOODS_2B);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_ENCHANTED_WOODS_3);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_LEVEL_1);

		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_DUNGEON);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_LEVEL_2);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_LEVEL_3);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_LEVEL_4);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_LEVEL_5);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_LEVEL_6);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_LEVEL_7);
		AddLevel (Campaign.Main, LevelMetaInfo.FIMTAR_SHADOW_TOWER_BOSS);

		AddLevel (Campaign.Main, LevelMetaInfo.FENDOR_RUINED_CITY);
		AddLevel (Campaign.Main, LevelMetaInfo.FENDOR_UNDERGROUND_DUNGEON_1);
		AddLevel (Campaign.Main, LevelMetaInfo.FENDOR_UNDERGROUND_DUNGEON_2);
		AddLevel (Campaign.Main, LevelMetaInfo.FENDOR_UNDERGROUND_DUNGEON_3);
		AddLevel (Campaign.Main, LevelMetaInfo.FENDOR_UNDERGROUND_DUNGEON_4);

		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_0);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_1);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_2);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_3);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_4);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_5);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_6);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_7);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_8);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_9);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_10);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_11);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_12);
		AddLevel (Campaign.Main, LevelMetaInfo.TOWER_OF_THE_SAGES_VAULT);

		AddLevel (Campaign.Main, LevelMetaInfo.SECRET_TEMPLE_ENTRANCE);
		AddLevel (Campaign.Main, LevelMetaInfo.SECRET_TEMPLE_CAVES_1);
		AddLevel (Campaign.Main, LevelMetaInfo.SECRET_TEMPLE_CAVES_2);
		AddLevel (Campaign.Main, LevelMetaInfo.SECRET_TEMPLE_CAVES_END);

		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_BRIDGE_0);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_BRIDGE_7);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_A_0);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_A_1);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_A_2);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_A_3);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_A_4);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_A_5);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_A_6);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_A_7);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_B_0);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_B_1);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_B_2);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_B_3);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_B_4);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_B_5);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_B_6);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_SHADOW_TOWER_B_7);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_BOSS_LEVEL_ENTRANCE);
		AddLevel (Campaign.Main, LevelMetaInfo.TANDOR_BOSS_LEVEL);

		AddLevel (Campaign.Main, LevelMetaInfo.YAGXOR_THE_DEVOURER_INSIDE);

		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_SURROUNDINGS_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_SURROUNDINGS_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_ENTRANCE);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_C);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_D);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_A_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_A_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_B_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_B_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_C_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_C_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_D_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_D_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_LOWER_HUB);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_C);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_D);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_A_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_A_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_B_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_B_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_C_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_C_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_D_A);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_LOWER_SHADOW_CAVE_D_B);
		AddLevel (Campaign.Main, LevelMetaInfo.PRUNSEN_SHADOW_CAVE_BOSS);

		AddLevel (Campaign.Main, LevelMetaInfo.INSECTOID_KINGDOM_0);
		AddLevel (Campaign.Main, LevelMetaInfo.INSECTOID_KINGDOM_1);
		AddLevel (Campaign.Main, LevelMetaInfo.INSECTOID_KINGDOM_2);
		AddLevel (Campaign.Main, LevelMetaInfo.INSECTOID_KINGDOM_3);
		AddLevel (Campaign.Main, LevelMetaInfo.INSECTOID_KINGDOM_4);
		AddLevel (Campaign.Main, LevelMetaInfo.INSECTOID_KINGDOM_5);
		AddLevel (Campaign.Main, LevelMetaInfo.INSECTOID_ROYAL_HALLS);

		AddLevel (Campaign.Main, LevelMetaInfo.ELEMENTAL_FIELDS_1);

		AddLevel (Campaign.Main, LevelMetaInfo.ELEMENTAL_CAVES_1);
		AddLevel (Campaign.Main, LevelMetaInfo.ELEMENTAL_CAVES_2);
		AddLevel (Campaign.Main, LevelMetaInfo.ELEMENTAL_CAVES_3);
		AddLevel (Campaign.Main, LevelMetaInfo.ELEMENTAL_CAVES_4);
		AddLevel (Campaign.Main, LevelMetaInfo.ELEMENTAL_CAVES_5);
		AddLevel (Campaign.Main, LevelMetaInfo.ELEMENTAL_CAVES_END);

		AddLevel (Campaign.Main, LevelMetaInfo.VINCIAN_OUTLAWS_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.LESSER_ELEMENTALS_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.GREATER_ELEMENTALS_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.PUMPKIN_GATHERING_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.ZOMBIE_HORDE_ENCOUNTER);

		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_COLD_LVL_1);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_COLD_LVL_2);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_GRASS_LVL_1);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_GRASS_LVL_2);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_JUNGLE_LVL_1);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_JUNGLE_LVL_2);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_VOLCANO_LVL_1);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_VOLCANO_LVL_2);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_DESERT_LVL_1);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_DESERT_LVL_2);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_FUNGAL_LVL_1);
		AddLevel (Campaign.Main, LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_FUNGAL_LVL_2);
		AddLevel (Campaign.Main, LevelMetaInfo.BEAR_TEMPERATE_WOODS_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.WOLFS_TEMPERATE_WOODS_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.BEAR_SNOW_WOODS_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.WOLFS_SNOW_WOODS_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.GNOME_THIEF_BAND);
		AddLevel (Campaign.Main, LevelMetaInfo.HILLS_OGRE_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.JUNGLE_INSECT_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.JUNGLE_INSECTOID_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.SNOW_LESSER_UNDEAD_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.SNOW_UNDEAD_ENCOUNTER);
		AddLevel (Campaign.Main, LevelMetaInfo.FUNGAL_AMBUSH);

		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_SHADOW_TOWER_0);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_SHADOW_TOWER_1);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_SHADOW_TOWER_2);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_SHADOW_TOWER_3);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_SHADOW_TOWER_4);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_SHADOW_TOWER_BOSS);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_DUNGEON_1);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_HIDDEN_HALLS_0);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_HIDDEN_HALLS_1);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_HIDDEN_HALLS_2);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_HIDDEN_HALLS_3);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_HIDDEN_HALLS_4);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_HIDDEN_HALLS_END);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_HIDDEN_DUNGEON_CELLS_0);
		AddLevel (Campaign.Main, LevelMetaInfo.KRUZTUM_HIDDEN_DUNGEON_CELLS_1);

		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_0);
		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_1);
		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_2);
		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_3);
		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_4);
		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_5);
		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_6);
		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_7);
		AddLevel (Campaign.Main, LevelMetaInfo.ELVEN_SHADOW_TOWER_BOSS);

		AddLevel (Campaign.Main, LevelMetaInfo.OPENING_TO_THE_UNDERWORLD_SURROUNDINGS_1);
		AddLevel (Campaign.Main, LevelMetaInfo.OPENING_TO_THE_UNDERWORLD_SURROUNDINGS_2);

		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_1);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_2);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_3);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_4);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_5);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_6);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_FORK);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_ARMY_ENCAMPMENT);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_SHADOW_GATE_SURROUNDINGS);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_SHADOW_GATE);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_7);
		AddLevel (Campaign.Main, LevelMetaInfo.UNDERWORLD_TUNNELS_8);

		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_ENTRANCE);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NE_TOWER_0);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NE_TOWER_1);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NE_TOWER_2);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NE_TOWER_3);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_EAST_WALL);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_INNER_YARD);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NE_TOWER_END);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NORTH_WALL);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NW_TOWER_0);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NW_TOWER_1);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NW_TOWER_2);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NW_TOWER_3);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_NW_TOWER_END);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SE_TOWER_0);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SE_TOWER_1);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SE_TOWER_2);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SE_TOWER_3);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SE_TOWER_END);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SW_TOWER_0);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SW_TOWER_1);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SW_TOWER_2);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SW_TOWER_3);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_SW_TOWER_END);
		AddLevel (Campaign.Main, LevelMetaInfo.THE_SHADOW_FORTRESS_WEST_WALL);
		AddLevel (Campaign.Main, LevelMetaInfo.SHADOW_CHAMBER_OF_REFLECTION);


		AddLevel (Campaign.Main, LevelMetaInfo.VINSCIAN_CARAVAN);

		// Main uses the same encounter table as Prelude.
		LoadStandartEncounterChance (Campaign.Main);
	}
		
	/// <summary>
	/// Overwrites the seeded value. The outer two indexers throw for an unknown campaign or
	/// temperature, while the innermost indexer adds the configuration if it is missing.
	/// </summary>
	private static void SetEncounterChance(Campaign campaign, Temperature temperature, FloorConfiguration terrain, float baseChance) {
		instance.encounterChanceForCampaign [campaign] [temperature] [terrain] = baseChance;
	}

	/// <summary>
	/// Fills 16 combinations with the same values for whichever campaign is passed, and unlisted
	/// combinations stay 0. For example, Temperate Woods at 0.025 is two and a half times Temperate
	/// Flat at 0.01. Both fungal configurations are keyed under Temperate, so they read 0 under
	/// Cold or Hot.
	/// </summary>
	private static void LoadStandartEncounterChance(Campaign campaign) {

		// temperature temperate

		// buildings
		SetEncounterChance(campaign, Temperature.Temperate, FloorConfiguration.Flat, 0.01f);

		// woods
		SetEncounterChance(campaign, Temperature.Temperate, FloorConfiguration.Woods, 0.025f);

		// hills
		SetEncounterChance(campaign, Temperature.Temperate, FloorConfiguration.Hills, 0.02f);

		// temperature cold

		// buildings
		SetEncounterChance(campaign, Temperature.Cold, FloorConfiguration.Flat, 0.015f);

		// woods
		SetEncounterChance(campaign, Temperature.Cold, FloorConfiguration.Woods, 0.02f);

		// hills
		SetEncounterChance(campaign, Temperature.Cold, FloorConfiguration.Hills, 0.015f);

		// snowy
		SetEncounterChance(campaign, Temperature.Cold, FloorConfiguration.WMSnowy, 0.015f);

		// snowy woods
		SetEncounterChance(campaign, Temperature.Cold, FloorConfiguration.WMSnowyWoods, 0.02f);

		// temperature hot

		// buildings
		SetEncounterChance(campaign, Temperature.Hot, FloorConfiguration.Flat, 0.01f);

		// woods
		SetEncounterChance(campaign, Temperature.Hot, FloorConfiguration.Woods, 0.02f);

		// hills
		SetEncounterChance(campaign, Temperature.Hot, FloorConfiguration.Hills, 0.02f);

		// desert
		SetEncounterChance(campaign, Temperature.Hot, FloorConfiguration.WMDesert, 0.015f);

		// jungle
		SetEncounterChance(campaign, Temperature.Hot, FloorConfiguration.WMJungle, 0.02f);

		// volcanic
		SetEncounterChance(campaign, Temperature.Hot, FloorConfiguration.WMVolcanic, 0.01f);

		// fungal forest
		SetEncounterChance(campaign, Temperature.Temperate, FloorConfiguration.WMFungal, 0.014f);

		// fungal forest woods
		SetEncounterChance(campaign, Temperature.Temperate, FloorConfiguration.WMFungalForest, 0.024f);
	}

	/// <summary>
	/// Places the player's starting items according to the current campaign; any other campaign
	/// places nothing.
	/// </summary>
	public void SetSpecificStartingItems(Player character) {
		// Main lays the race and class items in a row on the current level, item i at
		// tiles[6+i][6], without checking for obstructions. With 3 items they land at [6][6],
		// [7][6] and [8][6], so the level's first dimension must reach 6 plus the item count minus
		// one.
		if (currentCampaign == Campaign.Main) {
			// Items come from the repository by the character's race and class; the loop index
			// doubles as the column offset below.
			Item[] startingItems = ItemsByRaceAndClassRepository.GetStartingItems(character.race, character.entityClass);
			for (int i = 0; i < startingItems.Length; i++) {
				// The placed item comes from ig.CreateNewCopy with the repository entry as
				// template, and ammo gets its amount set to 100.
				var item = GameManager.instance.ig.CreateNewCopy(startingItems[i]);
				if (item is Ammo) {
					((Ammo)item).SetAmmoAmount (100);
				}
				GameManager.instance.GetCurrentLevel().tiles[6+i][6].AddItem(item);
			}
		} else if(currentCampaign == Campaign.Prelude) {
			// Prelude gives a single SteelShortSword on the first unobstructed tile that
			// Tile.GetAround returns; if every returned tile is obstructed, no sword is placed.
			var tiles = Tile.GetAround (character.tile, 1, true);
			foreach(var t in tiles) {
				// Obstructed tiles are skipped, so the sword can land on any side of the
				// character.
				if(!t.HasObstruction()) {
					var item = GameManager.instance.ig.CreateNewCopy(ItemRepository.SteelShortSword);
					t.AddItem (item);
					break;
				}
			}
		} else if(currentCampaign == Campaign.ChallengeDungeon) {
			// ChallengeDungeon spreads the same race and class items one per unobstructed tile
			// around the character, in the order Tile.GetAround returns them.
			Item[] startingItems = ItemsByRaceAndClassRepository.GetStartingItems(character.race, character.entityClass);
			// Index of the next item to place; it advances only when an item is actually put down.
			int i = 0;
			var tiles = Tile.GetAround (character.tile, 1, true);
			foreach(var t in tiles) {
				if(!t.HasObstruction()) {
					// Checked only on free tiles, so the loop ends once every item is placed. If
					// there are fewer free tiles than items, the rest are never placed: with 4
					// items and 3 free tiles, items 0 to 2 are placed and item 3 is not.
					if(i >= startingItems.Length) {
						break;
					}
					var item = GameManager.instance.ig.CreateNewCopy(startingItems[i]);
					if(item is Ammo) {
						((Ammo)item).SetAmmoAmount(100);
					}
					t.AddItem(item);
					i++;
				}
			}
		}
	}

}
