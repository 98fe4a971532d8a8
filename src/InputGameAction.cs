/*
 * Builds a static table that maps each key or mouse combination to one in-game action, then looks
 * incoming input up in it. Each public static field below constructs an InputGameAction, and its
 * constructor adds the action to byInput under its InputValue and adds its keys to usedKeyValues.
 * The table is therefore complete once the type's static initializers have run in textual order.
 * TranslateInputValue drops keys that no action uses from an incoming value and returns the
 * matching action, or InputAction.NotFound. Each action carries the wrapped delegate to run and a
 * game state to move to, and some also set a conditional state check.
 */
using System;
using System.Collections.Generic;
using Rewired;

public class InputGameAction : InputAction
{
    /// <summary>
    /// Holds every action registered by the input-value constructor, keyed by its InputValue. It
    /// has no initializer, so the first constructor call creates it while the action fields below
    /// are still being initialized.
    /// </summary>
    static Dictionary<InputValue, InputAction> byInput;

    /// <summary>
    /// Static initializers run in textual order, so this id is already set when ShowItemsOnFloor is
    /// built with it further down.
    /// </summary>
    public static string INPUT_ACTION_SHOW_ITEMS_ON_FLOOR_ID = "ShowItemsOnFloor";

    /// <summary>
    /// Union of every key that appears in any registered InputValue; TranslateInputValue intersects
    /// incoming keys with it.
    /// </summary>
    private static HashSet<KeyValue> usedKeyValues;

    /// <summary>
    /// Scratch slot for the result of the latest lookup in TranslateInputValue; each call
    /// overwrites it.
    /// </summary>
    static InputAction igAction;

    #pragma warning disable 0219

#pragma warning disable 0414
#pragma warning restore 0219
    /// <summary>
    /// Declared above the action fields so it is initialized before they are constructed; if it
    /// were declared below them, those actions would see the field's default value instead of
    /// InGame.
    /// </summary>
    private static readonly GameState defaultGameState = GameState.InGame;

    /// <summary>
    /// Wait and WaitAlt run the same wrapped action from two keys; only Wait is marked not
    /// user-assignable.
    /// </summary>
    public static readonly InputGameAction Wait = new InputGameAction("Wait", new InputValue(KeyValue.Wait), WrappedActions.Wait).SetAsNotUserAsignable() as InputGameAction;
    public static readonly InputGameAction WaitAlt = new InputGameAction("WaitAlt", new InputValue(KeyValue.WaitAlt), WrappedActions.Wait);
    public static readonly InputGameAction Rest = new InputGameAction("Rest", new InputValue(KeyValue.Rest), WrappedActions.Rest);
    public static readonly InputGameAction ContinousMove = new InputGameAction("ContinousMove", new InputValue(KeyValue.ContinousMove), WrappedActions.ContinousMove);

    /// <summary>
    /// ChangeLevel, ChangeLevelAlt and ConfirmAltAlt bind three keys (ChangeLevel, Confirm,
    /// ConfirmAlt) to the same wrapped action; the last one registers under the id
    /// ChangeLevelAltAlt, not its field name.
    /// </summary>
    public static readonly InputGameAction ChangeLevel = new InputGameAction("ChangeLevel", new InputValue(KeyValue.ChangeLevel), WrappedActions.ChangeLevelOrStopContinuesMove);

    public static readonly InputGameAction ChangeLevelAlt = new InputGameAction("ChangeLevelAlt", new InputValue(KeyValue.Confirm), WrappedActions.ChangeLevelOrStopContinuesMove).SetAsNotUserAsignable() as InputGameAction;
    public static readonly InputGameAction ConfirmAltAlt = new InputGameAction("ChangeLevelAltAlt", new InputValue(KeyValue.ConfirmAlt), WrappedActions.ChangeLevelOrStopContinuesMove, GameState.InGame);

    public static readonly InputGameAction PickItem = new InputGameAction("PickItem", new InputValue(KeyValue.PickItem), WrappedActions.PickItem);
    public static readonly InputGameAction PickUpDetails = new InputGameAction("PickUpDetails", new InputValue(KeyValue.PickUpDetails), WrappedActions.PickUpDetails);
    public static readonly InputGameAction ShowItemsOnFloor = new InputGameAction(INPUT_ACTION_SHOW_ITEMS_ON_FLOOR_ID, new InputValue(KeyValue.ShowItemsOnFloor), WrappedActions.ShowItemsOnFloor);
    public static readonly InputGameAction ChangeWeaponSet = new InputGameAction("SwapWeapon", new InputValue(KeyValue.SwapWeapon), WrappedActions.ChangeWeaponSet);

    /// <summary>
    /// The screen actions pass their own screen state as the new state, while actions built without
    /// a state get defaultGameState, InGame.
    /// </summary>
    public static readonly InputGameAction ViewInventory = new InputGameAction("ViewInventory", new InputValue(KeyValue.ViewInventory), WrappedActions.ViewInventory, GameState.Inventory);
    public static readonly InputGameAction ViewCharacterInfo = new InputGameAction("ViewCharacterInfo", new InputValue(KeyValue.ViewCharacterInfo), WrappedActions.ViewCharacterInfo, GameState.Character);
    public static readonly InputGameAction ViewTalentInfo = new InputGameAction("ViewTalentInfo", new InputValue(KeyValue.ViewTalentInfo), WrappedActions.ViewTalentInfo, GameState.Talents);
    public static readonly InputGameAction ViewQuestsInfo = new InputGameAction("ViewQuestsInfo", new InputValue(KeyValue.ViewQuestsInfo), WrappedActions.ViewQuestsInfo, GameState.Quests);
    /// <summary>
    /// The spells screen adds a conditional state check supplied by InputSpellsScreenAction.
    /// </summary>
    public static readonly InputGameAction ViewSpellsInfo = new InputGameAction("ViewSpellsInfo", new InputValue(KeyValue.ViewSpellsInfo), WrappedActions.ViewSpellsInfo, GameState.Spells).SetConditionalGameStateCheck(InputSpellsScreenAction.FilterIfStateTransitions) as InputGameAction;
    public static readonly InputGameAction ToggleMap = new InputGameAction("ToggleMap", new InputValue(KeyValue.ToggleMap), WrappedActions.ViewMapInfo, GameState.InGame);

    public static readonly InputGameAction UseTool = new InputGameAction("UseTool", new InputValue(KeyValue.UseTool), WrappedActions.UseTool);
    public static readonly InputGameAction ChangeDoorState = new InputGameAction("ChangeDoorState", new InputValue(KeyValue.ChangeDoorState), WrappedActions.ChangeDoorState);
    public static readonly InputGameAction Kick = new InputGameAction("Kick", new InputValue(KeyValue.Kick), WrappedActions.KickAction);
    public static readonly InputGameAction Look = new InputGameAction("Look", new InputValue(KeyValue.Look), WrappedActions.LookAction);
    public static readonly InputGameAction Throw = new InputGameAction("Throw", new InputValue(KeyValue.Throw), WrappedActions.ThrowAction);
    public static readonly InputGameAction SwapPosition = new InputGameAction("SwapPosition", new InputValue(KeyValue.SwapPosition), WrappedActions.SwapPosition);


    /// <summary>
    /// The check yields DebugConsole only when running in the editor and InGame otherwise.
    /// </summary>
    public static readonly InputGameAction OpenDebugConsole = new InputGameAction("OpenDebugConsole", new InputValue(KeyValue.Console), WrappedActions.OpenDebugConsole, GameState.DebugConsole).SetConditionalGameStateCheck(() => UnityEngine.Application.isEditor ? GameState.DebugConsole : GameState.InGame) as InputGameAction;

    public static readonly InputGameAction LookForExit = new InputGameAction("LookForExit", new InputValue(KeyValue.LookForExit), WrappedActions.LookForExit, GameState.InGame);

    /// <summary>
    /// Mouse clicks use the four-argument constructor with null as the new state, so
    /// defaultGameState is not applied to them.
    /// </summary>
    public static readonly InputGameAction ProcessClick = new InputGameAction("ProcessClick", new InputValue(MouseValue.LeftClick), WrappedActions.ProcessClick, null);
    public static readonly InputGameAction ProcessRightClick = new InputGameAction("ProcessRightClick", new InputValue(MouseValue.RightClick), WrappedActions.ProcessRightClick, null);

    public static readonly InputGameAction MouseMoving = new InputGameAction("MouseMoving", new InputValue(MouseValue.NoClick), WrappedActions.MouseMoving, GameState.InGame);

    public static readonly InputGameAction AutoExplore = new InputGameAction("AutoExplore", new InputValue(KeyValue.AutoExplore), WrappedActions.ProcessAutoExplore, GameState.InGame);

    /// <summary>
    /// This check has a side effect: if a player exists and is in a continuous action, it stops
    /// that action and yields InGame; otherwise it yields InMenu. For example, pressing Cancel
    /// during a continuous move first stops the move, and only the next Cancel yields InMenu.
    /// </summary>
    public static readonly InputGameAction OpenMenu = new InputGameAction("OpenMenu", new InputValue(KeyValue.Cancel), WrappedActions.OpenMenu, GameState.InMenu).SetConditionalGameStateCheck(() =>
    {
        // With no player, the check falls straight through to InMenu.
        if (GameManager.instance.player != null)
        {
            Player pl = GameManager.instance.player;
            if (pl.isDoingContinousAction)
            {
                GameManager.instance.player.StopContinuesAction();
                return GameState.InGame;
            }
        }
        return GameState.InMenu;
    }) as InputGameAction;

    public static readonly InputGameAction MoveUp = new InputGameAction("MoveUp", new InputValue(KeyValue.MoveUp), WrappedActions.MoveUp);
    public static readonly InputGameAction MoveDown = new InputGameAction("MoveDown", new InputValue(KeyValue.MoveDown), WrappedActions.MoveDown);
    public static readonly InputGameAction MoveLeft = new InputGameAction("MoveLeft", new InputValue(KeyValue.MoveLeft), WrappedActions.MoveLeft);
    public static readonly InputGameAction MoveRight = new InputGameAction("MoveRight", new InputValue(KeyValue.MoveRight), WrappedActions.MoveRight);

    public static readonly InputGameAction MoveUpLeft = new InputGameAction("MoveUpLeft", new InputValue(KeyValue.MoveUpLeft), WrappedActions.MoveUpLeft);
    public static readonly InputGameAction MoveUpRight = new InputGameAction("MoveUpRight", new InputValue(KeyValue.MoveUpRight), WrappedActions.MoveUpRight);

    public static readonly InputGameAction MoveDownLeft = new InputGameAction("MoveDownLeft", new InputValue(KeyValue.MoveDownLeft), WrappedActions.MoveDownLeft);
    public static readonly InputGameAction MoveDownRight = new InputGameAction("MoveDownRight", new InputValue(KeyValue.MoveDownRight), WrappedActions.MoveDownRight);

    /// <summary>
    /// The alt movement bindings repeat the four directions on separate keys and are all marked not
    /// user-assignable.
    /// </summary>
    public static readonly InputGameAction MoveUpAlt = new InputGameAction("MoveUpAlt", new InputValue(KeyValue.MoveUpAlt), WrappedActions.MoveUp).SetAsNotUserAsignable() as InputGameAction;
    public static readonly InputGameAction MoveDownAlt = new InputGameAction("MoveDownAlt", new InputValue(KeyValue.MoveDownAlt), WrappedActions.MoveDown).SetAsNotUserAsignable() as InputGameAction;
    public static readonly InputGameAction MoveLeftAlt = new InputGameAction("MoveLeftAlt", new InputValue(KeyValue.MoveLeftAlt), WrappedActions.MoveLeft).SetAsNotUserAsignable() as InputGameAction;
    public static readonly InputGameAction MoveRightAlt = new InputGameAction("MoveRightAlt", new InputValue(KeyValue.MoveRightAlt), WrappedActions.MoveRight).SetAsNotUserAsignable() as InputGameAction;

    /// <summary>
    /// Diagonal alt moves are two-key combinations: holding MoveUpAlt and MoveLeftAlt together
    /// forms an InputValue with both keys, which finds MoveUpLeftAlt and runs MoveUpLeft. Both keys
    /// also enter usedKeyValues, so TranslateInputValue keeps them when it filters a press.
    /// </summary>
    public static readonly InputGameAction MoveUpLeftAlt = new InputGameAction("MoveUpLeftAlt", new InputValue(KeyValue.MoveUpAlt, KeyValue.MoveLeftAlt), WrappedActions.MoveUpLeft).SetAsNotUserAsignable() as InputGameAction;
    public static readonly InputGameAction MoveUpRightAlt = new InputGameAction("MoveUpRightAlt", new InputValue(KeyValue.MoveUpAlt, KeyValue.MoveRightAlt), WrappedActions.MoveUpRight).SetAsNotUserAsignable() as InputGameAction;

    public static readonly InputGameAction MoveDownLeftAlt = new InputGameAction("MoveDownLeftAlt", new InputValue(KeyValue.MoveDownAlt, KeyValue.MoveLeftAlt), WrappedActions.MoveDownLeft).SetAsNotUserAsignable() as InputGameAction;
    public static readonly InputGameAction MoveDownRightAlt = new InputGameAction("MoveDownRightAlt", new InputValue(KeyValue.MoveDownAlt, KeyValue.MoveRightAlt), WrappedActions.MoveDownRight).SetAsNotUserAsignable() as InputGameAction;

    /// <summary>
    /// Action bar slots take ready-made InputValue fields from UIActionBar, so the keys registered
    /// here are whatever those fields hold when this type is initialized.
    /// </summary>
    public static readonly InputGameAction Action1 = new InputGameAction("Action1", UIActionBar.Alpha1, WrappedActions.Action1);
    public static readonly InputGameAction Action2 = new InputGameAction("Action2", UIActionBar.Alpha2, WrappedActions.Action2);
    public static readonly InputGameAction Action3 = new InputGameAction("Action3", UIActionBar.Alpha3, WrappedActions.Action3);
    public static readonly InputGameAction Action4 = new InputGameAction("Action4", UIActionBar.Alpha4, WrappedActions.Action4);
    public static readonly InputGameAction Action5 = new InputGameAction("Action5", UIActionBar.Alpha5, WrappedActions.Action5);
    public static readonly InputGameAction Action6 = new InputGameAction("Action6", UIActionBar.Alpha6, WrappedActions.Action6);
    public static readonly InputGameAction Action7 = new InputGameAction("Action7", UIActionBar.Alpha7, WrappedActions.Action7);
    public static readonly InputGameAction Action8 = new InputGameAction("Action8", UIActionBar.Alpha8, WrappedActions.Action8);
    public static readonly InputGameAction Action9 = new InputGameAction("Action9", UIActionBar.Alpha9, WrappedActions.Action9);
    public static readonly InputGameAction Action0 = new InputGameAction("Action0", UIActionBar.Alpha0, WrappedActions.Action0);
    public static readonly InputGameAction ActionF1 = new InputGameAction("ActionF1", UIActionBar.F1, WrappedActions.ActionF1);
    public static readonly InputGameAction ActionF2 = new InputGameAction("ActionF2", UIActionBar.F2, WrappedActions.ActionF2);
    public static readonly InputGameAction ActionF3 = new InputGameAction("ActionF3", UIActionBar.F3, WrappedActions.ActionF3);
    public static readonly InputGameAction ActionF4 = new InputGameAction("ActionF4", UIActionBar.F4, WrappedActions.ActionF4);
    public static readonly InputGameAction ActionF5 = new InputGameAction("ActionF5", UIActionBar.F5, WrappedActions.ActionF5);
    public static readonly InputGameAction ActionF6 = new InputGameAction("ActionF6", UIActionBar.F6, WrappedActions.ActionF6);
    public static readonly InputGameAction ActionF7 = new InputGameAction("ActionF7", UIActionBar.F7, WrappedActions.ActionF7);
    public static readonly InputGameAction ActionF8 = new InputGameAction("ActionF8", UIActionBar.F8, WrappedActions.ActionF8);
    public static readonly InputGameAction ActionF9 = new InputGameAction("ActionF9", UIActionBar.F9, WrappedActions.ActionF9);
    public static readonly InputGameAction ActionF10 = new InputGameAction("ActionF10", UIActionBar.F10, WrappedActions.ActionF10);

    public static readonly InputGameAction PreviousActionBar = new InputGameAction("PreviousActionBar", UIActionBar.PreviousActionBar, WrappedActions.PreviousActionBar);
    public static readonly InputGameAction NextActionBar = new InputGameAction("NextActionBar", UIActionBar.NextActionBar, WrappedActions.NextActionBar);



    #pragma warning restore 0414

    /// <summary>
    /// Shared by the other two constructors. It sets the state to move to, fixes fromGameState to
    /// InGame and stores the delegate, but registers nothing in byInput.
    /// </summary>
    private InputGameAction(string id, Action actionExecuter, GameState newState)
        : base(id, newState)
    {
        // Both collections are created together, so checking one is enough; this happens when the
        // first action, Wait, is built.
        if (byInput == null)
        {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }
        //default override, to allow subclassses to overrwrite it.
        fromGameState = GameState.InGame;
        ActionExecuter = actionExecuter;
    }


    /// <summary>
    /// Used by actions that give no state; they move to defaultGameState.
    /// </summary>
    private InputGameAction(string id, InputValue inputValue, Action actionExecuter)
        : this(id, inputValue, actionExecuter, defaultGameState)
    {
    }

    private InputGameAction(string id, InputValue inputValue, Action actionExecuter, GameState newState)
        : this(id, actionExecuter, newState)
    {
        this.inputValue = inputValue;
        // Dictionary.Add throws on an equal key, so two actions whose InputValues compare equal
        // would make this type's static initialization fail rather than one silently replacing the
        // other.
        byInput.Add(inputValue, this);

        // Records this action's keys so TranslateInputValue keeps them; an InputValue with no keys
        // adds nothing.
        usedKeyValues.UnionWith(inputValue.keysPressed);
    }

    /// <summary>
    /// takes a valid input value and returns an input action or InputAction.NotFound() if theres nothing for this combination
    /// </summary>
    public static InputAction TranslateInputValue(InputValue inputValue)
    {
        // Only key presses are filtered; a value with no keys is looked up unchanged.
        // IntersectWith changes the passed value's keysPressed set in place and drops every key no
        // action uses, so MoveUpAlt held with an unbound key becomes just MoveUpAlt and matches
        // MoveUpAlt.
        if (inputValue.keysPressed.Count > 0)
        {
            inputValue.keysPressed.IntersectWith(usedKeyValues);
        }
        igAction = null;
        // TryGetValue leaves igAction null when nothing matches, and the check below then returns
        // InputAction.NotFound instead of null.
        byInput.TryGetValue(inputValue, out igAction);
        if (igAction != null)
        {
            return igAction;
        }
        return InputAction.NotFound;
    }

    /// <summary>
    /// Does no work; the table is filled by the static field initializers above, not by this
    /// method.
    /// </summary>
    public static void Init()
    {
    }

}
