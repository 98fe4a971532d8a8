/*
 * Shows a sprite for one class button that matches the race and gender currently picked in the
 * menus. Start loads it once. Update compares the current choices with the stored ones and reloads
 * only when one of them has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChooseClassButtonHelper : MonoBehaviour
{
    private static readonly string BASE_ENTITY_SPRITE_LOCATION = "Characters/Sprites/";

    public UIChooseClassMenu chooseClassMenu;

    public EntityClass.Id classType;

    public Image entityImage;

    private Gender.Id genderChosen;
    private Race.Id raceChosen;

    public void Click()
    {
        chooseClassMenu.SelectClass(classType);
    }

    private void Update()
    {
        var newGender = chooseClassMenu.mainMenu.chooseGenderAndDifficultyMenu.GetSelectedGender().id;
        var newRace = chooseClassMenu.mainMenu.chooseRaceMenu.GetSelectedRace();
        if(newGender != genderChosen || newRace != raceChosen)
        {
            SetGenderAndRace();
            LoadEntityImage();
        }
    }

    private void Start()
    {
        SetGenderAndRace();
        LoadEntityImage();
    }

    private void LoadEntityImage()
    {
        // The resulting path is Characters/Sprites/<class>/<race><gender>, with no separator
        // between race and gender.
        string location = BASE_ENTITY_SPRITE_LOCATION + classType + "/" + raceChosen + genderChosen;
        entityImage.sprite = Resources.Load<Sprite>(location);
        if (entityImage.sprite == null)
        {
            Debug.LogError("Could not load resource <" + location + " >.");
        }

    }

    private void SetGenderAndRace()
    {
        this.genderChosen = chooseClassMenu.mainMenu.chooseGenderAndDifficultyMenu.GetSelectedGender().id;
        this.raceChosen = chooseClassMenu.mainMenu.chooseRaceMenu.GetSelectedRace();
    }
}
