/*
 * Shows a two-choice popup for an explorable check. Ok, bound to Confirm and ConfirmAlt, calls
 * FirstBtnCheck. Close, bound to Cancel, calls SecondBtnCheck. Both pass the player. Either path
 * first returns input to the in-game state, then clears the keyboard selection, hides the popup
 * and destroys it, so each instance handles one decision. SetUp must run before either handler
 * because it stores the check they call. SetUp also fills the texts, shows the second button only
 * when the check allows it, and builds one impact row per description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWorldMapChoice : MonoBehaviour
{
    public GameObject rollIcons;
    public Text titleTxt;
    public Text mainTxt;
    public Text okBtnTxt;
    public Text cancelBtnTxt;
    public ButtonKeyboardNavegator initialKeyboardNavigator;

    private IExplorableCheck explorableFound;

    public GameObject rollIconPrefab;

    void Awake()
    {
    }


    public void Close()
    {
        // Input goes back to InGame before the check runs, so the check is handled outside the
        // popup state.
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
        explorableFound.SecondBtnCheck(GameManager.instance.player);
        ButtonKeyboardNavegator.DeactivateSelectionObject();
        gameObject.SetActive(false);

        Destroy(gameObject);
    }

    public void Ok()
    {
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
        explorableFound.FirstBtnCheck(GameManager.instance.player);
        ButtonKeyboardNavegator.DeactivateSelectionObject();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public void SetUp(IExplorableCheck explorableFound, Entity actor)
    {
        // Parent to UI to not be affected by z sorting 
        gameObject.transform.SetParent(GameManager.instance.uiHandler.newUIObjectsContainerTransform);

        gameObject.SetActive(true);

        /* Bypass stategameObject get input, base each player chioce on input Enum and not gameObject order (eg. yes/no dialogs are not the same since the first in order is normaly yes <> but order of impact is better 'no' first) */
        ((GameState.InDecisionPopup as CustomOutOfGameGS)).SetCustomStateAction(Close, new InputValue(KeyValue.Cancel));
        ((GameState.InDecisionPopup as CustomOutOfGameGS)).SetCustomStateAction(Ok, new InputValue(KeyValue.Confirm));
        ((GameState.InDecisionPopup as CustomOutOfGameGS)).SetCustomStateAction(Ok, new InputValue(KeyValue.ConfirmAlt));
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InDecisionPopup);

        // Until this assignment runs, explorableFound is null, and Ok or Close would fail.
        this.explorableFound = explorableFound;
        titleTxt.text = explorableFound.GetTranslatedTitle();
        mainTxt.text = explorableFound.GetTranslatedDescription();
        okBtnTxt.text = explorableFound.GetTranslatedGoAheadBtnText();

        // Cancel button is optional
        if (explorableFound.SecondButtonEnabled(GameManager.instance.player))
        {
            // Toggles the label's parent object, so whatever holds the label is shown or hidden
            // with it.
            cancelBtnTxt.transform.parent.gameObject.SetActive(true);
            cancelBtnTxt.text = explorableFound.GetTranslatedSecondBtnText();
        }
        else
        {
            cancelBtnTxt.transform.parent.gameObject.SetActive(false);
        }

        List<BaseExplorable.ImpactDescription> impacts = explorableFound.GetImpactDescriptions();

        foreach (BaseExplorable.ImpactDescription impact in impacts)
        {
            GameObject rollIconGameObject = Instantiate(rollIconPrefab);
            rollIconGameObject.transform.SetParent(rollIcons.transform);
            // The scale is reset after reparenting because SetParent keeps world scale by default.
            rollIconGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            rollIconGameObject.GetComponent<UIWorldMapEventImpact>().SetUp(impact.icon, impact.translatedDescription);
        }
    }

    /// <summary>
    /// Runs on each activation, giving keyboard focus to this popup's navigator and hiding its
    /// marker.
    /// </summary>
    void OnEnable()
    {
        ButtonKeyboardNavegator.SetCurrent(initialKeyboardNavigator);
        ButtonKeyboardNavegator.HideCurrent();
    }

    void Update()
    {
        ButtonKeyboardNavegator.PositionCorrectlyAfterRender();
    }
}
