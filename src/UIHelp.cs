/*
 * Builds the searchable list of rebindable input actions shown in the help window and wires its
 * rows for keyboard navigation. Awake resets the shared item collections and calls
 * ClearAndShowAll, which makes one HelpItem per entry of bindableActions through SetUpItem and
 * hands the list to Show. Show destroys the old rows, creates one UIInputActionHelpTopic per item
 * and chains their navigators between the top default button and the Done button. Search rebuilds
 * the rows from a filtered copy of allItems, and a rebind started from a row shows the key change
 * popup, during which Done does nothing.
 */
using System;
using System.Collections.Generic;
using Rewired;
using Rewired.Data;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UIHelp : MonoBehaviour
{
    public bool isInMainMenu;
    public GameObject itemContainer;
    public UIInputActionHelpTopic helpTopicPrefab;
    public GameObject keyChangePopUp;
    public Text keyChangePupUpCurrentBinding;
    public Text keyChangePopUpErrorMsg;
    public GameObject uiHelpMask;
    public ButtonKeyboardNavegator defaultButtonKeyboardNavegator;
    public ButtonKeyboardNavegator doneButtonKeyboardNavegator;
    /// <summary>
    /// The item list and id lookup are static, so every UIHelp instance shares them and the latest
    /// Awake or ClearAndShowAll resets them; rows read itemsById during rebind conflict checks.
    /// </summary>
    [HideInInspector]
    public static List<HelpItem> allItems;
    public static Dictionary<string, HelpItem> itemsById;
    /// <summary>
    /// Rows currently shown, in the same order as their sibling order under itemContainer.
    /// </summary>
    private List<UIInputActionHelpTopic> topics;
    public Scrollbar scrollBar;
    /// <summary>
    /// Created in Start and shared by every row; each rebind replaces its listeners before starting
    /// it.
    /// </summary>
    public InputMapper inputMapper;

    // All actions
    private static readonly InputAction[] bindableActions = {
        InputGameAction.PickItem,
        InputGameAction.PickUpDetails,
        InputGameAction.ChangeLevel,
        InputGameAction.AutoExplore,
        InputGameAction.ChangeDoorState,
        InputGameAction.ChangeWeaponSet,
        InputGameAction.ConfirmAltAlt,
        InputGameAction.ChangeLevelAlt,
        InputGameAction.Rest,
        InputGameAction.ContinousMove,
        InputGameAction.ShowItemsOnFloor,
        InputGameAction.UseTool,
        InputGameAction.Kick,
        InputGameAction.Look,
        InputGameAction.Throw,
        InputGameNeedsTargetAction.ConfirmRangedTarget,
        InputGameAction.SwapPosition,
        InputGameAction.LookForExit,
        InputGameAction.ViewInventory,
        InputGameAction.ViewCharacterInfo,
        InputGameAction.ViewTalentInfo,
        InputGameAction.ViewQuestsInfo,
        InputGameAction.ViewSpellsInfo,
        InputGameAction.ToggleMap,
        InputGameAction.Wait,
        InputGameAction.WaitAlt,
        InputGameAction.MoveUp,
        InputGameAction.MoveDown,
        InputGameAction.MoveLeft,
        InputGameAction.MoveRight,
        InputGameAction.MoveUpLeft,
        InputGameAction.MoveUpRight,
        InputGameAction.MoveDownLeft,
        InputGameAction.MoveDownRight,
        InputGameAction.MoveUpAlt,
        InputGameAction.MoveDownAlt,
        InputGameAction.MoveLeftAlt,
        InputGameAction.MoveRightAlt,
        InputGameAction.MoveUpLeftAlt,
        InputGameAction.MoveUpRightAlt,
        InputGameAction.MoveDownLeftAlt,
        InputGameAction.MoveDownRightAlt,
        InputGameAction.PreviousActionBar,
        InputGameAction.NextActionBar
    };

    /// <summary>
    /// Localization key prefixes; the action id is appended, e.g. an id "Kick" gives
    /// "inputAction.name.Kick".
    /// </summary>
    private static readonly string I18N_ACTION_NAME_PREFIX = "inputAction.name.";
    private static readonly string I18N_ACTION_DESCRIPTION_PREFIX = "inputAction.description.";

    private void OnEnable()
    {
        // Selects the top button each time the window is shown, if one is assigned.
        if (defaultButtonKeyboardNavegator != null)
        {
            ButtonKeyboardNavegator.SetCurrent(defaultButtonKeyboardNavegator);
        }
    }

    /// <summary>
    /// One help row's data; the binding text is taken once, when the item is built, so it goes
    /// stale until the list is rebuilt.
    /// </summary>
    public class HelpItem
    {
        public string actionName;
        public InputAction inputAction;
        public string keyBinding;
        public string description;
        
        public HelpItem(string actionName, InputAction inputAction, string description)
        {
            this.actionName = actionName;
            this.inputAction = inputAction;
            this.description = description;
            this.keyBinding = InputValue.GetKeyBindingsTranslated(inputAction.GetInputValue());
        }
    }

    /// <summary>
    /// Builds a HelpItem for one action and registers it in both shared collections.
    /// </summary>
    private void SetUpItem(InputAction ia)
    {
        string actionId = ia.GetId();
        string actionName = LanguageManager.Instance.GetTextValue(I18N_ACTION_NAME_PREFIX + actionId);
        string actionDescription = string.Empty;
        //Check that we are taking Alt and AltAlt simultaneous into account
        if (actionId != null && actionId.EndsWith("AltAlt"))
        {
            actionDescription  = LanguageManager.Instance.GetTextValue(I18N_ACTION_DESCRIPTION_PREFIX + actionId.Remove(actionId.Length - "AltAlt".Length));
        }else if (actionId != null && actionId.EndsWith("Alt"))
        {
            actionDescription = LanguageManager.Instance.GetTextValue(I18N_ACTION_DESCRIPTION_PREFIX + actionId.Remove(actionId.Length - "Alt".Length));
        }else
        {
            actionDescription = LanguageManager.Instance.GetTextValue(I18N_ACTION_DESCRIPTION_PREFIX + actionId);
        }
        
        // An action whose localized name comes back null gets no row.
        if (actionName != null)
        {
            HelpItem hi = new HelpItem(actionName, ia, actionDescription);
            allItems.Add(hi);
            // Dictionary.Add throws on a repeated or null id; the item stays in allItems and is
            // still shown, while the dictionary keeps the first item for that id.
            try
            {
                itemsById.Add(actionId, hi);
            }
            catch
            {
                Debug.LogError(" iaId " + actionId + " already there");
            }
        }
    }

    void Awake ()
    {
        topics = new List<UIInputActionHelpTopic>();
        allItems = new List<HelpItem>();
        itemsById = new Dictionary<string, HelpItem>();
        
        // Outside the main menu, the Cancel key in the help game state runs Done.
        if (!isInMainMenu)
        {
            ((CustomOutOfGameGS) GameState.InMenuHelp).SetCloseStateAction(GameManager.instance.uiHandler.uiMenu.uiHelp.Done, new InputValue(KeyValue.Cancel));            
        }
        ClearAndShowAll();
       
    }

    /// <summary>
    /// Must run after Awake creates the collections; it rebuilds every item, so refreshed binding
    /// text is picked up.
    /// </summary>
    private void ClearAndShowAll()
    {
        topics.Clear();
        allItems.Clear();
        itemsById.Clear();
        foreach (InputAction ia in bindableActions)
        {
            SetUpItem(ia);
        }
        Show(allItems);
    }

    /// <summary>
    /// Called after a rebind: finds the first row whose shown binding text equals the changed
    /// action's new keys, clears the element maps of that row's keys and redraws its text, so the
    /// key no longer appears under two actions.
    /// </summary>
    public void UpdateIfLeftAnotherUnMapped(InputAction changedIA)
    {
        foreach (Transform h in itemContainer.transform)
        {
            UIInputActionHelpTopic hp = h.GetComponent<UIInputActionHelpTopic>();
            if (hp.keyBinding.text.Equals(changedIA.GetInputValue().KeysAsString()))
            {
                HashSet<KeyValue> set = hp.inputAction.GetInputValue().keysPressed;
                foreach (KeyValue k in set)
                {
                    k.SetActionElementMap(null);
                }
                hp.keyBinding.text = InputValue.GetKeyBindingsTranslated(hp.inputAction.GetInputValue());
                break;
            }
        }
    }

    private void ClearItems()
    {
        topics.Clear();
        //Destroy everything and create again
        foreach (Transform topic in itemContainer.transform)
        {
            Destroy(topic.gameObject);
        }
    }

    /// <summary>
    /// Replaces all rows with one row per item in listToShow, in list order.
    /// </summary>
    private void Show(List<HelpItem> listToShow)
    {
        ClearItems();
        
        for (int i = 0; i < listToShow.Count; i++)
        {
            GameObject newHelpTopic = Instantiate(helpTopicPrefab.gameObject);
            newHelpTopic.transform.SetParent(itemContainer.transform);
            // Resets the scale after SetParent, which keeps the world transform and can leave the
            // row scaled by the canvas.
            newHelpTopic.transform.localScale = new Vector3(1, 1, 1);
            UIInputActionHelpTopic uihp = newHelpTopic.GetComponent<UIInputActionHelpTopic>();
            uihp.SetUp(listToShow[i], this);
            topics.Add(uihp);
        }
        // Links each row to its neighbours; the first row leads up to the default button and the
        // last leads down to Done, and moving between rows runs the scroll handlers.
        for (int i = 0; i < topics.Count; i++)
        {
            topics[i].SetUpKeyboardNavegator(i == 0 ? null : topics[i - 1],
                i == topics.Count - 1 ? null : topics[i + 1]);
            topics[i].GetKeyboardNavegator().SetOnMoveActions((inButtonKeyboardNavegator => OnTopicMoveUp(inButtonKeyboardNavegator)),
                (inButtonKeyboardNavegator => OnTopicMoveDown(inButtonKeyboardNavegator)),null,null);
        }

        if (topics.Count > 0)
        {
            defaultButtonKeyboardNavegator.downButton = topics[0].GetKeyboardNavegator();
        }
        else
        {
            defaultButtonKeyboardNavegator.downButton = doneButtonKeyboardNavegator;
            doneButtonKeyboardNavegator.upButton = defaultButtonKeyboardNavegator;
        }
    }

    public void OnTopicMoveDown(ButtonKeyboardNavegator buttonKeyboardNavegator)
    {
        CheckScrollItemDown(buttonKeyboardNavegator.transform.parent);
        ButtonKeyboardNavegator.PositionCorrectly();
    }

    public void OnTopicMoveUp(ButtonKeyboardNavegator buttonKeyboardNavegator)
    {
        CheckScrollItemUp(buttonKeyboardNavegator.transform.parent);
        ButtonKeyboardNavegator.PositionCorrectly();
    }

    public void UpdateButtonKeyboardNavegatorPosition()
    {
        ButtonKeyboardNavegator.PositionCorrectly();
    }

    /// <summary>
    /// Moves the scrollbar so the row being moved from stays in view. The child's distance from the
    /// top is divided by how much taller the container is than its visible parent, giving a 0–1
    /// scroll position, which is inverted because a scrollbar value of 1 means the top; half the
    /// row height, as a fraction of the container, is added back.
    /// </summary>
    public void CheckScrollItemDown(Transform currentItem)
    {
        // With one row or none there is nothing to scroll.
        if (topics != null && topics.Count > 1 && currentItem != null)
        {
            int index = currentItem.GetSiblingIndex();
            // Skips the last row, which has no row below it.
            if (index + 1 < topics.Count)
            {
                UIInputActionHelpTopic nextTopic =
                    itemContainer.transform.AsRecTransform().GetChild(index).GetComponent<UIInputActionHelpTopic>();
                float itemContainerHeight = itemContainer.transform.AsRecTransform().rect.height;
           
                //pos is negative
                float nextPos = Mathf.Abs(nextTopic.transform.AsRecTransform().localPosition.y) /
                                (itemContainerHeight - itemContainer.transform.parent
                                    .AsRecTransform().rect.height);
                scrollBar.value = 1.0f - (nextPos + nextPos / itemContainerHeight) + (currentItem as RectTransform).rect.height /itemContainerHeight * 0.5f;
            }
        }
    }
    
    public void CheckScrollItemUp(Transform currentItem)
    {
        if (topics != null && topics.Count > 1 && currentItem != null)
        {
            int index = currentItem.GetSiblingIndex();
            // Skips the first row, which has no row above it.
            if (index - 1 >= 0)
            {
                UIInputActionHelpTopic nextTopic =
                    itemContainer.transform.AsRecTransform().GetChild(index).GetComponent<UIInputActionHelpTopic>();
                float itemContainerHeight = itemContainer.transform.AsRecTransform().rect.height;
                //pos is negative
                float nextPos = Mathf.Abs(nextTopic.transform.AsRecTransform().localPosition.y) /
                                (itemContainerHeight - itemContainer.transform.parent
                                                           .AsRecTransform().rect.height);
                scrollBar.value = 1.0f - (nextPos + nextPos / itemContainerHeight) + (currentItem as RectTransform).rect.height /itemContainerHeight * 0.5f;
            }
        }
    }

    /// <summary>
    /// Outside the main menu, opening switches input to the help game state so its Cancel action
    /// applies.
    /// </summary>
    public void Open()
    {
        gameObject.SetActive(true);
        if (!isInMainMenu)
        {
            GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InMenuHelp);
        }
    }
    
    public void Done()
    {
        // Ignored while the key change popup is open, so Cancel during a rebind does not close the
        // window.
        if (!keyBindingChanging)
        {
            if (!isInMainMenu)
            {
                ButtonKeyboardNavegator.ShowCurrent();
                GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.InMenu);
                // Returns keyboard focus to the controls button of the in-game menu.
                ButtonKeyboardNavegator.SetCurrent(GameManager.instance.uiHandler.uiMenu.controllsButtonKeyboardNavegator);
            }
            else
            {
                ButtonKeyboardNavegator.DeactivateSelectionObject();
            }
            gameObject.SetActive(false);    
        }
    }

    /// <summary>
    /// Case-insensitive substring match against name, description and binding text; an empty or
    /// null query shows every item again.
    /// </summary>
    public void Search(string value)
    {
        if (value != null && value.Length > 0)
        {
            value = value.ToLower();
            List<HelpItem> notShowedItems = new List<HelpItem>();
            foreach (HelpItem hi in allItems)
            {
                // A null field throws on ToLower; that item is logged and left out, and the search
                // goes on.
                try
                {
                    if (hi.actionName.ToLower().Contains(value) || hi.description.ToLower().Contains(value) ||
                        hi.keyBinding.ToLower().Contains(value))
                    {
                        notShowedItems.Add(hi);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }

            Show(notShowedItems);
        }
        else
        {
            Show(allItems);
        }
    }

    /// <summary>
    /// Created here, not in Awake, so no rebind can start before Start has run.
    /// </summary>
    void Start()
    {
        inputMapper = new InputMapper();
    }

    private static readonly string I18N_CURRENT = "key.binding.change.current";

    /// <summary>
    /// Shows the modal popup with the localized "current binding" label followed by the old
    /// binding, clears any old error and hides the selection marker until the popup closes.
    /// </summary>
    public void ShowKeyChangePopup(string currentBinding)
    {
        keyChangePopUp.SetActive(true);
        keyBindingChanging = true;
        uiHelpMask.SetActive(true);
        keyChangePupUpCurrentBinding.text = LanguageManager.Instance.GetTextValue(I18N_CURRENT) + currentBinding;
        keyChangePopUpErrorMsg.text = String.Empty;
        ButtonKeyboardNavegator.HideCurrent();
    }
    public void HideKeyChangePopup()
    {
        keyChangePopUp.SetActive(false);
        uiHelpMask.SetActive(false);
        keyBindingChanging = false;
        ButtonKeyboardNavegator.ShowCurrent();
    }
    private bool keyBindingChanging = false;
    /// <summary>
    /// Order matters: stored bindings are reset, player 0's keyboard maps are reloaded from Rewired
    /// defaults, cached element maps on KeyValue are dropped, and only then are the rows rebuilt so
    /// their text reads the new bindings.
    /// </summary>
    public void ResetControllsToDefaut()
    {
        KeyBindingsREDataStorage.ResetToDefault();
        GetRewiredPlayer().controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        KeyValue.ClearAllActionElementMaps();
        ClearAndShowAll();
    }

    /// <summary>
    /// Every lookup in these windows uses Rewired player index 0.
    /// </summary>
    public static Rewired.Player GetRewiredPlayer()
    {
        return ReInput.players.GetPlayer(0);
    }
}
