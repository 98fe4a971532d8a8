/*
 * Reads and writes save games for the current campaign on disk. Each game folder holds a game info
 * file, a character file, level files and level meta info, and the last played game is recorded in
 * PlayerPrefs. Every file has two formats: indented JSON text (.txt) directly in the game folder,
 * or gzip-compressed compact JSON (.rec) in a compressed subfolder, picked by a PlayerPrefs switch
 * that is re-read on each call. Loaders try the current format, fall back to the other one, and
 * unless only displaying, rewrite the file in the current format and delete the old one outside
 * editor mode. All path helpers read the static gameCampaignId, so it must be set before any save
 * or load; SaveGame copies game info and character into a backup folder first, which
 * OverrideWithBackup can copy back.
 */
using UnityEngine;
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

public class GameSaver : MonoBehaviour
{
	/// <summary>
	/// Base names only; the writers add ".txt" or ".rec" depending on the compression setting.
	/// </summary>
	protected static readonly string GAME_INFO_FILE = "game_info";
	protected static readonly string CHARACTER_FILE_NAME = "character";
	/// <summary>
	/// Resolved under Application.dataPath rather than the save root, and used only when a level is
	/// saved or loaded with a null game name.
	/// </summary>
	protected static readonly string TEMPLATE_LEVEL_FOLDER = "/LvlTemplates";

	/// <summary>
	/// Also part of LAST_GAME_NAME_KEY, so the last-game name is stored under a separate key for
	/// each current version.
	/// </summary>
	public static readonly string CURRENT_GAME_VERSION = "1.0.0";
	// Old version are the strings set so we remember what it actually is and can implement changes
	// in the future without breaking old stuff
	protected static readonly string GAME_VERSION_0_9_8 = "0.9.8";
	protected static readonly string GAME_VERSION_0_9_5 = "0.9.5";
	protected static readonly string GAME_VERSION_0_9_4 = "0.9.4";
	protected static readonly string GAME_VERSION_0_9_0 = "0.9.0";
	protected static readonly string GAME_VERSION_0_8_9 = "0.8.9";
	protected static readonly string GAME_VERSION_0_8_7 = "0.8.7";
	protected static readonly string GAME_VERSION_0_8_5 = "0.8.5";

	/// <summary>
	/// Ordered oldest to newest; GetVersions hands out this same array, so a caller writing into it
	/// changes it for every later caller.
	/// </summary>
	protected static readonly string[] VERSIONS_TRACKED = new string[] {
		GAME_VERSION_0_8_5, GAME_VERSION_0_8_7, GAME_VERSION_0_8_9, GAME_VERSION_0_9_0,
		GAME_VERSION_0_9_4, GAME_VERSION_0_9_5, GAME_VERSION_0_9_8, CURRENT_GAME_VERSION
	};

	// For manipulating folder names 
	private static readonly string COMRESSED_DIRECTORY = "/compressed/";
	/// <summary>
	/// Lives inside the game folder, so RemoveAllData deletes the backups together with the save.
	/// </summary>
	private static readonly string BACKUP_DIRECTORY = "/backup/";

	/// <summary>
	/// Holds the last value read or set; the methods here call CompressSaveGameFilesEnabled rather
	/// than reading this field, which overwrites it from PlayerPrefs each time.
	/// </summary>
	public static bool compressedSave = false;

	private static readonly string COMPRESS_GAME_SAVE_FILES_KEY = "config.saveGames.compress.enabled";
	/// <summary>
	/// A missing key therefore means compression is on.
	/// </summary>
	private static readonly int COMPRESS_GAME_SAVE_FILES_DEFAULT = 1;

	/// <summary>
	/// Used only for template level paths, which are written and read compressed whatever the
	/// switch says.
	/// </summary>
	public static string templateExtension = ".rec";

	/// <summary>
	/// With CURRENT_GAME_VERSION "1.0.0" the key is "lastGameName1.0.0"; the campaign and version
	/// keys carry no version suffix.
	/// </summary>
	private static readonly string LAST_GAME_NAME_KEY = "lastGameName" + CURRENT_GAME_VERSION;
	private static readonly string LAST_GAME_CAMPAIGN_KEY = "lastGameCampaign";
	private static readonly string LAST_GAME_VERSION_KEY = "lastGameVersion";

	/// <summary>
	/// Holds "name|version|campaign" keys built by GetErrorNameComposte, so the same game name can
	/// be flagged separately per version and campaign.
	/// </summary>
	public static HashSet<string> gameNamesWithErrors = new HashSet<string>();

	/// <summary>
	/// Cache of character data keyed by player name only, filled on every save and load and only
	/// emptied when Awake recreates it.
	/// </summary>
	private Dictionary<string, JsonPlayer> players;

	/// <summary>
	/// Shared by all instances and read by every path helper; changing it redirects all later reads
	/// and writes to another campaign folder.
	/// </summary>
	public static Campaign.Id gameCampaignId;

	// Used when a error should be displayed and the game we are trying to
	// load requires other campaign to work
	public bool HasError(string gameName, string gameVersion, Campaign.Id campaignId) {
		// Saves the current campaign so the loaders below resolve paths inside the campaign being
		// checked, then restores it on both exits.
		Campaign.Id cCId = gameCampaignId;
		gameCampaignId = campaignId;
		bool loadFailed;
		try {
			// All three loads pass forDisplayOnly, so no file is rewritten or deleted while
			// checking. A missing game info file makes LoadGameInfo return null (after creating
			// the game folder), and the gameInfo.levelId access then throws into the catch,
			// reporting an error.
			CurrentGameInfo gameInfo = LoadGameInfo(gameName, gameVersion, true);
			bool f2;
			// The player and level loaders log what failed and return null instead of throwing.
			loadFailed = LoadPlayerJsonFromFile(gameName, gameVersion, true) == null ||
					LoadJsonLevelFromFile(gameName, gameVersion, gameInfo.levelId, out f2) == null;
		} catch (Exception e) {
			Debug.LogError("Error while loading: \n\n" + e);
			// Restored here too, otherwise every later save or load would keep using the checked
			// campaign.
			gameCampaignId = cCId;
			return true;
		}
		gameCampaignId = cCId;
		return loadFailed;
	}

	public static bool SetError(string gameName, string gameVersion, string campaign) {
		// For example ("Hero", "1.0.0", "Main") gives "Hero|1.0.0|Main".
		string errorId = GetErrorNameComposte(gameName, gameVersion, campaign);
		// HashSet.Add returns false when the key is already present, so the result tells whether
		// this call newly flagged the game.
		return gameNamesWithErrors.Add(errorId);
	}

	public static bool UnsetError(string gameName, string gameVersion, string campaign) {
		string errorId = GetErrorNameComposte(gameName, gameVersion, campaign);
		return gameNamesWithErrors.Remove(errorId);
	}

	private static string GetErrorNameComposte(string gameName, string gameVersion, string campaign) {
		return gameName + "|" + gameVersion + "|" + campaign;
	}
		
	void Awake()
	{
		// Must run before SavePlayer or LoadPlayerJsonFromFile, which use this dictionary without
		// a null check.
		players = new Dictionary<string, JsonPlayer>();
	}

	void Update()
	{
	}

	// Method used to compress the files or not, check for auto generated level save that uses this method
	public static bool CompressSaveGameFilesEnabled()
	{
		// Any stored value other than 1 counts as disabled.
		compressedSave = PlayerPrefs.GetInt(COMPRESS_GAME_SAVE_FILES_KEY, COMPRESS_GAME_SAVE_FILES_DEFAULT) == 1;
		return compressedSave;
	}

	public static void SetCompressGameSaveFilesEnabled(bool enabled)
	{
		compressedSave = enabled;
		// Existing files are not converted here; each one moves to the new format on its next
		// non-display load.
		PlayerPrefs.SetInt(COMPRESS_GAME_SAVE_FILES_KEY, compressedSave ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static string[] GetVersions() {
		return VERSIONS_TRACKED;
	}

	protected static string GetGameSaveFolder(Campaign.Id campaignId, string version) {
		// Relative to whatever root GameManager.GetFilePath adds; version "1.0.0" gives
		// "/Saves/1.0.0/<campaign id name>/".
		return "/Saves/" + version + "/" + campaignId.ToString() + "/";
	}

	public static void SetGameCampaign(Campaign.Id gCampaignId) {
		gameCampaignId = gCampaignId;
	}

	public void SaveGame(CurrentGameInfo gameInfo)
	{
		// The default save keeps a backup of the previous game info and character files.
		SaveGame(gameInfo, true);
	}

	public void SaveGame(CurrentGameInfo gameInfo, bool backUpCurrent)
	{
		try {
			// The backup runs before anything is written so it captures the previous save; a
			// failure is only logged and the save goes on.
			if(backUpCurrent) {
				BackUpPrevius(gameInfo);
			}
		} catch (Exception e) {
			Debug.LogError("Error while trying to save backup:\n\n" + e);
		}
		// The current level's id becomes the level stored in the game info file, which HasError
		// later uses to find the level.
		Level level = GameManager.instance.levelManager.GetCurrentLevel();

		if (gameInfo != null) {
			gameInfo.BeforeGameSave();
		}

		// SaveGameInfoAsIs may refuse to write when the timestamp looks corrupted, yet the level
		// and player below are still saved.
		SaveGameInfoAsIs(gameInfo, level.levelId);
		SaveLevel(gameInfo.gameName, level, gameInfo.gameVersion);
		// In editor mode only game info and level are written, no character file.
		if (!GameManager.instance.inEditorMode) {
			SavePlayer(GameManager.instance.player);
		}
	}

	public bool CanLoadBackup(string gameName, string gameVersion) {
		string folderName = GetGameSaveFolder(gameCampaignId, gameVersion);
		// True as soon as the backup folder exists, even if it holds no files.
		return Directory.Exists(GameManager.GetFilePath(folderName + gameName + BACKUP_DIRECTORY));
	}

	public void OverrideWithBackup(string gameName, string gameVersion) {
		// The current setting decides both which backup subfolder is read and which format folder
		// receives the copies.
		bool compressed = CompressSaveGameFilesEnabled();
		string folderName = GetGameSaveFolder(gameCampaignId, gameVersion);
		if(Directory.Exists(GameManager.GetFilePath(folderName + gameName + BACKUP_DIRECTORY))) {

			string path = GameManager.GetFilePath(folderName + gameName + BACKUP_DIRECTORY) + 
									(compressed ? COMRESSED_DIRECTORY : String.Empty);
			string fileName = GAME_INFO_FILE + (compressed ? ".rec" : ".txt");
			Debug.Log("Copying game info file from <" + path + fileName + 
									"> to <" + GameManager.GetFilePath(folderName + gameName + 
																				(compressed ? COMRESSED_DIRECTORY : "/") + fileName) + ">");
			string destination = GameManager.GetFilePath(folderName + gameName + 
										(compressed ? COMRESSED_DIRECTORY : "/") + fileName);
			// The first save's backup holds no game info file (a new game writes only the character).
			if (File.Exists(path + fileName)) {
				if (File.Exists(destination)) {
					File.Delete(destination);
				}
				// The destination is deleted first, then overwritten; only game info and character
				// come back, levels and meta info stay as they are.
				File.Copy(path + fileName, destination, true);
			}

			fileName = CHARACTER_FILE_NAME + (compressed ? ".rec" : ".txt");
			Debug.Log("Copying  character file from <" + path + fileName + 
									"> to <" + GameManager.GetFilePath(folderName + gameName + 
																				(compressed ? COMRESSED_DIRECTORY : "/") + fileName) + ">");
			destination = GameManager.GetFilePath(folderName + gameName + 
										(compressed ? COMRESSED_DIRECTORY : "/") + fileName);
			// A backup made while the other compression setting was on holds its files in the other
			// folder; the current save is then kept.
			if (File.Exists(path + fileName)) {
				if (File.Exists(destination)) {
					File.Delete(destination);
				}
				File.Copy(path + fileName, destination, true);
			}
		}
	}

	/// <summary>
	/// Copies the game info and character files of the current format into the game's backup
	/// folder, overwriting the previous backup.
	/// </summary>
	public void BackUpPrevius(CurrentGameInfo gameInfo) {
		bool compressed = CompressSaveGameFilesEnabled();
		string folderName = GetGameSaveFolder(gameCampaignId, gameInfo.gameVersion);

		// CreateDirectory also creates any missing parent folders, so this works for a game that
		// has never been saved.
		if (!Directory.Exists(GameManager.GetFilePath(folderName + gameInfo.gameName + BACKUP_DIRECTORY))) {
			Directory.CreateDirectory(GameManager.GetFilePath(folderName + gameInfo.gameName + BACKUP_DIRECTORY));
		}
		// A compressed backup folder is created only when the game already has a compressed
		// folder.
		if (Directory.Exists(GameManager.GetFilePath(folderName + gameInfo.gameName + COMRESSED_DIRECTORY)) &&
					!Directory.Exists(GameManager.GetFilePath(folderName + gameInfo.gameName + 
													BACKUP_DIRECTORY + COMRESSED_DIRECTORY))) {
			Directory.CreateDirectory(GameManager.GetFilePath(folderName + gameInfo.gameName + 
													BACKUP_DIRECTORY + COMRESSED_DIRECTORY));
		}

		string path = GameManager.GetFilePath(folderName + gameInfo.gameName + BACKUP_DIRECTORY) + 
									(compressed ? COMRESSED_DIRECTORY : String.Empty);
		string fileName = GetCharacterGameInfoFileName(gameInfo.gameName, gameInfo.gameVersion,
											compressed);
		// A source file that does not exist yet is skipped, leaving that backup slot empty or
		// holding an older copy.
		if (File.Exists(fileName)) {
			Debug.Log("Backling up " + fileName + " into " + path + GAME_INFO_FILE + (compressed ? ".rec" : ".txt"));
			File.Copy(fileName, path + GAME_INFO_FILE + (compressed ? ".rec" : ".txt"), true);
		}
		// The character path is resolved with the running game version rather than
		// gameInfo.gameVersion.
		fileName = GetCharacterFileName(gameInfo.gameName, GameManager.instance.gameVersion, compressed);
		if (File.Exists(fileName)) {
			Debug.Log("Backling up " + fileName + " into " + path + CHARACTER_FILE_NAME + (compressed ? ".rec" : ".txt"));
			File.Copy(fileName, path + CHARACTER_FILE_NAME + (compressed ? ".rec" : ".txt"), true);
		}
	}

	public void RemoveAllData(string gameName, string gameVersion) {
		// For game "Hero" this is the save root plus "/Saves/<version>/<campaign>/" + "/Hero",
		// whose recursive delete removes both formats and the backups.
		string fileName = GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + "/" + gameName;
		if (Directory.Exists(fileName)) {
			Directory.Delete(fileName, true);
		}
	}

	#region Level MetaInfo

	public LevelMetaInfo LoadAutoGeneratedLevelMetaInfo(string levelId, Campaign currentCampaign, 
																	string gameName,  string gameVersion, bool doNotRemoveOldFileType)
	{
		// First choice is the file in the currently selected format.
		string path = GetLevelMetaInfoFileName(gameName, levelId, gameVersion, CompressSaveGameFilesEnabled());
		bool exists = File.Exists(path);
		bool fileTypeChanged = false;
		// With compression off and no text file, the compressed file is tried and fileTypeChanged
		// marks that the read came from the other format.
		if (!CompressSaveGameFilesEnabled() && !exists) {
			path = GetLevelMetaInfoFileName(gameName, levelId, gameVersion, true);
			exists = File.Exists(path);
			fileTypeChanged = true;
		}
		
		JsonLevelMetaInfo jsonLevelMetaInfo = null;
		bool loadedCompressed = false;

		if(CompressSaveGameFilesEnabled() || fileTypeChanged) {
			if(exists) {

				try {
					// The inner catch closes all three streams before rethrowing, so the outer
					// catch can log and return null without leaving the file open.
					FileStream file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
					GZipStream gzipStream = new GZipStream(file, CompressionMode.Decompress);

					StreamReader streamReader = new StreamReader(gzipStream);
					try {
						jsonLevelMetaInfo = DeserializeLevelInfo(streamReader);
					} catch (Exception e) {
						streamReader.Close();
						gzipStream.Close();
						file.Close();
						throw e;
					}
					streamReader.Close();
					gzipStream.Close();
					file.Close();
				} catch(Exception e) {
					Debug.LogError(e);
					return null;
				}
				// Only set after a successful read, so a missing compressed file falls through to
				// the text path below.
				loadedCompressed = true;
			}
		}

		if (!loadedCompressed) {
			try {
				if (CompressSaveGameFilesEnabled() && !exists) {
					// If it shoudl be compressed but doesnt exists, try the one that is not compressed
					path = GetLevelMetaInfoFileName(gameName, levelId, gameVersion, false);
				}
				// Neither format exists: returns null without logging.
				if (!File.Exists(path)) {
					return null;
				}
				StreamReader reader = new StreamReader(path);
				string json = string.Empty;

				try {
					json = reader.ReadToEnd();
				} catch (Exception e) {
					reader.Close();
					throw e;
				}
				reader.Close();

				JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
					TypeNameHandling = TypeNameHandling.All,
					Formatting = Formatting.Indented
				};

				// The Indented setting has no effect on reading; TypeNameHandling.All lets $type
				// entries written by the savers restore concrete types.
				jsonLevelMetaInfo = JsonConvert.DeserializeObject<JsonLevelMetaInfo>(json, 
					serializerSettings);
			} catch (Exception e) {
				Debug.LogError(e);
				return null;
			}
		}

		// Converts the deserialized data into the runtime meta info object returned to the caller.
		LevelMetaInfo levelMetaInfo = LevelMetaInfo.GetFromJSON(jsonLevelMetaInfo);
		// Callers passing true leave the file in its old format and skip the rewrite.
		if(!doNotRemoveOldFileType) {
			// && binds before ||, so a rewrite happens when compression is off and the read came
			// from .rec, or compression is on and the .rec file was missing (so the .txt was
			// read).
			if (!CompressSaveGameFilesEnabled() && fileTypeChanged ||
					CompressSaveGameFilesEnabled() && !exists) {
				SaveAutoGeneratedLevelMetaInfo(gameName, levelMetaInfo, gameVersion);
				if (!GameManager.instance.inEditorMode) {
					// path is the file actually read, so this removes the old-format copy after
					// the new one is written.
					File.Delete(path);
				}
			}
		}


		return levelMetaInfo;
	}

	/// <summary>
	/// Streams the JSON straight from the reader instead of building one string, using the same
	/// type handling the writer used.
	/// </summary>
	private static JsonLevelMetaInfo DeserializeLevelInfo(StreamReader streamReader)
	{
		JsonSerializer serializer = new JsonSerializer();
		serializer.TypeNameHandling = TypeNameHandling.All;
		serializer.Formatting = Newtonsoft.Json.Formatting.None;
		JsonTextReader reader = new JsonTextReader(streamReader);
		JsonLevelMetaInfo jsonLevelInfo;
		jsonLevelInfo = serializer.Deserialize<JsonLevelMetaInfo>(reader);
		return jsonLevelInfo;
	}

	/// <summary>
	/// Reads the whole text into one string first; on a parse failure it closes the reader before
	/// rethrowing.
	/// </summary>
	private static JsonLevelMetaInfo DeserializeLevelInfoOld(StreamReader streamReader)
	{
		string serializedLevel = streamReader.ReadToEnd();

		JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
			TypeNameHandling = TypeNameHandling.All,
			Formatting = Newtonsoft.Json.Formatting.None
		};
		JsonLevelMetaInfo jsonLevelInfo = null;
		try {
			jsonLevelInfo = JsonConvert.DeserializeObject<JsonLevelMetaInfo>(serializedLevel, 
				serializerSettings);
		} catch (Exception e) {
			streamReader.Close();
			throw e;
		}
		return jsonLevelInfo;
	}

	public void SaveAutoGeneratedLevelMetaInfo(string gameName, LevelMetaInfo levelMetaInfo, string gameVersion)
	{
		// Nothing here creates the folder, so the game or compressed folder must already exist or
		// the stream constructor throws.
		string fileName = GetLevelMetaInfoFileName(gameName, levelMetaInfo.id, gameVersion, CompressSaveGameFilesEnabled());
		JsonLevelMetaInfo json = levelMetaInfo.GetJson();
		if(!CompressSaveGameFilesEnabled()) {
			JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
				TypeNameHandling = TypeNameHandling.All,
				Formatting = Newtonsoft.Json.Formatting.Indented
			};

			string serializedLevel = JsonConvert.SerializeObject(json, serializerSettings);

			StreamWriter streamWriter = new StreamWriter(fileName);
			streamWriter.Write(serializedLevel);
			streamWriter.Close();
		} else {
			JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
				TypeNameHandling = TypeNameHandling.All,
				Formatting = Newtonsoft.Json.Formatting.None
			};

			string serializedLevel = JsonConvert.SerializeObject(json, serializerSettings);
			byte[] serializedLevelBytes = System.Text.Encoding.UTF8.GetBytes(serializedLevel);

			FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			GZipStream gzipStream = new GZipStream(file, CompressionMode.Compress);
			gzipStream.Write(serializedLevelBytes, 0, serializedLevelBytes.Length);
			// Closing the gzip stream first writes its final block and footer; closing only the
			// file would leave the compressed data incomplete.
			gzipStream.Close();
			file.Close();
		}
	}

	#endregion

	#region Level

	protected static string GetCharacterGameInfoFileName(string characterName, 
										string gameVersion, bool isCompressedSave)
	{
		if(isCompressedSave) {
			// For game "Hero" this yields "<save folder>Hero//compressed/game_info.rec"
			// (compressed) or "<save folder>Hero/game_info.txt".
			return GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + characterName + "/" + 
			                                     COMRESSED_DIRECTORY + GAME_INFO_FILE + ".rec";
		} else {
			return GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + characterName + "/" + 
			                                     GAME_INFO_FILE + ".txt";
		}
	}

	protected string GetCharacterFileName(string characterName, string gameVersion, bool isCompressedSave)
	{
		if(isCompressedSave) {
			// For player "Hero" this yields "<save folder>Hero/compressed/character.rec" or "<save
			// folder>Hero/character.txt".
			return GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + characterName + 
													COMRESSED_DIRECTORY + CHARACTER_FILE_NAME + ".rec";
		} else {
			return GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + characterName + "/" + 
									CHARACTER_FILE_NAME + ".txt";
		}
	}

	protected string GetLevelMetaInfoFileName(string gameName, string levelId, string gameVersion, bool isCompressedSave)
	{
		if(isCompressedSave) {
		// Meta info for level "cave" becomes "cave_meta.rec" in the compressed folder or
		// "cave_meta.txt" in the game folder.
		return GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + gameName + 
			                                    COMRESSED_DIRECTORY + levelId + "_meta.rec";
		} else {
			return GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + gameName + "/" + 
			                                    levelId + "_meta.txt";
		}
	}

	protected string GetLevelFileName(string gameName, string levelId, string gameVersion, bool isCompressed)
	{
		if(gameName == null) {
			// A null game name means a template: "cave" maps to Application.dataPath +
			// "/LvlTemplates/cave.rec", ignoring version, campaign and the compression flag.
			return Application.dataPath + TEMPLATE_LEVEL_FOLDER + "/" + levelId + templateExtension;
		} else if(isCompressed) {
			return GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + gameName + 
													COMRESSED_DIRECTORY + levelId + ".rec";
		} else {
			return GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + gameName + "/" + 
				levelId + ".txt";
		}
	}

	protected static void SaveGameInfoAsIs(CurrentGameInfo gameInfo, string levelId)
	{
		// A timestamp below 1000 is treated as a damaged game info object and nothing is written.
		if (gameInfo.gameTimestamp < 1000) {
			Debug.LogError("gameInfo file soemhow corrupted.");
			return;
		}

		// Mutates the caller's object so the stored level id matches the level saved alongside it.
		gameInfo.levelId = levelId;

		if (!CompressSaveGameFilesEnabled()) {
			JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
				TypeNameHandling = TypeNameHandling.All,
				Formatting = Newtonsoft.Json.Formatting.Indented
			};

			string serializedCurrentGameInfo = JsonConvert.SerializeObject(gameInfo, serializerSettings);

			StreamWriter streamWriter = new StreamWriter(GetCharacterGameInfoFileName(gameInfo.gameName, 
										gameInfo.gameVersion, false));
			streamWriter.Write(serializedCurrentGameInfo);
			streamWriter.Close();

		} else {

			// The compressed folder is created under the running game version, while the file
			// below uses gameInfo.gameVersion.
			string folderName = GetGameSaveFolder(gameCampaignId, GameManager.instance.gameVersion);

			if (!Directory.Exists(GameManager.GetFilePath(folderName + gameInfo.gameName +
				                                        COMRESSED_DIRECTORY))) {
				Directory.CreateDirectory(GameManager.GetFilePath(folderName + gameInfo.gameName + 
													COMRESSED_DIRECTORY));
			}
			JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
				TypeNameHandling = TypeNameHandling.All,
				Formatting = Newtonsoft.Json.Formatting.None
			};

			string serializedGameInfo = JsonConvert.SerializeObject(gameInfo, serializerSettings);
			byte[] serializedGameInfoBytes = System.Text.Encoding.UTF8.GetBytes(serializedGameInfo);

			// FileMode.Create truncates any previous file.
			FileStream file = new FileStream(GetCharacterGameInfoFileName(gameInfo.gameName, gameInfo.gameVersion, 
				true), FileMode.Create, FileAccess.Write);
			GZipStream gzipStream = new GZipStream(file, CompressionMode.Compress);
			gzipStream.Write(serializedGameInfoBytes, 0, serializedGameInfoBytes.Length);
			gzipStream.Close();
			file.Close();
		}
	}
	#endregion

	#region Last game

	public static void SetLastGame(string gameName, Campaign campaign, string gameVersion)
	{
		// Stored with the campaign as its integer id; IsLastGame compares against that integer.
		PlayerPrefs.SetString(LAST_GAME_NAME_KEY, gameName);
		PlayerPrefs.SetInt(LAST_GAME_CAMPAIGN_KEY, (int)campaign.GetId());
		PlayerPrefs.SetString(LAST_GAME_VERSION_KEY, gameVersion);
	}

	public static void ClearLastGame() {
		// Clearing the versioned name key is what makes HasGameToContinue return false.
		PlayerPrefs.DeleteKey(LAST_GAME_NAME_KEY);
		PlayerPrefs.DeleteKey(LAST_GAME_CAMPAIGN_KEY);
		PlayerPrefs.DeleteKey(LAST_GAME_VERSION_KEY);
	}

	public static bool HasGameToContinue()
	{
		// Only the versioned name key is checked, so a last game recorded while another version
		// was current does not count.
		return PlayerPrefs.HasKey(LAST_GAME_NAME_KEY);
	}

	public static string GetLastGameName()
	{
		return PlayerPrefs.GetString(LAST_GAME_NAME_KEY);
	}

	public static bool IsLastGame(string gameName, Campaign campaign, string gameVersion)
	{
		try {
			// A null gameName, campaign or gameVersion throws inside the comparison, and the catch
			// turns that into false.
			string lastPlayedGameName = PlayerPrefs.GetString(LAST_GAME_NAME_KEY);
			int lastPlayedGameCampaign = PlayerPrefs.GetInt(LAST_GAME_CAMPAIGN_KEY);
			string lastGameVersion = PlayerPrefs.GetString(LAST_GAME_VERSION_KEY);

			return gameName.Equals(lastPlayedGameName) && ((int)campaign.GetId()).Equals(lastPlayedGameCampaign) && 
																	gameVersion.Equals(lastGameVersion);
		} catch {
			return false;
		}
	}

	public static string GetLastGameVersion()
	{
		string lastGameVersion = PlayerPrefs.GetString(LAST_GAME_VERSION_KEY);
		// PlayerPrefs.GetString returns an empty string for a missing key, so no stored version is
		// read as 0.8.5 and that value is persisted.
		if (lastGameVersion == null || lastGameVersion.Equals(string.Empty)) {
			// Old versions
			lastGameVersion = GAME_VERSION_0_8_5;
			PlayerPrefs.SetString(LAST_GAME_VERSION_KEY, GAME_VERSION_0_8_5);
		}

		return lastGameVersion;
	}

	public static Campaign GetLastGameCampaign()
	{
		// With no stored campaign GetInt returns 0, so campaign id 0 is looked up.
		return Campaign.GetById((Campaign.Id)PlayerPrefs.GetInt(LAST_GAME_CAMPAIGN_KEY));
	}

	#endregion

	#region Game info

	public CurrentGameInfo LoadGameInfo(string gameName, string gameVersion, bool forDisplayOnly)
	{
		CurrentGameInfo gameInfo = null;
		// Same format fallback as the other loaders, but this method has no catch, so read or
		// parse errors reach the caller.
		string path = GetCharacterGameInfoFileName(gameName, gameVersion, CompressSaveGameFilesEnabled());
		bool exists = File.Exists(path);
		bool fileTypeChanged = false;
		if (!CompressSaveGameFilesEnabled() && !exists) {
			path = GetCharacterGameInfoFileName(gameName, gameVersion, true);
			exists = File.Exists(path);
			fileTypeChanged = true;
		}

		bool loadedCompressed = false;

		if (CompressSaveGameFilesEnabled() || fileTypeChanged) {
			if(exists) {
				FileStream file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
				GZipStream gzipStream = new GZipStream(file, CompressionMode.Decompress);

				StreamReader streamReader = new StreamReader(gzipStream);
				string gameInfoSerialized = string.Empty;

				try {
					gameInfoSerialized = streamReader.ReadToEnd();
				} catch (Exception e) {
					streamReader.Close();
					gzipStream.Close();
					file.Close();
					throw e;
				}
				streamReader.Close();
				gzipStream.Close();
				file.Close();

				// Deserialized with default settings, unlike the character and level readers.
				gameInfo = JsonConvert.DeserializeObject<CurrentGameInfo>(gameInfoSerialized);
				// For the older version games
				if (gameInfo.gameVersion == null || gameInfo.gameVersion.Equals(string.Empty)) {
					gameInfo.gameVersion = GAME_VERSION_0_8_5;

				}
				loadedCompressed = true;
			}
		}

		if (!loadedCompressed) {
			if (CompressSaveGameFilesEnabled() && !exists) {
				// If it shoudl be compressed but doesnt exists, try the one that is not compressed
				path = GetCharacterGameInfoFileName(gameName, gameVersion, false);
			}

			if (File.Exists(path)) {
				StreamReader streamReader = new StreamReader(path);
				string gameInfoSerialized = streamReader.ReadToEnd();
				streamReader.Close();

				gameInfo = JsonConvert.DeserializeObject<CurrentGameInfo>(gameInfoSerialized);
				// For the older version games
				if (gameInfo.gameVersion == null || gameInfo.gameVersion.Equals(string.Empty)) {
					gameInfo.gameVersion = GAME_VERSION_0_8_5;
				}
			} else {
				// No file in either format: the game folder is created and null is returned, which
				// is how a new game gets its folder.
				Directory.CreateDirectory(GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, gameVersion)) + gameName + 
					(CompressSaveGameFilesEnabled() ? COMRESSED_DIRECTORY : "/"));
				return null;
			}	
		}

		// Only a full load rewrites the file in the current format and deletes the old one.
		if(!forDisplayOnly) {
			if (!CompressSaveGameFilesEnabled() && fileTypeChanged ||
					CompressSaveGameFilesEnabled() && !exists) {
				SaveGameInfoAsIs(gameInfo, gameInfo.levelId);
				if (!GameManager.instance.inEditorMode) {
					File.Delete(path);
				}
			}
		}

		return gameInfo;
	}

	#endregion

	#region Player

	public void SavePlayer(Player player) {
		// Only a JsonPlayer can be stored; the cast yields null for any other entity type.
		JsonEntity entity = player.GetJson();
		JsonPlayer jsonPlayer = entity as JsonPlayer;

		SavePlayer(jsonPlayer);
	}

	private void SavePlayer(JsonPlayer jsonPlayer)
	{
		string name = jsonPlayer.entityName;
		// The folder is named after the entity name, and loaders look the file up by player name,
		// so the two must match for a save to be found again.
		if(!Directory.Exists(GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, GameManager.instance.gameVersion)) + name + 
															(CompressSaveGameFilesEnabled() ? COMRESSED_DIRECTORY : string.Empty))) {
			Directory.CreateDirectory(GameManager.GetFilePath(GetGameSaveFolder(gameCampaignId, GameManager.instance.gameVersion)) + 
															name + (CompressSaveGameFilesEnabled() ? COMRESSED_DIRECTORY : string.Empty));
		}

		// save it on cache
		players.Remove(name);
		// Remove before Add because Dictionary.Add throws on an existing key; the cache is updated
		// before the write, so a failed write still leaves the new data cached.
		players.Add(name, jsonPlayer);

		if (!CompressSaveGameFilesEnabled()) {
			JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
				TypeNameHandling = TypeNameHandling.All,
				Formatting = Newtonsoft.Json.Formatting.Indented
			};
			string serializedPlayer = JsonConvert.SerializeObject(jsonPlayer, serializerSettings);

			// Written under the running game version, not a version passed in.
			StreamWriter streamWriter = new StreamWriter(GetCharacterFileName(name, 
				GameManager.instance.gameVersion, CompressSaveGameFilesEnabled()));
			streamWriter.Write(serializedPlayer);
			streamWriter.Close();
		} else {
			JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
				TypeNameHandling = TypeNameHandling.All,
				Formatting = Newtonsoft.Json.Formatting.None
			};
			string serializedPlayer = JsonConvert.SerializeObject(jsonPlayer, serializerSettings);
			byte[] serializedPlayerBytes = System.Text.Encoding.UTF8.GetBytes(serializedPlayer);

			FileStream file = new FileStream(GetCharacterFileName(name, GameManager.instance.gameVersion,
													CompressSaveGameFilesEnabled()), FileMode.Create,
													FileAccess.Write);
			GZipStream gzipStream = new GZipStream(file, CompressionMode.Compress);
			gzipStream.Write(serializedPlayerBytes, 0, serializedPlayerBytes.Length);
			gzipStream.Close();
			file.Close();
		}
	}

	public JsonPlayer LoadPlayerJsonFromFile(string playerName, string gameVersion, bool forDisplayOnly)
	{
		// return cached if we have it
		JsonPlayer jsonPlayer = null;
		// A cached entry is returned without touching disk or checking version and campaign, so
		// files replaced on disk, for example by OverrideWithBackup, are not seen until Awake runs
		// again.
		if (players.ContainsKey(playerName)) {
			jsonPlayer = players[playerName];
		} else {
			string path = GetCharacterFileName(playerName, gameVersion, CompressSaveGameFilesEnabled());
			bool exists = File.Exists(path);
			bool fileTypeChanged = false;
			// Check if file have been changed
			if (!CompressSaveGameFilesEnabled() && !exists) {
				path = GetCharacterFileName(playerName, gameVersion, true);
				exists = File.Exists(path);
				fileTypeChanged = true;
			}

			bool loadedCompressed = false;

			if (CompressSaveGameFilesEnabled() || fileTypeChanged) {
				if(exists) {
					try {
						// Inner catch closes the streams before rethrowing; the outer catch logs
						// player and version and returns null.
						FileStream file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
						GZipStream gzipStream = new GZipStream(file, CompressionMode.Decompress);

						StreamReader streamReader = new StreamReader(gzipStream);
						string playerSerialized = null;

						try {
							playerSerialized = streamReader.ReadToEnd();
						} catch (Exception e) {
							streamReader.Close();
							gzipStream.Close();
							file.Close();
							throw e;
						}
						streamReader.Close();
						gzipStream.Close();
						file.Close();

						JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
							TypeNameHandling = TypeNameHandling.All,
							Formatting = Newtonsoft.Json.Formatting.None
						};

						jsonPlayer = JsonConvert.DeserializeObject<JsonPlayer>(playerSerialized, 
							serializerSettings);
					} catch (Exception e) {
						UnityEngine.Debug.LogError("playerName [" + playerName + "] gameVersion: [" + gameVersion + "]\n\n" + e);
						return null;
					}
					loadedCompressed = true;
				}
			}

			if (!loadedCompressed) {
				// Try to get it from other version if possible
				// onyl getting from the normal version, even if it was supposed to have been compressed
				if (CompressSaveGameFilesEnabled() && !exists) {
					// With compression on and no .rec file, the plain text file is tried next.
					path = GetCharacterFileName(playerName, gameVersion, false);
				}
				// Neither format exists: null, nothing cached.
				if (!File.Exists(path)) {
					return null;
				}

				try {
					StreamReader streamReader = new StreamReader(path);
					string playerSerialized = null;

					try {
						playerSerialized = streamReader.ReadToEnd();
					} catch (Exception e) {
						streamReader.Close();
						throw e;
					}
					streamReader.Close();

					JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
						TypeNameHandling = TypeNameHandling.All,
						Formatting = Newtonsoft.Json.Formatting.Indented
					};

					jsonPlayer = JsonConvert.DeserializeObject<JsonPlayer>(playerSerialized, 
						serializerSettings);
				} catch (Exception e) {
					UnityEngine.Debug.LogError(e);
					return null;
				}
			}

			// save it on cache
			players.Remove(playerName);
			// Only successfully parsed data reaches the cache.
			players.Add(playerName, jsonPlayer);

			// Optionally resave in new format and remove old one
			if(!forDisplayOnly) {
				// Same rewrite rule as the other loaders; SavePlayer writes under the running game
				// version.
				if (!CompressSaveGameFilesEnabled() && fileTypeChanged ||
						CompressSaveGameFilesEnabled() && !exists) {
					SavePlayer(jsonPlayer);
					if (!GameManager.instance.inEditorMode) {
						// Deletes the old-format file that was just read.
						File.Delete(path);
					}
				}
			}
		}
	
		return jsonPlayer;
	}


	public bool LoadPlayerFromFile(string playerName, string gameVersion)
	{
		// A full load, so an old-format character file is converted here.
		JsonPlayer jsonPlayer = LoadPlayerJsonFromFile(playerName, gameVersion, false);
		if (jsonPlayer == null) {
			return false;
		}
		// Copies the loaded data into the live player held by GameManager.
		GameManager.instance.player.FillFromJson(jsonPlayer);
		return true;
	}

	#endregion

	#region Level

	public void SaveLevelTemplate(Level level) {
		// A null game name routes the file to the template folder.
		SaveLevel(null, level, GameManager.instance.gameVersion);
	}

	public void SaveLevel(string gameName, Level level, string gameVersion)
	{
		JsonLevel json = level.GetJson();

		// For a template the compression flag is ignored by GetLevelFileName.
		string filName = GetLevelFileName(gameName, level.levelId, gameVersion, CompressSaveGameFilesEnabled());

		JsonSerializerSettings serializerSettings = null;
		// A template (no game name) is always written compressed, as LoadJsonLevelFromFile always decompresses it.
		if(!CompressSaveGameFilesEnabled() && gameName != null) {
			serializerSettings = new JsonSerializerSettings() {
				TypeNameHandling = TypeNameHandling.All,
				Formatting = Newtonsoft.Json.Formatting.Indented
			};

			string serialized = JsonConvert.SerializeObject(json, serializerSettings);

			StreamWriter streamWriter = new StreamWriter(filName);
			streamWriter.Write(serialized);
			streamWriter.Close();
		} else {
			// Also taken for templates even when compression is off.
			FileStream file = new FileStream(filName, FileMode.Create, FileAccess.Write);
			GZipStream gzipStream = new GZipStream(file, CompressionMode.Compress);
			// Serialize closes the gzip stream itself, which must happen before the file is
			// closed.
			Serialize(gzipStream, json);
			file.Close();
		}
	}

	private static void Serialize(GZipStream gzipStream, JsonLevel jsonLevel)
	{
		// Streams the level JSON straight into the compressor instead of building the whole string
		// in memory.
		StreamWriter streamWriter = new StreamWriter(gzipStream, System.Text.Encoding.UTF8);
		JsonTextWriter writer = new JsonTextWriter(streamWriter);

		JsonSerializer serializer = new JsonSerializer();
		serializer.TypeNameHandling = TypeNameHandling.All;
		serializer.Formatting = Newtonsoft.Json.Formatting.None;
		serializer.Serialize(writer, jsonLevel);
		// Closing from the outermost writer inward pushes buffered text into the compressor before
		// it writes its footer; closing an already-closed stream again does nothing.
		writer.Close();
		streamWriter.Close();
		gzipStream.Close();
	}

	private static void SerializeOld(GZipStream gzipStream, JsonLevel jsonLevel)
	{
		JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
			TypeNameHandling = TypeNameHandling.All,
			Formatting = Newtonsoft.Json.Formatting.None
		};

		// Builds the full string and its UTF-8 bytes before compressing them.
		string serialized = JsonConvert.SerializeObject(jsonLevel, serializerSettings);
		byte[] serializedBytes = System.Text.Encoding.UTF8.GetBytes(serialized);

		gzipStream.Write(serializedBytes, 0, serializedBytes.Length);
		gzipStream.Close();
	}

	public bool ContainsLevel(string gameName, string levelId) {
		// Checks both formats under the running game version; with a null game name both calls
		// give the same template path.
		return File.Exists(GetLevelFileName(gameName, levelId, GameManager.instance.gameVersion, true)) || 
						File.Exists(GetLevelFileName(gameName, levelId, GameManager.instance.gameVersion, false));
	}

	public JsonLevel LoadJsonLevelFromFile(string gameName, string gameVersion, string levelId, out bool forceLoadFromCompressed)
	{
		string path = GetLevelFileName(gameName, levelId, gameVersion, 
												CompressSaveGameFilesEnabled());
		bool exists = File.Exists(path);
		// Set true when compression is off and the .txt file is missing, even if no .rec file
		// exists either.
		forceLoadFromCompressed = false;
		if(!CompressSaveGameFilesEnabled() && !exists) {
			path = GetLevelFileName(gameName, levelId, gameVersion, true);
			exists = File.Exists(path);
			forceLoadFromCompressed = true;
		}

		// Templates are always read compressed.
		if(CompressSaveGameFilesEnabled() || forceLoadFromCompressed || gameName == null) {
			if(exists) {

				try {
					FileStream file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
					GZipStream gzipStream = new GZipStream(file, CompressionMode.Decompress);

					StreamReader streamReader = new StreamReader(gzipStream);

					// The whole decompressed text is read before parsing, then the streams are
					// closed.
					string serializedLevel = streamReader.ReadToEnd();
					streamReader.Close();
					gzipStream.Close();
					file.Close();
					JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
						TypeNameHandling = TypeNameHandling.All,
						Formatting = Newtonsoft.Json.Formatting.None
					};
					JsonLevel jsonLevelInfo = JsonConvert.DeserializeObject<JsonLevel>(serializedLevel, 
						serializerSettings);
					return jsonLevelInfo;
				} catch(Exception e) {
					UnityEngine.Debug.LogError(e);
					return null;
				}
			}
		}

		// Compression on and no .rec file: retry the plain text path.
		if (CompressSaveGameFilesEnabled() && !exists) {
			path = GetLevelFileName(gameName, levelId, gameVersion, false);
		}
		try {
			// A file missing in both formats throws here, is logged and gives null.
			StreamReader streamReader = new StreamReader(path);
			string serializedLevel = streamReader.ReadToEnd();
			streamReader.Close();
			JsonSerializerSettings serializerSettings = new JsonSerializerSettings() {
				TypeNameHandling = TypeNameHandling.All,
				Formatting = Newtonsoft.Json.Formatting.Indented
			};
			JsonLevel jsonLevelInfo = JsonConvert.DeserializeObject<JsonLevel>(serializedLevel, 
				serializerSettings);
			return jsonLevelInfo;
		} catch(Exception e) {
			UnityEngine.Debug.LogError(e);
			return null;
		}
	}

	public void LoadLevelFromFile(string gameName, string levelId, Level level)
	{
		bool forceLoadFromCompressed;
		// Existence is checked before loading, for the currently selected format, so the rewrite
		// decision below knows whether the fallback was used.
		string path = GetLevelFileName(gameName, levelId, GameManager.instance.gameVersion,
													CompressSaveGameFilesEnabled());
		bool exists = File.Exists(path);

		JsonLevel jsonLevel = LoadJsonLevelFromFile(gameName, GameManager.instance.gameVersion, levelId, out forceLoadFromCompressed);

		if(jsonLevel == null) {
			return;
		}

		level.FillFromJson(jsonLevel);

		// A compressed-to-text rewrite is limited to real games, while a text-to-compressed
		// rewrite can also apply to a null game name. For example, compression on and only
		// "cave.txt" present: the level is loaded, saved as "cave.rec" and the text file deleted.
		if (gameName != null && !CompressSaveGameFilesEnabled() && forceLoadFromCompressed ||
				CompressSaveGameFilesEnabled() && !exists) {
			SaveLevel(gameName, level, GameManager.instance.gameVersion);
			if (!GameManager.instance.inEditorMode) {
				// The file of the format not currently selected is the one just read.
				File.Delete(GetLevelFileName(gameName, levelId, GameManager.instance.gameVersion, !CompressSaveGameFilesEnabled()));
			}
		}
	}

	#endregion
}
