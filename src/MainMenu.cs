/*
 * Main menu controller. It builds the weighted loading-message lists, sets up the menu on Start
 * and routes the new-game, prelude, challenge, continue and load buttons to the CharacterCreator
 * and submenus. Every path that starts a game ends by setting signalGameSceneLoad. The next Update
 * clears that flag and loads the "main" scene, so scene loading happens from Update rather than
 * inside the button handler. Start must run before DoLoadingMessage because it fills the static
 * message lists. The static campaign id in GameSaver is set to match the campaign being started or
 * continued.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public bool debugInitEnabled = true;
    public GameObject eghossCover;
    public GameObject dawnOfShadowsCover;
    public GameObject challengeCover;

    private static readonly string ONLY_IN_FULL_VERSION = "game.mainMenu.play.disabled.text";
    private static readonly string I18N_THANKS_TRANSLATOR = "thanks.to.translator";

    public bool onlyPrelude;

    public Button mainCampaignButton;
    public Button challengeDungeonButton;

    public GameObject menuGO;
    public UIKeyBoardSelectedButton uiKeyBoardSelectedButton;
    public UIPreludeChooseDifficultyMenu chooseDifficultyForPreludeMenu;
    public UIChooseGenderAndDifficultyMenu chooseGenderAndDifficultyMenu;
    public UIChooseRaceMenu chooseRaceMenu;
    public UIChooseClassMenu chooseClassMenu;
    public GameObject characterBasicDataCreationMenu;
    public LoadGameManager loadGameManager;

    public GameObject loadingMsgGO;
    public Text loadingMsg;

    /// <summary>
    /// These are the message counts per campaign, used as key indices 0 to count-1.
    /// </summary>
    private static readonly int NUM_EGHOSS_LOAD_MESSAGES = 2;
    private static readonly int NUM_DAWN_OF_SHADOWS_LOAD_MESSAGES = 7;
    private static readonly int NUM_CHALLENGE_DUNGEON_LOAD_MESSAGES = 3;
    private static readonly int NUM_GENERIC_LOAD_MESSAGES = 19;

    private static readonly string I18N_LOADING_MESSAGE_PREFIX = "loading.message.";

    private static System.Collections.Generic.List<string> eghossLoadingMessages;
    private static System.Collections.Generic.List<string> dawnOfShadowsLoadingMessages;
    private static System.Collections.Generic.List<string> challengeDungeonLoadingMessages;

    public bool timedMode;
    public bool storyMode;

    public CharacterCreator cCreator;

    /// <summary>
    /// Fetches each localized text once, so the lists stay in the language active when this runs
    /// until Start runs again.
    /// </summary>
    private void SetUpLoadingMessages()
    {
        eghossLoadingMessages = new System.Collections.Generic.List<string>();
        dawnOfShadowsLoadingMessages = new System.Collections.Generic.List<string>();
        challengeDungeonLoadingMessages = new System.Collections.Generic.List<string>();

        System.Collections.Generic.List<string> genericLoadingMessages = new System.Collections.Generic.List<string>();

        for (int index = 0; index < NUM_GENERIC_LOAD_MESSAGES; index++)
        {
            // The keys are "loading.message.generic.0" through "loading.message.generic.18".
            genericLoadingMessages.Add(LanguageManager.Instance.GetTextValue(I18N_LOADING_MESSAGE_PREFIX + "generic." + index));
        }

        for (int index = 0; index < NUM_EGHOSS_LOAD_MESSAGES; index++)
        {
            // The key uses the enum name, for example "loading.message.Prelude.0". Each message is
            // added three times to weight it over the generic ones: 2×3 + 19 = 25 entries, so each
            // Prelude message has a 3/25 chance against 1/25 for each generic one.
            string message = LanguageManager.Instance.GetTextValue(I18N_LOADING_MESSAGE_PREFIX + Campaign.Id.Prelude + "." + index);
            eghossLoadingMessages.Add(message);
            eghossLoadingMessages.Add(message);
            eghossLoadingMessages.Add(message);
        }

        eghossLoadingMessages.AddRange(genericLoadingMessages);

        for (int index = 0; index < NUM_DAWN_OF_SHADOWS_LOAD_MESSAGES; index++)
        {
            // Main-campaign messages are added once each, giving 7 + 19 = 26 entries with equal
            // odds.
            dawnOfShadowsLoadingMessages.Add(LanguageManager.Instance.GetTextValue(I18N_LOADING_MESSAGE_PREFIX + Campaign.Id.Main + "." + index));
        }

        dawnOfShadowsLoadingMessages.AddRange(genericLoadingMessages);

        for (int index = 0; index < NUM_CHALLENGE_DUNGEON_LOAD_MESSAGES; index++)
        {
            string message = LanguageManager.Instance.GetTextValue(I18N_LOADING_MESSAGE_PREFIX + Campaign.Id.ChallengeDungeon + "." + index);
            // Challenge messages are doubled: 3×2 + 19 = 25 entries, so each has a 2/25 chance.
            challengeDungeonLoadingMessages.Add(message);
            challengeDungeonLoadingMessages.Add(message);
        }

        challengeDungeonLoadingMessages.AddRange(genericLoadingMessages);
    }

    // Use this for initialization
    void Start()
    {
        int currentFrameRate = GameManager.GetCurrentFrameRate();
        // Re-applies the stored frame rate on menu start.
        GameManager.SetNewFrameRate(currentFrameRate);

        SetUpLoadingMessages();
        signalGameSceneLoad = false;

        // In prelude-only mode the main-campaign and challenge buttons get a localized note
        // appended, half alpha, and both the button and its FX handler disabled.
        if (this.onlyPrelude)
        {
            Text textComponent = this.mainCampaignButton.GetComponentInChildren<Text>();
            textComponent.text = textComponent.text + "\n" + LanguageManager.Instance.GetTextValue(ONLY_IN_FULL_VERSION);
            textComponent = this.challengeDungeonButton.GetComponentInChildren<Text>();
            textComponent.text = textComponent.text + "\n" + LanguageManager.Instance.GetTextValue(ONLY_IN_FULL_VERSION);
            Image buttonImage = this.mainCampaignButton.GetComponent<Image>();
            buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 0.5f);
            this.mainCampaignButton.enabled = false;
            UIButtonFXHandler fxHandler = this.mainCampaignButton.GetComponent<UIButtonFXHandler>();
            fxHandler.enabled = false;
            buttonImage = this.challengeDungeonButton.GetComponent<Image>();
            buttonImage.color = new Color(buttonImage.color.r, buttonImage.color.g, buttonImage.color.b, 0.5f);
            this.challengeDungeonButton.enabled = false;
            fxHandler = this.challengeDungeonButton.GetComponent<UIButtonFXHandler>();
            fxHandler.enabled = false;
        }

        // Looking the object up by name replaces any inspector-assigned menuGO and creator.
        this.menuGO = GameObject.Find("MainMenu");
        this.menuGO.SetActive(true);
        this.loadingMsgGO.SetActive(false);
        this.cCreator = GameObject.Find("CharacterCreator").GetComponent<CharacterCreator>();

        // Defaults the static campaign to Prelude before the continue-button check and any later
        // save lookups.
        GameSaver.SetGameCampaign(Campaign.Id.Prelude);
        CheckContinueButton();
        // This appends on every Start, so the text grows each time Start runs on the same label.
        japaneseButtonText.text += LanguageManager.Instance.GetTextValue(I18N_THANKS_TRANSLATOR);

        //Initialize the input actions
        InputGameAction.Init();
        InputGameNeedsTargetAction.Init();
        InputInventoryScreenAction.Init();
        InputCharacterScreenAction.Init();
        InputTalentsScreenAction.Init();
        InputQuestsScreenAction.Init();
        InputSpellsScreenAction.Init();
        InputMapScreenAction.Init();
        InputDebugConsoleAction.Init();
        InputCustomOutOfGameAction.Init();

        // Exactly one cover is shown, matching the last game's campaign.
        if (GameSaver.HasGameToContinue())
        {
            this.challengeCover.SetActive(false);
            this.dawnOfShadowsCover.SetActive(false);
            this.eghossCover.SetActive(false);
            Campaign campaign = GameSaver.GetLastGameCampaign();
            if (campaign.GetId() == Campaign.Id.Prelude)
            {
                this.eghossCover.SetActive(true);
            }
            else if (campaign.GetId() == Campaign.Id.Main)
            {
                this.dawnOfShadowsCover.SetActive(true);
            }
            else if (campaign.GetId() == Campaign.Id.ChallengeDungeon)
            {
                this.challengeCover.SetActive(true);
            }
            else
            {
                this.eghossCover.SetActive(true); //Default to eghoss just to have something
            }
        }
    }

    public void CheckContinueButton()
    {
        if (GameSaver.HasGameToContinue())
        {
            continueGameButton.interactable = true;
        }
        else
        {
            continueGameButton.interactable = false;
        }
    }

    /// <summary>
    /// Does nothing when there is no game to continue. LoadGame sets the campaign and raises the
    /// scene-load flag.
    /// </summary>
    public void ContinueLastGame()
    {
        if (GameSaver.HasGameToContinue())
        {
            string gameName = GameSaver.GetLastGameName();
            Campaign campaign = GameSaver.GetLastGameCampaign();
            string gameVersion = GameSaver.GetLastGameVersion();
            this.menuGO.SetActive(false);
            this.loadGameManager.LoadGame(gameName, campaign, gameVersion);
        }
    }

    /// <summary>
    /// Random.Range with integer arguments excludes the upper bound, so the index is always within
    /// the list. For any other campaign id the loading object is shown but the text is left
    /// unchanged.
    /// </summary>
    public void DoLoadingMessage(Campaign.Id campaignId)
    {
        loadingMsgGO.SetActive(true);
        if (campaignId == Campaign.Id.Prelude)
        {
            loadingMsg.text = eghossLoadingMessages[UnityEngine.Random.Range(0, eghossLoadingMessages.Count)];
        }
        else if (campaignId == Campaign.Id.Main)
        {
            loadingMsg.text = dawnOfShadowsLoadingMessages[UnityEngine.Random.Range(0, dawnOfShadowsLoadingMessages.Count)];
        }
        else if (campaignId == Campaign.Id.ChallengeDungeon)
        {
            loadingMsg.text = challengeDungeonLoadingMessages[UnityEngine.Random.Range(0, challengeDungeonLoadingMessages.Count)];
        }
    }

    public CharacterCreator GetCharacterCreator()
    {
        return this.cCreator;
    }

    public bool signalGameSceneLoad;

    /// <summary>
    /// The flag is cleared before loading so the scene load is requested once per signal.
    /// LoadSceneMode.Single replaces all currently loaded scenes.
    /// </summary>
    void Update()
    {
        if (signalGameSceneLoad)
        {
            this.signalGameSceneLoad = false;
            this.menuGO.SetActive(false);
            UnityEngine.SceneManagement.SceneManager.LoadScene("main", UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }

    public void ChangeLanguageToJapanese()
    {
        LanguageManager.Instance.ChangeLanguage("ja");
    }

    public void ChangeLanguageToEnglish()
    {
        LanguageManager.Instance.ChangeLanguage("en");
    }

    /// <summary>
    /// Re-selects each menu's current difficulty so both menus run their selection again after the
    /// flag changes.
    /// </summary>
    public void SetTimedMode(bool timedMode)
    {
        this.timedMode = timedMode;
        chooseGenderAndDifficultyMenu.SelectDifficulty(chooseGenderAndDifficultyMenu.GetSelectedDifficulty());
        chooseDifficultyForPreludeMenu.SelectDifficulty(chooseDifficultyForPreludeMenu.GetSelectedDifficulty());
    }

    public void SetStoryMode(bool storyMode)
    {
        this.storyMode = storyMode;
        chooseGenderAndDifficultyMenu.SelectDifficulty(chooseGenderAndDifficultyMenu.GetSelectedDifficulty());
        chooseDifficultyForPreludeMenu.SelectDifficulty(chooseDifficultyForPreludeMenu.GetSelectedDifficulty());
    }

    /// <summary>
    /// Shows the matching cover and opens the shared gender and difficulty menu.
    /// NewChallengeDungeon follows the same path with its own campaign and cover.
    /// </summary>
    public void NewGame()
    {
        this.cCreator.SetCampaign(Campaign.Main);
        this.menuGO.SetActive(false);
        chooseGenderAndDifficultyMenu.gameObject.SetActive(true);
        this.challengeCover.SetActive(false);
        this.dawnOfShadowsCover.SetActive(true);
        this.eghossCover.SetActive(false);
    }

    public void NewChallengeDungeon()
    {
        this.cCreator.SetCampaign(Campaign.ChallengeDungeon);
        this.menuGO.SetActive(false);
        chooseGenderAndDifficultyMenu.gameObject.SetActive(true);
        this.challengeCover.SetActive(true);
        this.dawnOfShadowsCover.SetActive(false);
        this.eghossCover.SetActive(false);
    }

    public void ShowMainMenu()
    {
        this.menuGO.SetActive(true);
    }

    /// <summary>
    /// The prelude uses a fixed character name and its own difficulty menu instead of the gender
    /// and difficulty menu.
    /// </summary>
    public void PlayPreludeBtn()
    {
        cCreator.SetCampaign(Campaign.Prelude);
        cCreator.SetName("Eghoss");
        this.menuGO.SetActive(false);
        chooseDifficultyForPreludeMenu.gameObject.SetActive(true);
        this.challengeCover.SetActive(false);
        this.dawnOfShadowsCover.SetActive(false);
        this.eghossCover.SetActive(true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    bool loadingStarted = false;

    /// <summary>
    /// loadingStarted is never reset here, so only the first call starts a game. The creator's
    /// campaign is read before the scene-load flag is raised.
    /// </summary>
    public void StartGame()
    {
        if (!loadingStarted)
        {
            loadingStarted = true;
            this.menuGO.SetActive(false);
            DoLoadingMessage(cCreator.GetCampaign().GetId());
            GameSaver.SetGameCampaign(cCreator.GetCampaign().GetId());
            cCreator.SetTimedGame(this.timedMode);
            cCreator.SetStoryMode(this.storyMode);
            this.signalGameSceneLoad = true;
        }

    }

    /// <summary>
    /// Checks the creator's current campaign, name and version against the existing save folders.
    /// </summary>
    public bool GameExists()
    {
        return loadGameManager.GameExists(cCreator.GetCampaign(), cCreator.GetName(), cCreator.GetGameVersion());
    }

    public Button continueGameButton;
    public Text japaneseButtonText;
}
