/*
 * Defines the game's named input actions as static instances, each bound by name to a Rewired
 * action on player 0. Every instance registers itself in a static list as it is built, and
 * GetKeysPressed walks that list to collect the actions that fire. IsPressed turns a held button
 * into a single press. For actions given a reset timer, such as movement, wait and pick-up, it
 * also adds an auto-repeat that starts after a longer delay and then speeds up. Bindings are
 * looked up lazily for display and cached until ClearAllActionElementMaps.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class KeyValue
{
    /// <summary>
    /// Localization key whose text ToString returns when no binding is found for the action.
    /// </summary>
    private static readonly string I18N_NOT_MAPPED = "key.not.mapped";

    /// <summary>
    /// The constructor argument is the Rewired action name that is read; the field name can differ
    /// from it, as with InfoSheetReturn and the Alpha and F keys.
    /// </summary>
    public static KeyValue SwapWeapon                 = new KeyValue("SwapWeapon");
    public static KeyValue ChangeLevel                = new KeyValue("ChangeLevel");
    /// <summary>
    /// The 0.08 second timer enables auto-repeat while the button is held; actions without a timer
    /// keep the constructor's -1 and fire only once per press.
    /// </summary>
    public static KeyValue MoveUp                     = new KeyValue("MoveUp").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveUpAlt                  = new KeyValue("MoveUpAlt").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveDown                   = new KeyValue("MoveDown").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveDownAlt                = new KeyValue("MoveDownAlt").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveLeft                   = new KeyValue("MoveLeft").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveLeftAlt                = new KeyValue("MoveLeftAlt").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveRight                  = new KeyValue("MoveRight").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveRightAlt               = new KeyValue("MoveRightAlt").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveDownRight              = new KeyValue("MoveDownRight").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveDownLeft               = new KeyValue("MoveDownLeft").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveUpLeft                 = new KeyValue("MoveUpLeft").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue MoveUpRight                = new KeyValue("MoveUpRight").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue Wait                       = new KeyValue("Wait").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue WaitAlt                    = new KeyValue("WaitAlt").SetTimerToResetAlreadyPressed(0.08f);
    public static KeyValue Confirm                    = new KeyValue("Confirm");
    public static KeyValue ConfirmAlt                 = new KeyValue("ConfirmAlt");
    public static KeyValue ConfirmTarget              = new KeyValue("ConfirmTarget");
    public static KeyValue ContinousMove              = new KeyValue("ContinousMove");
    public static KeyValue ViewInventory              = new KeyValue("ViewInventory");
    public static KeyValue ViewCharacterInfo          = new KeyValue("ViewCharacterInfo");
    public static KeyValue ViewQuestsInfo             = new KeyValue("ViewQuestsInfo");
    public static KeyValue Cancel                     = new KeyValue("Cancel");
    public static KeyValue UseTool                    = new KeyValue("UseTool");
    public static KeyValue ChangeDoorState            = new KeyValue("ChangeDoorState");
    public static KeyValue Kick                       = new KeyValue("Kick");
    public static KeyValue Throw                      = new KeyValue("Throw");
    public static KeyValue ConfirmRangedTarget        = new KeyValue("ConfirmRangedTarget");
    public static KeyValue ViewTalentInfo             = new KeyValue("ViewTalentInfo");
    public static KeyValue ViewSpellsInfo             = new KeyValue("ViewSpellsInfo");
    public static KeyValue Rest                       = new KeyValue("Rest");
    public static KeyValue ToggleMap                  = new KeyValue("ToggleMap");
    /// <summary>
    /// Pick-up repeats on a slightly shorter 0.07 second base interval than movement.
    /// </summary>
    public static KeyValue PickItem                   = new KeyValue("PickItem").SetTimerToResetAlreadyPressed(0.07f);
    public static KeyValue PickUpDetails              = new KeyValue("PickUpDetails");
    public static KeyValue ShowItemsOnFloor           = new KeyValue("ShowItemsOnFloor");
    public static KeyValue AutoExplore                = new KeyValue("AutoExplore");
    public static KeyValue Look                       = new KeyValue("Look");
    public static KeyValue SwapPosition               = new KeyValue("SwapPosition");
    public static KeyValue LookForExit                = new KeyValue("LookForExit");
    public static KeyValue Console                    = new KeyValue("Console");
    public static KeyValue TabWindow                  = new KeyValue("TabWindow");
    public static KeyValue ToggleItemCategory         = new KeyValue("ToggleItemCategory");
    public static KeyValue InfoSheetReturn            = new KeyValue("DefaultInventoryAction");
    public static KeyValue DropFromInventory          = new KeyValue("DropFromInventory");
    public static KeyValue Alpha0                     = new KeyValue("Action0");
    public static KeyValue Alpha1                     = new KeyValue("Action1");
    public static KeyValue Alpha2                     = new KeyValue("Action2");
    public static KeyValue Alpha3                     = new KeyValue("Action3");
    public static KeyValue Alpha4                     = new KeyValue("Action4");
    public static KeyValue Alpha5                     = new KeyValue("Action5");
    public static KeyValue Alpha6                     = new KeyValue("Action6");
    public static KeyValue Alpha7                     = new KeyValue("Action7");
    public static KeyValue Alpha8                     = new KeyValue("Action8");
    public static KeyValue Alpha9                     = new KeyValue("Action9");
    public static KeyValue F1                         = new KeyValue("ActionF1");
    public static KeyValue F2                         = new KeyValue("ActionF2");
    public static KeyValue F3                         = new KeyValue("ActionF3");
    public static KeyValue F4                         = new KeyValue("ActionF4");
    public static KeyValue F5                         = new KeyValue("ActionF5");
    public static KeyValue F6                         = new KeyValue("ActionF6");
    public static KeyValue F7                         = new KeyValue("ActionF7");
    public static KeyValue F8                         = new KeyValue("ActionF8");
    public static KeyValue F9                         = new KeyValue("ActionF9");
    public static KeyValue F10                        = new KeyValue("ActionF10");
    public static KeyValue PreviousActionBar          = new KeyValue("PreviousActionBar");
    public static KeyValue NextActionBar              = new KeyValue("NextActionBar");

    /// <summary>
    /// Factor applied to the repeat interval from the fourth repeat of a hold on, halving it so
    /// long holds speed up.
    /// </summary>
    private static readonly float REPETED_INVERTED_ACTION_ACELERATION = 0.5f;

    public readonly string axisName;

    /// <summary>
    /// These statics have no initializers because static fields initialize in textual order, after
    /// the instances above are built; the constructor creates them lazily instead, and an
    /// initializer here would replace them after every instance had registered.
    /// </summary>
    private static List<KeyValue> keyValueOptions;
    private static HashSet<string> keyAxisRepeatCheck;
    /// <summary>
    /// Base repeat interval in seconds, or -1 for no auto-repeat.
    /// </summary>
    private float timerToResetAlreadyPressed;    
    /// <summary>
    /// Seconds the button has been held since the last firing, accumulated only inside IsPressed.
    /// </summary>
    private float timer;
    /// <summary>
    /// Auto-repeats fired in the current hold; zero selects the long first delay, and above two
    /// selects the faster interval.
    /// </summary>
    private int timesKeyRepeatedMovementWasDone;
    /// <summary>
    /// Binding cached by GetActionElementMap; null until found or after ClearAllActionElementMaps.
    /// </summary>
    private ActionElementMap actionElementMap;
    /// <summary>
    /// True while the button stays held after its first firing, so later frames can fire only
    /// through auto-repeat.
    /// </summary>
    private bool keyAlreadyPressed;

    private static Rewired.Player rewiredInput;

    /// <summary>
    /// Shared set returned by GetKeysPressed and cleared on every call, so callers must copy it to
    /// keep results across calls.
    /// </summary>
    private static HashSet<KeyValue> keysPressedPool = new HashSet<KeyValue>();
    
    private KeyValue(string axisName)
    {
        if (keyAxisRepeatCheck == null)
        {
            keyAxisRepeatCheck = new HashSet<string>();
        }
        
        // A duplicate axis name only logs an error; the instance is still added to keyValueOptions
        // and polled like any other.
        if (keyAxisRepeatCheck.Contains(axisName))
        {
            Debug.LogError("axisName ["+axisName+"] already mapped!");
        }
        else
        {
            keyAxisRepeatCheck.Add(axisName);
        }
        this.axisName = axisName;
        if (keyValueOptions == null)
        {
            InitCollections();
        }
        keyValueOptions.Add(this);
        timer = 0f;
        timesKeyRepeatedMovementWasDone = 0;
        // Default of no auto-repeat; SetTimerToResetAlreadyPressed overrides it after construction
        // and returns the instance so it can chain in the static initializers.
        timerToResetAlreadyPressed = -1f;
    }

    private KeyValue SetTimerToResetAlreadyPressed(float seconds)
    {
        timerToResetAlreadyPressed = seconds;
        return this;
    }

    public void SetActionElementMap(ActionElementMap actionElementMap)
    {
        this.actionElementMap = actionElementMap;
    }
    public ActionElementMap GetActionElementMap()
    {
        if (actionElementMap == null)
        {
            // Scans every controller map of player 0, skipping maps that lack the action, and
            // caches the first element map whose action name equals axisName.
            foreach (ControllerMap cm in GetRewiredInput().controllers.maps.GetAllMaps())
            {
                if (cm.ContainsAction(axisName))
                {
                    foreach (ActionElementMap aem in cm.GetElementMaps())
                    {
                        if (axisName.Equals(ReInput.mapping.GetAction(aem.actionId).name))
                        {
                            actionElementMap = aem;
                            return actionElementMap;
                        }
                    }
                }
            }
            // A miss is not cached, so each later call repeats the full search until a binding
            // exists.
            return null;
        }
        else
        {
            return actionElementMap;
        }
    }
    /// <summary>
    /// Drops every cached binding so the next GetActionElementMap or ToString call searches the
    /// current maps again.
    /// </summary>
    public static void ClearAllActionElementMaps()
    {
        if (keyValueOptions != null)
        {
            foreach (KeyValue key in keyValueOptions)
            {
                key.actionElementMap = null;
            }
        }
    }

    public override string ToString()
    {
        // Builds the label from the binding: quoted modifier key names joined by ' + ', followed
        // by the keyboard key name; a binding with neither modifiers nor a keyboard key yields an
        // empty string.
        ActionElementMap aem = GetActionElementMap();
        if (aem != null)
        {
            string response = string.Empty;
            if (aem.hasModifiers)
            {
                response += "'";
                if (aem.modifierKey1 != ModifierKey.None)
                {
                    response += aem.modifierKey1.ToString() + "'";
                }
                if (aem.modifierKey2 != ModifierKey.None)
                {
                    response += " + '" + aem.modifierKey2.ToString() + "'";
                }
                if (aem.modifierKey3 != ModifierKey.None)
                {
                    response += " + '" + aem.modifierKey3.ToString() + "'";
                }
                response += "' & '";
            }
            if (aem.keyboardKeyCode != KeyboardKeyCode.None)
            {
                response += aem.keyboardKeyCode.ToString();
            }
            if (aem.hasModifiers)
            {
                response += "'";
            }
            return response;
        }
        else
        {
            return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_NOT_MAPPED);
        }
    }

    /// <summary>
    /// Instance method that assigns the static list; the constructor calls it only while the list
    /// is still null.
    /// </summary>
    private void InitCollections()
    {
        keyValueOptions = new List<KeyValue>();
    }

    /// <summary>
    /// Repeat timing assumes one call per action per frame, because each call while the button is
    /// held adds that frame's Time.deltaTime.
    /// </summary>
    public bool IsPressed()
    {
        if (GetRewiredInput().GetButton(axisName))
        {
            if (!keyAlreadyPressed)
            {
                keyAlreadyPressed = true;
                return true;
            }                        
            else
            {
                if (timerToResetAlreadyPressed > 0)
                {
                    // With the 0.08 s timer, the first press fires at once and the first repeat
                    // needs more than 0.32 s held (four times the base). The next two repeats need
                    // 0.08 s each, and later ones 0.04 s.
                    float multiply = 1;
                    if (timesKeyRepeatedMovementWasDone == 0) multiply = 4;
                    else multiply = 1;
                    // The timer is compared before this frame's deltaTime is added, so a firing
                    // frame restarts it at zero without counting that frame.
                    if (timer > (timesKeyRepeatedMovementWasDone > 2 ? timerToResetAlreadyPressed*REPETED_INVERTED_ACTION_ACELERATION : timerToResetAlreadyPressed)*multiply)
                    {
                        timer = 0f;
                        keyAlreadyPressed = true;                            
                        timesKeyRepeatedMovementWasDone ++;
                        return true;
                    }
                }
                timer += Time.deltaTime;
                return false;
            }            
        }
        else
        {
            // Releasing the button clears the hold state, so the next press fires immediately and
            // repeats start again with the long first delay.
            timer = 0f;
            keyAlreadyPressed = false;
            timesKeyRepeatedMovementWasDone = 0;
            return false;
        }
    }

    /// <summary>
    /// Polls every registered action through IsPressed, so it advances the repeat timers of all
    /// held actions; polling the same actions elsewhere in that frame would count the frame's time
    /// twice.
    /// </summary>
    public static HashSet<KeyValue> GetKeysPressed()
    {        
        keysPressedPool.Clear();
        foreach (KeyValue keyValue in keyValueOptions)
        {
            if (keyValue.IsPressed())
            {
                keysPressedPool.Add(keyValue);
            }
        }
        return keysPressedPool;
    }

    /// <summary>
    /// Fetches Rewired player 0 on first use and keeps it in a static field that every instance
    /// reads.
    /// </summary>
    private Rewired.Player GetRewiredInput()
    {
        if (rewiredInput == null)
        {
            rewiredInput = ReInput.players.GetPlayer(0);
        }
        return rewiredInput;
    }
}
