/*
 * Runs the end-of-run screen for both outcomes. Open shows a finished run with the caller's ending
 * type, and OpenGameOver shows a death with the killer and the level. Each one sets the title,
 * switches the input state, builds a summary from translated fragments and the elapsed game
 * minutes, shows the player's soul points and disables the highscore button in story mode.
 * GoToHighscores later submits the typed name with the stored ending type and opens the tables.
 * IgnoreHighscores instead drops the running record, clears the save and returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISpeedRunFinished : MonoBehaviour {
	
	private static readonly string I18N_RUN_INFO_TXT_PREFIX = "speedRun.runInfo.prefix";
	private static readonly string I18N_RUN_INFO_TXT_SUFIX = "speedRun.runInfo.sufix";
	private static readonly string I18N_STORY_MODE_NO_HIGHSCORE_BUTTON = "story.mode.no.highscore.button";
	private static readonly string I18N_NO_STORY_MODE_NO_HIGHSCORE_BUTTON = "speedRun.finished.NoHighscore";
	private static readonly string I18N_RUN_INFO_TXT_1 = "gameOver.gameInfo.1";
	private static readonly string I18N_RUN_INFO_TXT_2 = "gameOver.gameInfo.2";
	private static readonly string I18N_RUN_INFO_TXT_3 = "gameOver.gameInfo.3";
	private static readonly string I18N_RUN_INFO_TXT_4 = "gameOver.gameInfo.4";
	private static readonly string I18N_RUN_INFO_TXT_END = "gameOver.gameInfo.end";
	private static readonly string I18N_TITLE_DIED = "gameOver.goToMenu";
	private static readonly string I18N_TITLE_WIN = "speedRun.finished.title";


	public Text runInfoTxt;

	public UISpeedRunTables uiSpeedRunTables;

	public InputField input;

	public Text soulEssenceAccomulatedLabel;
	public Text soulEssenceAccomulatedAmount;

	public Button highscoreButton;
	public Text noHighscoreButtonText;

	public Text titleText;

	/// <summary>
	/// Set by Open or OpenGameOver and passed on by GoToHighscores, so one of those must run first.
	/// </summary>
	private int endingType;


	// Use this for initialization
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Open(int endingType){
		this.gameObject.SetActive(true);
		this.endingType = endingType;

		titleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TITLE_WIN);

		GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.GameRunFinished);
		
		string infoTxt = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_PREFIX);

		// Builds the prefix, a space, the elapsed time from totalMinutesPassed, a space and then
		// the suffix.
		infoTxt += " " +HighScoreManager.GetElapsedGameTime(GameManager.instance.totalMinutesPassed) +" "+ SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_SUFIX);

		runInfoTxt.text = infoTxt;

		soulEssenceAccomulatedLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_SOUL_ESSENCE_ACCOMULATED);
		// The amount is read before the transfer below. Only this win path moves
		// soulPointsAcomulated into soulEssenceManager and zeroes it, so a second Open adds
		// nothing more.
		soulEssenceAccomulatedAmount.text = GameManager.instance.player.GetSoulPoints() + " x ";
		GameManager.instance.soulEssenceManager.AddPoints(GameManager.instance.player.soulPointsAcomulated);
		GameManager.instance.player.soulPointsAcomulated = 0;

		if(GameManager.instance.currentGameInfo.isStoryMode){
			highscoreButton.interactable = false;
			noHighscoreButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STORY_MODE_NO_HIGHSCORE_BUTTON);
		}else{
			highscoreButton.interactable = true;
			noHighscoreButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_NO_STORY_MODE_NO_HIGHSCORE_BUTTON);
		}
	}

	public void GoToHighscores(){
		// An empty name blocks submission: the placeholder is shown again and tinted a translucent
		// red as a prompt. InputEdited hides it again once the player edits the field.
		if(!input.text.Equals(string.Empty))
		{
			// Submits the name, the game timestamp and the ending type, with PopulateGlobalInGame
			// as the callback, before this panel hides and the tables open.
			GameManager.instance.highScoreManager.SetUpAsFinishedGame(input.text, GameManager.instance.currentGameInfo.gameTimestamp, endingType ,uiSpeedRunTables.PopulateGlobalInGame, uiSpeedRunTables);
			this.gameObject.SetActive(false);
			uiSpeedRunTables.Open(true);
		}else{
			if(!input.placeholder.IsActive())
			{
				input.placeholder.enabled = true;
			}
			input.placeholder.GetComponent<Text>().color = new Color(1, 0.5f, 0.5f, 0.5f);
		}
	}

	public void InputEdited(){
		if(input.placeholder.IsActive()){
			input.placeholder.enabled = false;
		}
	}

	public void IgnoreHighscores(){
		// Discards the record kept under this game's timestamp, and then the last saved game,
		// before leaving for the menu.
		GameManager.instance.highScoreManager.DeleteCurrentlyRunning(GameManager.instance.currentGameInfo.gameTimestamp);
		this.gameObject.SetActive(false);

		if(GameManager.instance.player != null && !GameManager.instance.player.IsDead())
		{
			GameManager.instance.player.hitPoints = -1; //just so that will show in the dead state	
		}

		GameSaver.ClearLastGame();
		uiSpeedRunTables.MainGoToMenu();
	}

	public void OpenGameOver(Entity perpetrator)
	{
		this.gameObject.SetActive(true);
		this.endingType = HighScoreManager.SpeedRunRecord.DEATH;
		
		titleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TITLE_DIED);

		GameManager.instance.audioManager.StopPlaying();
		
		GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.GameOver);
		
		string infoTxt = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_1);
		
		infoTxt += " " +HighScoreManager.GetElapsedGameTime(GameManager.instance.totalMinutesPassed) +" "+SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_2);
		// The summary reads TXT_1, time, TXT_2, player name, TXT_3, an optional TXT_4 with the
		// killer's name, TXT_END, the level name and a period. A null perpetrator only drops the
		// killer clause.
		infoTxt+= GameManager.instance.player.entityName + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_3) ;
		if(perpetrator != null)
		{
			infoTxt+= SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_4) + perpetrator.GetTranslatedName() + " " ;	
		}
		
		infoTxt+= SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RUN_INFO_TXT_END);
		infoTxt+= GameManager.instance.levelManager.GetLevelTranslatedName() + ".";
		
		runInfoTxt.text = infoTxt;
		
		soulEssenceAccomulatedLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_SOUL_ESSENCE_ACCOMULATED);
		soulEssenceAccomulatedAmount.text = GameManager.instance.player.GetSoulPoints() + " x ";

		if(GameManager.instance.currentGameInfo.isStoryMode){
			highscoreButton.interactable = false;
			noHighscoreButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STORY_MODE_NO_HIGHSCORE_BUTTON);
		}else{
			highscoreButton.interactable = true;
			noHighscoreButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_NO_STORY_MODE_NO_HIGHSCORE_BUTTON);
		}
		
	}

}
