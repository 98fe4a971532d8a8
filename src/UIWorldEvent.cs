/*
 * Shows a single-outcome popup for a world event. SetUp parents it under the UI container,
 * switches input to the decision-popup state with Confirm, ConfirmAlt and Cancel all bound to
 * Close, fills the title and description, and adds one impact row per description. Close hides the
 * popup, returns input to the in-game state, clears the keyboard selection and destroys the
 * object. While active, every frame re-positions the selection marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIWorldEvent : MonoBehaviour
{
    public GameObject impactContainer;
    public Text titleTxt;
    public Text mainTxt;
    public ButtonKeyboardNavegator initialKeyboardNavigator;

    public GameObject impactPrefab;

    void Awake()
    {
    }


    public void Close()
    {
        gameObject.SetActive(false);

        // The popup is already hidden at this point. Any exception from restoring state or
        // destroying the object is logged instead of propagating.
        try
        {
            GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
            ButtonKeyboardNavegator.DeactivateSelectionObject();
            Destroy(gameObject);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void SetUp(BaseExplorable explorableFound, Entity actor)
    {
        // Parent to UI to not be affected by z sorting 
        gameObject.transform.SetParent(GameManager.instance.uiHandler.newUIObjectsContainerTransform);

        gameObject.SetActive(true);

        /* Bypass stategameObject get input, base each player chioce on input Enum and not gameObject order (eg. yes/no dialogs are not the same since the first in order is normaly yes <> but order of impact is better 'no' first) */
        ((GameState.InDecisionPopup as CustomOutOfGameGS)).SetCustomStateAction(Close, new InputValue(KeyValue.Confirm));
        ((GameState.InDecisionPopup as CustomOutOfGameGS)).SetCustomStateAction(Close, new InputValue(KeyValue.ConfirmAlt));
        ((GameState.InDecisionPopup as CustomOutOfGameGS)).SetCustomStateAction(Close, new InputValue(KeyValue.Cancel));
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InDecisionPopup);

        titleTxt.text = explorableFound.GetTranslatedTitle();
        mainTxt.text = explorableFound.GetTranslatedDescription();

        List<BaseExplorable.ImpactDescription> impacts = explorableFound.GetImpactDescriptions();

        foreach (BaseExplorable.ImpactDescription impact in impacts)
        {
            GameObject impactGameObject = Instantiate(impactPrefab);
            impactGameObject.transform.SetParent(impactContainer.transform);
            // SetParent keeps world scale by default, so the local scale is reset to keep rows
            // from inheriting the container's scale.
            impactGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            impactGameObject.GetComponent<UIWorldMapEventImpact>().SetUp(impact.icon, impact.translatedDescription);
        }
    }

    void OnEnable()
    {
        // Runs on each activation, pointing keyboard navigation at this popup's navigator while
        // hiding its selection marker.
        ButtonKeyboardNavegator.SetCurrent(initialKeyboardNavigator);
        ButtonKeyboardNavegator.HideCurrent();
    }

    void Update()
    {
        ButtonKeyboardNavegator.PositionCorrectlyAfterRender();
    }
}
