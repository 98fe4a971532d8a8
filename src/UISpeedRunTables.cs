/*
 * Runs the speed-run leaderboard window, which shows a local table from HighScoreManager and a
 * global table gathered into a static list. Opening picks a campaign and difficulty, binds the
 * cancel key to Close and calls RePopulate. RePopulate clears both tables, starts the animated
 * loading text, draws the local records and asks highScoreManager for the global ones, passing
 * this window along. The campaign, difficulty and season selectors each store their choice and
 * call RePopulate again. Close either returns to the in-game menu or ends the run and loads the
 * main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISpeedRunTables : MonoBehaviour
{
	public UISpeedRunTables()
	{
	}

	private void Awake()
	{
		this.SetUpSortOptions();
	}

	/// <summary>
	/// Empties the shared global list and resets its counters. RePopulate calls this first, so
	/// records from an earlier selection are dropped before the new request.
	/// </summary>
	public static void ResetGlobalVars()
	{
		UISpeedRunTables.numGobalCount = 0;
		UISpeedRunTables.numGobalShown = 0;
		if (UISpeedRunTables.globalRecords == null)
		{
			UISpeedRunTables.globalRecords = new List<HighScoreManager.SpeedRunRecord>();
		}
		else
		{
			UISpeedRunTables.globalRecords.Clear();
		}
	}

	/// <summary>
	/// Builds the season dropdown once, newest first, with one entry per month from the current
	/// month back to FIRST_MONTH of FIRST_YEAR. The current month is labelled with the translated
	/// current-season text, and every label is mapped to its year and month for ChangeSeason. For
	/// example, if the current month is 3, the current year gives months 3, 2, 1, and each earlier
	/// year gives 12 down to 1, stopping at FIRST_MONTH in FIRST_YEAR. A dropdown that already has
	/// options is left unchanged.
	/// </summary>
	private void SetUpSortOptions()
	{
		if (this.scoreSeasonDropDown.options == null || this.scoreSeasonDropDown.options.Count <= 0)
		{
			this.scoreSeasonDropDown.options = new List<Dropdown.OptionData>();
			this.scoreSeasonTitleToYearMonthDictionary = new Dictionary<string, Pair<int>>();
			int year = DateTime.Today.Year;
			int month = DateTime.Today.Month;
			for (int i = year; i >= FIRST_YEAR; i--)
			{
				for (int j = 12; j > 0; j--)
				{
					// Skips months before the first season in the first year.
					if (i != FIRST_YEAR || j >= FIRST_MONTH)
					{
						// Skips months of the current year that have not begun yet.
						if (i != year || j <= month)
						{
							string text = TranslateUtils.GetRealMonth(j) + " - " + i;
							if (i == year && j == month)
							{
								text = LanguageManager.Instance.GetTextValue("highscores.current.season");
							}
							this.scoreSeasonDropDown.options.Add(new Dropdown.OptionData(text));
							this.scoreSeasonTitleToYearMonthDictionary.Add(text, new Pair<int>(i, j));
						}
					}
				}
			}
			// Index 0 is always the current season, so the high-score manager starts on the
			// current year and month.
			this.scoreSeasonDropDown.value = 0;
			this.scoreSeasonDropDown.captionText.text = this.scoreSeasonDropDown.options[0].text;
			this.highScoreManager.seasonYear = year;
			this.highScoreManager.seasonMonth = month;
		}
	}

	public void ChangeSeason()
	{
		// The visible label at the selected index is the lookup key, so labels must match the text
		// added in SetUpSortOptions exactly.
		Pair<int> pair = this.scoreSeasonTitleToYearMonthDictionary[this.scoreSeasonDropDown.options[this.scoreSeasonDropDown.value].text];
		this.highScoreManager.seasonYear = pair.firstValue;
		this.highScoreManager.seasonMonth = pair.secondValue;
		this.RePopulate(this.selectedCampaign, this.selectedDifficulty, false);
	}

	/// <summary>
	/// Creates the shared list on first use, so records can be added before ResetGlobalVars has
	/// ever run.
	/// </summary>
	public static void AddToGlobal(HighScoreManager.SpeedRunRecord record)
	{
		if (UISpeedRunTables.globalRecords == null)
		{
			UISpeedRunTables.globalRecords = new List<HighScoreManager.SpeedRunRecord>();
		}
		UISpeedRunTables.globalRecords.Add(record);
	}

	public void SelectEghoss()
	{
		this.selectedCampaign = global::Campaign.Id.Prelude;
		// Difficulty.ToCampaign adjusts the kept difficulty to the newly chosen campaign before
		// the tables are redrawn.
		this.selectedDifficulty = Difficulty.ToCampaign(this.selectedCampaign, this.selectedDifficulty);
		this.RePopulate(this.selectedCampaign, this.selectedDifficulty, false);
	}

	public void SelectDawn()
	{
		this.selectedCampaign = global::Campaign.Id.Main;
		this.selectedDifficulty = Difficulty.ToCampaign(this.selectedCampaign, this.selectedDifficulty);
		this.RePopulate(this.selectedCampaign, this.selectedDifficulty, false);
	}

	public void SelectChallenge()
	{
		this.selectedCampaign = global::Campaign.Id.ChallengeDungeon;
		this.selectedDifficulty = Difficulty.ToCampaign(this.selectedCampaign, this.selectedDifficulty);
		this.RePopulate(this.selectedCampaign, this.selectedDifficulty, false);
	}

	/// <summary>
	/// The prelude has its own difficulty ids. Each difficulty button therefore picks the prelude
	/// variant when the prelude campaign is selected, and the general id otherwise.
	/// </summary>
	public void SelectEasy()
	{
		if (this.selectedCampaign == global::Campaign.Id.Prelude)
		{
			this.selectedDifficulty = global::Difficulty.Id.PreludeEasy;
		}
		else
		{
			this.selectedDifficulty = global::Difficulty.Id.Easy;
		}
		this.RePopulate(this.selectedCampaign, this.selectedDifficulty, false);
	}

	public void SelectNormal()
	{
		if (this.selectedCampaign == global::Campaign.Id.Prelude)
		{
			this.selectedDifficulty = global::Difficulty.Id.PreludeNormal;
		}
		else
		{
			this.selectedDifficulty = global::Difficulty.Id.Normal;
		}
		this.RePopulate(this.selectedCampaign, this.selectedDifficulty, false);
	}

	public void SelectHard()
	{
		if (this.selectedCampaign == global::Campaign.Id.Prelude)
		{
			this.selectedDifficulty = global::Difficulty.Id.PreludeHard;
		}
		else
		{
			this.selectedDifficulty = global::Difficulty.Id.Hard;
		}
		this.RePopulate(this.selectedCampaign, this.selectedDifficulty, false);
	}

	public void Open()
	{
		this.Open(false);
	}

	/// <summary>
	/// With no GameManager the window defaults to the main campaign on normal; otherwise it shows
	/// the current run's campaign and difficulty.
	/// </summary>
	public void Open(bool globalRecordHoldOn)
	{
		this.selectedCampaign = global::Campaign.Id.Main;
		this.selectedDifficulty = global::Difficulty.Id.Normal;
		if (GameManager.instance != null)
		{
			this.selectedCampaign = GameManager.instance.campaign.GetId();
			this.selectedDifficulty = GameManager.instance.player.GetDifficulty().id;
		}
		this.Open(this.selectedCampaign, this.selectedDifficulty, globalRecordHoldOn);
	}

	public void Open(Campaign.Id campaign, Difficulty.Id difficulty, bool globalRecrodHoldOn)
	{
		base.gameObject.SetActive(true);
		// fromMenu tells Close to go back to the in-game menu instead of ending the run. It is set
		// only outside the title screen, when the window is opened from the menu state.
		if (!this.inTitleScreen && GameManager.instance.stateInputHandler.GetCurrentGameState().Equals(GameState.InMenu))
		{
			this.fromMenu = true;
		}
		(GameState.Leaderboards as CustomOutOfGameGS).SetCloseStateAction(new Action(this.Close), new InputValue(new KeyValue[]
		{
			KeyValue.Cancel
		}));
		// The cancel key is bound to Close in every case, but the game state switches to
		// Leaderboards only outside the title screen.
		if (!this.inTitleScreen)
		{
			GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.Leaderboards);
		}
		this.RePopulate(campaign, difficulty, globalRecrodHoldOn);
	}

	public void AsyncShowGlobal()
	{
		if (global::UISpeedRunTables.globalRecords != null)
		{
			// Sorts by soulEssence, largest first. With x = 50 and y = 80 the comparer returns 30,
			// which places 80 ahead. Rows are appended to the global container, which only
			// RePopulate empties, and ranks start at 1.
			global::UISpeedRunTables.globalRecords.Sort((HighScoreManager.SpeedRunRecord x, HighScoreManager.SpeedRunRecord y) => y.soulEssence - x.soulEssence);
			for (int i = 0; i < global::UISpeedRunTables.globalRecords.Count; i++)
			{
				GameObject row = global::UnityEngine.Object.Instantiate<GameObject>(this.uiSpeedRunRecordPrefab.gameObject);
				row.transform.SetParent(this.globalRecordsContainer.transform);
				// SetParent keeps world scale by default, so the local scale is reset to one to
				// draw the row at prefab size.
				row.transform.localScale = new Vector3(1f, 1f, 1f);
				UISpeedRunRecord uiRecord = row.GetComponent<UISpeedRunRecord>();
				uiRecord.SetUp(global::UISpeedRunTables.globalRecords[i], i + 1);
			}
		}
	}

	public void StopLoadingMessage()
	{
		this.loading.gameObject.SetActive(false);
		this.stillLoading = false;
	}

	/// <summary>
	/// Ends the loading animation but leaves the loading text visible so it can carry the message.
	/// An App42 404 with application code 3013 or 3015 shows the no-data text in yellow. Any other
	/// App42 error shows the translated prefix with both codes. Any other exception shows fixed
	/// text and is logged.
	/// </summary>
	public void ShowLoadingErrorMessage(Exception e)
	{
		this.loading.color = ColorUtils.DarkRed;
		if (e is App42Exception)
		{
			int httpErrorCode = (e as App42Exception).GetHttpErrorCode();
			int appErrorCode = (e as App42Exception).GetAppErrorCode();
			if (httpErrorCode == 404 && (appErrorCode == 3013 || appErrorCode == 3015))
			{
				this.loading.color = ColorUtils.DarkYellow;
				this.loading.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_NO_DATA_DATA);
			}
			else
			{
				this.loading.text = string.Concat(new object[]
				{
					LanguageManager.Instance.GetTextValue("app42.error.prefix"),
					"\n[HTTPCode: ",
					httpErrorCode,
					", Specific Code: ",
					appErrorCode,
					"]"
				});
			}
		}
		else
		{
			this.loading.text = "Unkown error fetching records from server!";
			Debug.LogError("Exception : " + e);
		}
		this.stillLoading = false;
	}

	/// <summary>
	/// Cycles the loading text through zero to three trailing dots, one step every 0.2 seconds; for
	/// example, cycle 5 gives 5 % 4 = 1, one dot. It runs until StopLoadingMessage or
	/// ShowLoadingErrorMessage clears stillLoading.
	/// </summary>
	private IEnumerator LoadingCoroutine()
	{
		this.loading.gameObject.SetActive(true);
		this.stillLoading = true;
		string text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_LOADING);
		int cycle = 0;
		this.loading.color = ColorUtils.DarkGreen;
		while (this.stillLoading)
		{
			this.loading.text = text + global::UISpeedRunTables.dots[cycle % 4];
			yield return new WaitForSeconds(0.2f);
			cycle++;
		}
	}

	/// <summary>
	/// Requests only the global table for the current run, defaulting to prelude normal without a
	/// GameManager. It does not clear the containers and does not touch the local table.
	/// </summary>
	public void PopulateGlobalInGame()
	{
		this.selectedCampaign = global::Campaign.Id.Prelude;
		this.selectedDifficulty = global::Difficulty.Id.PreludeNormal;
		if (GameManager.instance != null)
		{
			this.selectedCampaign = GameManager.instance.campaign.GetId();
			this.selectedDifficulty = GameManager.instance.player.GetDifficulty().id;
		}
		this.highScoreManager.GetGlobalSpeedRunRecordsAsync(this.selectedCampaign, this.selectedDifficulty, this);
	}

	public void RePopulate(Campaign.Id campaign, Difficulty.Id difficulty, bool globalRecrodHoldOn)
	{
		// Clearing the shared list first means records from the previous selection are gone before
		// new ones arrive.
		global::UISpeedRunTables.ResetGlobalVars();
		base.StartCoroutine(this.LoadingCoroutine());
		// Object.Destroy takes effect at the end of the frame, so destroying children while
		// iterating the transform does not disturb the loop.
		foreach (Transform child in this.localRecordsContainer.transform)
		{
			global::UnityEngine.Object.Destroy(child.gameObject);
		}
		foreach (Transform child in this.globalRecordsContainer.transform)
		{
			global::UnityEngine.Object.Destroy(child.gameObject);
		}
		List<HighScoreManager.SpeedRunRecord> localSpeedRunRecords = HighScoreManager.GetLocalSpeedRunRecords(campaign, difficulty);
		if (localSpeedRunRecords != null)
		{
			// Uses the same largest-soulEssence-first order as the global table, then cuts
			// anything past SCORE_BOARD_MAX_RESULTS. For example, with a maximum of 10 and 14
			// records, RemoveRange(10, 4) drops the four lowest.
			localSpeedRunRecords.Sort((HighScoreManager.SpeedRunRecord x, HighScoreManager.SpeedRunRecord y) => y.soulEssence - x.soulEssence);
			if (localSpeedRunRecords.Count > HighScoreManager.SCORE_BOARD_MAX_RESULTS)
			{
				localSpeedRunRecords.RemoveRange(HighScoreManager.SCORE_BOARD_MAX_RESULTS, localSpeedRunRecords.Count - HighScoreManager.SCORE_BOARD_MAX_RESULTS);
			}
			for (int i = 0; i < localSpeedRunRecords.Count; i++)
			{
				GameObject row = global::UnityEngine.Object.Instantiate<GameObject>(this.uiSpeedRunRecordPrefab.gameObject);
				row.transform.SetParent(this.localRecordsContainer.transform);
				row.transform.localScale = new Vector3(1f, 1f, 1f);
				UISpeedRunRecord uiRecord = row.GetComponent<UISpeedRunRecord>();
				uiRecord.SetUp(localSpeedRunRecords[i], i + 1);
			}
		}
		// When globalRecrodHoldOn is true, no new server request is made.
		if (!globalRecrodHoldOn)
		{
			this.highScoreManager.GetGlobalSpeedRunRecordsAsync(campaign, difficulty, this);
		}
		// All six buttons turn grey, then the chosen campaign and difficulty turn white. The title
		// text and its green, yellow or red colour follow the difficulty. A difficulty outside the
		// chosen campaign's family leaves the difficulty buttons grey and the title unchanged.
		this.ClearBtnColors();
		if (campaign == global::Campaign.Id.Prelude)
		{
			this.eghossBtn.GetComponent<Image>().color = Color.white;
			if (difficulty == global::Difficulty.Id.PreludeEasy)
			{
				this.easyBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_PRELUDE_EASY);
				this.title.color = ColorUtils.DarkGreen;
			}
			else if (difficulty == global::Difficulty.Id.PreludeNormal)
			{
				this.normalBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_PRELUDE_NORMAL);
				this.title.color = ColorUtils.DarkYellow;
			}
			else if (difficulty == global::Difficulty.Id.PreludeHard)
			{
				this.hardBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_PRELUDE_HARD);
				this.title.color = ColorUtils.DarkRed;
			}
		}
		else if (campaign == global::Campaign.Id.Main)
		{
			this.dawnBtn.GetComponent<Image>().color = Color.white;
			if (difficulty == global::Difficulty.Id.Easy)
			{
				this.easyBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_DAWN_EASY);
				this.title.color = ColorUtils.DarkGreen;
			}
			else if (difficulty == global::Difficulty.Id.Normal)
			{
				this.normalBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_DAWN_NORMAL);
				this.title.color = ColorUtils.DarkYellow;
			}
			else if (difficulty == global::Difficulty.Id.Hard)
			{
				this.hardBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_DAWN_HARD);
				this.title.color = ColorUtils.DarkRed;
			}
		}
		else if (campaign == global::Campaign.Id.ChallengeDungeon)
		{
			this.challengeBtn.GetComponent<Image>().color = Color.white;
			if (difficulty == global::Difficulty.Id.Easy)
			{
				this.easyBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_CHALLLENGE_EASY);
				this.title.color = ColorUtils.DarkGreen;
			}
			else if (difficulty == global::Difficulty.Id.Normal)
			{
				this.normalBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_CHALLLENGE_NORMAL);
				this.title.color = ColorUtils.DarkYellow;
			}
			else if (difficulty == global::Difficulty.Id.Hard)
			{
				this.hardBtn.GetComponent<Image>().color = Color.white;
				this.title.text = LanguageManager.Instance.GetTextValue(global::UISpeedRunTables.I18N_TITLE_CHALLLENGE_HARD);
				this.title.color = ColorUtils.DarkRed;
			}
		}
	}

	private void ClearBtnColors()
	{
		this.eghossBtn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
		this.dawnBtn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
		this.challengeBtn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
		this.easyBtn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
		this.normalBtn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
		this.hardBtn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
	}

	/// <summary>
	/// When opened from the in-game menu, closing restores the menu state and its keyboard focus.
	/// Otherwise, outside the title screen, closing ends the run: a living player's hit points are
	/// set to -1, the last saved game is cleared and the main menu is loaded. On the title screen
	/// the window only hides.
	/// </summary>
	public void Close()
	{
		base.gameObject.SetActive(false);
		if (this.fromMenu)
		{
			GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InMenu);
			ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiMenu.highScoreButtonKeyboardNavegator);
			this.fromMenu = false;
		}
		else
		{
			ButtonKeyboardNavegator.DeactivateSelectionObject();
			if (!this.inTitleScreen)
			{
				if (GameManager.instance != null && GameManager.instance.player != null && !GameManager.instance.player.IsDead())
				{
					GameManager.instance.player.hitPoints = -1;
				}
				GameSaver.ClearLastGame();
				this.MainGoToMenu();
			}
		}
	}

	/// <summary>
	/// Stops audio, sets the InGame state and runs OnLeaveGame before requesting the main menu
	/// scene, then destroys the GameManager object itself.
	/// </summary>
	public void MainGoToMenu()
	{
		GameManager.instance.audioManager.StopPlaying();
		GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InGame);
		GameManager.instance.OnLeaveGame();
		SceneManager.LoadScene("mainMenu", LoadSceneMode.Single);
		global::UnityEngine.Object.Destroy(GameManager.instance.gameObject);
	}

	private static readonly string I18N_LOADING = "leaderboard.loading";

	private static readonly string I18N_TITLE_PRELUDE_EASY = "leaderboard.title.prelude.easy";

	private static readonly string I18N_TITLE_PRELUDE_NORMAL = "leaderboard.title.prelude.normal";

	private static readonly string I18N_TITLE_PRELUDE_HARD = "leaderboard.title.prelude.hard";

	private static readonly string I18N_TITLE_DAWN_EASY = "leaderboard.title.dawn.easy";

	private static readonly string I18N_TITLE_DAWN_NORMAL = "leaderboard.title.dawn.normal";

	private static readonly string I18N_TITLE_DAWN_HARD = "leaderboard.title.dawn.hard";

	private static readonly string I18N_TITLE_CHALLLENGE_EASY = "leaderboard.title.challenge.easy";

	private static readonly string I18N_TITLE_CHALLLENGE_NORMAL = "leaderboard.title.challenge.normal";

	private static readonly string I18N_TITLE_CHALLLENGE_HARD = "leaderboard.title.challenge.hard";

	/// <summary>
	/// FIRST_YEAR and FIRST_MONTH mark the oldest season listed in the dropdown.
	/// </summary>
	private static readonly int FIRST_YEAR = 2018;

	private static readonly int FIRST_MONTH = 9;

	private static readonly string I18N_CURRENT_SEASON = "highscores.current.season";

	private static readonly string I18N_ERROR_WHILE_TRYING_TO_FETCH_DATA = "app42.error.prefix";

	public static readonly string I18N_NO_DATA_DATA = "app42.no.data";

	public UISpeedRunRecord uiSpeedRunRecordPrefab;

	public GameObject localRecordsContainer;

	public GameObject globalRecordsContainer;

	public Button eghossBtn;

	public Button dawnBtn;

	public Button challengeBtn;

	public Button easyBtn;

	public Button normalBtn;

	public Button hardBtn;

	public Text title;

	public Text loading;

	public static int numGobalCount;

	public static int numGobalShown;

	/// <summary>
	/// Shared by every instance and filled through AddToGlobal; RePopulate empties it before each
	/// new request.
	/// </summary>
	public static List<HighScoreManager.SpeedRunRecord> globalRecords;

	private bool fromMenu;

	public bool inTitleScreen;

	public HighScoreManager highScoreManager;

	public Campaign.Id selectedCampaign;

	public Difficulty.Id selectedDifficulty;

	private Dictionary<string, Pair<int>> scoreSeasonTitleToYearMonthDictionary;

	public Dropdown scoreSeasonDropDown;

	/// <summary>
	/// Set by LoadingCoroutine and cleared by StopLoadingMessage or ShowLoadingErrorMessage; the
	/// coroutine loop ends once it is false.
	/// </summary>
	private bool stillLoading;

	/// <summary>
	/// Indexed by cycle % 4, so the array must keep exactly four entries.
	/// </summary>
	private static readonly string[] dots = new string[]
	{
		string.Empty,
		".",
		"..",
		"..."
	};
}
