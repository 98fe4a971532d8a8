using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The host's build of each scene the code loads: its objects are made inactive, wired, then switched on in
/// the order the code needs (the GameManager before everything that reads it).
/// </summary>
public static class Scenes
{
    static readonly List<GameObject> roots = new List<GameObject>();

    public static void Build(string name)
    {
        Watcher.Clear();
        roots.Clear();
        switch (name)
        {
            case "splash": Splash(); break;
            case "mainMenu": MainMenuScene(); break;
            case "main": MainScene(); break;
            case "editor": EditorScene(); break;
            default: throw new ArgumentException("no scene named " + name);
        }
    }

    /// <summary>A scene root, inactive until Start switches the roots on.</summary>
    static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) Wiring.Add(go, t);
        roots.Add(go);
        return go;
    }

    /// <summary>A window: its texts are shown when it opens.</summary>
    static GameObject Window(GameObject parent, string name, bool active = false)
    {
        GameObject go = Wiring.Child(parent, name, active);
        Watcher.windows.Add(go);
        return go;
    }

    static T Window<T>(GameObject parent, string name, bool active = false) where T : Component =>
        Wiring.Share(Window(parent, name, active).AddComponent<T>());

    static Button Button(GameObject parent, string label, Action onClick) => Ui.Button(parent, label, onClick == null ? null : new UnityEngine.Events.UnityAction(onClick));

    /// <summary>Fills what is left, sets the prefabs, then switches the roots on in order.</summary>
    static void Start()
    {
        foreach (GameObject root in roots)
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
                if (c is MonoBehaviour && !Wiring.IsShared(c.GetType())) Wiring.Share(c);
        foreach (GameObject root in roots) Wiring.Fill(root);
        foreach (GameObject root in roots) Prefabs.Fill(root);
        foreach (GameObject root in roots) root.SetActive(true);
    }

    static GameObject Canvas()
    {
        GameObject canvas = Root("Canvas", typeof(RectTransform));
        Root("EventSystem", typeof(EventSystem));
        return canvas;
    }

    static Camera MainCamera(bool smart)
    {
        GameObject go = Root("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        if (smart)
        {
            go.AddComponent<Skybox>();
            go.AddComponent<SmartCamera>();
        }
        return go.GetComponent<Camera>();
    }

    // Splash: one short clip, then the menu.

    static void Splash()
    {
        GameObject go = Root("SplashScreen", typeof(VideoPlayer), typeof(AudioSource));
        MainCamera(false);
        SplashScreenManager splash = go.AddComponent<SplashScreenManager>();
        splash.videoPlayer = go.GetComponent<VideoPlayer>();
        splash.audioSource = go.GetComponent<AudioSource>();
        splash.videosToPlay = new[] { new SplashScreenManager.VideoAndStructure { clip = new VideoClip(3), fadesAtEnd = true, secondsVideoIsCutShort = 0.5 } };
        splash.sceneToLoad = "mainMenu";
        splash.fadeDuration = 0.5;
        Start();
    }

    // Main menu: the menu panel, the four creation menus, the load list and the menu's other screens.

    static void MainMenuScene()
    {
        Wiring.BeginScene(Root("Scene objects", typeof(RectTransform)));
        MainCamera(false);
        Root("CharacterCreator", typeof(CharacterCreator));
        GameObject canvas = Canvas();
        MainMenu menu = Wiring.Share(Wiring.Child(canvas, "MainMenuController").AddComponent<MainMenu>());

        GameObject panel = Window(canvas, "MainMenu", true);
        Button(panel, "Prelude", menu.PlayPreludeBtn);
        menu.mainCampaignButton = Button(panel, "Dawn of Shadows", menu.NewGame);
        menu.challengeDungeonButton = Button(panel, "Challenge Dungeon", menu.NewChallengeDungeon);
        menu.continueGameButton = Button(panel, "Continue", menu.ContinueLastGame);
        Ui.Toggle(panel, "Timed Mode", menu.SetTimedMode);
        Ui.Toggle(panel, "Story Mode", menu.SetStoryMode);
        Button(panel, "English", menu.ChangeLanguageToEnglish);
        menu.japaneseButtonText = Button(panel, "日本語", menu.ChangeLanguageToJapanese).GetComponentInChildren<Text>();
        Button(panel, "Quit", menu.QuitGame);
        menu.loadingMsgGO = Window(canvas, "Loading");
        menu.loadingMsg = Ui.Label(menu.loadingMsgGO, "Tip", "");

        var gender = Window<UIChooseGenderAndDifficultyMenu>(canvas, "Gender and Difficulty");
        gender.mainMenu = menu;
        gender.genderSelectionOptions = new[] { Gender.Id.Male, Gender.Id.Female }.Select(id =>
        {
            Button b = Helper<UIChooseGenderButtonHelper>(gender.gameObject, id.ToString(), h => { h.chooseGenderAndDifficultyMenu = gender; h.genderId = id; }, h => h.Click);
            return new UIChooseGenderAndDifficultyMenu.ButtonByGender { button = b, genderId = id };
        }).ToArray();
        gender.difficultySelectionOptions = new[] { Difficulty.Id.Easy, Difficulty.Id.Normal, Difficulty.Id.Hard }.Select(id =>
        {
            Button b = Helper<UIChooseDifficultyButtonHelper>(gender.gameObject, id.ToString(), h => { h.chooseDifficultyMenu = gender; h.difficultyId = id; }, h => h.Click);
            return new UIChooseGenderAndDifficultyMenu.ButtonByDifficulty { button = b, difficultyId = id, features = DifficultyFeatures(id) };
        }).ToArray();
        gender.confirmSelection = Button(gender.gameObject, "Confirm", gender.ConfirmSelection);
        Button(gender.gameObject, "Back", gender.Back);
        menu.chooseGenderAndDifficultyMenu = gender;

        var race = Window<UIChooseRaceMenu>(canvas, "Race");
        race.mainMenu = menu;
        race.selectionOptions = Race.GetPlayableRaces().Select(r => r.id).OrderBy(id => id).Select(id =>
        {
            Button b = Helper<UIChooseRaceButtonHelper>(race.gameObject, id.ToString(), h => { h.chooseRaceMenu = race; h.raceId = id; }, h => h.Click);
            return new UIChooseRaceMenu.ButtonByRace { button = b, raceId = id, raceFeatures = new[] { new UIChooseRaceMenu.RaceFeature { i18nDescription = "game.mainMenu.chooseRace.origin." + id, color = Color.white } } };
        }).ToArray();
        race.confirmSelection = Button(race.gameObject, "Confirm", race.ConfirmSelection);
        Button(race.gameObject, "Random", race.ChooseRandomAndConfirmSelection);
        Button(race.gameObject, "Back", race.Back);
        menu.chooseRaceMenu = race;

        var cls = Window<UIChooseClassMenu>(canvas, "Class");
        cls.mainMenu = menu;
        cls.selectionOptions = EntityClass.GetPlayableClasses().Select(c => c.id).OrderBy(id => id).Select(id =>
        {
            UIChooseClassButtonHelper helper = null;
            Helper<UIChooseClassButtonHelper>(cls.gameObject, id.ToString(), h =>
            {
                helper = h;
                h.chooseClassMenu = cls;
                h.classType = id;
                h.entityImage = Wiring.Child(h.gameObject, "Picture").AddComponent<Image>();
                h.entityImage.gameObject.AddComponent<UnityEngine.UI.Outline>();
            }, h => h.Click);
            return helper;
        }).ToArray();
        cls.keyClassFeatures = cls.selectionOptions.Select(h => new UIChooseClassMenu.ClassFeature
            { entityClass = h.classType, i18nDescription = "game.mainMenu.chooseClass.learning.curve." + h.classType, color = Color.white }).ToArray();
        cls.charNameInput = (InputField)Wiring.Add(Wiring.Child(cls.gameObject, "Name"), typeof(InputField));
        cls.charNameInput.onValueChanged.AddListener(_ => cls.NameInputFieldChanged());
        cls.randomizeName = Button(cls.gameObject, "Random Name", cls.RandomizeName);
        Button(cls.gameObject, "Random", cls.ChooseRandomAndConfirmSelection);
        cls.confirmSelection = Button(cls.gameObject, "Confirm", cls.ConfirmSelection);
        Button(cls.gameObject, "Back", cls.Back);
        cls.inhibitor = Wiring.Child(cls.gameObject, "Inhibitor", false);
        cls.gameAlreadyExistsDialog = Window(cls.gameObject, "Game Already Exists");
        Ui.Label(cls.gameAlreadyExistsDialog, "Question", "A saved game with this name exists. Replace it?");
        Button(cls.gameAlreadyExistsDialog, "Replace", cls.OverrideAndConfirm);
        Button(cls.gameAlreadyExistsDialog, "Cancel", () => { cls.gameAlreadyExistsDialog.SetActive(false); cls.inhibitor.SetActive(false); });
        menu.chooseClassMenu = cls;

        var prelude = Window<UIPreludeChooseDifficultyMenu>(canvas, "Prelude Difficulty");
        prelude.mainMenu = menu;
        prelude.difficultySelectionOptions = new[] { Difficulty.Id.PreludeEasy, Difficulty.Id.PreludeNormal, Difficulty.Id.PreludeHard }.Select(id =>
        {
            Button b = Helper<UIChooseDifficultyForPreludeButtonHelper>(prelude.gameObject, id.ToString().Replace("Prelude", ""), h => { h.chooseDifficultyMenu = prelude; h.difficultyId = id; }, h => h.Click);
            return new UIPreludeChooseDifficultyMenu.ButtonByDifficulty { button = b, difficultyId = id, features = DifficultyFeatures(id) };
        }).ToArray();
        prelude.confirmSelection = Button(prelude.gameObject, "Confirm", prelude.ConfirmSelection);
        Button(prelude.gameObject, "Back", prelude.Back);
        prelude.inhibitor = Wiring.Child(prelude.gameObject, "Inhibitor", false);
        prelude.gameAlreadyExistsDialog = Window(prelude.gameObject, "Prelude Already Exists");
        Ui.Label(prelude.gameAlreadyExistsDialog, "Question", "A saved prelude exists. Replace it?");
        Button(prelude.gameAlreadyExistsDialog, "Replace", prelude.OverrideAndConfirm);
        Button(prelude.gameAlreadyExistsDialog, "Cancel", () => { prelude.gameAlreadyExistsDialog.SetActive(false); prelude.inhibitor.SetActive(false); });
        menu.chooseDifficultyForPreludeMenu = prelude;

        var load = Window<LoadGameManager>(canvas, "Load Game");
        load.mainMenu = menu;
        load.confirmButton = Button(load.gameObject, "Load", Private(load, "LoadGameEntry"));
        load.deleteButton = Button(load.gameObject, "Delete", load.DeleteGameEntry);
        Button(load.gameObject, "Back", () => { load.gameObject.SetActive(false); menu.ShowMainMenu(); });
        load.overrideWithBackupDialogWindow = Window(load.gameObject, "Restore Backup");
        Ui.Label(load.overrideWithBackupDialogWindow, "Question", "Restore this game from its backup?");
        Button(load.overrideWithBackupDialogWindow, "Restore", () => { load.OverrideGameEntryWithBackup(); load.overrideWithBackupDialogWindow.SetActive(false); });
        Button(load.overrideWithBackupDialogWindow, "Cancel", () => load.overrideWithBackupDialogWindow.SetActive(false));
        menu.loadGameManager = load;
        Button(panel, "Load Game", () => { menu.menuGO.SetActive(false); load.gameObject.SetActive(true); });

        var settings = Window<UISettings>(canvas, "Settings");
        settings.isMainMenu = true;
        SettingsControls(settings);
        SceneData.Music(Wiring.Shared<AudioManager>());
        Button(panel, "Settings", settings.Open);
        var help = Window<UIHelp>(canvas, "Help");
        help.isInMainMenu = true;
        Button(help.gameObject, "Done", help.Done);
        Button(help.gameObject, "Reset Keys", help.ResetControllsToDefaut);
        Button(panel, "Help", help.Open);
        var records = Window<UISpeedRunTables>(canvas, "High Scores");
        records.inTitleScreen = true;
        RecordButtons(records);
        Button(panel, "High Scores", records.Open);
        var achievements = Window<UIAchievementsWindow>(canvas, "Achievements");
        Button(achievements.gameObject, "Close", achievements.Close);
        Button(panel, "Achievements", achievements.Open);
        var soul = Window<UISoulEssence>(canvas, "Soul Essence");
        soul.soulPointsManager = Wiring.Child(soul.gameObject, "SoulPoints").AddComponent<SoulEssenceManager>();
        SoulEssenceButtons(soul);
        Button(soul.gameObject, "Back", () => { soul.gameObject.SetActive(false); menu.ShowMainMenu(); });
        Button(panel, "Soul Essence", () => { menu.menuGO.SetActive(false); soul.gameObject.SetActive(true); });
        var supporters = Window<UISupportersWindow>(canvas, "Supporters");
        SceneData.Supporters(supporters);
        Button(supporters.gameObject, "Close", () => supporters.gameObject.SetActive(false));
        Button(panel, "Supporters", () => supporters.gameObject.SetActive(true));
        Start();
    }

    /// <summary>A button whose helper forwards the click to its menu, as the creation menus' buttons do.</summary>
    static Button Helper<T>(GameObject parent, string label, Action<T> setUp, Func<T, Action> click) where T : MonoBehaviour
    {
        Button b = Ui.Button(parent, label, null);
        T helper = b.gameObject.AddComponent<T>();
        setUp(helper);
        b.onClick.AddListener(new UnityEngine.Events.UnityAction(click(helper)));
        return b;
    }

    static UIChooseGenderAndDifficultyMenu.DifficultyFeature[] DifficultyFeatures(Difficulty.Id id) => new[]
    {
        new UIChooseGenderAndDifficultyMenu.DifficultyFeature { i18nDescription = UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_PREFIX + id, color = Color.white },
    };

    static Action Private(object target, string method) =>
        (Action)Delegate.CreateDelegate(typeof(Action), target, target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, Type.EmptyTypes));

    static void SettingsControls(UISettings s)
    {
        s.masterVolumeSlider = Slider(s.gameObject, "Master Volume", v => s.musicManager.SetMasterVolume(v));
        s.musicVolumeSlider = Slider(s.gameObject, "Music Volume", v => s.musicManager.SetMusicVolume(v));
        s.ambientVolumeSlider = Slider(s.gameObject, "Ambient Volume", v => s.musicManager.SetAmbientVolume(v));
        s.sfxVolumeSlider = Slider(s.gameObject, "SFX Volume", v => s.musicManager.SetSFXVolume(v));
        s.movingAnimationSpeedSlider = Slider(s.gameObject, "Movement Speed", s.ChangeMovementAnimationSpeed);
        s.meleeAnimationSpeedSlider = Slider(s.gameObject, "Melee Speed", s.ChangeMeleeAnimationSpeed);
        s.cameraDistanceSlider = Slider(s.gameObject, "Camera Distance", s.SaveCameraDistanceSliderValue);
        s.shakingEnabled = Ui.Toggle(s.gameObject, "Camera Shaking", _ => s.ToggleCameraShaking());
        s.tutorialEnabled = Ui.Toggle(s.gameObject, "Tutorial", _ => s.ToggleTutorial());
        s.showEnergyBar = Ui.Toggle(s.gameObject, "Energy Bar", _ => s.ToggleEnergyBar());
        s.enableAutoUnlockUnlockables = Ui.Toggle(s.gameObject, "Auto Unlock", _ => s.ToggleAutoUnlockUnlockables());
        s.compressGameSaveFiles = Ui.Toggle(s.gameObject, "Compress Saves", _ => s.ToggleCompressGameSaveFiles());
        s.enableSeasonalEasterEggs = Ui.Toggle(s.gameObject, "Seasonal Events", _ => s.ToggleSeasonalEasterEggEnabled());
        s.battleTextsDropDown = Dropdown(s.gameObject, "Battle Texts", Enum.GetNames(typeof(UIDynamicWorldTextGroup.BattleTextSetting)), s.OnBattleTextsSettingChange);
        s.uiKeyboardSupportDropDown = Dropdown(s.gameObject, "Keyboard Support", Enum.GetNames(typeof(CursorManager.UIPlaystyleSupport)), s.OnKeyboardSupportSettingChange);
        s.frameRate = (InputField)Wiring.Add(Wiring.Child(s.gameObject, "Frame Rate"), typeof(InputField));
        s.restartTutorial = Button(s.gameObject, "Restart Tutorial", s.RestartTutorialMessages);
        Button(s.gameObject, "Play Music", s.PlayMusic);
        Button(s.gameObject, "Done", s.Done);
        TwitchManager twitch = s.twitchConfig = Wiring.Shared<TwitchManager>();
        twitch.channelName = (InputField)Wiring.Add(Wiring.Child(s.gameObject, "Twitch Channel"), typeof(InputField));
        twitch.democracyPositiveKey = (InputField)Wiring.Add(Wiring.Child(s.gameObject, "Twitch Positive Command"), typeof(InputField));
        twitch.democracyNegativeKey = (InputField)Wiring.Add(Wiring.Child(s.gameObject, "Twitch Negative Command"), typeof(InputField));
        twitch.showChat = Ui.Toggle(s.gameObject, "Twitch Chat", _ => { });
        twitch.enableTwitchGameplay = Ui.Toggle(s.gameObject, "Twitch Gameplay", _ => { });
    }

    static Slider Slider(GameObject parent, string name, Action<float> onChange)
    {
        Slider slider = Wiring.Child(parent, name).AddComponent<Slider>();
        slider.onValueChanged.AddListener(v => onChange(v));
        return slider;
    }

    static Dropdown Dropdown(GameObject parent, string name, string[] options, Action onChange)
    {
        var d = (Dropdown)Wiring.Add(Wiring.Child(parent, name), typeof(Dropdown));
        d.AddOptions(options.ToList());
        d.onValueChanged.AddListener(_ => onChange());
        return d;
    }

    static void RecordButtons(UISpeedRunTables r)
    {
        r.eghossBtn = Button(r.gameObject, "Eghoss", r.SelectEghoss);
        r.dawnBtn = Button(r.gameObject, "Dawn", r.SelectDawn);
        r.challengeBtn = Button(r.gameObject, "Challenge", r.SelectChallenge);
        r.easyBtn = Button(r.gameObject, "Easy", r.SelectEasy);
        r.normalBtn = Button(r.gameObject, "Normal", r.SelectNormal);
        r.hardBtn = Button(r.gameObject, "Hard", r.SelectHard);
        r.scoreSeasonDropDown = Dropdown(r.gameObject, "Season", new string[0], r.ChangeSeason);
        Button(r.gameObject, "Close", r.Close);
    }

    static void SoulEssenceButtons(UISoulEssence s)
    {
        s.acquireBtn = Button(s.gameObject, "Acquire", s.AcquireSoulEnhancement);
        s.removeBtn = Button(s.gameObject, "Remove", s.RemoveSoulEnhancement);
        s.toggleActivateBtn = Button(s.gameObject, "Activate", s.ToogleSoulEnhancement);
        s.removeDialog = Window(s.gameObject, "Remove Enhancement");
        s.inhibitor = Wiring.Child(s.gameObject, "Inhibitor", false);
        Button(s.removeDialog, "Confirm", s.RemoveSoulEnhancementConfirm);
        Button(s.removeDialog, "Cancel", () => { s.removeDialog.SetActive(false); s.inhibitor.SetActive(false); });
    }

    // Game scene.

    static void MainScene() => GameScene(false);

    /// <summary>
    /// The game scene: the GameManager with every manager, the level objects, the camera and the UI tree. The
    /// level editor scene is the same with an object named "EditorManager" and the editor's panels.
    /// </summary>
    static void GameScene(bool editor)
    {
        GameObject gmGO = Root("GameManager");
        GameManager gm = Wiring.Share(gmGO.AddComponent<GameManager>());
        GameObject managers = Root("Managers");
        Wiring.BeginScene(Root("Scene objects", typeof(RectTransform)));
        foreach (Type t in new[] { typeof(GameSaver), typeof(StateInputHandler), typeof(SoulEssenceManager), typeof(LevelUpManager), typeof(HighScoreManager),
            typeof(StoryManager), typeof(TutorialManager), typeof(AchievementManager), typeof(TwitchManager), typeof(ShadowFormingManager), typeof(CursorManager),
            typeof(GraphicsManager), typeof(AudioManager), typeof(FXManager), typeof(BodyManager), typeof(FogTransitionManager), typeof(DecorationManager),
            typeof(DungeonThemeManager), typeof(TrapsManager), typeof(TileInteractableManager) })
            Wiring.Share((Component)managers.AddComponent(t));
        gm.generalLight = Wiring.Child(managers, "General Light").AddComponent<Light>();
        GameObject levelGO = Root("LevelManager");
        foreach (Type t in new[] { typeof(LevelManager), typeof(LevelGenerator), typeof(RoomFeatureGenerator), typeof(NPCGenerator), typeof(ItemGenerator) })
            Wiring.Share((Component)levelGO.AddComponent(t));
        MainCamera(!editor).orthographicSize = 6;
        GameObject canvas = Canvas();
        UIHandler ui = Wiring.Share(Wiring.Child(canvas, "UI").AddComponent<UIHandler>());
        gm.uiHandler = ui;
        GameLog log = Wiring.Share(Wiring.Child(canvas, "GameLog").AddComponent<GameLog>());
        log.initialMaxLogEntries = 50;
        UIActionBar bar = Wiring.Share(Wiring.Child(canvas, "ActionBar").AddComponent<UIActionBar>());
        gm.actionBars = new[] { bar };
        gm.actionBarsController = bar.gameObject.AddComponent<UIActionBarsController>();
        gm.dynamicWorldTextsContainer = Wiring.Child(canvas, "World Texts");

        GraphicsManager graphics = managers.GetComponent<GraphicsManager>();
        graphics.minTileSize = 32;
        graphics.maxTileSize = 128;
        graphics.gameZoomSpeed = 1;
        SceneData.Themes(managers.GetComponent<DungeonThemeManager>());
        SceneData.Traps(managers.GetComponent<TrapsManager>());
        SceneData.Interactables(managers.GetComponent<TileInteractableManager>());
        SceneData.Exits(levelGO.GetComponent<LevelGenerator>());
        SceneData.Effects(managers.GetComponent<FXManager>());
        SceneData.Achievements(managers.GetComponent<AchievementManager>());
        SceneData.Stories(managers.GetComponent<StoryManager>());
        SceneData.Bodies(managers.GetComponent<BodyManager>());
        SceneData.Music(managers.GetComponent<AudioManager>());
        SceneData.Fog(managers.GetComponent<FogTransitionManager>());
        SceneData.Cursors(managers.GetComponent<CursorManager>());
        SceneData.Decorations(managers.GetComponent<DecorationManager>());

        // The screens the UI tree holds: those the code opens start hidden; each shows its texts when it opens.
        foreach (Type t in new[] { typeof(UIMenu), typeof(UISettings), typeof(UIHelp), typeof(UIAchievementsWindow), typeof(UISpeedRunTables),
            typeof(UISpeedRunFinished), typeof(UIGameOver), typeof(UIMerchantWindow), typeof(UIPickUpWindow), typeof(UIQuestReward), typeof(UIDecisionPopup),
            typeof(UIAltarOfPowerPopUp), typeof(UIStoryPoint), typeof(UIShadowAdvance), typeof(DebugConsole), typeof(UICharacterInfo), typeof(UIInventoryInfo),
            typeof(UITalentsInfo), typeof(UIQuestsInfo), typeof(UISpellsInfo), typeof(UIMapInfo), typeof(UISpellLearning), typeof(UILevelUpStatsScreen),
            typeof(UILevelUpTalentDrawScreen), typeof(LowHP) })
            Wiring.Share(Window(canvas, t.Name).AddComponent(t));
        Wiring.Shared<UIMenu>().gameSettigns = Wiring.Shared<UISettings>();
        SettingsControls(Wiring.Shared<UISettings>());
        MenuButtons(Wiring.Shared<UIMenu>());
        UILevelUpHandler levelUp = Wiring.Share(Wiring.Child(canvas, "LevelUp").AddComponent<UILevelUpHandler>());
        levelUp.levelUpContainer = Window(levelUp.gameObject, "Level Up");
        SceneData.LevelUp(levelUp);
        UIExtendedGUI sheets = Wiring.Share(Wiring.Child(canvas, "Sheets").AddComponent<UIExtendedGUI>());
        sheets.topExtendedGUIMenu = Wiring.Child(sheets.gameObject, "Sheet Tabs", false);
        UITopGameGUI top = Wiring.Share(Wiring.Child(canvas, "Top").AddComponent<UITopGameGUI>());
        top.currentStatusEffects = Wiring.Share(Wiring.Child(top.gameObject, "Status").AddComponent<UIStatusEffectsGroup>());
        SceneData.StatusEffects(top.currentStatusEffects);
        SceneData.DungeonDifficulty(Wiring.Share(Wiring.Child(canvas, "Difficulty").AddComponent<UIDungeonDifficulty>()));
        SceneData.LowHp(Wiring.Shared<LowHP>());
        SceneData.EquipmentSlots(Wiring.Shared<UIInventoryInfo>());
        Wiring.Shared<TutorialManager>().tutorialContainer = Wiring.Child(canvas, "Tutorials");

        EditorManager editorManager = editor ? EditorObjects(gm, canvas) : null;
        Start();
        // The editor's Start reads the level the GameManager's Start builds, so it starts after it.
        if (editor) editorManager.enabled = true;
    }

    static void MenuButtons(UIMenu m)
    {
        Button(m.gameObject, "Return to Game", m.ReturnToGame);
        Button(m.gameObject, "Settings", m.OpenGameSettings);
        Button(m.gameObject, "Help", m.OpenHelp);
        Button(m.gameObject, "Achievements", m.OpenAchievements);
        Button(m.gameObject, "High Scores", () => GameManager.instance.uiHandler.uiSpeedRunTables.Open());
        Button(m.gameObject, "Exit to Main Menu", m.ExitToMainMenu);
        Button(m.gameObject, "Exit Game", m.ExitGame);
    }

    // Level editor scene.

    static void EditorScene() => GameScene(true);

    static EditorManager EditorObjects(GameManager gm, GameObject canvas)
    {
        GameObject go = Root("EditorManager");
        EditorManager editor = go.AddComponent<EditorManager>();
        editor.instance = gm;
        editor.enabled = false;
        roots.Remove(go);
        roots.Insert(0, go);
        Dropdown campaign = null;
        campaign = Dropdown(canvas, "Campaign", Enum.GetNames(typeof(Campaign.Id)), () => editor.campaign = (Campaign.Id)campaign.value);

        GameObject panel = Wiring.Child(canvas, "Level Editor");
        LevelEditorInputManager tools = panel.AddComponent<LevelEditorInputManager>();
        tools.toolDetails = (RectTransform)Window(panel, "Tool Details").transform;
        tools.preview = Wiring.Child(Wiring.Child(panel, "Preview"), "Image").AddComponent<Image>();
        tools.removeObj = Button(panel, "Remove Tool", tools.SelectRemoveTool);
        tools.addWall = Button(panel, "Wall Tool", tools.SelectAddWallTool);
        tools.addFence = Button(panel, "Fence Tool", tools.SelectAddFenceTool);
        tools.changeDestructibleObstacle = Button(panel, "Destructible Tool", tools.SelectChangeDestructableStatusTool);
        tools.lvlChange = Button(panel, "Level Change Tool", tools.SelectAddLevelChange);
        tools.door = Button(panel, "Door Tool", tools.SelectAddDoorTool);
        tools.monster = Button(panel, "Monster Tool", tools.SelectMonsterTool);
        tools.tileFloor = Button(panel, "Floor Tool", tools.SelectTileFloorTool);
        tools.item = Button(panel, "Item Tool", tools.SelectItemTool);
        tools.level = Button(panel, "Level Tool", tools.SelectLevelTool);
        tools.interactable = Button(panel, "Interactable Tool", tools.SelectInteractableTool);
        tools.decoration = Button(panel, "Decoration Tool", tools.SelectDecorationTool);
        tools.cropMap = Button(panel, "Crop Tool", tools.SelectCropMapTool);
        tools.addRiverBtn = Button(panel, "River Tool", tools.SelectAddRiverTool);
        tools.addRoadBtn = Button(panel, "Road Tool", tools.SelectAddRoadTool);
        Button(panel, "Randomize Floors", tools.RandomizeTileGraphics);
        tools.cropConfirmButton = Button(panel, "Confirm Crop", tools.ConfirmCrop);
        tools.cropConfirmButton.gameObject.SetActive(false);

        var items = tools.editorItemCreation = Window<EditorItemCreation>(panel, "Item Creation");
        items.itemTypesDropdown = Dropdown(items.gameObject, "Item Type", new string[0], items.ItemTypeSet);
        items.itemsTemplatesDropdown = Dropdown(items.gameObject, "Item Template", new string[0], () => { });
        items.itemLvlInput = Field(items.gameObject, "ItemLevel", "1");

        var level = tools.levelEditionDetails = Window<LevelEditionDetails>(panel, "Level Details");
        level.loadExtension = GameSaver.templateExtension;
        level.levelIdField = Field(level.gameObject, "LevelId", "");
        level.dungeonGenerationTypeDropDown = Dropdown(level.gameObject, "Generation Type", new string[0], level.OnDungeonGenerationChange);
        level.dungeonThemeDropDown = Dropdown(level.gameObject, "Theme", new string[0], () => { });
        level.columns = Field(level.gameObject, "Columns", "20");
        level.rows = Field(level.gameObject, "Rows", "15");
        level.dungeonDepth = Field(level.gameObject, "Depth", "0");
        level.dungeonDangerLevel = Field(level.gameObject, "DangerLevel", "1");
        level.goesToLevels = Field(level.gameObject, "GoesTo", "");
        level.avgNumTrapsGenerated = Field(level.gameObject, "AvgTraps", "-1");
        level.trapsLevel = Field(level.gameObject, "TrapsLevel", "0");
        level.trapsLevelDeviation = Field(level.gameObject, "TrapsDeviation", "0");
        level.avgEnemyCount = Field(level.gameObject, "AvgEnemies", "0");
        level.enemiesMinLvl = Field(level.gameObject, "EnemiesMinLvl", "1");
        level.enemiesMaxLvl = Field(level.gameObject, "EnemiesMaxLvl", "1");
        level.floorDecorationChance = Field(level.gameObject, "DecorationChance", "0");
        level.dungeonItemsLvl = Field(level.gameObject, "ItemsLvl", "1");
        level.minNumItems = Field(level.gameObject, "MinItems", "0");
        level.maxNumItems = Field(level.gameObject, "MaxItems", "0");
        level.recursiveRoomGenerationDepth = Field(level.gameObject, "RecursionDepth", "5");
        level.doorCreationChanceOnPassageOpening = Field(level.gameObject, "DoorChance", "0.5");
        level.chanceNoSplit = Field(level.gameObject, "NoSplitChance", "0.5");
        level.minNumInitialSplits = Field(level.gameObject, "MinSplits", "2");
        level.roomGenSplitMinRatio = Field(level.gameObject, "SplitMinRatio", "0.35");
        level.roomGenSplitMaxRatio = Field(level.gameObject, "SplitMaxRatio", "0.65");
        level.maxRoomWidth = Field(level.gameObject, "MaxRoomWidth", "12");
        level.maxRoomHeight = Field(level.gameObject, "MaxRoomHeight", "12");
        level.onlyForCustumizedRegularDungeons = new[] { level.recursiveRoomGenerationDepth, level.doorCreationChanceOnPassageOpening, level.chanceNoSplit,
            level.minNumInitialSplits, level.roomGenSplitMinRatio, level.roomGenSplitMaxRatio, level.maxRoomWidth, level.maxRoomHeight }.Select(f => f.gameObject).ToArray();
        foreach (GameObject custom in level.onlyForCustumizedRegularDungeons) custom.SetActive(false);
        Button(level.gameObject, "Generate", level.GenerateLevel);
        Button(level.gameObject, "Load", level.LoadLevel);
        Button(level.gameObject, "Save", level.SaveLevel);
        level.layeredDungeonToolBtn = Button(level.gameObject, "Layered Dungeon Tool", level.LayeredDungeonToolSelection);
        Button(level.gameObject, "Save Layered Dungeon", level.SaveLayeredDungeon);
        return editor;
    }

    /// <summary>An input field the editor's panels read, with the text the scene gives it.</summary>
    static InputField Field(GameObject parent, string name, string text)
    {
        var field = (InputField)Wiring.Add(Wiring.Child(parent, name), typeof(InputField));
        field.text = text;
        return field;
    }
}
