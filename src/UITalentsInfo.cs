/*
 * Talent panel. Open rebuilds one UITalent button per player talent, active ones first and then
 * passive ones, links their keyboard navigators into a loop and shows the welcome title. Clicking
 * a button sets selectedTalent, and the static Action methods copy that selection into a slot of
 * the active action bar when it implements IUsable. OnEnable sets the game state to Talents and
 * clears the selection whenever the panel becomes active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

public class UITalentsInfo : UIBaseInfo {
    private static readonly string I18N_WELCOME_TITLE = "ui.abilities.welcome.title";


    /// <summary>
    /// Written by UITalent.Click and reset in OnEnable; the static Action methods read it through
    /// GameManager rather than through this instance.
    /// </summary>
    public Talent selectedTalent;
    public ButtonKeyboardNavegator initialButtonKeyboardNavegator;

    public GameObject uiTalentGOPrefab;
    /// <summary>
    /// Every UITalent under this transform is destroyed on each rebuild.
    /// </summary>
    public Transform talentsContainer;
	public Text talentDescription;
    public Text talentTitle;

	public GameObject welcomeText;

	/// <summary>
	/// Holds only the buttons from the latest rebuild; ResetTalents replaces it.
	/// </summary>
	private List<UITalent> uiTalents;


	/// <summary>
	/// Active talents are added before passive ones, so keyboard navigation reaches all active
	/// talents first.
	/// </summary>
	private void UpdateTalentList() {
		ResetTalents();

		Player player = GameManager.instance.player;

		foreach(Talent talent in player.currentActiveTalents.Values) {
            AddTalent(talent);
		}

        foreach (Talent talent in player.currentPasiveTalents) {
            AddTalent(talent);
        }

        // With two talents, button 0 links up to the initial navigator and down to 1; button 1
        // links up to 0 and down to Modulo(2, 2) = 0.
        for (int i = 0; i < uiTalents.Count; i++) {
            uiTalents[i].SetUpKeyboardNavegator(i == 0 ? null : uiTalents[i-1], CircularGetItemHolder(uiTalents, i+1));
        }

        // The panel's initial navigator gets a down link into the list only when there is at least
        // one talent.
        if (uiTalents.Count > 0) {
            initialButtonKeyboardNavegator.downButton = uiTalents[0].GetKeyboardNavegator();
        }

	}

    /// <summary>
    /// Returns null for a single button so its down link does not loop back to itself; with more
    /// buttons, an index equal to Count wraps to 0.
    /// </summary>
    private UITalent CircularGetItemHolder(List<UITalent> uiTalents, int index) {
        if (uiTalents.Count > 1) {
            int circularI = ExtendedMath.Modulo(index, uiTalents.Count);
            return uiTalents[circularI];
        }
        return null;
    }

    /// <summary>
    /// Passing false to SetParent keeps the prefab's local layout inside the container; the prefab
    /// must carry a UITalent.
    /// </summary>
    private void AddTalent(Talent talent) {
        GameObject talentObject = Instantiate(uiTalentGOPrefab);
        talentObject.transform.SetParent(talentsContainer, false);
        UITalent uiTalent = talentObject.GetComponent<UITalent>();
        uiTalent.SetUp(talent, this);

        uiTalents.Add(uiTalent);
    }

    /// <summary>
    /// Open sets no game state itself; that happens in OnEnable, which base.Open triggers when the
    /// panel was inactive. The welcome title is set after ClearAllSelections, which blanks the
    /// title.
    /// </summary>
    public override void Open() {
        UpdateTalentList();
        base.Open();
        welcomeText.SetActive(true);
        ClearAllSelections();
        talentTitle.text = LanguageManager.Instance.GetTextValue(I18N_WELCOME_TITLE);
    }

    public void SetTalentTitle(string title) {
        talentTitle.text = (title);
    }

    /// <summary>
    /// Clears the highlights and the detail texts; selectedTalent itself is left unchanged.
    /// </summary>
    public void ClearAllSelections() {
		foreach(UITalent talent in uiTalents) {
			talent.ClearSelection();
		}
		talentDescription.text = string.Empty;
        talentTitle.text = string.Empty;
	}

	/// <summary>
	/// Old buttons are collected before any new button is added, so the fresh ones are not
	/// destroyed.
	/// </summary>
	private void ResetTalents() {
		uiTalents = new List<UITalent>();
        foreach(UITalent oldPlayerTalentButton in talentsContainer.GetComponentsInChildren<UITalent>()) {
			Destroy(oldPlayerTalentButton.gameObject);
		}
    }

    /// <summary>
    /// Runs on each activation, so a selection from an earlier opening does not carry over.
    /// </summary>
    private void OnEnable() {
        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.Talents);
        selectedTalent = null;
    }

    #region Talent to Action Bar Mapping
    /// <summary>
    /// Each Action method maps the selected talent onto one slot of the currently active bar, in
    /// UIActionBar's key order: Action1 to slot 0 through Action9 to slot 8, Action0 to 9, and
    /// ActionF1 to 10 through ActionF10 to 19.
    /// </summary>
    public static void Action1() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        // The is test fails both for null and for talents that do not implement IUsable, and in
        // either case the slot keeps its current mapping.
        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[0].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void Action2() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[1].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void Action3() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[2].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void Action4() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[3].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void Action5() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[4].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void Action6() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[5].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void Action7() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[6].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void Action8() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[7].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void Action9() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[8].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    /// <summary>
    /// Alpha0 follows Alpha9, so it takes slot 9.
    /// </summary>
    public static void Action0() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[9].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    /// <summary>
    /// The function keys start at slot 10.
    /// </summary>
    public static void ActionF1() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[10].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void ActionF2() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[11].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void ActionF3() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[12].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void ActionF4() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[13].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void ActionF5() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[14].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void ActionF6() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[15].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void ActionF7() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[16].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void ActionF8() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[17].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    public static void ActionF9() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[18].MapUsable(currentlySelectedTalent as IUsable);
        }
    }

    /// <summary>
    /// Slot 19 is the last index of the 20-slot array.
    /// </summary>
    public static void ActionF10() {
        Talent currentlySelectedTalent = GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.selectedTalent;

        if (currentlySelectedTalent is IUsable) {
            GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[19].MapUsable(currentlySelectedTalent as IUsable);
        }
    }
    #endregion
}
