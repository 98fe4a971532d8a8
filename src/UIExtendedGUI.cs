/*
 * Tabbed character menu with six info windows. Each Show…Action follows the same steps: set the
 * keyboard navigator for that window, refresh the player's renders and UI, show the top menu,
 * close every window and reset every tab colour, open the chosen window, then mark its tab as
 * pressed. CloseExtendedGUIAction hides the whole menu. The plain Show/Close methods are entry
 * points, and CloseExtendedGUI also switches the game state back to InGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIExtendedGUI : MonoBehaviour
{
    public GameObject topExtendedGUIMenu;
    public UICharacterInfo uiCharacterInfo;
    public UIInventoryInfo uiInventoryInfo;
    public UITalentsInfo uiTalentsInfo;
    public UIQuestsInfo uiQuestsInfo;
    public UISpellsInfo uiSpellsInfo;
    public UIMapInfo uiMapInfo;

    public Button spellsBtn;

    public Image characterButtonImage;
    public Image inventoryButtonImage;
    public Image abilitiesButtonImage;
    public Image questsButtonImage;
    public Image mapButtonImage;
    public Image spellsButtonImage;
    public Color pressedButtonColor;
    public Color unselectedButtonColor;

    /// <summary>
    /// Built in Awake from the six inspector references and used by CloseInfos. The null check
    /// there only matters if CloseInfos runs before Awake.
    /// </summary>
    private System.Collections.Generic.List<UIBaseInfo> infoWindows;
    public UIHandler uiHandler;

    private void Awake()
    {
        // All six info references must be assigned, since CloseInfos calls Close on every entry.
        infoWindows = new System.Collections.Generic.List<UIBaseInfo>();
        infoWindows.Add(uiCharacterInfo);
        infoWindows.Add(uiInventoryInfo);
        infoWindows.Add(uiTalentsInfo);
        infoWindows.Add(uiQuestsInfo);
        infoWindows.Add(uiSpellsInfo);
        infoWindows.Add(uiMapInfo);
    }

    private void Update()
    {
        // Outside editor mode, hides the spells tab once the player can no longer use spells.
        // Nothing in this class shows it again.
        if(!GameManager.instance.inEditorMode && spellsBtn.gameObject.activeSelf && !GameManager.instance.player.CanUseSpells())
        {
            spellsBtn.gameObject.SetActive(false);
        }
    }

    public void CloseExtendedGUI()
    {
        CloseExtendedGUIAction(); 
        // The Action method only closes the visuals. This wrapper also returns the game state to
        // InGame.
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
    }

    public void ShowCharacterInfo()
    {
        ShowCharacterInfoAction();
    }

    public void ShowInventoryInfo()
    {
        ShowInventoryInfoAction();
    }

    public void ShowTalentInfo()
    {
        ShowTalentInfoAction();
    }

    public void ShowQuestsInfo()
    {
        ShowQuestsInfoAction();
    }

    #region Actions

    public void CloseExtendedGUIAction()
    {
        uiHandler.player.UpdateRendersAndUI();
        this.topExtendedGUIMenu.gameObject.SetActive(false);
        CloseInfos();
        // Hides the keyboard-selection highlight and the navigator's selection object, so neither
        // lingers over the game view.
        GameManager.instance.uiHandler.keyBoardSelectedButton.gameObject.SetActive(false);
        ButtonKeyboardNavegator.DeactivateSelectionObject();
    }

    private void CloseInfos()
    {
        if (infoWindows != null)
        {
            foreach (var item in infoWindows)
            {
                item.Close();
            }
        }
        // Every tab colour is reset, so the one set right after by the Show action is the only one
        // that looks pressed.
        characterButtonImage.color = unselectedButtonColor;
        inventoryButtonImage.color = unselectedButtonColor;
        abilitiesButtonImage.color = unselectedButtonColor;
        questsButtonImage.color = unselectedButtonColor;
        mapButtonImage.color = unselectedButtonColor;
        spellsButtonImage.color = unselectedButtonColor;
    }

    public void ShowSpellsInfoAction()
    {
        ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiExtendedGUI.uiSpellsInfo.initialButtonKeyboardNavegator);
        uiHandler.player.UpdateRendersAndUI();
        this.topExtendedGUIMenu.gameObject.SetActive(true);
        // CloseInfos must come before Open; otherwise it would close the window that was just
        // opened.
        CloseInfos();
        this.uiSpellsInfo.Open();
        spellsButtonImage.color = pressedButtonColor;

    }

    public void ShowCharacterInfoAction()
    {
        ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiExtendedGUI.uiCharacterInfo.initialButtonKeyboardNavegator);
        uiHandler.player.UpdateRendersAndUI();
        this.topExtendedGUIMenu.gameObject.SetActive(true);
        CloseInfos();
        this.uiCharacterInfo.Open();
        characterButtonImage.color = pressedButtonColor;

    }

    public void ShowInventoryInfoAction()
    {
        uiHandler.player.UpdateRendersAndUI();
        this.topExtendedGUIMenu.gameObject.SetActive(true);
        CloseInfos();
        this.uiInventoryInfo.Open();
        inventoryButtonImage.color = pressedButtonColor;
        // Unlike the other Show actions, this one sets the keyboard navigator after the window
        // opens.
        ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.initialButtonKeyboardNavegator);
    }

    public void ShowTalentInfoAction()
    {
        ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiExtendedGUI.uiTalentsInfo.initialButtonKeyboardNavegator);
        uiHandler.player.UpdateRendersAndUI();
        this.topExtendedGUIMenu.gameObject.SetActive(true);
        CloseInfos();
        this.uiTalentsInfo.Open();
        abilitiesButtonImage.color = pressedButtonColor;
    }

    public void ShowQuestsInfoAction()
    {
        ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.initialButtonKeyboardNavegator);
        uiHandler.player.UpdateRendersAndUI();
        this.topExtendedGUIMenu.gameObject.SetActive(true);
        CloseInfos();
        this.uiQuestsInfo.Open();
        questsButtonImage.color = pressedButtonColor;

    }

    public void ShowMapInfoAction()
    {
        ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiExtendedGUI.uiMapInfo.initialButtonKeyboardNavegator);
        uiHandler.player.UpdateRendersAndUI();
        this.topExtendedGUIMenu.gameObject.SetActive(true);
        CloseInfos();
        this.uiMapInfo.Open();
        mapButtonImage.color = pressedButtonColor;
    }
    #endregion
}
