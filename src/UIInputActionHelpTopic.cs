/*
 * Runs one row of the help list: shows an action's name, binding and description and lets the
 * player rebind it through the shared Rewired InputMapper held by UIHelp. ChangeKeyBinding picks
 * the mapping to replace or the controller map to add into, subscribes this row's handlers and
 * starts the mapper, showing the popup. The mapper then calls OnConfictFound for clashes, and
 * OnKeybindingChanged or OnError to finish, both of which close the popup. SetUp must run before
 * the other members, since they use the UIHelp it stores.
 */
using Rewired;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UIInputActionHelpTopic : MonoBehaviour
{
    public Text actionName;
    public Text keyBinding;
    public Text actionDescription;
    public Button changeButton;
    private UIHelp uiHelp;
    public InputAction inputAction;
    
    public ButtonKeyboardNavegator buttonKeyboardNavegator;
    
    /// <summary>
    /// Actions that are not user-assignable keep their row but lose the change button and keyboard
    /// selection.
    /// </summary>
    public void SetUp(UIHelp.HelpItem data, UIHelp  uiHelp)
    {
        actionName.text = data.actionName;
        keyBinding.text = data.keyBinding;
        actionDescription.text = data.description;
        this.inputAction = data.inputAction;
        this.uiHelp = uiHelp;
        if (!inputAction.isUserAsignable)
        {
            changeButton.gameObject.SetActive(false);
            buttonKeyboardNavegator.enabled = false;
        }
    }

    /// <summary>
    /// A null neighbour means this is an end row: the top row links up to the window's default
    /// button and the bottom row links down to Done and sets Done's up link back to itself.
    /// </summary>
    public void SetUpKeyboardNavegator(UIInputActionHelpTopic previus, UIInputActionHelpTopic next)
    {
        if (previus != null)
        {
            buttonKeyboardNavegator.upButton = previus.buttonKeyboardNavegator;
        }
        else
        {
            buttonKeyboardNavegator.upButton =  uiHelp.defaultButtonKeyboardNavegator;
        }

        if (next != null)
        {
            buttonKeyboardNavegator.downButton = next.buttonKeyboardNavegator;
        }
        else
        {
            buttonKeyboardNavegator.downButton = uiHelp.doneButtonKeyboardNavegator;
            uiHelp.doneButtonKeyboardNavegator.upButton = buttonKeyboardNavegator;
        }
    }

    public ButtonKeyboardNavegator GetKeyboardNavegator()
    {
        return buttonKeyboardNavegator;
    }

    /// <summary>
    /// On success the popup closes, any other row still showing this key is unmapped, the row shows
    /// the new keys and Rewired's user data store is saved.
    /// </summary>
    void OnKeybindingChanged(InputMapper.InputMappedEventData eventData)
    {

        uiHelp.HideKeyChangePopup();
        uiHelp.UpdateIfLeftAnotherUnMapped(inputAction);
        keyBinding.text = inputAction.GetInputValue().KeysAsString();
        ReInput.userDataStore.Save();
    }

    private static readonly string I18N_KEY_PROTECTED = "key.binding.protected";

    /// <summary>
    /// Stops at the first conflict with an action of the same game state, or one not in the help
    /// list: a protected binding shows an error and is ignored, otherwise it is replaced. Conflicts
    /// with actions of another game state are answered with Add, so both keep the key.
    /// </summary>
    void OnConfictFound(InputMapper.ConflictFoundEventData eventData)
    {
        
        foreach (ElementAssignmentConflictInfo conflictInfo in eventData.conflicts)
        {
            if (!UIHelp.itemsById.ContainsKey(conflictInfo.action.name) ||  (inputAction.GetFromGameState() == (UIHelp.itemsById[conflictInfo.action.name].inputAction.GetFromGameState())))
            {
                if (eventData.isProtected)
                {
                    uiHelp.keyChangePopUpErrorMsg.text = LanguageManager.Instance.GetTextValue(I18N_KEY_PROTECTED);
                    eventData.responseCallback(InputMapper.ConflictResponse.Ignore);
                }
                else
                {
                    eventData.responseCallback(InputMapper.ConflictResponse.Replace);
                }
                break;
            }
            else
            {
                eventData.responseCallback(InputMapper.ConflictResponse.Add);
            }
        }
    }

    void OnError(InputMapper.ErrorEventData eventData)
    {
        uiHelp.HideKeyChangePopup();
    }
    
    /// <summary>
    /// Takes the element map of whichever key the HashSet yields first; HashSet order is not
    /// defined, so with several keys any one of them may be the one replaced.
    /// </summary>
    public void ChangeKeyBinding()
    {
        ActionElementMap am = null;
        foreach (KeyValue kv in inputAction.GetInputValue().keysPressed)
        {
            am = kv.GetActionElementMap();
            break;
        }
        // The mapper is shared by all rows, so old listeners are removed first and only this row
        // answers its events.
        uiHelp.inputMapper.RemoveAllEventListeners();
        uiHelp.inputMapper.InputMappedEvent += OnKeybindingChanged;
        uiHelp.inputMapper.ConflictFoundEvent += OnConfictFound;
        uiHelp.inputMapper.ErrorEvent += OnError;
        try
        {
            if (am != null)
            {
                InputMapper.Context context = new InputMapper.Context
                {
                    actionId = am.actionId,
                    controllerMap = am.controllerMap,
                    actionRange = am.axisRange,
                    actionElementMapToReplace = am
                };
                uiHelp.inputMapper.Start(context);
                uiHelp.ShowKeyChangePopup(keyBinding.text);
            }
            else
            {
                // With no current mapping, the action's category name is used to find the map
                // category of the same name, and the first player-0 controller map in it receives
                // a new positive-direction binding.
                Rewired.InputAction inputAction = ReInput.mapping.GetAction(this.inputAction.GetId());
                ControllerMap cm = null;
                InputCategory actionCategory = ReInput.mapping.GetActionCategory(inputAction.categoryId);
                InputMapCategory inputMapCategory = ReInput.mapping.GetMapCategory(actionCategory.name);

                foreach (ControllerMap controllerMap in ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps())
                {
                    if (controllerMap.categoryId == inputMapCategory.id)
                    {
                        cm = controllerMap;
                        break;
                    }
                }
                InputMapper.Context context = new InputMapper.Context
                {
                    actionId = inputAction.id,
                    controllerMap = cm,
                    actionRange = AxisRange.Positive,
                };
                uiHelp.inputMapper.Start(context);
                uiHelp.ShowKeyChangePopup(keyBinding.text);
            }    
        }
        catch(System.Exception ex)
        {
            Debug.LogError(ex);
            uiHelp.HideKeyChangePopup();
        }
    }
}
