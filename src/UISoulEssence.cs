/*
 * Drives the soul essence screen. It lists enhancements from a SoulEssenceManager, shows the one
 * the player selects, and buys, activates, deactivates or refunds it. Each row is a
 * UISoulEnhancement that is handed this class in SetUp. Select decides which of the three action
 * buttons are usable and fills the title, description, unlock text and state label. Every action
 * changes the manager and then rebuilds the whole list. Removal takes two steps:
 * RemoveSoulEnhancement opens a dialog, and RemoveSoulEnhancementConfirm refunds part of the cost.
 * The displayed balance is re-read from the manager every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

public class UISoulEssence : MonoBehaviour {

    private static readonly string I18N_TOTAL_ESSENCE_AVAILABLE                = "ui.soul.essence.available.perfix";
    private static readonly string I18N_UNLOCKS_PREFIX                         = "game.mainMenu.soul.essence.unlocks";
    private static readonly string I18N_ACTIVATE                               = "game.mainMenu.soul.essence.activate.button";
    private static readonly string I18N_DE_ACTIVATE                            = "game.mainMenu.soul.essence.deactivate.button";
    private static readonly string I18N_STATE_NOT_ACQUIRED                     = "game.mainMenu.soul.essence.state.not.acquired";
    private static readonly string I18N_STATE_ACTIVE                           = "game.mainMenu.soul.essence.state.active";
    private static readonly string I18N_STATE_NOT_ACTIVE                       = "game.mainMenu.soul.essence.state.not.active";

    /// <summary>
    /// This is the fraction of the cost refunded on removal. A cost of 25 gives RoundToInt(20.0) =
    /// 20, and a cost of 3 gives 2.4, which rounds to 2.
    /// </summary>
    private static readonly float REMOVE_ESSENCE_RETURN = 0.8f;
    private static readonly string I18N_REMOVE_DIALOG_1 = "game.mainMenu.soul.essence.remove.dialog.1";
    private static readonly string I18N_REMOVE_DIALOG_2 = "game.mainMenu.soul.essence.remove.dialog.2";
    private static readonly string I18N_REMOVE_DIALOG_3 = "game.mainMenu.soul.essence.remove.dialog.3";

    private static readonly string I18N_SOUL_ESSENCE_BONUS_PREFIX = "game.mainMenu.soul.essence.bonus.prefix";
    private static readonly string I18N_SOUL_ESSENCE_BONUS_SUFIX  = "game.mainMenu.soul.essence.bonus.sufix";

    //General
    public GameObject container;
    public GameObject explanation;
    public Text totalEssenceAvailableTitle;
    public SoulEssenceManager soulPointsManager;

    //Data tracking
    private int amountAvailable;
    /// <summary>
    /// Holds the row last passed to Select. The action methods dereference it, so they assume a row
    /// has been selected.
    /// </summary>
    private UISoulEnhancement selectedEnhancement;

    //Instantiating
    public GameObject uiSoulEnhancementPrefab;
    /// <summary>
    /// Holds the rows created by ClearAndBuildContent, and ClearSelections walks this list.
    /// </summary>
    private List<UISoulEnhancement> uiSoulEnhancements;

    //Actions
    public Button acquireBtn;
    public Button removeBtn;
    public Button toggleActivateBtn;

    //Selection fill
    public Text selectedTitle;
    public Text selectedDescription;
    public Text selectedUnlocks;

    //remove dialog
    public GameObject removeDialog;
    public GameObject inhibitor;
    public Text removeDialogText;
    public Text upgradeEffects;

    public Text state;

    /// <summary>
    /// Reads the balance, then calls OnEnable to reset the selection panel and greyed buttons, and
    /// finally builds the rows from the manager.
    /// </summary>
    void Start () {
        amountAvailable      = soulPointsManager.GetTotalSoulPoints();
        uiSoulEnhancements   = new List<UISoulEnhancement>();
        OnEnable();
        totalEssenceAvailableTitle.text = LanguageManager.Instance.GetTextValue(I18N_TOTAL_ESSENCE_AVAILABLE) + " " + amountAvailable + " x ";
        ClearAndBuildContent();
    }

    /// <summary>
    /// The explanation panel is meant to show only while the screen is open with nothing chosen.
    /// OnEnable shows it, while Select and OnDisable hide it.
    /// </summary>
    private void OnDisable() {
        explanation.SetActive(false);
        ClearSelections();
    }

    /// <summary>
    /// Resets the panel to an empty selection and greys out all three buttons, because no row is
    /// chosen yet.
    /// </summary>
    private void OnEnable() {
        explanation.SetActive(true);
        state.text = string.Empty;
        DisableAcquire();
        DisableRemove();
        DisableActivate();
        this.selectedEnhancement = null;
        selectedTitle.text       = string.Empty;
        selectedDescription.text = string.Empty;
        this.selectedUnlocks.text = string.Empty;
    }

    /// <summary>
    /// The disabled look is light grey at half alpha on both the button image and its label, and
    /// the Enable methods restore plain white. Each pair also sets interactable, so the look and
    /// the click state stay matched.
    /// </summary>
    private void DisableAcquire() {
        acquireBtn.interactable = false;
        acquireBtn.gameObject.GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200 / 255f, 0.5f);
        acquireBtn.gameObject.GetComponentInChildren<Text>().color = new Color(200f / 255f, 200f / 255f, 200 / 255f, 0.5f);
    }

    private void EnableAcquire() {
        acquireBtn.interactable = true;
        acquireBtn.gameObject.GetComponent<Image>().color = Color.white;
        acquireBtn.gameObject.GetComponentInChildren<Text>().color = Color.white;
    }

    private void DisableActivate() {
        toggleActivateBtn.interactable = false;
        toggleActivateBtn.gameObject.GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200 / 255f, 0.5f);
        toggleActivateBtn.gameObject.GetComponentInChildren<Text>().color = new Color(200f / 255f, 200f / 255f, 200 / 255f, 0.5f);
    }

    private void EnableActivate()    {
        toggleActivateBtn.interactable = true;
        toggleActivateBtn.gameObject.GetComponent<Image>().color = Color.white;
        toggleActivateBtn.gameObject.GetComponentInChildren<Text>().color = Color.white;
    }

    private void DisableRemove() {
        removeBtn.interactable = false;
        removeBtn.gameObject.GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200 / 255f, 0.5f);
        removeBtn.gameObject.GetComponentInChildren<Text>().color = new Color(200f / 255f, 200f / 255f, 200 / 255f, 0.5f);
    }

    private void EnableRemove() {
        removeBtn.interactable = true;
        removeBtn.gameObject.GetComponent<Image>().color = Color.white;
        removeBtn.gameObject.GetComponentInChildren<Text>().color = Color.white;
    }

    /// <summary>
    /// Polling the manager keeps the header current after purchases and refunds without an explicit
    /// refresh call.
    /// </summary>
    void Update () {
        amountAvailable = soulPointsManager.GetTotalSoulPoints();
        totalEssenceAvailableTitle.text = LanguageManager.Instance.GetTextValue(I18N_TOTAL_ESSENCE_AVAILABLE) + " " + amountAvailable + " x ";
    }

    /// <summary>
    /// When the enhancement is acquired, the toggle label and state text follow whether it is
    /// currently active.
    /// </summary>
    public void Select(UISoulEnhancement enhancement)    {
        explanation.SetActive(false);

        this.selectedEnhancement = enhancement;
        //ACQUIER
        if(enhancement.GetEnhancement().GetCost() <= amountAvailable && !soulPointsManager.IsAcquired(enhancement.GetEnhancement().id)) {
            EnableAcquire();
            SetStateToNotAcquired();
        } else {
            DisableAcquire();
        }
        
        // Owned enhancements can be removed and toggled. The toggle label names the action the
        // next click performs, so an active enhancement shows the deactivate text.
        if(soulPointsManager.IsAcquired(enhancement.GetEnhancement().id)) {
            EnableRemove();
            EnableActivate();
            if(soulPointsManager.IsActive(enhancement.GetEnhancement().id)) {
                toggleActivateBtn.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue(I18N_DE_ACTIVATE);
                SetStateToActive();
            } else {
                toggleActivateBtn.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue(I18N_ACTIVATE);
                SetStateToInactive();
            }
        } else {
            DisableRemove();
            DisableActivate();
        }

        selectedTitle.text = enhancement.title.text;
        selectedDescription.text = enhancement.enhancementDescription.text;
        string unlocks = enhancement.GetUnlockList();
        // The unlock line appears only for a non-null, non-empty list. It is built as the
        // localized prefix, then the list, then a period.
        if(unlocks != null && !unlocks.Equals(string.Empty)) {
            selectedUnlocks.text      = LanguageManager.Instance.GetTextValue(I18N_UNLOCKS_PREFIX) + unlocks + ".";
        } else {
            selectedUnlocks.text      = string.Empty;
        }
    }

    private void SetStateToNotAcquired() {
        this.state.text = LanguageManager.Instance.GetTextValue(I18N_STATE_NOT_ACQUIRED);
        this.state.color = new Color(171f/255f, 0f, 0f);
    }

    private void SetStateToActive() {
        this.state.text = LanguageManager.Instance.GetTextValue(I18N_STATE_ACTIVE);
        this.state.color = new Color(36f / 255f, 180f / 255f, 0f);
        this.toggleActivateBtn.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue(I18N_DE_ACTIVATE);
    }

    private void SetStateToInactive() {
        this.state.text = LanguageManager.Instance.GetTextValue(I18N_STATE_NOT_ACTIVE);
        this.state.color = new Color(198f/255f, 210f / 255f, 0f / 255f);
        this.toggleActivateBtn.GetComponentInChildren<Text>().text = LanguageManager.Instance.GetTextValue(I18N_ACTIVATE);
    }

    public void ClearSelections() {
        foreach(UISoulEnhancement ese in this.uiSoulEnhancements) {
            ese.ClearSelection();
        }
    }

    /// <summary>
    /// The cost is paid by adding its negative. The enhancement is then acquired and activated in
    /// one step, so a purchase is immediately active. The balance is not rechecked here; Select
    /// enables the button only when the player can afford it. The rebuild moves the row into the
    /// acquired section.
    /// </summary>
    public void AcquireSoulEnhancement() {
        soulPointsManager.AddPoints(-this.selectedEnhancement.GetEnhancement().GetCost());
        soulPointsManager.Acquire(selectedEnhancement.GetEnhancement());
        soulPointsManager.Activate(selectedEnhancement.GetEnhancement());
        selectedEnhancement.ClearSelection();
        DisableAcquire();
        SetStateToActive();
        ClearAndBuildContent();
    }

    /// <summary>
    /// Leaves the manager unchanged; only RemoveSoulEnhancementConfirm removes and refunds. This
    /// method shows the dialog and the inhibitor, with the title and refund amount placed between
    /// three localized pieces. For example, a cost of 25 shows 20.
    /// </summary>
    public void RemoveSoulEnhancement() {
        removeDialog.SetActive(true);
        removeDialogText.text = LanguageManager.Instance.GetTextValue(I18N_REMOVE_DIALOG_1)
                              + this.selectedEnhancement.title.text
                              + LanguageManager.Instance.GetTextValue(I18N_REMOVE_DIALOG_2)
                              + Mathf.RoundToInt(selectedEnhancement.GetEnhancement().GetCost() * UISoulEssence.REMOVE_ESSENCE_RETURN)
                              + LanguageManager.Instance.GetTextValue(I18N_REMOVE_DIALOG_3);
        inhibitor.SetActive(true);
        SetStateToNotAcquired();
    }

    /// <summary>
    /// Chooses the branch from the manager's current state, not from the button label.
    /// </summary>
    public void ToogleSoulEnhancement() {
        if(soulPointsManager.IsActive(selectedEnhancement.GetEnhancement().id)) {
            DeactivateSoulEnhancement();
        } else {
            ActivateSoulEnhancement();
        }
    }

    /// <summary>
    /// The guard makes a call on an unowned or already active enhancement do nothing.
    /// </summary>
    public void ActivateSoulEnhancement() {
        if(soulPointsManager.IsAcquired(selectedEnhancement.GetEnhancement().id) && !soulPointsManager.IsActive(selectedEnhancement.GetEnhancement().id)) {
            soulPointsManager.Activate(selectedEnhancement.GetEnhancement());
            selectedEnhancement.ClearSelection();
            SetStateToActive();
            ClearAndBuildContent();
        }
    }

    public void DeactivateSoulEnhancement() {
        // Mirrors ActivateSoulEnhancement: the call acts only when the enhancement is owned and
        // currently active.
        if(soulPointsManager.IsAcquired(selectedEnhancement.GetEnhancement().id) && soulPointsManager.IsActive(selectedEnhancement.GetEnhancement().id)) {
            soulPointsManager.DeActivate(selectedEnhancement.GetEnhancement());
            selectedEnhancement.ClearSelection();
            SetStateToInactive();
            ClearAndBuildContent();
        }
    }

    /// <summary>
    /// Uses the same rounding as the dialog text, so the refund added matches the amount the player
    /// was shown. The enhancement is deactivated before it is removed.
    /// </summary>
    public void RemoveSoulEnhancementConfirm() {
        this.removeDialog.SetActive(false);
        soulPointsManager.AddPoints(Mathf.RoundToInt(selectedEnhancement.GetEnhancement().GetCost() * UISoulEssence.REMOVE_ESSENCE_RETURN));
        soulPointsManager.DeActivate(selectedEnhancement.GetEnhancement());
        soulPointsManager.Remove(selectedEnhancement.GetEnhancement());
        selectedEnhancement.ClearSelection();
        DisableRemove();
        DisableActivate();
        ClearAndBuildContent();
    }

    /// <summary>
    /// Destroys every child of the container and recreates all rows. Enhancements still to buy come
    /// first and are marked unacquired and inactive. Acquired ones follow, marked active or not
    /// according to the manager. Unity defers Destroy to the end of the frame, so the old and new
    /// children coexist briefly.
    /// </summary>
    private void ClearAndBuildContent() {
        foreach(Transform child in container.transform) {
            GameObject.Destroy(child.gameObject);
        }

        List<SoulEnhancement> list = soulPointsManager.GetAvailableEnhancementsToAdquire();
        foreach(SoulEnhancement se in list) {
            GameObject newObject = Instantiate(uiSoulEnhancementPrefab);
            UISoulEnhancement uis = newObject.GetComponent<UISoulEnhancement>();
            uis.SetUp(se,this);
            uiSoulEnhancements.Add(uis);
            uis.SetNotActive();
            uis.SetAcquired(false);
            newObject.transform.SetParent(container.transform);
            // SetParent keeps world scale by default, so local scale is reset to 1 after parenting
            // into the UI container.
            newObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Acquired rows come after the buyable ones.
        list = soulPointsManager.GetEnhancementsAcquired();
        foreach(SoulEnhancement se in list) {
            GameObject newObject = Instantiate(uiSoulEnhancementPrefab);
            UISoulEnhancement uis = newObject.GetComponent<UISoulEnhancement>();
            uis.SetUp(se, this);
            uis.SetAcquired(true);
            if(soulPointsManager.IsActive(se.id)) {
                uis.SetActive();
            } else {
                uis.SetNotActive();
            }
            uiSoulEnhancements.Add(uis);
            newObject.transform.SetParent(container.transform);
            newObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // The bonus line is recomputed on each rebuild, so it reflects every activation change
        // made through this screen.
        this.upgradeEffects.text = LanguageManager.Instance.GetTextValue(I18N_SOUL_ESSENCE_BONUS_PREFIX) + TranslateUtils.FormatAsPercentage(soulPointsManager.GetCurrentSoulEssenceBonus()) + LanguageManager.Instance.GetTextValue(I18N_SOUL_ESSENCE_BONUS_SUFIX);
    }
}
