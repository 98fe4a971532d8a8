/*
 * Forwards its inspector-set difficulty id to the prelude difficulty menu on click.
 */
using UnityEngine;

public class UIChooseDifficultyForPreludeButtonHelper : MonoBehaviour
{
    public UIPreludeChooseDifficultyMenu chooseDifficultyMenu;

    public Difficulty.Id difficultyId;

    public void Click()
    {
        chooseDifficultyMenu.SelectDifficulty(difficultyId);
    }
}
