/*
 * Runs the player's level-up sequence. InitLevelUpProcess locks the player's scheduling, plays the
 * effect and music, fills the focus cards and selects the first one. The window opens after a
 * delay, or sooner if input interrupts the effect. In the LevelingUp state, Confirm calls
 * NextStep, which either goes to the talent draw screen or finishes. FinishLevelUp can demand a
 * talent choice; otherwise it closes the screens and restores the InGame state, the music and
 * scheduling. The stored attribute, HP and mana increases feed every stats screen call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using SmartLocalization;

public class UILevelUpHandler : MonoBehaviour
{
    protected static readonly string I18N_FOCUS_DESCRIPTION = "lvlUp.focus.description.";
    private const string I18N_LVL_REACHED_LABEL = "levelup.level.reached";
    private const string I18N_LVL_LABEL = "levelup.level";
    private const string I18N_NEW_LEVEL_LABEL = "levelup.newLevel";

    public ButtonKeyboardNavegator defaultButtonKeyboardNavegator;

    public FocusStruct[] allFocusOptions;
    public FrameByLevel[] frames;
    private Dictionary<int, FrameByLevel> framesByLevel;

    public LevelUpManager levelUpManager;
    public UILevelUpStatsScreen uiLevelUpStatsScreen;
    public UILevelUpTalentDrawScreen uiLevelUpTalentDrawScreen;
    public UILevelUpFocus[] uiFocusOptions;

    public GameObject levelUpContainer;
    public GameObject levelUpEffectPrefab;

    public Text levelReachedLabelTxt;
    public Text newLevelNumberIncreaseTxt;
    public Text focusChoiceDescriptionTxt;
    
    public Button drawTalentsButton;
    private List<Talent> talentChoices;

    public Button finishLevelUpButton;
    private Action<Talent> talentSelectionCallBack;

    private Dictionary<LvLUpContemplation.Id, FocusStruct> focusOptionById;

    public float timeToShowLevelUpWindow = 4f;
    private bool interruptLvlUpFX;
    private Attributes attributesIncrease;
    private int hpIncrease;
    private int manaIncrease;

    /// <summary>
    /// Binds input for both level-up states and builds the lookup dictionaries. Dictionary.Add
    /// throws on a repeated focus id or frame level, so each inspector array must hold each key
    /// once.
    /// </summary>
    void Awake()
    {
        levelReachedLabelTxt.text = LanguageManager.Instance.GetTextValue(I18N_LVL_REACHED_LABEL);
        (GameState.LevelingUp as CustomOutOfGameGS).SetCloseStateAction(NextStep, new InputValue(KeyValue.Confirm));
        (GameState.LevelingUpFX as CustomOutOfGameGS).SetCloseStateAction(InterruptLevelingUpFX, new InputValue(KeyValue.Cancel));
        (GameState.LevelingUpFX as CustomOutOfGameGS).SetCloseStateAction(InterruptLevelingUpFX, new InputValue(KeyValue.Confirm));
        (GameState.LevelingUpFX as CustomOutOfGameGS).SetCloseStateAction(InterruptLevelingUpFX, new InputValue(KeyValue.ConfirmAlt));
        focusOptionById = new Dictionary<LvLUpContemplation.Id, FocusStruct>();
        foreach (FocusStruct focusStruct in allFocusOptions)
        {
            focusOptionById.Add(focusStruct.id, focusStruct);
        }
        framesByLevel = new Dictionary<int, FrameByLevel>();
        foreach (FrameByLevel frameByLevel in frames)
        {
            framesByLevel.Add(frameByLevel.level, frameByLevel);
        }
    }

	void Start ()
    {
	}

    /// <summary>
    /// Needs at least one entry in uiFocusOptions, because the first card is selected at the end.
    /// Options beyond the card count are ignored, and cards beyond the option count are hidden.
    /// </summary>
    public void InitLevelUpProcess(Attributes attributesIncrease, int newLevel, int hpIncrease, int manaIncrease, List<LvLUpContemplation> levelUpFocusOptionsToDisplay)
    {
        GameManager.instance.entityScheduler.LockShedulling(GameManager.instance.player.GetUniqueId());

        this.attributesIncrease = attributesIncrease;
        this.hpIncrease = hpIncrease;
        this.manaIncrease = manaIncrease;

        // Reset on every call so that a flag left by an earlier level-up does not stop WaitAndOpen
        // from opening the window.
        interruptLvlUpFX = false;

        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.LevelingUpFX);
        GameObject upParticle = Instantiate(levelUpEffectPrefab, GameManager.instance.player.transform.position, Quaternion.identity);
        upParticle.transform.SetParent(GameManager.instance.player.gameObject.transform);
        GameManager.instance.player.uiDynamicWorldTextGroup.InformLevelUp(I18N_NEW_LEVEL_LABEL);
        GameManager.instance.audioManager.InterruptAndPlay(MusicMood.LevelUp);
        newLevelNumberIncreaseTxt.text = LanguageManager.Instance.GetTextValue(I18N_LVL_LABEL) + newLevel;

        StartCoroutine(WaitAndOpen(timeToShowLevelUpWindow));

        for (int i = 0; i < uiFocusOptions.Length; i++)
        {
            try
            {
                if (i < levelUpFocusOptionsToDisplay.Count)
                {
                    // A missing id or frame level throws KeyNotFoundException before SetUp runs.
                    // The catch only logs it, so that card keeps its previous content and the loop
                    // goes on.
                    FocusStruct focusStruct = focusOptionById[levelUpFocusOptionsToDisplay[i].id];
                    uiFocusOptions[i].gameObject.SetActive(true);
                    uiFocusOptions[i].SetUp(focusStruct, levelUpFocusOptionsToDisplay[i], framesByLevel[levelUpFocusOptionsToDisplay[i].level].frameImage);
                }
                else
                {
                    uiFocusOptions[i].gameObject.SetActive(false);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("levelUpFocusOptionsToDisplay [i].id: " + levelUpFocusOptionsToDisplay[i].id + "\n" + e);
            }
        }

        // Selects the first card as the default, which also records the chosen focus on the
        // manager.
        uiFocusOptions[0].ChooseFocus();  
    }

    /// <summary>
    /// The description key is the prefix plus the enum id's name. All active frames are reset here;
    /// the calling card darkens its own frame afterwards.
    /// </summary>
    public void ChooseFocus(LvLUpContemplation option)
    {
        focusChoiceDescriptionTxt.text = LanguageManager.Instance.GetTextValue(I18N_FOCUS_DESCRIPTION + option.id);

        foreach (UILevelUpFocus ui in uiFocusOptions)
        {
            if (ui.gameObject.activeSelf)
            {
                ui.ShowUnselected();
            }
        }

        levelUpManager.SetChoosenFocus(option);
        option.UpdateStatScreen(uiLevelUpStatsScreen, attributesIncrease, hpIncrease, manaIncrease);
    }

    /// <summary>
    /// Bound to Cancel, Confirm and ConfirmAlt during LevelingUpFX. It opens the window at once and
    /// sets the flag, so the pending WaitAndOpen does nothing when its wait ends.
    /// </summary>
    private void InterruptLevelingUpFX()
    {
        interruptLvlUpFX = true;
        levelUpContainer.SetActive(true);
        uiLevelUpStatsScreen.Open(attributesIncrease, hpIncrease, manaIncrease);
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.LevelingUp);
        GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.LEVELUP_CONTEMPLATION);
        ButtonKeyboardNavegator.SetCurrent(defaultButtonKeyboardNavegator);
    }

    /// <summary>
    /// Repeats the opening steps of InterruptLevelingUpFX, but skips them if input already opened
    /// the window during the wait.
    /// </summary>
    private IEnumerator WaitAndOpen(float waitTime) 
    {
        yield return new WaitForSeconds(waitTime);
        if (!interruptLvlUpFX)
        {
            levelUpContainer.SetActive(true);
            uiLevelUpStatsScreen.Open(attributesIncrease, hpIncrease, manaIncrease);
            GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.LevelingUp);
            GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.LEVELUP_CONTEMPLATION);
            ButtonKeyboardNavegator.SetCurrent(defaultButtonKeyboardNavegator);
        }
    }

    /// <summary>
    /// Stores the choices and the callback for later steps, and swaps the finish button for the
    /// draw button.
    /// </summary>
    public void EnableTalentSelection(List<Talent> talentChoices, Action<Talent> talentSelectionCallBack)
    {
        this.talentChoices = talentChoices;
        this.talentSelectionCallBack = talentSelectionCallBack;
        finishLevelUpButton.gameObject.SetActive(false);
        drawTalentsButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Chooses the button that sits to the right of the cards: the draw button when talents remain
    /// on a talent-selection level, otherwise the finish button.
    /// </summary>
    public ButtonKeyboardNavegator GetButtonKeyboardNavigatorCloseOnFirstScreen()
    {
        if (levelUpManager.HasTalentsLeft() && levelUpManager.IsTalentSelectionLevel())
        {
            return drawTalentsButton.GetComponent<ButtonKeyboardNavegator>();
        }
        else
        {
            return finishLevelUpButton.GetComponent<ButtonKeyboardNavegator>();
        }
    }

    public void GoToTalentSelection()
    {
        uiLevelUpStatsScreen.Close();
        uiLevelUpTalentDrawScreen.Open(talentChoices);
        drawTalentsButton.gameObject.SetActive(false);
        finishLevelUpButton.gameObject.SetActive(true);
        GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.LEVELUP_CARDS);
    }

    /// <summary>
    /// Confirm handler for LevelingUp. On a talent level with the draw button visible, it opens the
    /// draw screen. While the draw screen is open, it does nothing.
    /// </summary>
    public void NextStep()
    {
        if (levelUpManager.IsTalentSelectionLevel() && drawTalentsButton.gameObject.activeSelf)
        {
            GoToTalentSelection();
        }
        else if (!uiLevelUpTalentDrawScreen.gameObject.activeSelf)
        {
            FinishLevelUp();
        }
    }

    /// <summary>
    /// On a talent-selection level where choices were offered but none was picked, it asks for a
    /// selection and returns with everything still open. A picked talent goes to the callback
    /// before teardown. With talentChoices null, it finishes without a talent.
    /// </summary>
    public void FinishLevelUp()
    {
        Talent talentSelected = uiLevelUpTalentDrawScreen.GetTalentSelected();

        if (levelUpManager.IsTalentSelectionLevel())
        {
            if (talentSelected != null)
            {
                talentSelectionCallBack(talentSelected);
            }
            else if (talentChoices != null)
            {
                uiLevelUpTalentDrawScreen.InformTalentSelectionNeeded();
                return;
            }
        }

        // Cleared so that a later level-up without EnableTalentSelection does not find stale
        // choices in the check above.
        talentChoices = null;

        uiLevelUpStatsScreen.Close();
        uiLevelUpTalentDrawScreen.Close();
        drawTalentsButton.gameObject.SetActive(false);
        finishLevelUpButton.gameObject.SetActive(true);
        GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InGame);
        levelUpContainer.SetActive(false);
        levelUpManager.InformLevelUpFinishedFromUI();
        ButtonKeyboardNavegator.DeactivateSelectionObject();
        GameManager.instance.audioManager.ContinuePlayingPreviusSong();
        // Releases the scheduling lock taken in InitLevelUpProcess.
        GameManager.instance.entityScheduler.UnlockShedulling(GameManager.instance.player.GetUniqueId());
        if (GameManager.instance.timedGameMode) 
        {
            GameManager.instance.entityScheduler.ForceTurnRestartForTimed();
        }
    }

    public void HighlightContemplations()
    {
        for (int i = 0; i < uiFocusOptions.Length; i++)
        {
            uiFocusOptions[i].FlashFrame();
        }
    }

    public void StopHighlightingContemplations()
    {
        for (int i = 0; i < uiFocusOptions.Length; i++)
        {
            uiFocusOptions[i].StopFlashingFrame();
        }
    }

    /// <summary>
    /// Inspector entry that pairs a contemplation id with its card icon; it is keyed into
    /// focusOptionById.
    /// </summary>
    [Serializable]
    public struct FocusStruct
    {
        public LvLUpContemplation.Id id;
        public Sprite icon;
    }

    /// <summary>
    /// Inspector entry that maps a contemplation level to its frame sprite; it is keyed into
    /// framesByLevel.
    /// </summary>
    [Serializable]
    public struct FrameByLevel
    {
        public int level;
        public Sprite frameImage;
    }
}
