/*
 * Runs the in-game pause menu: remembers the game state it was opened from, opens the settings,
 * help and achievements windows, and either restores that state or leaves for the main menu. Awake
 * registers ReturnToGame as the Cancel action of the menu state.
 */
using System.Xml.Serialization;
using Rewired;
using Rewired.Platforms.Custom;
using Rewired.UI;
using Rewired.UI.ControlMapper;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMenu : MonoBehaviour
{
    public UISettings gameSettigns;
    public UIHelp uiHelp;
    public UIAchievementsWindow uiAchievements;

    /// <summary>
    /// Captured by OpenMenu and restored by ReturnToGame and ExitToMainMenu; holds the default
    /// value if neither ran OpenMenu first.
    /// </summary>
    private GameState previusGameState;

    public ButtonKeyboardNavegator highScoreButtonKeyboardNavegator;
    public ButtonKeyboardNavegator settingsButtonKeyboardNavegator;
    public ButtonKeyboardNavegator controllsButtonKeyboardNavegator;
    public ButtonKeyboardNavegator achievementsButtonKeyboardNavegator;

    void Awake()
    {
        
        ((CustomOutOfGameGS) GameState.InMenu).SetCloseStateAction(GameManager.instance.uiHandler.uiMenu.ReturnToGame, new InputValue(KeyValue.Cancel));
    }
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // Focus starts on the controls button each time the menu is shown.
        ButtonKeyboardNavegator.SetCurrent(controllsButtonKeyboardNavegator);
    }

    public void OpenGameSettings()
    {
        gameSettigns.Open();
    }
    public void OpenHelp()
    {
        uiHelp.Open();
    }

    public void OpenAchievements()
    {
        uiAchievements.Open();
    }

    public void ReturnToGame()
    {
        gameObject.SetActive(false);
        ButtonKeyboardNavegator.DeactivateSelectionObject();
        GameManager.instance.stateInputHandler.SetCurrentGameState(previusGameState);
    }

    public void OpenMenu()
    {
        gameObject.SetActive(true);
        previusGameState = GameManager.instance.stateInputHandler.GetCurrentGameState();
        // Closes any story UI so it does not sit over the menu.
        GameManager.instance.storyManager.ForceCloseUI();
    }

    public void ExitGame()
    {
        GameManager.instance.CloseGame();
    }
    

    /// <summary>
    /// Stops audio and restores the saved state before leaving, then loads the "mainMenu" scene and
    /// destroys the GameManager object.
    /// </summary>
    public void ExitToMainMenu()
    {
        GameManager.instance.audioManager.StopPlaying();

        GameManager.instance.stateInputHandler.SetCurrentGameState(previusGameState);

        GameManager.instance.OnLeaveGame();
        SceneManager.LoadScene ("mainMenu");
        Destroy(GameManager.instance.gameObject);
    }
}
