/*
 * Forwards its inspector-set gender id to the gender and difficulty menu on click.
 */
using UnityEngine;

public class UIChooseGenderButtonHelper : MonoBehaviour
{
    public UIChooseGenderAndDifficultyMenu chooseGenderAndDifficultyMenu;

    public Gender.Id genderId;

    public void Click()
    {
        chooseGenderAndDifficultyMenu.SelectGender(genderId);
    }
}
