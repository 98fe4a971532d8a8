/*
 * Builds each scene the game loads entirely in code. Build clears the state left by the last build
 * and hands off to one builder per scene name. Each builder makes inactive roots through Root,
 * which records them in roots, then adds windows, buttons and fields under them. Open runs last:
 * it shares the remaining MonoBehaviours, fills fields, binds the controls table by reflection,
 * fills prefabs and passes the roots to Engine.LoadSceneObjects in list order. Order matters in
 * two places: EditorObjects moves its root to the front of roots, and GameScene enables the
 * EditorManager only after Open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
    /// <summary>
    /// The names Build's switch accepts, spelt the same way; any other string makes Build throw.
    /// </summary>
    public static readonly string[] names = { "splash", "mainMenu", "main", "editor" };
    /// <summary>
    /// Every object made by Root, in creation order, cleared at the start of each Build. Open hands
    /// Engine.LoadSceneObjects an array in this order, so moving a root to the front makes it the
    /// first one loaded.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Clears the previous build's watcher and root list before building, so roots from one scene
    /// never carry into the next.
    /// </summary>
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
            // The match is ordinal and case-sensitive: "Editor" throws, although Watcher and roots
            // have already been cleared by then.
            default: throw new ArgumentException("no scene named " + name);
        }
    }

    /// <summary>A scene root, inactive until Start switches the roots on.</summary>
    static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        // Under Unity's rules, components added to an inactive object get no Awake or OnEnable
        // until it is activated. Deactivating first therefore holds back every component the
        // builders add until the load.
        go.SetActive(false);
        // Each requested type goes through Wiring.Add. Canvas and "Scene objects" pass
        // RectTransform this way.
        foreach (Type t in components) Wiring.Add(go, t);
        // Recording the root here is what puts it in Open's walk and in the load order. Children
        // made with Wiring.Child are not recorded; Open reaches them through their root.
        roots.Add(go);
        return go;
    }

    /// <summary>A window: its texts are shown when it opens.</summary>
    static GameObject Window(GameObject parent, string name, bool active = false)
    {
        // Unlike Root, a window is a child of parent and is not added to roots. It is inactive
        // unless active is true, as it is for the menu panel and the editor panel.
        GameObject go = Wiring.Child(parent, name, active);
        // Windows are also listed in Watcher.windows. QuestTrackerObjects adds its root to this
        // list the same way.
        Watcher.windows.Add(go);
        return go;
    }

    /// <summary>
    /// Adds T to a new window and returns it through Wiring.Share, so the builder's local variable
    /// and the shared instance are the same component.
    /// </summary>
    static T Window<T>(GameObject parent, string name, bool active = false) where T : Component =>
        Wiring.Share(Window(parent, name, active).AddComponent<T>());

    /// <summary>
    /// Wraps the plain Action in a UnityAction for Ui.Button. A null onClick is passed on as null
    /// rather than as a UnityAction wrapping null.
    /// </summary>
    static Button Button(GameObject parent, string label, Action onClick) => Ui.Button(parent, label, onClick == null ? null : new UnityEngine.Events.UnityAction(onClick));

    /// <summary>Fills what is left, wires the windows' buttons, sets the prefabs, then switches the roots on in order.</summary>
    static void Open()
    {
        // First pass: every MonoBehaviour under every root, inactive ones included, whose type is
        // not yet shared gets shared. Components added without Wiring.Share, such as SoulsManager,
        // are picked up here. Once a type is shared it is skipped, so of the three UIActionBar
        // children only bar 1, shared explicitly in GameScene, is ever shared.
        foreach (GameObject root in roots)
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
                if (c is MonoBehaviour && !Wiring.IsShared(c.GetType())) Wiring.Share(c);
        // Fill runs only after every root's components have been shared, so a root built early can
        // be filled with components from roots built later.
        foreach (GameObject root in roots) Wiring.Fill(root);
        // Rows whose type was not shared in this scene are skipped. In the main menu, for example,
        // there is no UIMerchantWindow, so none of its rows bind anything.
        foreach (var (type, field, method) in controls)
            if (Wiring.IsShared(type)) Control(Wiring.Shared(type), field, method);
        // Prefabs are filled after buttons and listeners exist, and before anything is loaded.
        foreach (GameObject root in roots) Prefabs.Fill(root);
        // Engine receives a snapshot of roots in their current order, with the EditorManager root
        // first in the editor scene.
        Engine.LoadSceneObjects(roots.ToArray());
    }

    /// <summary>The buttons of the game's windows and the method each calls; the field, when named, holds the button.</summary>
    static readonly (Type type, string field, string method)[] controls =
    {
        (typeof(UIDecisionPopup), "okBtn", "OkBtnClick"), (typeof(UIDecisionPopup), "cancelBtn", "CancelBtnClick"),
        (typeof(UIQuestReward), null, "Close"), (typeof(UIGameOver), null, "MainGoToMenu"),
        (typeof(UISpeedRunFinished), "highscoreButton", "GoToHighscores"),
        (typeof(UIPickUpWindow), "pickupButton", "PickUpSelected"), (typeof(UIPickUpWindow), "pickupAllButton", "PickUpAll"),
        (typeof(UIPickUpWindow), "compareItemsBtn", "CompareItem"), (typeof(UIPickUpWindow), null, "Close"),
        (typeof(UIMerchantWindow), "buyButton", "BuyItem"), (typeof(UIMerchantWindow), "sellButton", "SellItem"),
        (typeof(UIMerchantWindow), "originalItemsBtn", "ShowOriginalItems"), (typeof(UIMerchantWindow), "soldToItemsBtn", "ShowSoldToItems"),
        (typeof(UIMerchantWindow), "sellItemsBtn", "ShowSellItems"), (typeof(UIMerchantWindow), "compareItemsBtn", "CompareItem"),
        (typeof(UIMerchantWindow), "restockBtn", "ReNewStockIfPossible"), (typeof(UIMerchantWindow), null, "Close"),
        (typeof(UIAltarOfPowerPopUp), "extractRunesBtn", "ExtractRunesClick"), (typeof(UIAltarOfPowerPopUp), "craftLegendaryBtn", "CraftLegendaryClick"),
        (typeof(UIAltarOfPowerPopUp), "forgeBtn", "ForgeClick"), (typeof(UIAltarOfPowerPopUp), "doRuneExtractionBtn", "DoRuneConversionClick"),
        (typeof(UIAltarOfPowerPopUp), "runeOfferingBtn", "OfferRunesClick"), (typeof(UIAltarOfPowerPopUp), "cancelBtn", "CloseBtnClick"),
        (typeof(UIAltarOfPowerPopUp), null, "OkBtnClick"),
        (typeof(UILevelUpHandler), "drawTalentsButton", "GoToTalentSelection"), (typeof(UILevelUpHandler), "finishLevelUpButton", "FinishLevelUp"),
        (typeof(UILevelUpHandler), null, "NextStep"), (typeof(UILevelUpTalentDrawScreen), "reShuffleBtn", "ReShuffle"),
        (typeof(UIStoryPoint), "nextButton", "Close"),
        (typeof(UIGold), "confirmDropBtn", "ConfirmGoldDrop"), (typeof(UIGold), "cancelDropBtn", "CancelGoldDrop"), (typeof(UIGold), null, "DropGoldAction"),
        (typeof(UIExtendedGUI), null, "ShowCharacterInfo"), (typeof(UIExtendedGUI), null, "ShowInventoryInfo"), (typeof(UIExtendedGUI), null, "ShowTalentInfo"),
        (typeof(UIExtendedGUI), null, "ShowQuestsInfo"), (typeof(UIExtendedGUI), "spellsBtn", "ShowSpellsInfoAction"), (typeof(UIExtendedGUI), null, "ShowMapInfoAction"),
        (typeof(UIExtendedGUI), null, "CloseExtendedGUI"),
        (typeof(UIItemDetail), "useBtn", "UseAction"), (typeof(UIItemDetail), "equipBtn", "EquipAction"), (typeof(UIItemDetail), "dropBtn", "DropAction"),
        (typeof(UIItemDetail), "learnBtn", "LearnAction"), (typeof(UISpellLearning), null, "Confirm"), (typeof(UISpellLearning), null, "Close"),
        (typeof(GameLog), "showBtn", "ShowLog"), (typeof(GameLog), "hideBtn", "HideLog"),
        (typeof(UIInventoryHolder), "sortByNameBtn", "SortByName"), (typeof(UIInventoryHolder), "sortByTimeAddedBtn", "SortByTimeOfAddition"),
        (typeof(UIActionBarsController), null, "GoToPreviusActionBar"), (typeof(UIActionBarsController), null, "GoToNextActionBar"),
    };

    /// <summary>The button in the field (or a new one) calls the method; its label says what it does.</summary>
    static void Control(Component c, string field, string method)
    {
        // The regex removes one trailing BtnClick, Click or Action, then Wiring.Words receives the
        // rest. For "OkBtnClick" the leftmost match is "BtnClick", which leaves "Ok".
        // "DropGoldAction" leaves "DropGold", and "Close" has no match and stays unchanged.
        string label = Wiring.Words(System.Text.RegularExpressions.Regex.Replace(method, "(BtnClick|Click|Action)$", ""));
        // Binds by name to a parameterless method on the shared component. A row naming no such
        // method throws here, which stops Open.
        var call = (Action)Delegate.CreateDelegate(typeof(Action), c, method);
        // A null field name, a field holding null, or a field holding a non-Button all leave b
        // null, and a new button is made.
        Button b = field != null ? c.GetType().GetField(field).GetValue(c) as Button : null;
        // The new button goes on the component's own object. For example, UIQuestReward's Close
        // row adds a fresh button to the quest reward window.
        if (b == null) b = Button(c.gameObject, label, call);
        else
        {
            // An existing button keeps its object, but its first Text child (an inactive one
            // counts) is overwritten with the label. The listener is added alongside any it
            // already has. This is how levelUp.drawTalentsButton, made with no click, comes to
            // call GoToTalentSelection.
            b.GetComponentInChildren<Text>(true).text = label;
            b.onClick.AddListener(new UnityEngine.Events.UnityAction(call));
        }
    }

    static GameObject Canvas()
    {
        // The canvas root carries only a RectTransform at this point. The EventSystem is its own
        // root, and like every root it stays inactive until the load.
        GameObject canvas = Root("Canvas", typeof(RectTransform));
        Root("EventSystem", typeof(EventSystem));
        return canvas;
    }

    static Camera MainCamera(bool smart)
    {
        GameObject go = Root("Main Camera", typeof(Camera));
        // Unity's Camera.main looks cameras up by this tag.
        go.tag = "MainCamera";
        // GameScene passes !editor, so the game camera gets a Skybox and SmartCamera. The editor
        // camera gets neither and is given a NavigationController instead.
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
        // Both players sit on the same root so the manager can be handed them with GetComponent
        // below.
        GameObject go = Root("SplashScreen", typeof(VideoPlayer), typeof(AudioSource));
        MainCamera(false);
        SplashScreenManager splash = go.AddComponent<SplashScreenManager>();
        splash.videoPlayer = go.GetComponent<VideoPlayer>();
        splash.audioSource = go.GetComponent<AudioSource>();
        // A single entry, so exactly one clip plays; it fades at its end and is cut 0.5 short.
        splash.videosToPlay = new[] { new SplashScreenManager.VideoAndStructure { clip = new VideoClip(3), fadesAtEnd = true, secondsVideoIsCutShort = 0.5 } };
        // Must match one of the names in the names array for Build to accept it when the menu
        // loads.
        splash.sceneToLoad = "mainMenu";
        splash.fadeDuration = 0.5;
        Open();
    }

    // Main menu: the menu panel, the four creation menus (the difficulty screens with the timed and story mode toggles,
    // whose text they change), the load list and the menu's other screens.

    static void MainMenuScene()
    {
        // The "Scene objects" root is made first and handed to Wiring.BeginScene before any other
        // root exists. GameScene does the same after its GameManager and Managers roots.
        Wiring.BeginScene(Root("Scene objects", typeof(RectTransform)));
        MainCamera(false);
        Root("CharacterCreator", typeof(CharacterCreator));
        GameObject canvas = Canvas();
        // Shared immediately, because the whole menu tree below reads menu and binds to its
        // methods.
        MainMenu menu = Wiring.Share(Wiring.Child(canvas, "MainMenuController").AddComponent<MainMenu>());

        // The only window this scene makes active. Every other screen starts hidden and is shown
        // by its own button.
        GameObject panel = Window(canvas, "MainMenu", true);
        Button(panel, "Prelude", menu.PlayPreludeBtn);
        menu.mainCampaignButton = Button(panel, "Dawn of Shadows", menu.NewGame);
        menu.challengeDungeonButton = Button(panel, "Challenge Dungeon", menu.NewChallengeDungeon);
        menu.continueGameButton = Button(panel, "Continue", menu.ContinueLastGame);
        Button(panel, "English", menu.ChangeLanguageToEnglish);
        // Keeps the button's Text rather than the Button itself, so the menu can change the label.
        menu.japaneseButtonText = Button(panel, "日本語", menu.ChangeLanguageToJapanese).GetComponentInChildren<Text>();
        Button(panel, "Quit", menu.QuitGame);
        menu.loadingMsgGO = Window(canvas, "Loading");
        // Tip starts empty; menu.loadingMsg is the label the menu writes into.
        menu.loadingMsg = Ui.Label(menu.loadingMsgGO, "Tip", "");

        var gender = Window<UIChooseGenderAndDifficultyMenu>(canvas, "Gender and Difficulty");
        gender.mainMenu = menu;
        // Two helper buttons, Male then Female. Each helper's setUp runs before Helper returns, so
        // the helper already knows its menu and id when the click listener is attached.
        gender.genderSelectionOptions = new[] { Gender.Id.Male, Gender.Id.Female }.Select(id =>
        {
            // The label is the enum's name, so the button for Gender.Id.Male reads "Male".
            Button b = Helper<UIChooseGenderButtonHelper>(gender.gameObject, id.ToString(), h => { h.chooseGenderAndDifficultyMenu = gender; h.genderId = id; }, h => h.Click);
            return new UIChooseGenderAndDifficultyMenu.ButtonByGender { button = b, genderId = id };
        }).ToArray();
        // Three difficulties in the order Easy, Normal, Hard. Each entry's single feature comes
        // from DifficultyFeatures.
        gender.difficultySelectionOptions = new[] { Difficulty.Id.Easy, Difficulty.Id.Normal, Difficulty.Id.Hard }.Select(id =>
        {
            Button b = Helper<UIChooseDifficultyButtonHelper>(gender.gameObject, id.ToString(), h => { h.chooseDifficultyMenu = gender; h.difficultyId = id; }, h => h.Click);
            return new UIChooseGenderAndDifficultyMenu.ButtonByDifficulty { button = b, difficultyId = id, features = DifficultyFeatures(id) };
        }).ToArray();
        // These toggles call the MainMenu setters directly. The prelude window adds two more bound
        // to the same setters, so the timed and story settings do not depend on which window was
        // used.
        Ui.Toggle(gender.gameObject, "Timed Mode", menu.SetTimedMode);
        Ui.Toggle(gender.gameObject, "Story Mode", menu.SetStoryMode);
        gender.confirmSelection = Button(gender.gameObject, "Confirm", gender.ConfirmSelection);
        Button(gender.gameObject, "Back", gender.Back);
        menu.chooseGenderAndDifficultyMenu = gender;

        var race = Window<UIChooseRaceMenu>(canvas, "Race");
        race.mainMenu = menu;
        // Ids are sorted, so the button order does not depend on the order GetPlayableRaces
        // returns.
        race.selectionOptions = Race.GetPlayableRaces().Select(r => r.id).OrderBy(id => id).Select(id =>
        {
            Button b = Helper<UIChooseRaceButtonHelper>(race.gameObject, id.ToString(), h => { h.chooseRaceMenu = race; h.raceId = id; }, h => h.Click);
            // One white feature per race, keyed "game.mainMenu.chooseRace.origin." plus the id's
            // string; an id printing as X gives "game.mainMenu.chooseRace.origin.X".
            return new UIChooseRaceMenu.ButtonByRace { button = b, raceId = id, raceFeatures = new[] { new UIChooseRaceMenu.RaceFeature { i18nDescription = "game.mainMenu.chooseRace.origin." + id, color = Color.white } } };
        }).ToArray();
        race.confirmSelection = Button(race.gameObject, "Confirm", race.ConfirmSelection);
        Button(race.gameObject, "Random", race.ChooseRandomAndConfirmSelection);
        Button(race.gameObject, "Back", race.Back);
        menu.chooseRaceMenu = race;

        var cls = Window<UIChooseClassMenu>(canvas, "Class");
        cls.mainMenu = menu;
        // Unlike the race and difficulty menus, selectionOptions here holds the helpers, not the
        // Buttons.
        cls.selectionOptions = EntityClass.GetPlayableClasses().Select(c => c.id).OrderBy(id => id).Select(id =>
        {
            // Captured from setUp, which Helper runs before it returns, so the value returned
            // below is never null.
            UIChooseClassButtonHelper helper = null;
            Helper<UIChooseClassButtonHelper>(cls.gameObject, id.ToString(), h =>
            {
                helper = h;
                h.chooseClassMenu = cls;
                h.classType = id;
                // Each class button has a "Picture" child carrying the Image the helper shows,
                // with an Outline on that same child.
                h.entityImage = Wiring.Child(h.gameObject, "Picture").AddComponent<Image>();
                h.entityImage.gameObject.AddComponent<UnityEngine.UI.Outline>();
            }, h => h.Click);
            return helper;
        }).ToArray();
        // Built from selectionOptions after it is set, so features line up one-to-one and in order
        // with the class buttons.
        cls.keyClassFeatures = cls.selectionOptions.Select(h => new UIChooseClassMenu.ClassFeature
            { entityClass = h.classType, i18nDescription = "game.mainMenu.chooseClass.learning.curve." + h.classType, color = Color.white }).ToArray();
        cls.charNameInput = (InputField)Wiring.Add(Wiring.Child(cls.gameObject, "Name"), typeof(InputField));
        // The typed value is discarded; the menu is only told that the name changed.
        cls.charNameInput.onValueChanged.AddListener(_ => cls.NameInputFieldChanged());
        cls.randomizeName = Button(cls.gameObject, "Random Name", cls.RandomizeName);
        Button(cls.gameObject, "Random", cls.ChooseRandomAndConfirmSelection);
        cls.confirmSelection = Button(cls.gameObject, "Confirm", cls.ConfirmSelection);
        Button(cls.gameObject, "Back", cls.Back);
        // Starts inactive. The dialog's Cancel hides both the dialog and this object, while
        // Replace is left to cls.OverrideAndConfirm.
        cls.inhibitor = Wiring.Child(cls.gameObject, "Inhibitor", false);
        cls.gameAlreadyExistsDialog = Window(cls.gameObject, "Game Already Exists");
        Ui.Label(cls.gameAlreadyExistsDialog, "Question", "A saved game with this name exists. Replace it?");
        Button(cls.gameAlreadyExistsDialog, "Replace", cls.OverrideAndConfirm);
        // Closes the dialog without replacing anything: both the dialog and the inhibitor are
        // hidden.
        Button(cls.gameAlreadyExistsDialog, "Cancel", () => { cls.gameAlreadyExistsDialog.SetActive(false); cls.inhibitor.SetActive(false); });
        menu.chooseClassMenu = cls;

        var prelude = Window<UIPreludeChooseDifficultyMenu>(canvas, "Prelude Difficulty");
        prelude.mainMenu = menu;
        prelude.difficultySelectionOptions = new[] { Difficulty.Id.PreludeEasy, Difficulty.Id.PreludeNormal, Difficulty.Id.PreludeHard }.Select(id =>
        {
            // The word "Prelude" is removed from the label, so PreludeHard shows as "Hard".
            Button b = Helper<UIChooseDifficultyForPreludeButtonHelper>(prelude.gameObject, id.ToString().Replace("Prelude", ""), h => { h.chooseDifficultyMenu = prelude; h.difficultyId = id; }, h => h.Click);
            return new UIPreludeChooseDifficultyMenu.ButtonByDifficulty { button = b, difficultyId = id, features = DifficultyFeatures(id) };
        }).ToArray();
        Ui.Toggle(prelude.gameObject, "Timed Mode", menu.SetTimedMode);
        Ui.Toggle(prelude.gameObject, "Story Mode", menu.SetStoryMode);
        prelude.confirmSelection = Button(prelude.gameObject, "Confirm", prelude.ConfirmSelection);
        Button(prelude.gameObject, "Back", prelude.Back);
        // Same inhibitor and replace-dialog pattern as the class menu.
        prelude.inhibitor = Wiring.Child(prelude.gameObject, "Inhibitor", false);
        prelude.gameAlreadyExistsDialog = Window(prelude.gameObject, "Prelude Already Exists");
        Ui.Label(prelude.gameAlreadyExistsDialog, "Question", "A saved prelude exists. Replace it?");
        Button(prelude.gameAlreadyExistsDialog, "Replace", prelude.OverrideAndConfirm);
        Button(prelude.gameAlreadyExistsDialog, "Cancel", () => { prelude.gameAlreadyExistsDialog.SetActive(false); prelude.inhibitor.SetActive(false); });
        menu.chooseDifficultyForPreludeMenu = prelude;

        var load = Window<LoadGameManager>(canvas, "Load Game");
        load.mainMenu = menu;
        // Bound through Private, which also finds non-public methods, unlike the method groups
        // used for the other buttons.
        load.confirmButton = Button(load.gameObject, "Load", Private(load, "LoadGameEntry"));
        load.deleteButton = Button(load.gameObject, "Delete", load.DeleteGameEntry);
        // Hides the load window and asks the menu to show itself again.
        Button(load.gameObject, "Back", () => { load.gameObject.SetActive(false); menu.ShowMainMenu(); });
        load.overrideWithBackupDialogWindow = Window(load.gameObject, "Restore Backup");
        Ui.Label(load.overrideWithBackupDialogWindow, "Question", "Restore this game from its backup?");
        // Restores first, then closes the dialog.
        Button(load.overrideWithBackupDialogWindow, "Restore", () => { load.OverrideGameEntryWithBackup(); load.overrideWithBackupDialogWindow.SetActive(false); });
        Button(load.overrideWithBackupDialogWindow, "Cancel", () => load.overrideWithBackupDialogWindow.SetActive(false));
        menu.loadGameManager = load;
        // menu.menuGO is read when the button is clicked, not now, so it only needs to be set by
        // then. It is not assigned anywhere in this builder.
        Button(panel, "Load Game", () => { menu.menuGO.SetActive(false); load.gameObject.SetActive(true); });

        var settings = Window<UISettings>(canvas, "Settings");
        // Marks this settings window as the main menu's. The same SettingsControls builder serves
        // the pause menu's copy in GameScene.
        settings.isMainMenu = true;
        SettingsControls(settings);
        SceneData.Music(Wiring.Shared<AudioManager>());
        Button(panel, "Settings", settings.Open);
        var help = Window<UIHelp>(canvas, "Help");
        help.isInMainMenu = true;
        Button(panel, "Help", help.Open);
        var records = Window<UISpeedRunTables>(canvas, "High Scores");
        records.inTitleScreen = true;
        Button(panel, "High Scores", records.Open);
        var achievements = Window<UIAchievementsWindow>(canvas, "Achievements");
        // The assignment happens inside the argument, so achievements.achievementManager and
        // SceneData.Achievements get the same instance.
        SceneData.Achievements(achievements.achievementManager = Wiring.Shared<AchievementManager>());
        Button(panel, "Achievements", achievements.Open);
        // The same builder as the pause menu's, so these three screens have the same buttons in
        // both scenes.
        ScreenButtons(help, achievements, records);
        var soul = Window<UISoulEssence>(canvas, "Soul Essence");
        // This SoulEssenceManager is not shared here; Open's first pass shares it if no component
        // of that type is shared yet.
        soul.soulPointsManager = Wiring.Child(soul.gameObject, "SoulPoints").AddComponent<SoulEssenceManager>();
        SoulEssenceButtons(soul);
        Button(soul.gameObject, "Back", () => { soul.gameObject.SetActive(false); menu.ShowMainMenu(); });
        Button(panel, "Soul Essence", () => { menu.menuGO.SetActive(false); soul.gameObject.SetActive(true); });
        var supporters = Window<UISupportersWindow>(canvas, "Supporters");
        SceneData.Supporters(supporters);
        Button(supporters.gameObject, "Close", () => supporters.gameObject.SetActive(false));
        Button(panel, "Supporters", () => supporters.gameObject.SetActive(true));
        // Runs over every Selectable under the canvas, inactive ones included, before Open.
        // Buttons that Open later adds through the controls table are not covered. A control whose
        // object name is a key gets a LocalizedText on its first Text; for example "High Scores"
        // gets "ui.mainMenu.leaderboards". Every "Back" shares one key. "English", "日本語" and the
        // slider names are not keys, so they keep their literal text.
        foreach (Selectable control in canvas.GetComponentsInChildren<Selectable>(true))
            if (menuLabels.TryGetValue(control.name, out string key))
                control.GetComponentInChildren<Text>(true).gameObject.AddComponent<SmartLocalization.Editor.LocalizedText>().localizedKey = "ui.mainMenu." + key;
        Open();
    }

    /// <summary>The menu's controls whose labels are LocalizedText, by name, and their keys; the language buttons keep their own names.</summary>
    static readonly Dictionary<string, string> menuLabels = new Dictionary<string, string>
    {
        ["Prelude"] = "prelude", ["Dawn of Shadows"] = "mainCampaign", ["Challenge Dungeon"] = "challengeDungeon", ["Continue"] = "continue",
        ["Quit"] = "quit", ["Load Game"] = "load", ["Settings"] = "settings", ["Help"] = "help", ["High Scores"] = "leaderboards",
        ["Achievements"] = "achievements", ["Soul Essence"] = "soulEssence", ["Supporters"] = "supporters", ["Back"] = "back",
        ["Timed Mode"] = "timedMode", ["Story Mode"] = "storyMode", ["Random Name"] = "randomName", ["Load"] = "load", ["Delete"] = "delete",
    };

    /// <summary>A button whose helper forwards the click to its menu, as the creation menus' buttons do.</summary>
    static Button Helper<T>(GameObject parent, string label, Action<T> setUp, Func<T, Action> click) where T : MonoBehaviour
    {
        // The button is made with no click. Its helper is added to the button's own object.
        Button b = Ui.Button(parent, label, null);
        T helper = b.gameObject.AddComponent<T>();
        // setUp runs before click is evaluated, so click(helper) binds to a helper whose fields
        // are already set.
        setUp(helper);
        // click(helper) is called once here to produce the delegate, e.g. h => h.Click gives the
        // helper's Click method bound to that helper.
        b.onClick.AddListener(new UnityEngine.Events.UnityAction(click(helper)));
        return b;
    }

    /// <summary>
    /// One white feature whose key is the difficulty prefix plus the enum name, e.g. the prefix
    /// followed by "Hard" for Difficulty.Id.Hard. The prelude menu uses this too.
    /// </summary>
    static UIChooseGenderAndDifficultyMenu.DifficultyFeature[] DifficultyFeatures(Difficulty.Id id) => new[]
    {
        new UIChooseGenderAndDifficultyMenu.DifficultyFeature { i18nDescription = UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_PREFIX + id, color = Color.white },
    };

    /// <summary>
    /// Looks up an instance method, public or non-public, that takes no parameters. If none
    /// matches, GetMethod returns null and CreateDelegate throws ArgumentNullException.
    /// </summary>
    static Action Private(object target, string method) =>
        (Action)Delegate.CreateDelegate(typeof(Action), target, target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, Type.EmptyTypes));

    static void SettingsControls(UISettings s)
    {
        // The volume lambdas read s.musicManager when a value changes, not now, so that field only
        // needs to be set before the first change.
        s.masterVolumeSlider = Slider(s.gameObject, "Master Volume", v => s.musicManager.SetMasterVolume(v));
        s.musicVolumeSlider = Slider(s.gameObject, "Music Volume", v => s.musicManager.SetMusicVolume(v));
        s.ambientVolumeSlider = Slider(s.gameObject, "Ambient Volume", v => s.musicManager.SetAmbientVolume(v));
        s.sfxVolumeSlider = Slider(s.gameObject, "SFX Volume", v => s.musicManager.SetSFXVolume(v));
        // Only the lower bound of each volume slider changes; it is set after all four sliders
        // exist.
        foreach (Slider volume in new[] { s.masterVolumeSlider, s.musicVolumeSlider, s.ambientVolumeSlider, s.sfxVolumeSlider }) volume.minValue = -80;
        s.movingAnimationSpeedSlider = Slider(s.gameObject, "Movement Speed", s.ChangeMovementAnimationSpeed);
        s.meleeAnimationSpeedSlider = Slider(s.gameObject, "Melee Speed", s.ChangeMeleeAnimationSpeed);
        s.cameraDistanceSlider = Slider(s.gameObject, "Camera Distance", s.SaveCameraDistanceSliderValue);
        // A second listener, added after the save handler. Each camera distance value is both
        // saved and sent to the graphics manager.
        s.cameraDistanceSlider.onValueChanged.AddListener(v => s.graphicsManager.SetCameraDistance(v));
        // The toggles ignore the new bool. Each handler flips its own setting rather than reading
        // the toggle's state.
        s.shakingEnabled = Ui.Toggle(s.gameObject, "Camera Shaking", _ => s.ToggleCameraShaking());
        s.tutorialEnabled = Ui.Toggle(s.gameObject, "Tutorial", _ => s.ToggleTutorial());
        s.showEnergyBar = Ui.Toggle(s.gameObject, "Energy Bar", _ => s.ToggleEnergyBar());
        s.enableAutoUnlockUnlockables = Ui.Toggle(s.gameObject, "Auto Unlock", _ => s.ToggleAutoUnlockUnlockables());
        s.compressGameSaveFiles = Ui.Toggle(s.gameObject, "Compress Saves", _ => s.ToggleCompressGameSaveFiles());
        s.enableSeasonalEasterEggs = Ui.Toggle(s.gameObject, "Seasonal Events", _ => s.ToggleSeasonalEasterEggEnabled());
        // Option i is the i-th name Enum.GetNames returns, which follows the enum's value order.
        // The handler receives no index.
        s.battleTextsDropDown = Dropdown(s.gameObject, "Battle Texts", Enum.GetNames(typeof(UIDynamicWorldTextGroup.BattleTextSetting)), s.OnBattleTextsSettingChange);
        s.uiKeyboardSupportDropDown = Dropdown(s.gameObject, "Keyboard Support", Enum.GetNames(typeof(CursorManager.UIPlaystyleSupport)), s.OnKeyboardSupportSettingChange);
        // No listener is added here; the settings window keeps the field itself.
        s.frameRate = (InputField)Wiring.Add(Wiring.Child(s.gameObject, "Frame Rate"), typeof(InputField));
        s.restartTutorial = Button(s.gameObject, "Restart Tutorial", s.RestartTutorialMessages);
        Button(s.gameObject, "Play Music", s.PlayMusic);
        Button(s.gameObject, "Done", s.Done);
        // The chained assignment makes s.twitchConfig and the local twitch the same shared
        // TwitchManager.
        TwitchManager twitch = s.twitchConfig = Wiring.Shared<TwitchManager>();
        twitch.channelName = (InputField)Wiring.Add(Wiring.Child(s.gameObject, "Twitch Channel"), typeof(InputField));
        twitch.democracyPositiveKey = (InputField)Wiring.Add(Wiring.Child(s.gameObject, "Twitch Positive Command"), typeof(InputField));
        twitch.democracyNegativeKey = (InputField)Wiring.Add(Wiring.Child(s.gameObject, "Twitch Negative Command"), typeof(InputField));
        // Given empty handlers: the manager holds the Toggle objects themselves.
        twitch.showChat = Ui.Toggle(s.gameObject, "Twitch Chat", _ => { });
        twitch.enableTwitchGameplay = Ui.Toggle(s.gameObject, "Twitch Gameplay", _ => { });
    }

    static Slider Slider(GameObject parent, string name, Action<float> onChange)
    {
        Slider slider = Wiring.Child(parent, name).AddComponent<Slider>();
        // Adapts the Action<float> to the Slider's UnityAction<float>.
        slider.onValueChanged.AddListener(v => onChange(v));
        return slider;
    }

    static Dropdown Dropdown(GameObject parent, string name, string[] options, Action onChange)
    {
        // Options are added in array order. Callers that pass an empty array get a dropdown with
        // no options here.
        var d = (Dropdown)Wiring.Add(Wiring.Child(parent, name), typeof(Dropdown));
        d.AddOptions(options.ToList());
        // The selected index is dropped; onChange reads the dropdown itself if it needs the value.
        d.onValueChanged.AddListener(_ => onChange());
        return d;
    }

    /// <summary>The buttons of the screens the menu and the pause menu share: help, achievements and high scores.</summary>
    static void ScreenButtons(UIHelp help, UIAchievementsWindow achievements, UISpeedRunTables r)
    {
        Button(help.gameObject, "Done", help.Done);
        Button(help.gameObject, "Reset Keys", help.ResetControllsToDefaut);
        Button(achievements.gameObject, "Close", achievements.Close);
        // The records window keeps the six filter buttons as fields.
        r.eghossBtn = Button(r.gameObject, "Eghoss", r.SelectEghoss);
        r.dawnBtn = Button(r.gameObject, "Dawn", r.SelectDawn);
        r.challengeBtn = Button(r.gameObject, "Challenge", r.SelectChallenge);
        r.easyBtn = Button(r.gameObject, "Easy", r.SelectEasy);
        r.normalBtn = Button(r.gameObject, "Normal", r.SelectNormal);
        r.hardBtn = Button(r.gameObject, "Hard", r.SelectHard);
        // Starts with no seasons; the season list is not filled here.
        r.scoreSeasonDropDown = Dropdown(r.gameObject, "Season", new string[0], r.ChangeSeason);
        Button(r.gameObject, "Close", r.Close);
        // Each heading is added just before the container it describes, which keeps the two labels
        // and containers in that order among the window's children.
        Ui.Label(r.gameObject, "Local Heading", "Your records:");
        r.localRecordsContainer = Wiring.Child(r.gameObject, "Local Records");
        Ui.Label(r.gameObject, "Global Heading", "World records:");
        r.globalRecordsContainer = Wiring.Child(r.gameObject, "Global Records");
    }

    /// <summary>
    /// The end-of-run screen's name field, whose placeholder the screen tints when it is left empty, and the button
    /// that goes on without a record, labelled by the screen (story mode or not); the timed game's hourglass, whose
    /// sand runs from full through half and low to empty over the turn (its clip lasts 6 s at speed 1) and which goes
    /// back to rest when stopped.
    /// </summary>
    static void RunEndControls(UISpeedRunFinished finished, UITimedGame timed)
    {
        finished.input = (InputField)Wiring.Add(Wiring.Child(finished.gameObject, "Name"), typeof(InputField));
        // The placeholder label is made on the input's own object.
        finished.input.placeholder = Ui.Label(finished.input.gameObject, "Placeholder", "Enter a name for the record");
        finished.input.onValueChanged.AddListener(_ => finished.InputEdited());
        // Keeps only the Text, which the end-of-run screen relabels.
        finished.noHighscoreButtonText = Button(finished.gameObject, "Ignore Highscores", finished.IgnoreHighscores).GetComponentInChildren<Text>();
        timed.hourGlasses = Wiring.Child(timed.gameObject, "Hourglass").AddComponent<Animator>();
        // The default state is "Resting". Two transitions have no source state: one on
        // "BackToBaseState" back to Resting and one on "Animate" to Full. Three timed steps
        // follow, Full→Half→Low→Empty, each with 2, and together they give the 6 s the summary
        // states.
        timed.hourGlasses.runtimeAnimatorController = Prefabs.Controller("Resting", null, (null, "BackToBaseState", 0, "Resting"),
            (null, "Animate", 0, "Full"), ("Full", null, 2, "Half"), ("Half", null, 2, "Low"), ("Low", null, 2, "Empty"));
    }

    static void SoulEssenceButtons(UISoulEssence s)
    {
        s.acquireBtn = Button(s.gameObject, "Acquire", s.AcquireSoulEnhancement);
        s.removeBtn = Button(s.gameObject, "Remove", s.RemoveSoulEnhancement);
        s.toggleActivateBtn = Button(s.gameObject, "Activate", s.ToogleSoulEnhancement);
        // Same dialog and inhibitor pattern as the creation menus. The question label starts empty
        // and the window fills it.
        s.removeDialog = Window(s.gameObject, "Remove Enhancement");
        s.removeDialogText = Ui.Label(s.removeDialog, "Question", "");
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
        // The GameManager root is made first, so it heads roots in the game scene. In the editor
        // scene, EditorObjects moves the EditorManager root ahead of it.
        GameManager gm = Root("GameManager").AddComponent<GameManager>();
        GameObject managers = Root("Managers");
        Wiring.BeginScene(Root("Scene objects", typeof(RectTransform)));
        // One component of each type on the single Managers object, each shared as it is added.
        foreach (Type t in new[] { typeof(GameSaver), typeof(StateInputHandler), typeof(SoulEssenceManager), typeof(LevelUpManager), typeof(HighScoreManager),
            typeof(StoryManager), typeof(TutorialManager), typeof(AchievementManager), typeof(TwitchManager), typeof(ShadowFormingManager),
            typeof(GraphicsManager), typeof(AudioManager), typeof(FXManager), typeof(BodyManager), typeof(FogTransitionManager), typeof(DecorationManager),
            typeof(DungeonThemeManager), typeof(TrapsManager), typeof(TileInteractableManager) })
            Wiring.Share(managers.AddComponent(t));
        // The editor deactivates the cursor manager's object, so it has one of its own.
        Wiring.Share(Wiring.Child(managers, "Cursor Manager").AddComponent<CursorManager>());
        // The light goes on a child of Managers and is handed to the GameManager.
        gm.generalLight = Wiring.Child(managers, "General Light").AddComponent<Light>();
        GameObject levelGO = Root("LevelManager");
        // The level manager and the four generators share one object.
        foreach (Type t in new[] { typeof(LevelManager), typeof(LevelGenerator), typeof(RoomFeatureGenerator), typeof(NPCGenerator), typeof(ItemGenerator) })
            Wiring.Share(levelGO.AddComponent(t));
        GameObject world = Root("World effects");
        // Not shared here; Open's first pass shares it.
        world.AddComponent<SoulsManager>();
        SceneData.Clouds(world.AddComponent<CloudManager>());
        Camera camera = MainCamera(!editor);
        // In Unity this is half the view's height in world units.
        camera.orthographicSize = 6;
        if (editor) camera.gameObject.AddComponent<NavigationController>();
        GameObject canvas = Canvas();
        UIHandler ui = Wiring.Share(Wiring.Child(canvas, "UI").AddComponent<UIHandler>());
        gm.uiHandler = ui;
        GameLog log = Wiring.Share(Wiring.Child(canvas, "GameLog").AddComponent<GameLog>());
        // The log starts with room for 50 entries.
        log.initialMaxLogEntries = 50;
        GameObject bars = Wiring.Child(canvas, "ActionBars");
        // Three bars named "ActionBar 1" to "ActionBar 3"; Range(1, 3) yields 1, 2, 3.
        gm.actionBars = Enumerable.Range(1, 3).Select(i => Wiring.Child(bars, "ActionBar " + i).AddComponent<UIActionBar>()).ToArray();
        // Only bar 1 is shared, so anything asking Wiring for the UIActionBar gets bar 1. Open's
        // first pass then skips bars 2 and 3, because their type is already shared.
        Wiring.Share(gm.actionBars[0]);
        gm.actionBarsController = bars.AddComponent<UIActionBarsController>();
        gm.dynamicWorldTextsContainer = Wiring.Child(canvas, "World Texts");

        GraphicsManager graphics = managers.GetComponent<GraphicsManager>();
        // Tile size runs from 32 to 128, with zoom speed 1.
        graphics.minTileSize = 32;
        graphics.maxTileSize = 128;
        graphics.gameZoomSpeed = 1;
        // Every SceneData call comes after all the managers and generators have been added, so
        // each receives an existing component.
        SceneData.Themes(managers.GetComponent<DungeonThemeManager>());
        SceneData.Traps(managers.GetComponent<TrapsManager>());
        SceneData.Interactables(managers.GetComponent<TileInteractableManager>());
        SceneData.Exits(levelGO.GetComponent<LevelGenerator>());
        SceneData.RoomFeatures(levelGO.GetComponent<RoomFeatureGenerator>());
        SceneData.Effects(managers.GetComponent<FXManager>());
        SceneData.Achievements(managers.GetComponent<AchievementManager>());
        SceneData.Stories(managers.GetComponent<StoryManager>());
        SceneData.Bodies(managers.GetComponent<BodyManager>());
        SceneData.Music(managers.GetComponent<AudioManager>());
        SceneData.Fog(managers.GetComponent<FogTransitionManager>());
        SceneData.Cursors(Wiring.Shared<CursorManager>());
        SceneData.Decorations(managers.GetComponent<DecorationManager>());

        // The screens the UI tree holds: those the code opens start hidden; each shows its texts when it opens.
        foreach (Type t in new[] { typeof(UIMenu), typeof(UISettings), typeof(UIHelp), typeof(UIAchievementsWindow), typeof(UISpeedRunTables),
            typeof(UISpeedRunFinished), typeof(UIGameOver), typeof(UIMerchantWindow), typeof(UIPickUpWindow), typeof(UIQuestReward), typeof(UIDecisionPopup),
            typeof(UIAltarOfPowerPopUp), typeof(UIStoryPoint), typeof(UIShadowAdvance), typeof(DebugConsole), typeof(UICharacterInfo), typeof(UIInventoryInfo),
            typeof(UITalentsInfo), typeof(UIQuestsInfo), typeof(UISpellsInfo), typeof(UIMapInfo), typeof(UISpellLearning), typeof(UILevelUpStatsScreen),
            typeof(UILevelUpTalentDrawScreen), typeof(LowHP), typeof(UITimedGame) })
            Wiring.Share(Window(canvas, t.Name).AddComponent(t));
        // Every screen from the loop above is shared by now, so these Wiring.Shared lookups find
        // the window components.
        Wiring.Shared<UIMenu>().gameSettigns = Wiring.Shared<UISettings>();
        SettingsControls(Wiring.Shared<UISettings>());
        MenuButtons(Wiring.Shared<UIMenu>());
        ScreenButtons(Wiring.Shared<UIHelp>(), Wiring.Shared<UIAchievementsWindow>(), Wiring.Shared<UISpeedRunTables>());
        RunEndControls(Wiring.Shared<UISpeedRunFinished>(), Wiring.Shared<UITimedGame>());
        // Made as a canvas child, not through Window. Only its container is a window.
        UILevelUpHandler levelUp = Wiring.Share(Wiring.Child(canvas, "LevelUp").AddComponent<UILevelUpHandler>());
        levelUp.levelUpContainer = Window(levelUp.gameObject, "Level Up");
        levelUp.levelReachedLabelTxt = Ui.Label(levelUp.levelUpContainer, "Level Reached", "");
        levelUp.newLevelNumberIncreaseTxt = Ui.Label(levelUp.levelUpContainer, "New Level", "");
        levelUp.focusChoiceDescriptionTxt = Ui.Label(levelUp.levelUpContainer, "Focus Description", "");
        // Both buttons are made with no click. Open's controls rows give them GoToTalentSelection
        // and FinishLevelUp, and the labels "Draw Talents" and "Finish" are replaced then.
        levelUp.drawTalentsButton = Ui.Button(levelUp.levelUpContainer, "Draw Talents", null);
        // Hidden until the level-up flow shows it.
        levelUp.drawTalentsButton.gameObject.SetActive(false);
        levelUp.finishLevelUpButton = Ui.Button(levelUp.levelUpContainer, "Finish", null);
        levelUp.uiLevelUpTalentDrawScreen = Wiring.Shared<UILevelUpTalentDrawScreen>();
        levelUp.uiLevelUpStatsScreen = Wiring.Shared<UILevelUpStatsScreen>();
        SceneData.LevelUp(levelUp);
        SceneData.StoryWindow(Wiring.Shared<UIStoryPoint>());
        UIQuestsInfo quests = Wiring.Shared<UIQuestsInfo>();
        quests.trackQuestsToggle = Ui.Toggle(quests.gameObject, "Track Quests", quests.EnableQuestTracking);
        // The camera made above is passed in so the view box can be parented to it.
        QuestTrackerObjects(camera);
        UIExtendedGUI sheets = Wiring.Share(Wiring.Child(canvas, "Sheets").AddComponent<UIExtendedGUI>());
        // Starts inactive. The Show and Close buttons for the sheets come from the controls table
        // in Open and are added to the sheets object.
        sheets.topExtendedGUIMenu = Wiring.Child(sheets.gameObject, "Sheet Tabs", false);
        UITopGameGUI top = Wiring.Share(Wiring.Child(canvas, "Top").AddComponent<UITopGameGUI>());
        top.currentStatusEffects = Wiring.Share(Wiring.Child(top.gameObject, "Status").AddComponent<UIStatusEffectsGroup>());
        SceneData.StatusEffects(top.currentStatusEffects);
        SceneData.DungeonDifficulty(Wiring.Share(Wiring.Child(canvas, "Difficulty").AddComponent<UIDungeonDifficulty>()));
        TwitchManager twitch = managers.GetComponent<TwitchManager>();
        twitch.twitchClient = Wiring.Child(managers, "Twitch").AddComponent<TwitchChatter.TwitchChatClient>();
        // One window is both the chat client's gameplay window and the parent of the vote panels.
        GameObject votes = twitch.twitchClient.gameplayWindow = Window(canvas, "Twitch Votes");
        twitch.twitchClient.chatWindow = Window(canvas, "Twitch Chat");
        twitch.twitchVotingPanelText = Ui.Label(votes, "Votes", "");
        // The positive and negative panels are windows under the vote window, each with its own
        // command label.
        twitch.twitchVotingPanelPositive = Window(votes, "Positive Vote");
        twitch.twitchVotingPanelPositiveCommand = Ui.Label(twitch.twitchVotingPanelPositive, "Command", "");
        twitch.twitchVotingPanelNegative = Window(votes, "Negative Vote");
        twitch.twitchVotingPanelNegativeCommand = Ui.Label(twitch.twitchVotingPanelNegative, "Command", "");
        SceneData.LowHp(Wiring.Shared<LowHP>());
        SceneData.EquipmentSlots(Wiring.Shared<UIInventoryInfo>());
        SceneData.AltarOfPower(Wiring.Shared<UIAltarOfPowerPopUp>());
        SceneData.MerchantWindow(Wiring.Shared<UIMerchantWindow>());
        GameObject inventory = Wiring.Shared<UIInventoryInfo>().gameObject;
        // The item detail, item list and gold are children of the inventory window, so they share
        // its visibility.
        Wiring.Share(Wiring.Child(inventory, "Item Detail").AddComponent<UIItemDetail>());
        SceneData.InventoryCategories(Wiring.Share(Wiring.Child(inventory, "Items").AddComponent<UIInventoryHolder>()));
        UIGold gold = Wiring.Share(Wiring.Child(inventory, "Gold").AddComponent<UIGold>());
        // The drop-gold prompt is a window inside the gold object.
        gold.amountInquiry = Window(gold.gameObject, "Drop Gold");
        gold.amountToDropField = (InputField)Wiring.Add(Wiring.Child(gold.amountInquiry, "Amount"), typeof(InputField));
        // Plain Buttons. Their listeners and labels come from UIGold's rows in the controls table.
        gold.confirmDropBtn = (Button)Wiring.Add(Wiring.Child(gold.amountInquiry, "Confirm"), typeof(Button));
        gold.cancelDropBtn = (Button)Wiring.Add(Wiring.Child(gold.amountInquiry, "Cancel"), typeof(Button));
        Wiring.Shared<TutorialManager>().tutorialContainer = Wiring.Child(canvas, "Tutorials");
        DebugConsole console = Wiring.Shared<DebugConsole>();
        console.inputField = (InputField)Wiring.Add(Wiring.Child(console.gameObject, "Command"), typeof(InputField));
        // The console's text is the input field's own text component.
        console.text = console.inputField.textComponent;
        // Submits whenever editing ends, whatever the entered string.
        console.inputField.onEndEdit.AddListener(_ => console.OnSubmit());
        // The UI handler is given the input's object, not the console.
        ui.debugConsoleInputGO = console.inputField.gameObject;

        // Built before Open so its root is in roots when they are loaded. The manager comes back
        // disabled.
        EditorManager editorManager = editor ? EditorObjects(gm, canvas) : null;
        Open();
        // The editor's Start reads the level the GameManager's Start builds, so it starts after it.
        if (editor) editorManager.enabled = true;
    }

    /// <summary>
    /// The world-map quest pointer with its title, and the box the size of the view (with the camera, on the layer
    /// mouse and default queries ignore) at whose edge it stops.
    /// </summary>
    static void QuestTrackerObjects(Camera camera)
    {
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        const int trackerBoxLayer = 2;
        GameObject go = Root("Quest Tracker");
        // A root is listed as a window here directly, rather than through Window, which only makes
        // children.
        Watcher.windows.Add(go);
        QuestTracker tracker = go.AddComponent<QuestTracker>();
        tracker.iconForRotation = Wiring.Child(go, "Arrow");
        tracker.trackerImage = tracker.iconForRotation.AddComponent<SpriteRenderer>();
        tracker.questTitle = Ui.Label(go, "Title", "");
        // Parented to the camera so the box moves with the view.
        GameObject box = Wiring.Child(camera.gameObject, "View Box");
        box.layer = trackerBoxLayer;
        ColliderScreenSizedBox sized = tracker.colliderScreenSizedBox = box.AddComponent<ColliderScreenSizedBox>();
        sized.boxCollider2D = box.AddComponent<BoxCollider2D>();
        // The box is set to 0.9 of the screen in each dimension.
        sized.percOfSizeHeight = sized.percOfSizeWidth = 0.9f;
        // 1 << 2 is 4, a mask that hits only the view box's layer.
        tracker.maskToHitWhenFindingTrackedTarget = 1 << trackerBoxLayer;
    }

    static void MenuButtons(UIMenu m)
    {
        Button(m.gameObject, "Return to Game", m.ReturnToGame);
        Button(m.gameObject, "Settings", m.OpenGameSettings);
        Button(m.gameObject, "Help", m.OpenHelp);
        Button(m.gameObject, "Achievements", m.OpenAchievements);
        // Goes through GameManager.instance when clicked, not through the menu.
        Button(m.gameObject, "High Scores", () => GameManager.instance.uiHandler.uiSpeedRunTables.Open());
        Button(m.gameObject, "Exit to Main Menu", m.ExitToMainMenu);
        Button(m.gameObject, "Exit Game", m.ExitGame);
    }

    // Level editor scene.

    static void EditorScene() => GameScene(true);

    /// <summary>
    /// The editor's object (switched on first, so the GameManager finds it), its tool buttons, and the level form and
    /// item tool its Level and Item tools open; the EditorManager's inspector fields (campaign, compressed saves) as a
    /// dropdown and a toggle. The camera pans instead of following a player.
    /// </summary>
    static EditorManager EditorObjects(GameManager gm, GameObject canvas)
    {
        GameObject go = Root("EditorManager");
        // Shared right away; the GameManager is given to it next.
        EditorManager editor = Wiring.Share(go.AddComponent<EditorManager>());
        editor.instance = gm;
        // Stays disabled through Open; GameScene enables it only after the roots are loaded.
        editor.enabled = false;
        // Removing the root and reinserting it at index 0 puts it ahead of the GameManager root in
        // the load order.
        roots.Remove(go);
        roots.Insert(0, go);
        // The editor panel is the editor scene's one active window.
        GameObject panel = Window(canvas, "Editor", true);
        GameObject inspector = Wiring.Child(panel, "EditorManager Inspector");
        Dropdown campaign = Dropdown(inspector, "Editor Campaign", Enum.GetNames(typeof(Campaign.Id)), () => { });
        // The selected index is cast straight to Campaign.Id. The no-op handler above only
        // satisfies Dropdown's signature.
        campaign.onValueChanged.AddListener(i => editor.campaign = (Campaign.Id)i);
        // The toggle writes the bool straight into the field, unlike the settings toggles.
        Ui.Toggle(inspector, "Save Compressed", on => editor.saveCompressed = on);

        var tools = Wiring.Share(Wiring.Child(panel, "Tools").AddComponent<LevelEditorInputManager>());
        tools.preview = Wiring.Child(Wiring.Child(tools.gameObject, "Preview"), "Image").AddComponent<Image>();
        // The tool details window's transform is kept as a RectTransform.
        tools.toolDetails = (RectTransform)Window(tools.gameObject, "Tool Details").transform;
        tools.removeObj = Button(tools.gameObject, "Remove", tools.SelectRemoveTool);
        tools.addWall = Button(tools.gameObject, "Wall", tools.SelectAddWallTool);
        tools.addFence = Button(tools.gameObject, "Fence", tools.SelectAddFenceTool);
        tools.changeDestructibleObstacle = Button(tools.gameObject, "Destructible", tools.SelectChangeDestructableStatusTool);
        tools.lvlChange = Button(tools.gameObject, "Level Change", tools.SelectAddLevelChange);
        tools.door = Button(tools.gameObject, "Door", tools.SelectAddDoorTool);
        tools.monster = Button(tools.gameObject, "Monster", tools.SelectMonsterTool);
        tools.tileFloor = Button(tools.gameObject, "Floor", tools.SelectTileFloorTool);
        tools.item = Button(tools.gameObject, "Item", tools.SelectItemTool);
        tools.level = Button(tools.gameObject, "Level", tools.SelectLevelTool);
        tools.interactable = Button(tools.gameObject, "Interactable", tools.SelectInteractableTool);
        tools.decoration = Button(tools.gameObject, "Decoration", tools.SelectDecorationTool);
        tools.cropMap = Button(tools.gameObject, "Crop", tools.SelectCropMapTool);
        tools.addRiverBtn = Button(tools.gameObject, "River", tools.SelectAddRiverTool);
        tools.addRoadBtn = Button(tools.gameObject, "Road", tools.SelectAddRoadTool);
        tools.cropConfirmButton = Button(tools.gameObject, "Confirm Crop", tools.ConfirmCrop);
        // Hidden until a crop is under way.
        tools.cropConfirmButton.gameObject.SetActive(false);
        Button(tools.gameObject, "Randomize Floors", tools.RandomizeTileGraphics);

        var details = Window<LevelEditionDetails>(panel, "Level Details");
        tools.levelEditionDetails = details;
        // Loading uses the same extension GameSaver gives templates.
        details.loadExtension = GameSaver.templateExtension;
        // Every public field of type InputField gets a child named after the field, e.g. a field f
        // gets a child "f". Adding such a field is therefore enough to get its input.
        foreach (var f in typeof(LevelEditionDetails).GetFields().Where(f => f.FieldType == typeof(InputField)))
            f.SetValue(details, Wiring.Add(Wiring.Child(details.gameObject, f.Name), typeof(InputField)));
        // The two dropdowns start with no options.
        details.dungeonGenerationTypeDropDown = Dropdown(details.gameObject, "dungeonGenerationTypeDropDown", new string[0], details.OnDungeonGenerationChange);
        details.dungeonThemeDropDown = Dropdown(details.gameObject, "dungeonThemeDropDown", new string[0], () => { });
        Button(details.gameObject, "Prefill", details.Prefill);
        Button(details.gameObject, "Generate", details.GenerateLevel);
        Button(details.gameObject, "Load", details.LoadLevel);
        Button(details.gameObject, "Save", details.SaveLevel);
        details.layeredDungeonToolBtn = Button(details.gameObject, "Layered Dungeon", details.LayeredDungeonToolSelection);
        Button(details.gameObject, "Save Layered Dungeon", details.SaveLayeredDungeon);

        var items = Window<EditorItemCreation>(panel, "Item Creation");
        tools.editorItemCreation = items;
        items.itemTypesDropdown = Dropdown(items.gameObject, "Item Type", new string[0], items.ItemTypeSet);
        items.itemsTemplatesDropdown = Dropdown(items.gameObject, "Item", new string[0], () => { });
        // Item level is typed into its own input field.
        items.itemLvlInput = (InputField)Wiring.Add(Wiring.Child(items.gameObject, "Item Level"), typeof(InputField));
        return editor;
    }
}
