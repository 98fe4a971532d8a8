/*
 * Fills and shows the game-over panel. It stops the music, switches to the GameOver state, and
 * builds a localized summary of the run: time played, character name, the killer if any, and the
 * level. It also lists the soul essence gathered. MainGoToMenu leaves the run, loads the main menu
 * scene and destroys the GameManager object.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIGameOver : MonoBehaviour
{

    /// <summary>
    /// The summary is joined as TXT_1 + " " + elapsed time + " " + TXT_2 + player name + TXT_3 +
    /// [TXT_4 + perpetrator name + " "] + END + level name + ".". Any other spacing must come from
    /// the translated values themselves.
    /// </summary>
    private static readonly string I18N_RUN_INFO_TXT_1 = "gameOver.gameInfo.1";
    private static readonly string I18N_RUN_INFO_TXT_2 = "gameOver.gameInfo.2";
    private static readonly string I18N_RUN_INFO_TXT_3 = "gameOver.gameInfo.3";
    private static readonly string I18N_RUN_INFO_TXT_4 = "gameOver.gameInfo.4";
    private static readonly string I18N_RUN_INFO_TXT_END = "gameOver.gameInfo.end";

    public Text gameInfoTxt;
    public Text soulEssenceAccomulatedLabel;
    public Text soulEssenceAccomulatedAmount;

    public void OpenGameOver(Entity perpetrator)
    {
        GameManager.instance.audioManager.StopPlaying();
        this.gameObject.SetActive(true);
        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.GameOver);
        string auxiliarGeneratedString = LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_1);
        string gameInfoString = auxiliarGeneratedString;
        auxiliarGeneratedString = " " + HighScoreManager.GetElapsedGameTime(GameManager.instance.totalMinutesPassed) + " " + LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_2);
        gameInfoString += auxiliarGeneratedString;
        auxiliarGeneratedString = GameManager.instance.player.entityName + LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_3);
        gameInfoString += auxiliarGeneratedString;
        // With a null perpetrator, the TXT_4 segment and the name are both left out.
        if (perpetrator != null)
        {
            auxiliarGeneratedString = LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_4) + perpetrator.GetTranslatedName() + " ";
            gameInfoString += auxiliarGeneratedString;
        }
        gameInfoString += LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_END);
        auxiliarGeneratedString = GameManager.instance.levelManager.GetLevelTranslatedName() + ".";
        gameInfoString += auxiliarGeneratedString;
        gameInfoTxt.text = gameInfoString;
        soulEssenceAccomulatedLabel.text = LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_SOUL_ESSENCE_ACCOMULATED);
        // Shows the soul point count followed by " x ".
        soulEssenceAccomulatedAmount.text = GameManager.instance.player.GetSoulPoints() + " x ";
    }

    public void MainGoToMenu()
    {
        GameManager.instance.audioManager.StopPlaying();
        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InGame);
        GameManager.instance.OnLeaveGame();
        SceneManager.LoadScene("mainMenu", LoadSceneMode.Single);
        // The GameManager object is destroyed only after every call above that goes through
        // GameManager.instance. A Single-mode LoadScene takes effect after the current frame.
        Destroy(GameManager.instance.gameObject);
    }
}
