/*
 * Runs the first character-creation step, which chooses gender and difficulty. Start indexes the
 * serialized gender and difficulty buttons and preselects Male and Normal. Each selection
 * highlights one button, writes the choice into mainMenu.cCreator and refreshes the localized,
 * colored label; a difficulty selection also rebuilds the description and feature slots. Prelude
 * ids are ignored here, while UIPreludeChooseDifficultyMenu accepts only those and reuses this
 * class's key prefixes and DifficultyFeature type. Confirming shows the race menu, and Back
 * returns to the main menu.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseGenderAndDifficultyMenu : MonoBehaviour
{
    public MainMenu mainMenu;
    public Button confirmSelection;

    public ButtonByGender[] genderSelectionOptions;

    public ButtonByDifficulty[] difficultySelectionOptions;

    /// <summary>
    /// Filled in Start. Duplicate ids in the inspector arrays make Add throw, and selecting an id
    /// with no button throws KeyNotFoundException.
    /// </summary>
    private Dictionary<Gender.Id, Button> buttonsByGenderId;
    private Dictionary<Difficulty.Id, ButtonByDifficulty> buttonsByDifficultyId;

    public Text gender;
    public Text difficulty;
    public Text descriptionText;

    public Transform keyFeaturesContainer;
    public GameObject TextInfoSlotPrefab;

    /// <summary>
    /// Public so the prelude difficulty menu builds its keys from the same prefixes. Each prefix is
    /// completed by the enum name, as in "chooseDifficulty.choosen.Normal".
    /// </summary>
    public static readonly string I18N_GENDER_PREFIX = "game.mainMenu.chooseGender.";
    public static readonly string I18N_DIFFICULTY_PREFIX = "game.mainMenu.chooseDifficulty.choosen.";
    public static readonly string I18N_DIFFICULTY_DESCRIPTION_PREFIX = "game.mainMenu.chooseDifficulty.description.";

    public static readonly string I18N_DIFFICULTY_STORY_MODE_ENABLED = "game.mainMenu.difficulty.StoryMode.on";
    public static readonly string I18N_DIFFICULTY_STORY_MODE_DISABLED = "game.mainMenu.difficulty.StoryMode.off";
    public static readonly string I18N_DIFFICULTY_TIMED_MODE_ENABLED = "game.mainMenu.difficulty.TimedMode.on";

    [Serializable]
    public struct ButtonByGender
    {
        public Button button;
        public Gender.Id genderId;
    }

    [Serializable]
    public struct ButtonByDifficulty
    {
        public Button button;
        public Difficulty.Id difficultyId;

        /// <summary>
        /// Shown in array order, one text slot each, when this difficulty is selected.
        /// </summary>
        public DifficultyFeature[] features;
    }

    [Serializable]
    public struct DifficultyFeature
    {
        public string i18nDescription;
        public Color color;
    }

    public Gender GetSelectedGender()
    {
        return mainMenu.cCreator.GetCharacterCreationData().gender;
    }

    public Difficulty.Id GetSelectedDifficulty()
    {
        return mainMenu.cCreator.GetCharacterCreationData().difficulty.id;
    }

    /// <summary>
    /// Gender has no feature list, unlike difficulty; only the label text and color change.
    /// </summary>
    public void SelectGender(Gender.Id genderId)
    {
        CleanGenderOutlines();

        buttonsByGenderId[genderId].gameObject.GetComponent<UnityEngine.UI.Outline>().enabled = true;

        mainMenu.cCreator.SetGender(Gender.ById(genderId));

        gender.text = LanguageManager.Instance.GetTextValue(I18N_GENDER_PREFIX + genderId);
        // Male and Female get fixed label colors; any other gender id keeps whatever color the
        // label last had.
        if (genderId == Gender.Id.Male)
        {
            gender.color = new Color(57f / 255f, 213f / 255f, 248f / 255f);
        }
        else if (genderId == Gender.Id.Female)
        {
            gender.color = new Color(1f, 159f / 255f, 1f);
        }
    }

    public void SelectDifficulty(Difficulty.Id difficultyId)
    {
        // Prelude ids return before anything changes, so the current selection and cCreator stay
        // as they were.
        if (difficultyId == Difficulty.Id.PreludeEasy || difficultyId == Difficulty.Id.PreludeNormal || difficultyId == Difficulty.Id.PreludeHard)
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

        difficulty.text = LanguageManager.Instance.GetTextValue(I18N_DIFFICULTY_PREFIX + difficultyId);
        // Each color branch also names a prelude id, but after the early return only Easy, Normal
        // and Hard reach it here. Any other id keeps the previous color.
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

        descriptionText.text = LanguageManager.Instance.GetTextValue(I18N_DIFFICULTY_DESCRIPTION_PREFIX + difficultyId);

        // The story-mode line is appended in both branches, with either the on or the off text,
        // after a blank line.
        if (mainMenu.storyMode)
        {
            descriptionText.text += "\n\n" + LanguageManager.Instance.GetTextValue(I18N_DIFFICULTY_STORY_MODE_ENABLED);
        }
        else
        {
            descriptionText.text += "\n\n" + LanguageManager.Instance.GetTextValue(I18N_DIFFICULTY_STORY_MODE_DISABLED);
        }

        if (mainMenu.timedMode)
        {
            descriptionText.text += "\n\n" + LanguageManager.Instance.GetTextValue(I18N_DIFFICULTY_TIMED_MODE_ENABLED);
        }
        else
        {
            descriptionText.text += "\n\n\n";
        }

        // Features are read straight from the button entry, so no separate lookup is built as in
        // the class and race menus.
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

    private void CleanGenderOutlines()
    {
        foreach (ButtonByGender image in genderSelectionOptions)
        {
            image.button.gameObject.GetComponent<UnityEngine.UI.Outline>().enabled = false;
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
        // Both dictionaries are built before the default selections because SelectGender and
        // SelectDifficulty index them.
        buttonsByGenderId = new Dictionary<Gender.Id, Button>();
        foreach (ButtonByGender buttonByGender in genderSelectionOptions)
        {
            buttonsByGenderId.Add(buttonByGender.genderId, buttonByGender.button);
        }

        buttonsByDifficultyId = new Dictionary<Difficulty.Id, ButtonByDifficulty>();
        foreach (ButtonByDifficulty buttonByDifficulty in difficultySelectionOptions)
        {
            buttonsByDifficultyId.Add(buttonByDifficulty.difficultyId, buttonByDifficulty);
        }

        SelectGender(Gender.Id.Male);
        SelectDifficulty(Difficulty.Id.Normal);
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
    /// Only moves on to the race step; gender and difficulty are already in cCreator from the last
    /// selection.
    /// </summary>
    public void ConfirmSelection()
    {
        gameObject.SetActive(false);

        mainMenu.chooseRaceMenu.gameObject.SetActive(true);
    }
}
