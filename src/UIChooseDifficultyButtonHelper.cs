/*
 * Forwards its inspector-set difficulty id to the gender and difficulty menu on click.
 */
using UnityEngine;

public class UIChooseDifficultyButtonHelper : MonoBehaviour
{
    public UIChooseGenderAndDifficultyMenu chooseDifficultyMenu;

    public Difficulty.Id difficultyId;

    public void Click()
    {
        chooseDifficultyMenu.SelectDifficulty(difficultyId);
    }
}
