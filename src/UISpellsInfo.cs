/*
 * Spell book panel. Open rebuilds one UISpell button per spell the player knows, links their
 * keyboard navigators into a loop, sets the game state to Spells and shows the welcome title.
 * Clicking a button stores its spell in selectedSpell, and the static Action methods place that
 * selection into a slot of the currently active action bar. OnEnable discards the selection each
 * time the panel becomes active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

public class UISpellsInfo : UIBaseInfo {

    private static readonly string I18N_WELCOME_TITLE = "ui.spells.welcome.title";

    public ButtonKeyboardNavegator initialButtonKeyboardNavegator;

    /// <summary>
    /// Set by UISpell.Click and reset to null in OnEnable; read by the static Action methods.
    /// </summary>
    public Spell selectedSpell;

    public GameObject uiSpellGOPrefab;
	public Transform spellsContainer;
	public Text spellDescription;
    public Text spellTitle;

    public GameObject welcomeText;
	/// <summary>
	/// Replaced with a new list on every rebuild, so it holds only the buttons from the latest
	/// Open.
	/// </summary>
	private List<UISpell> uiSpells;
	
	
	private void UpdateSpellList() {
		ResetShownSpells();

		Player player = GameManager.instance.player;

		foreach(Spell spell in player.knownSpells) {
			    AddSpell(spell);
		}


        // With three spells, button 0 links up to the initial navigator and down to 1; button 2
        // links up to 1 and down to Modulo(3, 3) = 0, which closes the loop.
        for (int i = 0; i < uiSpells.Count; i++) {
            uiSpells[i].SetUpKeyboardNavegator(i == 0 ? null : uiSpells[i-1], CircularGetSpellHolder(uiSpells, i+1));
        }

        // Link from the panel's initial navigator down into the list; it is left unchanged when no
        // spells are known.
        if (uiSpells.Count > 0) {
            initialButtonKeyboardNavegator.downButton = uiSpells[0].GetKeyboardNavegator();
        }
    }

    /// <summary>
    /// With a single button this returns null, so that button's down link stays empty rather than
    /// pointing back at itself.
    /// </summary>
    private UISpell CircularGetSpellHolder(List<UISpell> uiSpells, int index) {
        if (uiSpells.Count > 1) {
            int circularI = ExtendedMath.Modulo(index, uiSpells.Count);
            return uiSpells[circularI];
        }
        return null;
    }

    public void SetSpellTitle(string title) {
        spellTitle.text = (title);
    }

	private void AddSpell(Spell spell) {
        GameObject spellGameObject = Instantiate(uiSpellGOPrefab);
        spellGameObject.transform.SetParent(spellsContainer, false);
        UISpell uiSpell = spellGameObject.GetComponent<UISpell>();
        uiSpell.SetUp(spell, this);

        uiSpells.Add(uiSpell);
    }

	public void ClearAllSelections() {
		foreach(UISpell uiSpell in uiSpells) {
			uiSpell.ClearSelection();
		}
		spellDescription.text = string.Empty;
        spellTitle.text = string.Empty;
    }

    /// <summary>
    /// base.Open activates the GameObject, which triggers OnEnable if the panel was inactive. The
    /// welcome title is set last, because ClearAllSelections blanks the title.
    /// </summary>
    public override void Open() {
        UpdateSpellList();
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.Spells);
        base.Open();
        welcomeText.SetActive(true);
        ClearAllSelections();

        spellTitle.text = LanguageManager.Instance.GetTextValue(I18N_WELCOME_TITLE);
    }

    /// <summary>
    /// Old buttons are collected before any new one is added, so freshly created buttons are not
    /// among those destroyed.
    /// </summary>
    private void ResetShownSpells() {
        uiSpells = new List<UISpell>();
        foreach (UISpell oldPlayerSpellButton in spellsContainer.GetComponentsInChildren<UISpell>()) {
            Destroy(oldPlayerSpellButton.gameObject);
        }
    }

    #region KeyboardInputs
    /// <summary>
    /// These static entry points run one per key. Each maps the panel's selectedSpell onto the
    /// active bar's slot with the index UIActionBar gives that key, and a null selection is passed
    /// on unchanged.
    /// </summary>
    public static void Action1() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[0].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }
    
    public static  void Action2() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[1].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void Action3() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[2].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void Action4() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[3].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void Action5() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[4].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void Action6() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[5].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void Action7() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[6].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void Action8() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[7].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void Action9() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[8].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    /// <summary>
    /// Alpha0 comes after Alpha9, so it takes slot 9.
    /// </summary>
    public static  void Action0() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[9].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    /// <summary>
    /// The function keys continue from slot 10.
    /// </summary>
    public static  void ActionF1() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[10].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void ActionF2() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[11].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void ActionF3() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[12].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void ActionF4() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[13].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void ActionF5() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[14].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void ActionF6() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[15].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void ActionF7() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[16].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void ActionF8() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[17].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    public static  void ActionF9() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[18].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }

    /// <summary>
    /// Slot 19 is the last of the bar's 20 slots.
    /// </summary>
    public static  void ActionF10() {
        GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[19].MapUsable(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.selectedSpell);
    }
    #endregion

    /// <summary>
    /// Sets the state without the ignore variant used in Open and discards any earlier selection.
    /// </summary>
    private void OnEnable() {
		GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.Spells);
        selectedSpell = null;
	}
	
}
