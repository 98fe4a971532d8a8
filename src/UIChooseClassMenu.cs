/*
 * Runs the class step of character creation. Awake groups the serialized key features by class,
 * and Start indexes the buttons by class and preselects Warrior. Each selection outlines one
 * button, writes the class into mainMenu.cCreator, and rebuilds the localized title, learning
 * curve, description and feature slots. The name field decides whether the confirm button is
 * enabled. Confirming writes the name and current save version into cCreator, then either starts
 * the game or, if a game already exists, shows a dialog; OverrideAndConfirm deletes that save and
 * confirms again. Back returns to the race menu.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChooseClassMenu : MonoBehaviour
{
    public MainMenu mainMenu;
    public Button confirmSelection;
    public Button randomizeName;
    public InputField charNameInput;
    public Text descriptionText;

    public GameObject inhibitor;
    public GameObject gameAlreadyExistsDialog;

    public UIChooseClassButtonHelper[] selectionOptions;

    public Text classTitle;
    public Text learningCurve;

    public Transform classKeyFeaturesContainer;
    public GameObject TextInfoSlotPrefab;

    /// <summary>
    /// Filled in Start from selectionOptions. Add throws if two helpers share a class type, and
    /// SelectClass throws KeyNotFoundException for a class that has no helper.
    /// </summary>
    private Dictionary<EntityClass.Id, UIChooseClassButtonHelper> buttonsByClassType;

    public ClassFeature[] keyClassFeatures;
    /// <summary>
    /// Built in Awake, so it is ready before Start calls SelectClass. A class with no entry in
    /// keyClassFeatures gets no key here, and SelectClass indexes this dictionary for every class
    /// it shows.
    /// </summary>
    private Dictionary<EntityClass.Id, List<ClassFeature>> keyFeaturesByClassType;

    /// <summary>
    /// Each prefix is completed by the enum name of the class, so the Warrior title key ends in
    /// "title.Warrior".
    /// </summary>
    private static readonly string I18N_CLASS_TITLE_PREFIX = "game.mainMenu.chooseClass.title.";
    private static readonly string I18N_CLASS_LEARNING_CURVE_PREFIX = "game.mainMenu.chooseClass.learning.curve.";
    private static readonly string I18N_CLASS_DESCRIPTION_PREFIX = "game.mainMenu.chooseClass.description.";

    [Serializable]
    public struct ButtonHelperByClass
    {
        public UIChooseClassButtonHelper buttonHelper;
        public EntityClass.Id classType;
    }

    [Serializable]
    public struct ClassFeature
    {
        public EntityClass.Id entityClass;
        public string i18nDescription;
        public Color color;
    }

    private void Awake()
    {
        // Within each class list, features keep their inspector order, which is the order
        // SelectClass shows them in.
        keyFeaturesByClassType = new Dictionary<EntityClass.Id, List<ClassFeature>>();

        foreach (ClassFeature classFeature in keyClassFeatures)
        {
            if (!keyFeaturesByClassType.ContainsKey(classFeature.entityClass))
            {
                keyFeaturesByClassType.Add(classFeature.entityClass, new List<ClassFeature>());
            }

            keyFeaturesByClassType[classFeature.entityClass].Add(classFeature);
        }
    }

    /// <summary>
    /// Clears every outline first so only the chosen button is highlighted, then empties and
    /// refills the feature container, so calling it again for the same class gives the same panel.
    /// </summary>
    public void SelectClass(EntityClass.Id classType)
    {
        CleanOutlines();

        foreach (Transform child in classKeyFeaturesContainer)
        {
            GameObject.Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so detaching the children now keeps
        // the old slots out of the container while the new ones are added.
        classKeyFeaturesContainer.DetachChildren();

        buttonsByClassType[classType].entityImage.GetComponent<UnityEngine.UI.Outline>().enabled = true;

        mainMenu.cCreator.SetClass(EntityClass.GetByClassType(classType));

        classTitle.text = LanguageManager.Instance.GetTextValue(I18N_CLASS_TITLE_PREFIX + classType);
        learningCurve.text = LanguageManager.Instance.GetTextValue(I18N_CLASS_LEARNING_CURVE_PREFIX + classType);
        descriptionText.text = LanguageManager.Instance.GetTextValue(I18N_CLASS_DESCRIPTION_PREFIX + classType);

        for (int i = 0; i < keyFeaturesByClassType[classType].Count; i++)
        {
            // Each feature gets its own slot. localScale is reset after SetParent because
            // SetParent keeps world scale by default, which can leave the slot at a non-unit local
            // scale under a scaled canvas.
            GameObject obj = GameObject.Instantiate(TextInfoSlotPrefab).gameObject;
            obj.transform.SetParent(classKeyFeaturesContainer);
            obj.transform.localScale = Vector3.one;
            Text text = obj.GetComponentInChildren<Text>();
            text.text = LanguageManager.Instance.GetTextValue(keyFeaturesByClassType[classType][i].i18nDescription);
            text.color = keyFeaturesByClassType[classType][i].color;
        }
    }

    private void CleanOutlines()
    {
        foreach (UIChooseClassButtonHelper image in selectionOptions)
        {
            image.entityImage.GetComponent<UnityEngine.UI.Outline>().enabled = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Built in Start, and SelectClass depends on it, so SelectClass must not be called before
        // Start has run.
        buttonsByClassType = new Dictionary<EntityClass.Id, UIChooseClassButtonHelper>();

        foreach (UIChooseClassButtonHelper chooseClassButtonHelper in selectionOptions)
        {
            buttonsByClassType.Add(chooseClassButtonHelper.classType, chooseClassButtonHelper);
        }

        SelectClass(EntityClass.Id.Warrior);

        // Confirm starts disabled; NameInputFieldChanged enables it once the name field holds
        // text.
        DisableConfirmButton();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Generates a name from the gender and race already stored in cCreator. If the name matches
    /// the current text, it draws once more, which makes a repeat less likely but still possible.
    /// </summary>
    public void RandomizeName()
    {
        string name = CharacterNameGenerator.GenerateName(mainMenu.cCreator.GetCharacterCreationData().gender, mainMenu.cCreator.GetCharacterCreationData().race);
        if (name.Equals(charNameInput.text))
        {
            name = CharacterNameGenerator.GenerateName(mainMenu.cCreator.GetCharacterCreationData().gender, mainMenu.cCreator.GetCharacterCreationData().race);
        }
        charNameInput.text = name;
    }

    public void ChooseRandomAndConfirmSelection()
    {
        // The int overload of Random.Range excludes the upper bound, so with 4 playable classes it
        // returns an index from 0 to 3.
        List<EntityClass> playableClasses = new List<EntityClass>(EntityClass.GetPlayableClasses());

        SelectClass(playableClasses[UnityEngine.Random.Range(0, playableClasses.Count)].id);
        // An empty name is filled with a generated one so this quick path does not confirm with an
        // empty name.
        if (charNameInput.text == string.Empty)
        {
            RandomizeName();
        }
        ConfirmSelection();
    }

    public void Back()
    {
        mainMenu.chooseRaceMenu.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Name and version are stored first because OverrideAndConfirm later reads them back from
    /// cCreator to locate the save it deletes.
    /// </summary>
    public void ConfirmSelection()
    {
        mainMenu.cCreator.SetName(charNameInput.text);
        mainMenu.cCreator.SetGameVersion(GameSaver.CURRENT_GAME_VERSION);
        if (!mainMenu.GameExists())
        {
            gameObject.SetActive(false);
            mainMenu.StartGame();
        }
        else
        {
            // Instead of starting, enables the inhibitor and the already-exists dialog.
            // OverrideAndConfirm is the path that deletes the existing save and retries.
            inhibitor.SetActive(true);
            gameAlreadyExistsDialog.SetActive(true);
        }
    }

    public void OverrideAndConfirm()
    {
        // Deletes the save identified by the campaign, name and version that ConfirmSelection
        // stored in cCreator, then confirms again.
        mainMenu.loadGameManager.DeleteGame(mainMenu.cCreator.GetCampaign(), mainMenu.cCreator.GetName(), mainMenu.cCreator.GetGameVersion());
        ConfirmSelection();
    }

    public EntityClass.Id GetChoosenClass()
    {
        return mainMenu.cCreator.GetCharacterCreationData().characterClass.id;
    }

    public void NameInputFieldChanged()
    {
        if (charNameInput.text == string.Empty)
        {
            DisableConfirmButton();
        }
        else
        {
            EnableConfirmButton();
        }
    }

    private void DisableConfirmButton()
    {
        // Disabling the Button component stops clicks but does not change its look, so the image
        // alpha is set to 100 of 255; EnableConfirmButton restores full opacity.
        confirmSelection.image.color = new Color(1f, 1f, 1f, 100f / 255f);
        confirmSelection.enabled = false;
    }

    private void EnableConfirmButton()
    {
        confirmSelection.image.color = new Color(1f, 1f, 1f, 1f);
        confirmSelection.enabled = true;
    }
}
