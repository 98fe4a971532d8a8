/*
 * Runs the race step of character creation, between the gender-and-difficulty menu and the class
 * menu. Start indexes the serialized race buttons and their features by race, then preselects
 * Human. Each selection outlines one button, writes the race into mainMenu.cCreator, and rebuilds
 * the localized title, origin, description and feature slots. The random option picks a playable
 * race and goes straight on to the class menu.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseRaceMenu : MonoBehaviour
{
    public MainMenu mainMenu;
    public Button confirmSelection;

    public Text raceTitle;
    public Text origin;
    
    public Transform classKeyFeaturesContainer;
    public GameObject TextInfoSlotPrefab;

    public Text descriptionText;

    public UIChooseRaceMenu.ButtonByRace[] selectionOptions;
    private Dictionary<Race.Id, Button> buttonsByRaceId;
    /// <summary>
    /// Only races with at least one entry in raceFeatures get a key here. SelectRace indexes this
    /// dictionary, so every selectable race needs at least one feature.
    /// </summary>
    private Dictionary<Race.Id, List<RaceFeature>> keyFeaturesByRaceType;

    private static readonly string I18N_RACE_TITLE_PREFIX = "game.mainMenu.chooseRace.title.";
    private static readonly string I18N_RACE_ORIGIN_PREFIX = "game.mainMenu.chooseRace.origin.";
    private static readonly string I18N_RACE_DESCRIPTION_PREFIX = "game.mainMenu.chooseRace.description.";


    [Serializable]
    public struct ButtonByRace
    {
        public Button button;
        public Race.Id raceId;

        public RaceFeature[] raceFeatures;
    }

    [Serializable]
    public struct RaceFeature
    {
        public string i18nDescription;
        public Color color;
    }

    public Race.Id GetSelectedRace()
    {
        return mainMenu.cCreator.GetCharacterCreationData().race.id;
    }

    /// <summary>
    /// Clears all outlines before highlighting the chosen button, and empties the container before
    /// adding slots, so the panel shows only the current race.
    /// </summary>
    public void SelectRace(Race.Id raceId)
    {
        CleanOutlines();

        foreach (Transform child in classKeyFeaturesContainer)
        {
            GameObject.Destroy(child.gameObject);
        }
        // Destroyed slots linger until the end of the frame, so detaching them now keeps them out
        // of the layout.
        classKeyFeaturesContainer.DetachChildren();

        buttonsByRaceId[raceId].gameObject.GetComponent<UnityEngine.UI.Outline>().enabled = true;

        descriptionText.text = LanguageManager.Instance.GetTextValue(I18N_RACE_DESCRIPTION_PREFIX + raceId);

        // The class menu's RandomizeName later reads this stored race back to generate a name.
        mainMenu.cCreator.SetRace(Race.GetById(raceId));

        raceTitle.text = LanguageManager.Instance.GetTextValue(I18N_RACE_TITLE_PREFIX + raceId);
        origin.text = LanguageManager.Instance.GetTextValue(I18N_RACE_ORIGIN_PREFIX + raceId);
        descriptionText.text = LanguageManager.Instance.GetTextValue(I18N_RACE_DESCRIPTION_PREFIX + raceId);

        for (int i = 0; i < keyFeaturesByRaceType[raceId].Count; i++)
        {
            GameObject obj = GameObject.Instantiate(TextInfoSlotPrefab).gameObject;
            obj.transform.SetParent(classKeyFeaturesContainer);
            obj.transform.localScale = Vector3.one;
            Text text = obj.GetComponentInChildren<Text>();
            text.text = LanguageManager.Instance.GetTextValue(keyFeaturesByRaceType[raceId][i].i18nDescription);
            text.color = keyFeaturesByRaceType[raceId][i].color;
        }
    }

    private void CleanOutlines()
    {
        foreach (ButtonByRace image in selectionOptions)
        {
            image.button.gameObject.GetComponent<UnityEngine.UI.Outline>().enabled = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        buttonsByRaceId = new Dictionary<Race.Id, Button>();
        keyFeaturesByRaceType = new Dictionary<Race.Id, List<RaceFeature>>();

        foreach (ButtonByRace buttonByRace in selectionOptions)
        {
            buttonsByRaceId.Add(buttonByRace.raceId, buttonByRace.button);
            foreach (RaceFeature chooseClassButtonHelper in buttonByRace.raceFeatures)
            {
                if (!keyFeaturesByRaceType.ContainsKey(buttonByRace.raceId))
                {
                    keyFeaturesByRaceType.Add(buttonByRace.raceId, new List<RaceFeature>());
                }
                keyFeaturesByRaceType[buttonByRace.raceId].Add(chooseClassButtonHelper);
            }
        }

        // Runs after both dictionaries are filled because SelectRace indexes them.
        SelectRace(Race.Id.Human);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Back()
    {
        mainMenu.chooseGenderAndDifficultyMenu.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ConfirmSelection()
    {
        mainMenu.chooseClassMenu.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Selects through SelectRace so the random race is stored in cCreator before the class menu
    /// opens. With 3 playable races, Random.Range yields 0, 1 or 2.
    /// </summary>
    public void ChooseRandomAndConfirmSelection()
    {
        List<Race> playableRaces = new List<Race>(Race.GetPlayableRaces());

        SelectRace(playableRaces[UnityEngine.Random.Range(0, playableRaces.Count)].id);
        ConfirmSelection();
    }
}
