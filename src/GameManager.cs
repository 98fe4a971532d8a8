/*
 * Runs the game session as a scene-wide singleton. It picks the game to play, loads or creates
 * that game's saved info, spawns the player, builds the level and then drives turn scheduling
 * every frame. Awake resolves the game name, version and campaign and calls LoadCurrentGameInfo;
 * Start then calls InitGame, and errors in either are logged and flagged through GameSaver.
 * TickTime advances the in-game calendar and notifies tick subscribers. OnLeaveGame either saves
 * the game or removes its data.
 */
using SmartLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Stored with PlayerPrefs; 30 is used when no value has been saved.
    /// </summary>
    private const string PREFS_TARGET_FRAMERATE_KEY = "frame.rate.key";
    private const int PREFS_TARGET_FRAMERATE_DEFAULT_VALUE = 30;
    private const int MINUTES_IN_A_DAY = 1440;
    public static GameManager instance;
    public XPManager xpManager;
    public Light generalLight;
    public GameObject playerPrefab;
    public UIActionBar[] actionBars;
    public UIActionBarsController actionBarsController;
    public AudioManager audioManager;
    public DecorationManager decorationManager;
    public DungeonThemeManager dungeonThemeManager;
    public TrapsManager trapsManager;
    public GraphicsManager graphicsManager;
    public UIHandler uiHandler;
    public GameSaver gameSaver;
    public LevelManager levelManager;
    public LevelUpManager levelUpManager;
    public SoulEssenceManager soulEssenceManager;
    public FXManager fxManager;
    public CursorManager cursorManager;
    public BodyManager bodyManager;
    public FogTransitionManager fogManager;
    public HighScoreManager highScoreManager;
    public StoryManager storyManager;
    public TutorialManager tutorialManager;
    public TileInteractableManager tileInteractableManager;
    public ShadowFormingManager shadowFormingManager;
    public AchievementManager achievementManager;
    public TwitchManager twitchManager;
    public GameObject dynamicWorldTextsContainer;
    public SteamManager steamManager;
    public GameLog gameLog;
    [HideInInspector]
    public CurrentGameInfo currentGameInfo;
    public string gameName;
    public string gameVersion;
    public EntityScheduler entityScheduler;
    public StateInputHandler stateInputHandler;
    public NPCGenerator eg;
    public ItemGenerator ig;
    [HideInInspector]
    public GameObject playerGO;
    public Player player;
    public float levelStartDelay = 2f;
    public float turnDelay = 0.05f;
    public bool doingSetup;
    /// <summary>
    /// Maps each registered unique id to its entity; RegisterEntityInWorld fills it and
    /// TryToGetEntity reads it.
    /// </summary>
    private Dictionary<int, Entity> worldEntitiesByUniqueId;
    [HideInInspector]
    public bool inEditorMode = false;
    public bool wasInInfoScreen;
    [HideInInspector]
    public long totalMinutesPassed = 0;
    /// <summary>
    /// Current clock and calendar: copied from currentGameInfo on load, advanced by TickTime and
    /// copied back by SaveGame.
    /// </summary>
    [HideInInspector]
    public int minutesInHour;
    [HideInInspector]
    public int hoursInDay;
    [HideInInspector]
    public int daysInMonth;
    [HideInInspector]
    public int monthsInYear;
    [HideInInspector]
    public int year;
    public bool timedGameMode;
    public bool storyGameMode;
    public Campaign campaign;
    public GameChallengeModifier challengeModifier;
    public PlayerBuilder playerBuilder;
    private SmartCamera mainCamera;
    private CharacterCreator cCreator;
    /// <summary>
    /// Tick subscribers. Additions and removals wait in the two sets below, and TickTime merges
    /// them, so the main set is never changed while it is being enumerated.
    /// </summary>
    private HashSet<ICallOnGameTick> callsOnTick;
    private HashSet<ICallOnGameTick> callsOnTickToAdd;
    private HashSet<ICallOnGameTick> callsOnTickToRemove;
    public int currentlyActiveActionBarIndex = 0;
    private bool gameOver = false;
    /// <summary>
    /// Unique ids of entities whose movement animation is playing; while this set is non-empty,
    /// Update does not advance the scheduler.
    /// </summary>
    private HashSet<int> entitiesWithAnimationsInProgress;
    private bool isPaused = false;

    public static string GetFilePath(string pathSufix) {
        return Application.persistentDataPath + pathSufix;
    }

    /// <summary>
    /// A positive rate turns off vSync, since Unity ignores targetFrameRate while vSyncCount is
    /// set, and then stores the value. Zero or a negative rate falls back to 30; for example, 0
    /// applies and stores 30.
    /// </summary>
    public static void SetNewFrameRate(int targetFrameRate) {
        if (targetFrameRate > 0) {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = targetFrameRate;
            PlayerPrefs.SetInt(PREFS_TARGET_FRAMERATE_KEY, targetFrameRate);
        } else {
            Application.targetFrameRate = PREFS_TARGET_FRAMERATE_DEFAULT_VALUE;
            PlayerPrefs.SetInt(PREFS_TARGET_FRAMERATE_KEY, PREFS_TARGET_FRAMERATE_DEFAULT_VALUE);
        }
    }

    public static int GetCurrentFrameRate() {
        // A negative stored value becomes 30; a stored 0 is returned as is, and SetNewFrameRate
        // turns it into 30.
        int res = PlayerPrefs.GetInt(PREFS_TARGET_FRAMERATE_KEY, PREFS_TARGET_FRAMERATE_DEFAULT_VALUE);
        if (res < 0) {
            res = 30;
        }
        return res;
    }

    void Awake() {
        isPaused = false;
        int currentFrameRate = GetCurrentFrameRate();
        SetNewFrameRate(currentFrameRate);
        {
            string filePath = GetFilePath("/saves/");
            if (!System.IO.Directory.Exists(filePath)) {
                System.IO.Directory.CreateDirectory(filePath);
            }
        }
        UIDynamicWorldTextGroup.InitializePool();
        // A CharacterCreator object in the scene supplies the game identity and modes. Without
        // one, the last game is continued if one exists; otherwise a Prelude game with the default
        // name and the current version is set up.
        GameObject cCreatorGO = GameObject.Find("CharacterCreator");
        if (cCreatorGO != null) {
            cCreator = cCreatorGO.GetComponent<CharacterCreator>();
            gameName = cCreator.GetName();
            gameVersion = cCreator.GetGameVersion();
            campaign = cCreator.GetCampaign();
            timedGameMode = cCreator.IsTimedGame();
            storyGameMode = cCreator.IsStoryGame();
        } else {
            if (GameSaver.HasGameToContinue()) {
                gameName = GameSaver.GetLastGameName();
                gameVersion = GameSaver.GetLastGameVersion();
                campaign = GameSaver.GetLastGameCampaign();
            } else {
                GameSaver.SetGameCampaign(Campaign.Id.Prelude);
                gameName = "Eghoss";
                gameVersion = GameSaver.CURRENT_GAME_VERSION;
                campaign = Campaign.Prelude;
            }
        }
        GameSaver.SetGameCampaign(campaign.GetId());

        if (GameObject.Find("EditorManager") != null) {
            inEditorMode = true;
        }

        entitiesWithAnimationsInProgress = new HashSet<int>();

        worldEntitiesByUniqueId = new Dictionary<int, Entity>();
        callsOnTick = new HashSet<ICallOnGameTick>();
        callsOnTickToAdd = new HashSet<ICallOnGameTick>();
        callsOnTickToRemove = new HashSet<ICallOnGameTick>();

        xpManager = new XPManager();

        // If an instance already exists, this object does not replace it, and the load runs on
        // that existing instance. Any exception is logged and recorded as an error for this game's
        // name, version and campaign; Start clears it after a successful InitGame.
        try {
            if (instance == null) {
                instance = this;
            }
            instance.LoadCurrentGameInfo();
        } catch (Exception e) {
            Debug.LogError(e);
            GameSaver.SetError(gameName, gameVersion, campaign == null ? "null" : campaign.GetId().ToString());
        }
    }

    public WorldMetaInfo GetWorldMetaInfo() {
        return WorldMetaInfo.GetWorldInfo(campaign);
    }

    public SmartCamera GetMainCamera() {
        if (mainCamera == null) {
            mainCamera = Camera.main.GetComponent<SmartCamera>();
        }
        return mainCamera;
    }

    public UIActionBar GetCurrentlyActiveActionBar() {
        return actionBars[currentlyActiveActionBarIndex];
    }

    public UIActionBar GetActionBar(int actionBarIndex) {
        return actionBars[actionBarIndex];
    }

    public void LoadCurrentGameInfo() {
        // A null result means no saved info exists for this name and version, so a new game is
        // seeded from the campaign's WorldMetaInfo.
        currentGameInfo = gameSaver.LoadGameInfo(gameName, gameVersion, false);

        if (currentGameInfo == null) {
            WorldMetaInfo worldInfo = GetWorldMetaInfo();
            currentGameInfo = new CurrentGameInfo();
            currentGameInfo.timedGame = timedGameMode;
            currentGameInfo.isStoryMode = storyGameMode;
            currentGameInfo.gameVersion = GameSaver.CURRENT_GAME_VERSION;
            currentGameInfo.levelId = worldInfo.startingLevelId;
            currentGameInfo.gameName = gameName;
            currentGameInfo.turnsPassed = 0;
            currentGameInfo.InitUniqueEntityIdPointer();
            currentGameInfo.InitUniqueItemIdPointer();
            currentGameInfo.InitUniqueQuestIdPointer();
            currentGameInfo.InitInfiniteAutoCreatedDungeonId();
            currentGameInfo.InitUniqueRandomDungeonIdPointer();
            currentGameInfo.InitQuestTracking();
            currentGameInfo.mappedUsableIdPointer = 1;
            currentGameInfo.minutesInHour = worldInfo.startingMinutesInHour;
            currentGameInfo.hoursInDay = worldInfo.startingHoursInDay;
            currentGameInfo.daysInMonth = worldInfo.startingDaysInMonth;
            currentGameInfo.monthsInYear = worldInfo.startingMonthsInYear;
            currentGameInfo.year = worldInfo.startingYear;
            currentGameInfo.shadowFormingWMTileIndex = 0;
            currentGameInfo.shadowFormingFlattenedWMTiles = null;
            currentGameInfo.numShadowLieutenantsKilled = 0;
            // The timestamp in ticks is the key of the high score entry created below and later
            // read by GetTotalMinutesPassed.
            currentGameInfo.gameTimestamp = System.DateTime.Now.Ticks;
            currentGameInfo.startingSoulEssenceGatheringBonus = soulEssenceManager.GetCurrentSoulEssenceBonus();
            currentGameInfo.playedStories = new HashSet<StoryManager.StoryCardId>();
            // Without a CharacterCreator in the scene the entry uses the same defaults as
            // Player.FillCharacterData.
            CharacterCreationData characterCreationData = cCreator != null ? cCreator.GetCharacterCreationData() : new CharacterCreationData("Eghoss", EntityClass.Warrior, Race.Human);
            highScoreManager.CreateNewEntry(
                currentGameInfo.gameName,
                currentGameInfo.gameTimestamp,
                campaign.GetId(),
                currentGameInfo.levelId,
                characterCreationData.characterClass.id,
                characterCreationData.race.id,
                characterCreationData.gender.id,
                characterCreationData.difficulty.id
            );
        }

        // From here on the loaded or newly created info decides the modes, replacing the values
        // chosen in Awake.
        timedGameMode = currentGameInfo.timedGame;
        storyGameMode = currentGameInfo.isStoryMode;
        minutesInHour = currentGameInfo.minutesInHour;
        hoursInDay = currentGameInfo.hoursInDay;
        daysInMonth = currentGameInfo.daysInMonth;
        monthsInYear = currentGameInfo.monthsInYear;
        year = currentGameInfo.year;
        // Total minutes come from the high score entry keyed by the game timestamp, the same entry
        // that SaveGame updates through UpdateEntry.
        totalMinutesPassed = highScoreManager.GetTotalMinutesPassed(currentGameInfo.gameTimestamp);

        // In editor mode no player is created, which is why InitGame and OnLeaveGame skip player
        // work there.
        if (!inEditorMode) {
            playerGO = Instantiate(playerPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            player = playerGO.GetComponent<Player>();
        }

        if (instance.inEditorMode) {
            cursorManager.gameObject.SetActive(false);
        }
    }

    void Start() {
        // The first GameManager to Awake stays as instance; any later one destroys its own
        // GameObject.
        if (instance != this) {
            // Instance already created/set, so destroy this.
            Destroy(gameObject);
        }
        ig.SetUpUniqueItemsAvailable(currentGameInfo);
        try {
            instance.InitGame();
            GameSaver.UnsetError(gameName, gameVersion, campaign == null ? "null" : campaign.GetId().ToString());
        } catch (Exception e) {
            Debug.LogError(e);
            GameSaver.SetError(gameName, gameVersion, campaign == null ? "null" : campaign.GetId().ToString());
        }
        gameOver = false;
    }

    public void InitGame() {
        doingSetup = true;
        // A fresh scheduler is created on each InitGame, so entities added to an earlier one do
        // not carry over.
        entityScheduler = new EntityScheduler();
        levelManager.InstantiateLevel(currentGameInfo.levelId, null);
        if (!inEditorMode) {
            // When LoadPlayerFromFile returns false, the newly spawned player is saved at once.
            bool firstTimeSavingPlayer = gameSaver.LoadPlayerFromFile(currentGameInfo.gameName, currentGameInfo.gameVersion);
            if (!firstTimeSavingPlayer) {
                gameSaver.SavePlayer(player);
            }
            instance.RegisterEntityInWorld(player.GetUniqueId(), player);
        }
        levelManager.SetUpAfterPlayerLoaded(player);
        RenderLighting();
        if (!inEditorMode) {
            if (timedGameMode) {
                uiHandler.uiTimedGame.gameObject.SetActive(true);
            } else {
                uiHandler.uiTimedGame.gameObject.SetActive(false);
            }
            // Only the first action bar stays visible, which matches the starting value of 0 in
            // currentlyActiveActionBarIndex.
            for (int i = 1; i < actionBars.Length; i++) {
                actionBars[i].gameObject.SetActive(false);
            }
        }
        doingSetup = false;
        Level.ShowRichPresenceIfPossible();
    }

    /// <summary>
    /// The first entity registered under an id is kept. A later call replaces it only if the stored
    /// entry is null, which under Unity's overloaded equality also covers a destroyed entity. For
    /// example, registering B under an id held by a live A leaves A in place.
    /// </summary>
    public void RegisterEntityInWorld(int uniqueId, Entity e) {
        if (!worldEntitiesByUniqueId.ContainsKey(uniqueId)) {
            worldEntitiesByUniqueId.Add(uniqueId, e);
        } else {
            if (worldEntitiesByUniqueId[uniqueId] == null) {
                worldEntitiesByUniqueId.Remove(uniqueId);
                worldEntitiesByUniqueId.Add(uniqueId, e);
            }
        }
    }

    /// <summary>
    /// Unknown or negative ids give null. A returned entity can be one whose object has been
    /// destroyed, which compares equal to null under Unity's equality.
    /// </summary>
    public Entity TryToGetEntity(int uniqueEntityId) {
        // No target, entity N/A
        if (uniqueEntityId >= 0) {
            Entity res = null;
            worldEntitiesByUniqueId.TryGetValue(uniqueEntityId, out res);
            return res;
        }
        return null;
    }

    /// <summary>
    /// Setting gameOver stops Update from ticking the scheduler. The last-game record that Awake
    /// checks is cleared before the death dialog opens.
    /// </summary>
    public void GameOver(Entity perpetrator) {
        gameOver = true;
        GameSaver.ClearLastGame();
        HighScoreManager.OpenHighScoreDiedDialog(perpetrator);
    }

    public void StartingMovementAnimation(int entityUniqueId) {
        entitiesWithAnimationsInProgress.Add(entityUniqueId);
    }

    public void MovementAnimationFinished(int entityUniqueId) {
        entitiesWithAnimationsInProgress.Remove(entityUniqueId);
    }

    public bool EntitiesStillMoving() {
        return entitiesWithAnimationsInProgress.Count > 0;
    }

    public int GetTimeInDaysSinceGameStart() {
        return (int)(totalMinutesPassed / MINUTES_IN_A_DAY);
    }

    /// <summary>
    /// These helpers start coroutines on this component rather than on the actor, so they keep
    /// running as long as the GameManager stays active.
    /// </summary>
    public void DoSpellCastCoroutine(Func<Entity, Tile, int, IEnumerator> SpellCastCoroutine, Entity actor, Tile target, int spellLevel) {
        StartCoroutine(SpellCastCoroutine.Invoke(actor, target, spellLevel));
    }

    public void DoSpellCastCoroutine(Func<Entity, Tile, int, bool, IEnumerator> SpellCastCoroutine, Entity actor, Tile target, int spellLevel, bool wasCritical) {
        StartCoroutine(SpellCastCoroutine.Invoke(actor, target, spellLevel, wasCritical));
    }

    public void DoTalentActionCoroutine(Func<Entity, IEnumerator> ActionCoroutine, Entity actor) {
        StartCoroutine(ActionCoroutine.Invoke(actor));
    }

    public long GetTurnsPassed() {
        return instance.currentGameInfo.turnsPassed;
    }

    /// <summary>
    /// Advances the clock by one turn; whole hours and days carry over, so 120 minutes (a world-map
    /// turn) at 09:35 gives 11:35.
    /// </summary>
    public void TickTime(int minutes) {
        // The day rollover subtracts 24 once, so a single tick carries at most one day, and months
        // are fixed at 30 days and years at 12 months. For example, day 30 at 23:00 plus 60
        // minutes gives 24:00, which becomes day 1 of the next month at 00:00.
        minutesInHour += minutes;
        currentGameInfo.turnsPassed++;
        totalMinutesPassed += minutes;
        if (minutesInHour >= 60) {
            hoursInDay += minutesInHour / 60;
            minutesInHour %= 60;
        }
        if (hoursInDay >= 24) {
            hoursInDay -= 24;
            daysInMonth++;
        }
        if (daysInMonth > 30) {
            daysInMonth = 1;
            monthsInYear++;
        }
        if(monthsInYear > 12) {
            monthsInYear = 1;
            year++;
        }
        // Age rises only when a tick lands exactly on 00:00 of the birthday. A 120-minute tick
        // from 23:30 the day before ends at 01:30 and skips it.
        if(minutesInHour == 0 && hoursInDay == 0 && daysInMonth == player.GetBirthDay() && monthsInYear == player.GetBirthMonth()) {
            player.IncreaseAge();
        }
        RenderLighting();
        levelManager.TickTime();

        // Pending changes are merged before the loop because HashSet rejects changes made while it
        // is being enumerated. If an object is both added and removed in one batch, the removal
        // wins, since ExceptWith runs second.
        callsOnTick.UnionWith(callsOnTickToAdd);
        callsOnTick.ExceptWith(callsOnTickToRemove);
        callsOnTickToAdd.Clear();
        callsOnTickToRemove.Clear();
        foreach (ICallOnGameTick iCallOnGameTick in callsOnTick) {
            iCallOnGameTick.CallOnTick();
        }
        // Changes queued by subscribers during this tick are applied now, so a subscriber added
        // inside CallOnTick is first called on the next tick.
        callsOnTick.UnionWith(callsOnTickToAdd);
        callsOnTick.ExceptWith(callsOnTickToRemove);
        callsOnTickToAdd.Clear();
        callsOnTickToRemove.Clear();
    }

    /// <summary>
    /// Both methods only queue the change; it takes effect when TickTime next merges the pending
    /// sets.
    /// </summary>
    public void AddCallOnTick(ICallOnGameTick iCallOnTick) {
        callsOnTickToAdd.Add(iCallOnTick);
    }

    public void RemoveCallOnTick(ICallOnGameTick iCallOnTick) {
        callsOnTickToRemove.Add(iCallOnTick);
    }

    public void RenderLighting() {
        GeneralLightManager.SetLighting(generalLight, GetCurrentLevel().GetTheme(), hoursInDay, minutesInHour);
    }

    public Level GetCurrentLevel() {
        return levelManager.cl;
    }

    /// <summary>
    /// After loading, each exit in the new level that leads back to fromLevelId is pointed at the
    /// tile the player left from, so going back lands there. The player's movement queue is then
    /// cleared.
    /// </summary>
    public void LoadScene(string levelId, Tile originalLocation, string fromLevelId, bool forceRegeneration) {
        LoadScene(levelId, null, forceRegeneration);
        // Update the new level to link to the old one.
        List<Tile> tilesWithExit = GetCurrentLevel().GetTilesWithExit();
        foreach (Tile t in tilesWithExit) {
            if (t.levelChange.targetLevelId.Equals(fromLevelId)) {
                t.levelChange.targetLocation = new Coordinates(originalLocation.x, originalLocation.y);
                GetCurrentLevel().ReasignLevelChangeLocationByTargetLevel(t.levelChange.targetLevelId, originalLocation);
            }
        }
        if (instance.player != null) {
            instance.player.ClearMovementQueue(instance.player.GetUniqueId());
        }
    }

    public void LoadScene(string levelId, LevelChange fromLevelChange) {
        LoadScene(levelId, fromLevelChange, false);
    }

    public void LoadScene(string levelId, LevelChange fromLevelChange, bool forceRegeneration) {
        doingSetup = true;
        levelManager.InstantiateLevel(levelId, fromLevelChange, forceRegeneration);
        levelManager.SetUpAfterPlayerLoaded(player);
        RenderLighting();
        doingSetup = false;
    }

    private void OnApplicationQuit() {
        OnLeaveGame();
    }

    /// <summary>
    /// A living player outside editor mode triggers a save and records this game as the last one.
    /// Otherwise, unless in story mode, the player's saved data is removed (skipped in editor mode)
    /// and this component is disabled. A dead player in story mode leaves everything as is.
    /// </summary>
    public void OnLeaveGame() {
        Debug.Log("Application ending after " + Time.time + " seconds. Saving...");
        if (!inEditorMode && !player.IsDead()) {
            SaveGame();
            GameSaver.SetLastGame(gameName, campaign, gameVersion);
        } else if(!instance.currentGameInfo.isStoryMode) {
            if (!inEditorMode) {
                gameSaver.RemoveAllData(player.entityName, currentGameInfo.gameVersion);
            }
            enabled = false;
        }
    }

    /// <summary>
    /// Copies the clock back, updates the high score entry with total minutes and soul points,
    /// writes the info and then sets currentGameInfo to null. TickTime, GetTurnsPassed and SaveGame
    /// all read currentGameInfo, so it must be loaded again before they are used.
    /// </summary>
    public void SaveGame() {
        currentGameInfo.minutesInHour = minutesInHour;
        currentGameInfo.hoursInDay = hoursInDay;
        currentGameInfo.daysInMonth = daysInMonth;
        currentGameInfo.monthsInYear = monthsInYear;
        currentGameInfo.year = year;
        highScoreManager.UpdateEntry(currentGameInfo.gameTimestamp, totalMinutesPassed, player.soulPointsAcomulated);
        gameSaver.SaveGame(currentGameInfo);
        currentGameInfo = null;
    }

    /// <summary>
    /// Application.Quit raises OnApplicationQuit, which saves through OnLeaveGame; the Unity editor
    /// ignores the quit call.
    /// </summary>
    public ActionResult CloseGame() {
        Application.Quit();
        return new ActionResult(true, -1, ActionType.GameClosing);
    }

    public void DoEntityCoroutine(Func<Entity, IEnumerator> Coroutine, Entity param) {
        StartCoroutine(Coroutine.Invoke(param));
    }

    /// <summary>
    /// Locks the entity in the scheduler now and unlocks it after the given seconds.
    /// UnlockShedullingAfter only schedules the unlock, for a lock that was set elsewhere.
    /// </summary>
    public void LockShedullingFor(int entityUniqueId, float seconds) {
        entityScheduler.LockShedulling(entityUniqueId);
        StartCoroutine(UnlockShedullingCoroutine(entityUniqueId, seconds));
    }

    public void UnlockShedullingAfter(int entityUniqueId, float seconds) {
        StartCoroutine(UnlockShedullingCoroutine(entityUniqueId, seconds));
    }

    public IEnumerator UnlockShedullingCoroutine(int entityUniqueId, float seconds) {
        yield return new WaitForSeconds(seconds);
        entityScheduler.UnlockShedulling(entityUniqueId);
    }

    /// <summary>
    /// Each frame the scheduler is ticked up to once per entity it holds, stopping early when Tick
    /// returns false. Losing window focus sets isPaused, which halts this until focus returns.
    /// </summary>
    void Update() {
        if (doingSetup) {
            return;
        }
        if (!inEditorMode && !gameOver && !isPaused) {
            if (entitiesWithAnimationsInProgress == null || entitiesWithAnimationsInProgress.Count == 0) {
                for(int i = 0; i < entityScheduler.GetNumEntities(); i++) {
                    if (!entityScheduler.Tick()) {
                        break;
                    }
                }
            }
        }
    }

    void OnApplicationFocus(bool hasFocus) {
        isPaused = !hasFocus;
    }
}
