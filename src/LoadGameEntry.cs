/*
 * Represents one saved game in the load list. It stores the save's identifying data, builds a
 * description line and a campaign/difficulty label, and hands itself back to the LoadGameManager
 * that created it. The manager calls SetUp once per save folder. After that, Click and
 * OverrideWithBackup make this entry the manager's current selection, and the manager calls
 * Unselect on the entry that was selected before. Pointer enter and exit switch the outline on and
 * off as a hover highlight.
 */
using Newtonsoft.Json;
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoadGameEntry : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private static readonly string I18N_DESCRIPTION_PREFIX_1 = "LoadGameEntry.desc.1";
    private static readonly string I18N_DESCRIPTION_PREFIX_2 = "LoadGameEntry.desc.2";
    private static readonly string I18N_DESCRIPTION_UNSUPPORTED_VERSION = "LoadGameEntry.unsuported";

    public UnityEngine.UI.Outline outline;
    public Image backgroundImage;
    private LoadGameManager loadManager;
    public string characterName;
    public string currentLevelId;
    public int characterLvl;
    public Race characterRace;
    public EntityClass characterClass;
    public Campaign campaign;
    public string gameVersion;

    public Button overrideWithBackupBtn;
    public Text loadDescriptionTxt;
    public Text loadCampaignTxt;

    public void OnPointerEnter(PointerEventData eventData)
    {
        outline.enabled = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        outline.enabled = false;
    }

    /// <summary>
    /// Copies the save data into fields and UI. After a failed read the manager passes null game
    /// info, race, class and difficulty with level 0; then currentLevelId is not assigned and no
    /// difficulty suffix or colour is applied. loadManager must be non-null because CanLoadBackup
    /// is called on it at the end.
    /// </summary>
    public void SetUp(LoadGameManager loadManager, CurrentGameInfo currentGameInfo, int characterLvl, Race characterRace, 
        EntityClass characterClass, Campaign campaign, string gameVersion, string gameName, Difficulty difficulty)
    {
        this.loadManager = loadManager;
        this.characterName = gameName;
        if (currentGameInfo != null)
            this.currentLevelId = currentGameInfo.levelId;
        this.characterLvl = characterLvl;
        this.characterRace = characterRace;
        this.characterClass = characterClass;
        this.campaign = campaign;
        this.gameVersion = gameVersion;
        this.loadCampaignTxt.text = campaign.ToString();
        // Each difficulty tier gets its own label colour, and each Prelude variant shares the
        // colour of the matching tier. Any other id keeps the label's current colour but still
        // gets the bracketed suffix.
        if (difficulty != null)
        {
            Difficulty.Id id = difficulty.id;
            if (id == Difficulty.Id.Easy || id == Difficulty.Id.PreludeEasy)
            {
                loadCampaignTxt.color = new Color((float)0x11/0xff, (float)0xb4 / 0xff, (float)0x48 / 0xff);
            }
            else if (id == Difficulty.Id.Normal || id == Difficulty.Id.PreludeNormal)
            {
                loadCampaignTxt.color = new Color((float)0xda / 0xff, (float)0xc1 / 0xff, (float)0x1b / 0xff);
            }
            else if (id == Difficulty.Id.Hard || id == Difficulty.Id.PreludeHard)
            {
                loadCampaignTxt.color = new Color((float)0xe1 / 0xff, (float)0x1a / 0xff, 0);
            }
            // The localization key is the shared difficulty prefix followed by the enum name of
            // the id.
            this.loadCampaignTxt.text += "\n[" + LanguageManager.Instance.GetTextValue(UIChooseGenderAndDifficultyMenu.I18N_DIFFICULTY_PREFIX + id) + "]";
        }

        // This placeholder survives only if the level lookup below throws. The exception is logged
        // and not rethrown, so one unreadable save still yields a visible entry.
        string levelInfo = "<corrupted game file>";
        try
        {
            levelInfo = WorldMetaInfo.GetWorldInfo(campaign).GetLevelById(currentLevelId, loadManager, this.characterName, this.gameVersion, true).ToString(currentGameInfo, campaign.GetId());
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

        // Built as name, localized fragment, level, race and class, a second fragment, the level
        // info and a closing quote. A null race or class concatenates as an empty string.
        this.loadDescriptionTxt.text = characterName + LanguageManager.Instance.GetTextValue(I18N_DESCRIPTION_PREFIX_1) + characterLvl + " " + characterRace + " " + characterClass + LanguageManager.Instance.GetTextValue(I18N_DESCRIPTION_PREFIX_2) + levelInfo + "'";
        // Any version other than the current one, including a null version, gets the unsupported
        // marker.
        if (this.gameVersion == null || !this.gameVersion.Equals(GameSaver.CURRENT_GAME_VERSION))
        {
            this.loadDescriptionTxt.text += " (" + LanguageManager.Instance.GetTextValue(I18N_DESCRIPTION_UNSUPPORTED_VERSION) + ")";
        }

        // The manager's three-argument CanLoadBackup requires both a loadable backup and a true
        // HasError result, so the button is usable only then.
        if (loadManager.CanLoadBackup(characterName, this.gameVersion, campaign.GetId()))
        {
            overrideWithBackupBtn.interactable = true;
        }
        else
        {
            overrideWithBackupBtn.interactable = false;
        }
    }

    public void Click()
    {
        // The partly transparent white background marks the selection. The manager then restores
        // the previously selected entry through Unselect.
        backgroundImage.color = new Color(1, 1, 1, 0.392156862745098f);
        this.loadManager.SetNewSelectedEntry(this);
    }

    public void Unselect()
    {
        // Full-opacity white is the unselected look, matching the value Click replaces.
        backgroundImage.color = new Color(1, 1, 1, 1);
    }

    public void OverrideWithBackup()
    {
        // Selecting first means the manager's selected entry is this one while the confirmation
        // dialog is open.
        this.loadManager.SetNewSelectedEntry(this);
        this.loadManager.overrideWithBackupDialogWindow.SetActive(true);
    }
}
