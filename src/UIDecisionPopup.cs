/*
 * A generic confirm-or-cancel dialog. SetUp shows it, fills in the texts, stores the two callbacks
 * and binds the cancel, confirm and alternate confirm inputs of the InDecisionPopup state to the
 * buttons before switching to that state. Either button runs its callback, then hides the dialog
 * and returns the game state to InGame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDecisionPopup : MonoBehaviour
{
    public Text titleTxt;
    public Text mainTxt;
    public Button okBtn;
    public Button cancelBtn;

    private System.Action OkAction;
    private System.Action CancelAction;

    /// <summary>
    /// Sets default button labels at Awake; SetUp overwrites them each time it is called.
    /// </summary>
    void Awake()
    {
        okBtn.GetComponentInChildren<Text>().text = TranslateUtils.OkTranslation();
        cancelBtn.GetComponentInChildren<Text>().text = TranslateUtils.CancelTranslation();
    }

    /// <summary>
    /// Only hides the dialog, with no change to the game state or the keyboard selection.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the translated default labels for OK and Cancel.
    /// </summary>
    public void SetUp(string title, string description, System.Action okAction, System.Action cancelAction)
    {
        SetUp(title, description, TranslateUtils.OkTranslation(), okAction, TranslateUtils.CancelTranslation(), cancelAction);
    }

    public void SetUp(string title, string description, string okTranslation, System.Action okAction, string cancelTranslation, System.Action cancelAction)
    {
        // Activates the dialog before filling it in and binding the inputs.
        this.gameObject.SetActive(true);
        titleTxt.text = title;
        mainTxt.text = description;
        okBtn.GetComponentInChildren<Text>().text = okTranslation;
        cancelBtn.GetComponentInChildren<Text>().text = cancelTranslation;
        OkAction = okAction;
        CancelAction = cancelAction;
        ((CustomOutOfGameGS)GameState.InDecisionPopup).SetCloseStateAction(CancelBtnClick, new InputValue(KeyValue.Cancel));
        ((CustomOutOfGameGS)GameState.InDecisionPopup).SetCustomStateAction(OkBtnClick, new InputValue(KeyValue.Confirm));
        ((CustomOutOfGameGS)GameState.InDecisionPopup).SetCustomStateAction(OkBtnClick, new InputValue(KeyValue.ConfirmAlt));        
        // The state switch comes last, after the input actions have been registered.
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InDecisionPopup);
    }

    public void CutomizeButonTexts(string okText, string cancelText)
    {
        okBtn.GetComponentInChildren<Text>().text = okText;
        cancelBtn.GetComponentInChildren<Text>().text = cancelText;
    }

    public void OkBtnClick()
    {
        // The callback runs before the dialog hides and the state returns to InGame. A null action
        // throws a NullReferenceException here, and the dialog then stays open.
        OkAction.Invoke();
        DeactivateDecisionPopup();
    }

    public void CancelBtnClick()
    {
        // Same order as OK: the callback first, then deactivation.
        CancelAction.Invoke();
        DeactivateDecisionPopup();
    }

    public void DeactivateDecisionPopup()
    {
        this.gameObject.SetActive(false);
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
        ButtonKeyboardNavegator.DeactivateSelectionObject();
    }

}
