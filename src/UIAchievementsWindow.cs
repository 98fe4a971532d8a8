/*
 * Runs the out-of-game achievements screen. Open shows the screen, makes Cancel, Confirm and
 * ConfirmAlt close it, switches input to the Achievements state, syncs with Steam and rebuilds the
 * list. Close hides the screen and hands input and keyboard focus back to the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementsWindow : MonoBehaviour
{
    public AchievementManager achievementManager;

    public GameObject achievementsContainer;

    public Sprite secretAchievemtSprite;

    public GameObject achievementDisplayPrefab;

    public void Open()
    {
        gameObject.SetActive(true);
        (GameState.Achievements as CustomOutOfGameGS).SetCloseStateAction(this.Close, new InputValue(KeyValue.Cancel));
        (GameState.Achievements as CustomOutOfGameGS).SetCloseStateAction(this.Close, new InputValue(KeyValue.Confirm));
        (GameState.Achievements as CustomOutOfGameGS).SetCloseStateAction(this.Close, new InputValue(KeyValue.ConfirmAlt));

        // Guarded so the window can open without a running game manager; in that case only the
        // input state switch is skipped.
        if (GameManager.instance != null && GameManager.instance.stateInputHandler != null)
        {
            GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.Achievements);
        }
        // Runs before the list is built, so achievements pulled from Steam here show at once.
        achievementManager.CheckSteamAchievements();

        ClearContainer();

        PopulateContainer();
    }

    public void Close()
    {

        gameObject.SetActive(false);
        if (GameManager.instance != null && GameManager.instance.stateInputHandler != null)
        {
            // Keyboard navigation resumes on the menu's achievements button.
            ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiMenu.achievementsButtonKeyboardNavegator);
            GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InMenu);
        }
    }

    private void ClearContainer()
    {
        // Destroy takes effect at the end of the frame, so the old rows still exist while
        // PopulateContainer adds new ones in the same frame.
        foreach (Transform child in this.achievementsContainer.transform)
        {
            Destroy(child.gameObject);
        }
    }

    private void PopulateContainer()
    {
        List<AchievementManager.Achievement> achievements = achievementManager.GetAll();
        foreach (AchievementManager.Achievement achievement in achievements)
        {
            GameObject newUIAchievemetnDisplay = Instantiate(this.achievementDisplayPrefab);
            UIAchievementDisplay uiAchievemetnDisplay = newUIAchievemetnDisplay.GetComponent<UIAchievementDisplay>();
            uiAchievemetnDisplay.SetUp(achievement, achievementManager.WasAchieved(achievement.id), this);
            newUIAchievemetnDisplay.transform.SetParent(achievementsContainer.transform);
            // SetParent keeps world scale by default, which can change the local scale; resetting
            // it to 1 makes every row match the container.
            newUIAchievemetnDisplay.transform.localScale = new Vector3(1, 1, 1);
        }
    }

}
