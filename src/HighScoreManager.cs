/*
 * Keeps speed-run records for the game in a binary save file and mirrors finished runs to App42
 * cloud storage and score boards. A run enters the file's running table through CreateNewEntry and
 * is refreshed by UpdateEntry as play goes on. On an ending, SetUpAsFinishedGame turns it into a
 * ranked record and uploads it as JSON. GetLocalSpeedRunRecords reads the local tables back, and
 * GetGlobalSpeedRunRecordsAsync chains a server-time call into a top-N query for the current
 * season. Every file operation reads the whole HighScoreRecords graph, changes it and writes it
 * back in full, so no other state persists between calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

using SmartLocalization;

using App42API = com.shephertz.app42.paas.sdk.csharp.App42API;
using App42CallBack = com.shephertz.app42.paas.sdk.csharp.App42CallBack;
using ServiceAPI = com.shephertz.app42.paas.sdk.csharp.ServiceAPI;
using App42Response = com.shephertz.app42.paas.sdk.csharp.App42Response;
using App42Service = com.shephertz.app42.paas.sdk.csharp.App42Service;
using Query = com.shephertz.app42.paas.sdk.csharp.storage.Query;
using StorageService = com.shephertz.app42.paas.sdk.csharp.storage.StorageService;
using ScoreBoardService = com.shephertz.app42.paas.sdk.csharp.game.ScoreBoardService;
using TimerService = com.shephertz.app42.paas.sdk.csharp.timer.TimerService;
using Timer = com.shephertz.app42.paas.sdk.csharp.timer.Timer;

using JsonConvert = Newtonsoft.Json.JsonConvert;
using JsonSerializerSettings = Newtonsoft.Json.JsonSerializerSettings;
using TypeNameHandling = Newtonsoft.Json.TypeNameHandling;

public class HighScoreManager : MonoBehaviour {

	/// <summary>
	/// Root object of the save file, serialized whole by BinaryFormatter, so every nested type must
	/// stay [Serializable].
	/// </summary>
	[Serializable]
	public class HighScoreRecords {
		/// <summary>
		/// Runs still in progress, keyed by the game's creation timestamp, which is the same key
		/// the other methods use for lookups.
		/// </summary>
		public Dictionary<long, GameRun> gamesCurrentlyRunning;
		/// <summary>
		/// Finished runs, grouped first by campaign and then by difficulty; the nine lists are
		/// created by CheckHighScoreRecordsStructure.
		/// </summary>
		public Dictionary<Campaign.Id, Dictionary<Difficulty.Id, List<SpeedRunRecord>>> recordGamesByCampaignAndDifficulty;
		public List<SpeedRunRecord> recordGames;
	}

	private static readonly string I18N_YEARS = "speedRun.years";
	private static readonly string I18N_MONTHS = "speedRun.months";
	private static readonly string I18N_DAYS = "speedRun.days";
	private static readonly string I18N_HOURS = "speedRun.hours";
	private static readonly string I18N_MINUTES = "speedRun.minutes";

	/// <summary>
	/// Caps both the number of rows fetched from the global board and the length of each local
	/// record list.
	/// </summary>
	public static readonly int SCORE_BOARD_MAX_RESULTS = 30;

	private static readonly string apiKey = "YOUR_APP42_API_KEY";
	private static readonly string secretKey = "YOUR_APP42_SECRET_KEY";
	/// <summary>
	/// Relative path that GameManager.GetFilePath resolves; every read and write in this class goes
	/// through it.
	/// </summary>
	private const string SPEED_RUNS_FILE_NAME = "/Saves/speedRuns";

	public static readonly string CLOUD_STORAGE_DB_NAME = "ROGUEMPIRE";
	private static readonly string EGHOSS_GAME_NAME_EASY = "Rogue Empire - Eghoss - Easy";
	private static readonly string EGHOSS_GAME_NAME_NORMAL = "Rogue Empire - Eghoss - Normal";
	private static readonly string EGHOSS_GAME_NAME_HARD = "Rogue Empire - Eghoss - Hard";
	private static readonly string DAWN_GAME_NAME_EASY = "Rogue Empire - Dawn - Easy";
	private static readonly string DAWN_GAME_NAME_NORMAL = "Rogue Empire - Dawn - Normal";
	private static readonly string DAWN_GAME_NAME_HARD = "Rogue Empire - Dawn - hard";
	private static readonly string CHALLENGE_GAME_NAME_EASY = "Rogue Empire - Challenge - Easy";
	private static readonly string CHALLENGE_GAME_NAME_NORMAL = "Rogue Empire - Challenge - normal";
	private static readonly string CHALLENGE_GAME_NAME_HARD = "Rogue Empire - Challenge - Hard";
	/// <summary>
	/// Empty suffix; nothing in the shown code reads it.
	/// </summary>
	private static readonly string DEV_DB_SUFIX = ""; // Development version is not AppConfig defined.. should be easy to change

	public UISpeedRunFinished uiSpeedrunFinishDialog;
	private ScoreBoardService scoreBoardService;
	private StorageService storageService;
	private TimerService timerService;

	/// <summary>
	/// Season year and month select the score-board time window used in
	/// App42LeaderboardsEntryCallback.OnSuccess; the month must be 1 to 12 or the DateTime
	/// constructors throw.
	/// </summary>
	public int seasonYear;
	public int seasonMonth;

	// Use this for initialization
	void Start ()
	{
		// The ServiceAPI instance is not kept, but the App42API builders below depend on the SDK
		// being set up first, so these calls must run before any cloud method here is used.
		ServiceAPI sp = new ServiceAPI(apiKey, secretKey);
		App42API.BuildGameService();
		this.scoreBoardService = App42API.BuildScoreBoardService();
		this.storageService = App42API.BuildStorageService();
		this.timerService = App42API.BuildTimerService();
	}

	void Awake ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Saves the latest time and soul points for the current game before showing the finish dialog,
	/// so the dialog works from up-to-date data.
	/// </summary>
	public static void OpenHighScoreDialog (int endingType) {
		var hsManager = GameManager.instance.highScoreManager;
		hsManager.UpdateEntry(GameManager.instance.currentGameInfo.gameTimestamp, GameManager.instance.totalMinutesPassed, GameManager.instance.player.soulPointsAcomulated);
		hsManager.uiSpeedrunFinishDialog.Open(endingType);
	}

	/// <summary>
	/// Same save step as OpenHighScoreDialog, followed by the game-over variant of the dialog for
	/// the entity that killed the player.
	/// </summary>
	public static void OpenHighScoreDiedDialog (Entity perpetrator) {
		var hsManager = GameManager.instance.highScoreManager;
		hsManager.UpdateEntry(GameManager.instance.currentGameInfo.gameTimestamp, GameManager.instance.totalMinutesPassed, GameManager.instance.player.soulPointsAcomulated);
		hsManager.uiSpeedrunFinishDialog.OpenGameOver(perpetrator);
	}

	/// <summary>
	/// Registers a new run with zero minutes, zero soul essence and character level 1. A missing
	/// file is replaced by a fresh structure. A duplicate timestamp makes Dictionary.Add throw
	/// before the write, which leaves the file unchanged.
	/// </summary>
	public void CreateNewEntry (string gameName, long timestamp, Campaign.Id campaign, string levelId, EntityClass.Id entityClass, Race.Id race, Gender.Id gender, Difficulty.Id difficulty) {
		HighScoreRecords records;
		if(!File.Exists(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME))) {
			records = new HighScoreRecords();
			CheckHighScoreRecordsStructure(records);
		} else {
			records = ReadFromBinaryFile<HighScoreRecords>(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME));
			CheckHighScoreRecordsStructure(records);
		}

		GameRun gameRun = new GameRun(gameName, timestamp, 0, 0, campaign, levelId, 1, entityClass, race, gender, difficulty);
		records.gamesCurrentlyRunning.Add(timestamp, gameRun);

		WriteToBinaryFile(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME), records);
	}

	/// <summary>
	/// Fills in null collections after deserialization. It only builds the record tables when the
	/// outer dictionary is null: Prelude gets its own three difficulty ids, while Main and
	/// ChallengeDungeon share Easy, Normal and Hard. A campaign or difficulty outside these nine
	/// pairs has no list, so indexing it throws.
	/// </summary>
	private static void CheckHighScoreRecordsStructure (HighScoreRecords hsr) {
		if(hsr.gamesCurrentlyRunning == null) {
			hsr.gamesCurrentlyRunning = new Dictionary<long, GameRun>();
		}
		
		if(hsr.recordGamesByCampaignAndDifficulty == null) {
			hsr.recordGamesByCampaignAndDifficulty = new Dictionary<Campaign.Id, Dictionary<Difficulty.Id, List<SpeedRunRecord>>>();
			hsr.recordGamesByCampaignAndDifficulty.Add(Campaign.Id.Prelude, new Dictionary<Difficulty.Id, List<SpeedRunRecord>>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.Prelude].Add(Difficulty.Id.PreludeEasy, new List<SpeedRunRecord>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.Prelude].Add(Difficulty.Id.PreludeNormal, new List<SpeedRunRecord>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.Prelude].Add(Difficulty.Id.PreludeHard, new List<SpeedRunRecord>());
			hsr.recordGamesByCampaignAndDifficulty.Add(Campaign.Id.Main, new Dictionary<Difficulty.Id, List<SpeedRunRecord>>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.Main].Add(Difficulty.Id.Easy, new List<SpeedRunRecord>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.Main].Add(Difficulty.Id.Normal, new List<SpeedRunRecord>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.Main].Add(Difficulty.Id.Hard, new List<SpeedRunRecord>());
			hsr.recordGamesByCampaignAndDifficulty.Add(Campaign.Id.ChallengeDungeon, new Dictionary<Difficulty.Id, List<SpeedRunRecord>>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.ChallengeDungeon].Add(Difficulty.Id.Easy, new List<SpeedRunRecord>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.ChallengeDungeon].Add(Difficulty.Id.Normal, new List<SpeedRunRecord>());
			hsr.recordGamesByCampaignAndDifficulty[Campaign.Id.ChallengeDungeon].Add(Difficulty.Id.Hard, new List<SpeedRunRecord>());
		}
	}

	/// <summary>
	/// Turns a running game into a finished record. It needs the file and an entry for the
	/// timestamp; the indexer throws KeyNotFoundException otherwise. The run stays in
	/// gamesCurrentlyRunning; DeleteCurrentlyRunning removes it separately.
	/// </summary>
	public void SetUpAsFinishedGame (string recordName, long timestamp, int endingType, Action PopulateGlobalRecordsAction, UISpeedRunTables speedRunTables) {
		if(!File.Exists(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME))) {
			throw new FileNotFoundException("No highscore file found!");
		}
		HighScoreRecords records = ReadFromBinaryFile<HighScoreRecords>(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME));
		CheckHighScoreRecordsStructure(records);
		GameRun gameRun = records.gamesCurrentlyRunning[timestamp];
		SpeedRunRecord srr = new SpeedRunRecord (recordName, gameRun.gameName, timestamp, gameRun.totalMinutes, gameRun.soulEssence, gameRun.campaign, gameRun.levelId, gameRun.characterLevel, gameRun.characterClass, gameRun.race, gameRun.gender, gameRun.difficulty, endingType);
		// Runs before the record is stored or serialized, so the location and run details reach
		// both the local list and the uploaded JSON.
		AddAdditionalLevelInfo(srr);
		records.recordGamesByCampaignAndDifficulty[gameRun.campaign][gameRun.difficulty].Add(srr);

		string collectionName = GetCollectionName(gameRun.campaign, gameRun.difficulty);
		// The cloud upload is asynchronous and gets a snapshot of the record as JSON; the callback
		// receives the score-board service, collection name, record, refresh action and tables for
		// whatever follows on the server side.
		this.storageService.InsertJSONDocument(CLOUD_STORAGE_DB_NAME, collectionName, srr.ToJson(), new App42LeaderboardRowDataStoreCallBack(this.scoreBoardService, collectionName, srr, PopulateGlobalRecordsAction, speedRunTables));

		List<SpeedRunRecord> currentL = records.recordGamesByCampaignAndDifficulty[gameRun.campaign][gameRun.difficulty];
		// Sorts ascending by totalMinutes, so the fastest runs come first; the long difference is
		// cast to int for the comparison result.
		currentL.Sort(delegate(SpeedRunRecord x, SpeedRunRecord y) {
			return (int)(x.totalMinutes - y.totalMinutes);
		});

		// Drops only the slowest entry. Each call adds one record, so once a list reaches 30 it
		// stays at 30.
		if(currentL.Count > SCORE_BOARD_MAX_RESULTS)
			currentL.RemoveAt(currentL.Count - 1);
		WriteToBinaryFile(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME), records);
	}

	/// <summary>
	/// Extra record details come from the live game state, which is why this must run while the
	/// finished level is still loaded. Any exception is logged and swallowed, so the record is
	/// still saved, possibly without these fields.
	/// </summary>
	private static void AddAdditionalLevelInfo(SpeedRunRecord srr) {
		try {
			CurrentGameInfo gameInfo = GameManager.instance.currentGameInfo;
			LevelMetaInfo levelMetainfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();

			string autoCreatedI18nNamePrefix = null;
			// The dungeon name prefix is looked up only when auto-created dungeon configs exist;
			// otherwise it stays null, and ToJson leaves the field out.
			if(gameInfo.autoCreatedDungeonConfigs != null) {
				autoCreatedI18nNamePrefix = gameInfo.autoCreatedDungeonConfigs.Find(delegate(CurrentGameInfo.AutoCreatedDungeon match) {
				   	return match.autoCreatedDungeonId == levelMetainfo.autoCreatedDungeonId;
				}).i18nNamePrefix;
			}
			
			srr.SetAdditionalLocationInfo(
				levelMetainfo.id, 
				levelMetainfo.autoCreated, 
				levelMetainfo.autoCreatedRelativeDepth, 
				levelMetainfo.autoCreatedDungeonId == gameInfo.infiniteAutoCreatedDungeonId,
				autoCreatedI18nNamePrefix
			);

			String twitchChannelName = TwitchManager.GetChannelName();
			// Turns a null channel name into an empty string, so the JSON always carries the
			// field.
			if(twitchChannelName == null) twitchChannelName = string.Empty;
			srr.SetAdditionalRunInfo(GameManager.instance.timedGameMode, twitchChannelName);
		} catch (Exception e) {
			Debug.Log("Error while trying to add additional Location Info.\n\n" + e);
		}
	}

	/// <summary>
	/// Does nothing when the file is missing; removing an unknown timestamp is also a no-op, but
	/// the file is still rewritten.
	/// </summary>
	public void DeleteCurrentlyRunning (long timestamp) {
		if(File.Exists(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME))) {
			HighScoreRecords records = ReadFromBinaryFile<HighScoreRecords>(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME));
			records.gamesCurrentlyRunning.Remove(timestamp);
			WriteToBinaryFile(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME), records);
		}
	}

	/// <summary>
	/// Second step of the global fetch: it runs after the server time request and builds the season
	/// query from hsManager's current year and month.
	/// </summary>
	public class App42LeaderboardsEntryCallback : App42CallBack {
		private HighScoreManager hsManager;
		private Campaign.Id campaign;
		private Difficulty.Id difficulty;
		private UISpeedRunTables speedRunTables;
		public App42LeaderboardsEntryCallback (HighScoreManager hsManager, Campaign.Id campaign, Difficulty.Id difficulty, UISpeedRunTables speedRunTables) {
			this.hsManager = hsManager;
			this.campaign = campaign;
			this.difficulty = difficulty;
			this.speedRunTables = speedRunTables;
		}
		
		public void OnSuccess(object response)
		{
			// The server time is only logged; the query window comes from the season fields, not
			// from this value.
			Timer time = (Timer) response;
			string collectionName = hsManager.GetCollectionName(campaign, difficulty);
			hsManager.scoreBoardService.SetQuery(collectionName, null);
			// The window runs from the first day at 00:00:00.000 to the last day at 23:59:59.999.
			// For month 2 of a leap year, DaysInMonth gives 29, so the window ends on day 29.
			DateTime from = new DateTime(hsManager.seasonYear, hsManager.seasonMonth, 1, 0, 0, 0, 0);
			DateTime to = new DateTime(hsManager.seasonYear, hsManager.seasonMonth, DateTime.DaysInMonth(hsManager.seasonYear, hsManager.seasonMonth), 23, 59, 59, 999);
			Debug.Log("current: " + time.GetCurrentTime() + "\n\n From: "+ from + ", To: " + to);
			// Results go to App42TopNFetchScoreBoardCallback with the storage service and
			// collection name, so the record documents can be looked up for the tables.
			hsManager.scoreBoardService.GetTopNRankers(collectionName, from, to, SCORE_BOARD_MAX_RESULTS, new App42TopNFetchScoreBoardCallback(hsManager.storageService, collectionName, speedRunTables));
		}
		
		public void OnException(Exception e)
		{
			Debug.LogError("Exception : " + e);
			// Shows the failure in the tables instead of leaving them waiting.
			speedRunTables.ShowLoadingErrorMessage(e);
		}
	}

	/// <summary>
	/// Returns the live list from a freshly read file, so changes to it are not saved. It returns
	/// null when the file is missing, so callers must check for that.
	/// </summary>
	public static List<SpeedRunRecord> GetLocalSpeedRunRecords (Campaign.Id campaign, Difficulty.Id difficulty) {
		if(!File.Exists(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME))) {
			// Should no longer happen, because we now check for it before loading the speedrun tables.
			Debug.LogError("Records file should exist in this instance.");
			return null;
		}
		HighScoreRecords records = ReadFromBinaryFile<HighScoreRecords>(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME));
		CheckHighScoreRecordsStructure(records);
		return records.recordGamesByCampaignAndDifficulty[campaign][difficulty];
	}

	/// <summary>
	/// Maps each of the nine campaign and difficulty pairs to the name used for both the storage
	/// collection and the score board. An unknown pair is logged and falls back to the Main Normal
	/// name, so its data would go to that board.
	/// </summary>
	private string GetCollectionName (Campaign.Id campaign, Difficulty.Id difficulty) {
		if (campaign == Campaign.Id.Prelude) { 
			if (difficulty == Difficulty.Id.PreludeEasy) {
				return EGHOSS_GAME_NAME_EASY;
			} else if (difficulty == Difficulty.Id.PreludeNormal) {
				return EGHOSS_GAME_NAME_NORMAL;
			} else if (difficulty == Difficulty.Id.PreludeHard) {
				return EGHOSS_GAME_NAME_HARD;
			}
		} else if (campaign == Campaign.Id.Main) {
			if (difficulty == Difficulty.Id.Easy) {
				return DAWN_GAME_NAME_EASY;
			} else if (difficulty == Difficulty.Id.Normal) {
				return DAWN_GAME_NAME_NORMAL;
			} else if (difficulty == Difficulty.Id.Hard) {
				return DAWN_GAME_NAME_HARD;
			}
		} else if (campaign == Campaign.Id.ChallengeDungeon) {
			if (difficulty == Difficulty.Id.Easy) {
				return CHALLENGE_GAME_NAME_EASY;
			} else if (difficulty == Difficulty.Id.Normal) {
				return CHALLENGE_GAME_NAME_NORMAL;
			} else if (difficulty == Difficulty.Id.Hard) {
				return CHALLENGE_GAME_NAME_HARD;
			}
		}
		/// Must not reach here
		Debug.LogError("SHOULD NOT HAVE REACHED! campaign: " + campaign + ", difficulty: "  + difficulty);
		return DAWN_GAME_NAME_NORMAL;
	}

	/// <summary>
	/// Starts the global fetch. The query is set here and set again in the callback, and the
	/// score-board request itself is only made once the server time arrives.
	/// </summary>
	public void GetGlobalSpeedRunRecordsAsync (Campaign.Id campaign, Difficulty.Id difficulty, UISpeedRunTables speedRunTables) {
		string collectionName = GetCollectionName(campaign, difficulty);
		this.scoreBoardService.SetQuery(collectionName, null);
		App42LeaderboardsEntryCallback callback = new App42LeaderboardsEntryCallback(this, campaign, difficulty, speedRunTables);
		this.timerService.GetCurrentTime(callback);
	}

	[Serializable]
	public class SpeedRunRecord : GameRun {
		/// <summary>
		/// Values for endingType: zero and the positive numbers are the distinct endings, and DEATH
		/// is -1.
		/// </summary>
		public static int EGHOSS = 0;
		public static int DEATH = -1;
		public static int DAWN_JOIN = 1;
		public static int DAWN_HALT = 2;
		public static int DAWN_STOP = 3;
		public static int DAWN_SHADOW_TOOK_OVER = 4;

		public int endingType;
		public string recordName;
		public bool isAutoCreated;
		public int relativeDepth;
		public bool isInfiniteDungeon;
		public string autoCreatedI18nNamePrefix;
		public string twitchChannel;
		public bool timedMode;

		public SpeedRunRecord (string recordName, string gameName, long timestamp, long totalMinutesEncrypted, int soulEssence, Campaign.Id campaign, string levelId, int characterLevel, EntityClass.Id characterClass, Race.Id race, Gender.Id gender, Difficulty.Id difficulty, int endingType): base(gameName, timestamp, totalMinutesEncrypted, soulEssence, campaign, levelId, characterLevel, characterClass, race, gender, difficulty) {
			this.recordName = recordName;
			this.endingType = endingType;
		}

		/// <summary>
		/// Besides the location flags, this replaces the levelId copied from the running game with
		/// the meta-info id of the current level.
		/// </summary>
		public SpeedRunRecord SetAdditionalLocationInfo (string levelId, bool isAutoCreated, int relativeDepth, bool isInfiniteDungeon, string autoCreatedI18nNamePrefix) {
			this.isAutoCreated = isAutoCreated;
			this.relativeDepth = relativeDepth;
			this.isInfiniteDungeon = isInfiniteDungeon;
			this.autoCreatedI18nNamePrefix = autoCreatedI18nNamePrefix;
			this.levelId = levelId;
			return this;
		}
		
		public SpeedRunRecord SetAdditionalRunInfo (bool timedMode, string twitchChannel) {
			this.timedMode = timedMode;
			this.twitchChannel = twitchChannel;
			return this;
		}
		
		/// <summary>
		/// No type names are written, null fields are omitted and the output is indented; this is
		/// the document stored in cloud storage.
		/// </summary>
		public String ToJson() {
			JsonSerializerSettings settings = new JsonSerializerSettings ();
			settings.TypeNameHandling = TypeNameHandling.None;
			settings.Formatting = Newtonsoft.Json.Formatting.Indented;
			settings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
			return JsonConvert.SerializeObject(this, settings);
		}
		
		/// <summary>
		/// Uses the same settings as ToJson, so documents written by ToJson read back into a
		/// SpeedRunRecord.
		/// </summary>
		public static SpeedRunRecord FromJson(String json) {
			JsonSerializerSettings settings = new JsonSerializerSettings ();
			settings.TypeNameHandling = TypeNameHandling.None;
			settings.Formatting = Newtonsoft.Json.Formatting.Indented;
			settings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
			return JsonConvert.DeserializeObject<SpeedRunRecord>(json, settings);
		}
	}

	[Serializable]
	public class GameRun {
		public string gameName;
		public long timestamp;
		public long totalMinutes;
		public int soulEssence;
		public Campaign.Id campaign;
		public string levelId;
		public int characterLevel;
		public EntityClass.Id characterClass;
		public Race.Id race;
		public Gender.Id gender;
		public Difficulty.Id difficulty;
		public bool successfull;

		public GameRun(string gameName, long timestamp, long totalMinutesEncrypted, int soulEssence, Campaign.Id campaign, string levelId, int characterLevel, EntityClass.Id characterClass, Race.Id race, Gender.Id gender, Difficulty.Id difficulty) {
			this.gameName = gameName;
			this.timestamp = timestamp;
			this.totalMinutes = totalMinutesEncrypted;
			this.soulEssence = soulEssence;
			this.campaign = campaign;
			this.levelId = levelId;
			this.characterLevel = characterLevel;
			this.characterClass = characterClass;
			this.race = race;
			this.gender = gender;
			this.difficulty = difficulty;
		}
	}

	/// <summary>
	/// Reads the stored minutes for a run. In the editor, an unknown timestamp falls back to
	/// whichever running entry the dictionary enumerates first, and an error is logged. Outside the
	/// editor it throws. An empty table throws in both cases.
	/// </summary>
	public long GetTotalMinutesPassed (long timestamp) {
		if(!File.Exists(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME))) {
			throw new FileNotFoundException("No highscore file found!");
		}
		HighScoreRecords records = ReadFromBinaryFile<HighScoreRecords>(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME));
		if(records.gamesCurrentlyRunning.ContainsKey(timestamp)) {
			return records.gamesCurrentlyRunning[timestamp].totalMinutes;
		} else {
			if(records.gamesCurrentlyRunning.Count > 0) {
				if(Application.isEditor) {
					// Used to support multiple versions of the game at the same time... not needed anymore
					var valueEnumerator = records.gamesCurrentlyRunning.GetEnumerator();
					valueEnumerator.MoveNext();
					Debug.LogError("Using another hisghscore time.");
					return valueEnumerator.Current.Value.totalMinutes;
				} else {
					throw new System.InvalidOperationException("Invalid game entry!");
				}
			} else {
				throw new System.InvalidOperationException("No game entry found in the highscore file!");
			}
		}
	}

	/// <summary>
	/// Overwrites the run's minutes, soul essence and character details from GameManager. Minutes
	/// may only stay the same or grow; a smaller value throws and nothing is written. In the editor
	/// an unknown timestamp is silently ignored; elsewhere it throws.
	/// </summary>
	public void UpdateEntry (long timestamp, long totalGameMinutes, int soulEssence) {
		if(!File.Exists(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME))) {
			throw new FileNotFoundException("No highscore file found!");
		}
		HighScoreRecords records = ReadFromBinaryFile<HighScoreRecords>(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME));
		bool testing = false;
		if(Application.isEditor) {
			// When using control-r in unity, no new timestamp gets created. So we cannot insist in finding a value in the dictionary.
			testing = true;
		}
		if(records.gamesCurrentlyRunning.ContainsKey(timestamp)) {
			GameRun gameRun = records.gamesCurrentlyRunning[timestamp];
			if(gameRun.totalMinutes > totalGameMinutes) {
				throw new System.ArgumentException("Game with  tried to update with less totalGameMinutes. Seems something fishy!");
			}
			GameManager gm = GameManager.instance;
			gameRun.totalMinutes = totalGameMinutes;
			gameRun.soulEssence = soulEssence;
			gameRun.campaign = gm.campaign.GetId();
			gameRun.characterClass = gm.player.entityClass.id;
			gameRun.characterLevel = gm.player.level;
			gameRun.difficulty = gm.player.GetDifficulty().id;
			gameRun.gender = gm.player.GetGender().id;
			gameRun.race = gm.player.race.id;
			gameRun.characterLevel = gm.player.level;
			WriteToBinaryFile(GameManager.GetFilePath(SPEED_RUNS_FILE_NAME), records);
		} else if (!testing) {
			throw new System.ArgumentException("Game does not exist. Seems something fishy!");
		}
	}

	/// <summary>
	/// Splits game minutes using 30-day months and 12-month years. For example, 1500 minutes gives
	/// 0 minutes, 25 total hours, then 1 hour and 1 day, shown as 1 day, 1 hour and 0 minutes with
	/// localized unit names. Once a larger unit is shown, every smaller one follows it even when it
	/// is zero. Zero minutes gives an empty string.
	/// </summary>
	public static string GetElapsedGameTime(long totalMinutes) {
		int minutes = (int)(totalMinutes % 60);
		int hoursAndMinutes = (int)((totalMinutes - minutes) / 60);
		int hours = (hoursAndMinutes % 24);
		int daysHoursAndMinutes = (hoursAndMinutes - hours) / 24;
		int days = daysHoursAndMinutes % 30;
		int monthsDaysHoursAndMinutes = (daysHoursAndMinutes - days) / 30;
		int months = monthsDaysHoursAndMinutes % 12;
		int years = (monthsDaysHoursAndMinutes - months) / 12;

		string result = "";

		bool bigger = false;
		if(years > 0) {
			result += years + " " + LanguageManager.Instance.GetTextValue(I18N_YEARS) + ", ";
			bigger = true;
		}
		if(months > 0 || bigger) {
			result += months + " " + LanguageManager.Instance.GetTextValue(I18N_MONTHS) + ", ";
			bigger = true;
		}
		if(days > 0 || bigger) {
			result += days + " " + LanguageManager.Instance.GetTextValue(I18N_DAYS) + ", ";
			bigger = true;
		}
		if(hours > 0 || bigger) {
			result += hours + " " + LanguageManager.Instance.GetTextValue(I18N_HOURS) + ", ";
			bigger = true;
		}
		if(minutes > 0 || bigger) {
			result += minutes + " " + LanguageManager.Instance.GetTextValue(I18N_MINUTES);
			bigger = true;
		}
		return result;
	}

	/// <summary>
	/// Overwrites the file, because FileMode.Create truncates it; every save in this class goes
	/// through this overload.
	/// </summary>
	public static void WriteToBinaryFile<T>(string filePath, T objectToWrite) {
		WriteToBinaryFile<T>(filePath, objectToWrite, false);
	}

	public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append) {
		// In append mode, a second serialized graph is added after the first, but
		// ReadFromBinaryFile deserializes only the first object in the stream.
		using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
		{
			var bformatter = new BinaryFormatter();
			bformatter.Serialize(stream, objectToWrite);
		}
	}
	
	/// <summary>
	/// Throws if the file is missing or the stored object is not a T; callers check File.Exists
	/// first.
	/// </summary>
	public static T ReadFromBinaryFile<T>(string filePath)
	{
		using (Stream stream = File.Open(filePath, FileMode.Open))
		{
			var bformatter = new BinaryFormatter();
			return (T) bformatter.Deserialize(stream);
		}
	}
}
