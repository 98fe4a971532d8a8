/*
 * Runs a single-screen setup for the prelude, where the player picks only a prelude difficulty and
 * class, race and gender are fixed on confirmation. Start indexes the serialized difficulty
 * buttons and preselects PreludeNormal. Each selection highlights one button, writes the
 * difficulty into mainMenu.cCreator, and rebuilds the label, description and features from the
 * keys and feature type shared with UIChooseGenderAndDifficultyMenu. Confirming starts the game
 * unless one already exists; in that case a dialog is shown, and OverrideAndConfirm deletes the
 * old save and confirms again.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPreludeChooseDifficultyMenu : MonoBehaviour
{
    public MainMenu mainMenu;
    public Button confirmSelection;

    public GameObject gameAlreadyExistsDialog;
    public GameObject inhibitor;

    public ButtonByDifficulty[] difficultySelectionOptions;

    /// <summary>
    /// Filled in Start. SelectDifficulty throws KeyNotFoundException for a prelude id that has no
    /// button in difficultySelectionOptions.
    /// </summary>
    private Dictionary<Difficulty.Id, ButtonByDifficulty> buttonsByDifficultyId;

    public Text difficulty;
    public Text descriptionText;

    public Transform keyFeaturesContainer;
    public GameObject TextInfoSlotPrefab;

    [Serializable]
    public struct ButtonByDifficulty
    {
        public Button button;
        public Difficulty.Id difficultyId;
        public UIChooseGenderAndDifficultyMenu.DifficultyFeature[] features;
    }

    public Difficulty.Id GetSelectedDifficulty()
    {
        return mainMenu.cCreator.GetCharacterCreationData().difficulty.id;
    }

    public void SelectDifficulty(Difficulty.Id difficultyId)
    {
        // Standard ids return without side effects, mirroring the check in
        // UIChooseGenderAndDifficultyMenu, so each menu accepts only its own set.
        if (difficultyId == Difficulty.Id.Easy || difficultyId == Difficulty.Id.Normal || difficultyId == Difficulty.Id.Hard)
        {
            return;
        }

        CleanDifficultyOutlines();

        foreach (Transform child in keyFeaturesContainer)
        {
            GameObject.Destroy(child.gameObject);
        }
        keyFeaturesContainer.DetachChildren();

        buttonsByDifficultyId[difficultyId].button.gameObject.GetComponent<UnityEngine.UI.Outline>().enabled = true;

        mainMenu.cCreator.SetDifficulty(Difficulty.ById(difficultyId));

        difficulty.text = LanguageManager.Instance.GetTextValue(UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_PREFIX + difficultyId);
        // After the early return, only the prelude half of each condition can match. The colors
        // use the same values as the other difficulty menu.
        if (difficultyId == Difficulty.Id.Easy || difficultyId == Difficulty.Id.PreludeEasy)
        {
            difficulty.color = new Color(17f / 255f, 180f / 255f, 72f / 255f);
        }
        else if (difficultyId == Difficulty.Id.Normal || difficultyId == Difficulty.Id.PreludeNormal)
        {
            difficulty.color = new Color(218f / 255f, 193f / 255f, 27f / 255f);
        }
        else if (difficultyId == Difficulty.Id.Hard || difficultyId == Difficulty.Id.PreludeHard)
        {
            difficulty.color = new Color(225f / 255f, 26f / 255f, 0f);
        }

        descriptionText.text = LanguageManager.Instance.GetTextValue(UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_DESCRIPTION_PREFIX + difficultyId);

        // Reads the same storyMode and timedMode flags on mainMenu as the other difficulty menu,
        // so both build the description the same way.
        if (mainMenu.storyMode)
        {
            descriptionText.text += "\n\n" + LanguageManager.Instance.GetTextValue(UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_STORY_MODE_ENABLED);
        }
        else
        {
            descriptionText.text += "\n\n" + LanguageManager.Instance.GetTextValue(UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_STORY_MODE_DISABLED);
        }

        if (mainMenu.timedMode)
        {
            descriptionText.text += "\n\n" + LanguageManager.Instance.GetTextValue(UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_TIMED_MODE_ENABLED);
        }
        else
        {
            descriptionText.text += "\n\n\n";
        }

        // Each feature becomes one text slot, in inspector order.
        for (int i = 0; i < buttonsByDifficultyId[difficultyId].features.Length; i++)
        {
            GameObject obj = GameObject.Instantiate(TextInfoSlotPrefab).gameObject;
            obj.transform.SetParent(keyFeaturesContainer);
            obj.transform.localScale = Vector3.one;
            Text text = obj.GetComponentInChildren<Text>();
            text.text = LanguageManager.Instance.GetTextValue(buttonsByDifficultyId[difficultyId].features[i].i18nDescription);
            text.color = buttonsByDifficultyId[difficultyId].features[i].color;
        }
    }

    private void CleanDifficultyOutlines()
    {
        foreach (ButtonByDifficulty image in difficultySelectionOptions)
        {
            image.button.gameObject.GetComponent<UnityEngine.UI.Outline>().enabled = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {

        buttonsByDifficultyId = new Dictionary<Difficulty.Id, ButtonByDifficulty>();
        foreach (ButtonByDifficulty buttonByDifficulty in difficultySelectionOptions)
        {
            buttonsByDifficultyId.Add(buttonByDifficulty.difficultyId, buttonByDifficulty);
        }

        SelectDifficulty(Difficulty.Id.PreludeNormal);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Back()
    {
        mainMenu.ShowMainMenu();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Deletes the save identified by the campaign, name and version in cCreator. Of these, this
    /// menu sets only the version.
    /// </summary>
    public void OverrideAndConfirm()
    {
        mainMenu.loadGameManager.DeleteGame(mainMenu.cCreator.GetCampaign(), mainMenu.cCreator.GetName(), mainMenu.cCreator.GetGameVersion());
        ConfirmSelection();
    }

    /// <summary>
    /// Sets class, race and gender to Warrior, Human and Male, replacing earlier values, and stores
    /// the current save version before GameExists is checked so OverrideAndConfirm can use it.
    /// </summary>
    public void ConfirmSelection()
    {
        mainMenu.cCreator.SetClass(EntityClass.Warrior);
        mainMenu.cCreator.SetRace(Race.Human);
        mainMenu.cCreator.SetGender(Gender.MALE);
        mainMenu.cCreator.SetGameVersion(GameSaver.CURRENT_GAME_VERSION);
        if (!mainMenu.GameExists())
        {
            gameObject.SetActive(false);
            mainMenu.StartGame();
        }
        else
        {
            // When a save exists the game is not started; the inhibitor and dialog are shown and
            // this menu stays active.
            inhibitor.SetActive(true);
            gameAlreadyExistsDialog.SetActive(true);
        }
    }
}
