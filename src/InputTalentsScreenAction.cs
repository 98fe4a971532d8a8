/*
 * Builds the key-to-action table for the talents screen and turns pressed input into one of its
 * actions. Each public static readonly field below constructs an instance, and the registering
 * constructor adds it to the shared byInput dictionary and adds its keys to usedKeyValues, so the
 * table fills as the type's static fields initialize in declaration order. TranslateInputValue
 * then cuts the pressed keys down to the ones known here and looks for an exact match, returning
 * InputAction.NotFound otherwise. Each action holds a parameterless delegate, mostly from
 * WrappedActions, plus the game state handed to the base constructor.
 */
using System.Collections.Generic;
public class InputTalentsScreenAction : InputAction
{

    /// <summary>
    /// Maps a whole input to its action; the lookup goes through InputValue.Equals and GetHashCode,
    /// so a match needs the same key set and an equal mouse value. It has no initializer on
    /// purpose: the first constructor call creates it, and an initializer placed after the action
    /// fields would run later in textual order and wipe the registrations.
    /// </summary>
    private static Dictionary<InputValue, InputAction> byInput;

    /// <summary>
    /// This helps reduce input processing. If none of the keys pressed are in this Hash, the input is not taken into account.
    /// </summary>
    private static HashSet<KeyValue> usedKeyValues;

    /// <summary>
    /// Static scratch slot for the lookup result, shared by every call; it only lives between the
    /// lookup and the return.
    /// </summary>
    private static InputAction igAction;

    /// <summary>
    /// Shared setup for every action: it creates the two static tables on first use and stores the
    /// delegate. fromGameState is always Talents, whatever gameState is; that argument goes to the
    /// base constructor, so ViewInventory, for example, passes GameState.Inventory.
    /// </summary>
    private InputTalentsScreenAction(string id, System.Action actionExecuter, GameState gameState) : base(id, gameState)
    {

        if (byInput == null)
        {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }
        fromGameState = GameState.Talents;
        this.ActionExecuter = actionExecuter;
    }

    /// <summary>
    /// Registering constructor used by every field below. Dictionary.Add throws ArgumentException
    /// for an InputValue equal to one already stored, so two actions with the same key set and
    /// mouse value cannot both exist. A stored InputValue must not change afterwards, or its hash
    /// no longer matches and the lookup misses it.
    /// </summary>
    private InputTalentsScreenAction(string id, InputValue inputValue, System.Action actionExecuter, GameState gameState) : this(id, actionExecuter, gameState)
    {
        this.inputValue = inputValue;
        byInput.Add(inputValue, this);
        usedKeyValues.UnionWith(inputValue.keysPressed);
    }

    public static InputAction TranslateInputValue(InputValue inputValue)
    {
        // This changes the caller's InputValue in place. Example: pressed keys {Cancel, K}, where
        // K is bound to no action here, become {Cancel}, which equals Close's key and mouse value
        // and returns Close. A caller that still needs the unfiltered keys has to pass a Copy.
        inputValue.keysPressed.IntersectWith(usedKeyValues);

        igAction = null;
        // TryGetValue sets igAction to null when nothing matches, so the null check alone decides
        // between a match and NotFound.
        byInput.TryGetValue(inputValue, out igAction);
        if (igAction != null)
            return igAction;

        return InputAction.NotFound;
    }

    public static void Init()
    {
    }


    /// <summary>
    /// The key that opens talent info closes the screen again while it is shown, through the same
    /// delegate as Cancel.
    /// </summary>
    public static readonly InputTalentsScreenAction CloseAlt = new InputTalentsScreenAction("ViewTalentInfo",
        new InputValue(new KeyValue[] { KeyValue.ViewTalentInfo }), WrappedActions.CloseInfoScreens,
        GameState.InGame);

    public static readonly InputTalentsScreenAction Close = new InputTalentsScreenAction("Close/Cancel",
        new InputValue(new KeyValue[] { KeyValue.Cancel }), WrappedActions.CloseInfoScreens, GameState.InGame);

    public static readonly InputTalentsScreenAction ViewInventory = new InputTalentsScreenAction("ViewInventory",
        new InputValue(new KeyValue[] { KeyValue.ViewInventory }), WrappedActions.ViewInventory, GameState.Inventory);

    public static readonly InputTalentsScreenAction ViewCharacterInfo = new InputTalentsScreenAction("ViewCharacterInfo",
        new InputValue(new KeyValue[] { KeyValue.ViewCharacterInfo }), WrappedActions.ViewCharacterInfo, GameState.Character);

    /// <summary>
    /// The constructor has already registered the instance before the chained setter runs, so the
    /// dictionary holds it whatever the setter returns; the result is cast back with as to fit the
    /// field type.
    /// </summary>
    public static readonly InputTalentsScreenAction ViewSpellsInfo = new InputTalentsScreenAction("ViewSpellsInfo",
        new InputValue(new KeyValue[] { KeyValue.ViewSpellsInfo }), WrappedActions.ViewSpellsInfo, GameState.Spells)
        .SetConditionalGameStateCheck(InputSpellsScreenAction.FilterIfStateTransitions) as InputTalentsScreenAction;

    public static readonly InputTalentsScreenAction ViewMapInfo = new InputTalentsScreenAction("ViewMapInfo",
        new InputValue(new KeyValue[] { KeyValue.ToggleMap }), WrappedActions.ViewMapInfo, GameState.ViewingMap);

    public static readonly InputTalentsScreenAction ViewQuestInfo = new InputTalentsScreenAction("ViewQuestInfo",
        new InputValue(new KeyValue[] { KeyValue.ViewQuestsInfo }), WrappedActions.ViewQuestsInfo, GameState.Quests);

    public static readonly InputTalentsScreenAction NextScreen = new InputTalentsScreenAction("NextScreen",
        new InputValue(new KeyValue[] { KeyValue.TabWindow }), WrappedActions.ViewQuestsInfo, GameState.Quests);

    public static readonly InputTalentsScreenAction UIMoveDown = new InputTalentsScreenAction("UIMoveDown",
        new InputValue(new KeyValue[] { KeyValue.MoveDownAlt }), WrappedActions.UIMoveDown, GameState.Talents);

    public static readonly InputTalentsScreenAction UIMoveUp = new InputTalentsScreenAction("UIMoveUp",
        new InputValue(new KeyValue[] { KeyValue.MoveUpAlt }), WrappedActions.UIMoveUp, GameState.Talents);

    public static readonly InputTalentsScreenAction UIMoveRight = new InputTalentsScreenAction("UIMoveRight",
        new InputValue(new KeyValue[] { KeyValue.MoveRightAlt }), WrappedActions.UIMoveRight, GameState.Talents);

    public static readonly InputTalentsScreenAction UIMoveLeft = new InputTalentsScreenAction("UIMoveLeft",
        new InputValue(new KeyValue[] { KeyValue.MoveLeftAlt }), WrappedActions.UIMoveLeft, GameState.Talents);

    public static readonly InputTalentsScreenAction ExecuteKeyBoardSelected = new InputTalentsScreenAction("ExecuteKeyBoardSelected",
        new InputValue(new KeyValue[] { KeyValue.InfoSheetReturn }), WrappedActions.ExecuteKeyBoardSelected, GameState.Talents).SetAsNotUserAsignable() as
        InputTalentsScreenAction;

    /// <summary>
    /// These bindings come as ready InputValue objects from UIActionBar, not key arrays, so they
    /// use the same key sets as the action bar.
    /// </summary>
    public static readonly InputTalentsScreenAction PreviusActionBar = new InputTalentsScreenAction("PreviousActionBar",
     UIActionBar.PreviousActionBar
     , WrappedActions.PreviousActionBar, GameState.Talents);

    public static readonly InputTalentsScreenAction NextActionBar = new InputTalentsScreenAction("NextActionBar",
     UIActionBar.NextActionBar, WrappedActions.NextActionBar, GameState.Talents);

    /// <summary>
    /// The number and function-key actions run UITalentsInfo delegates, not the
    /// WrappedActions.Action1 to ActionF10 methods that index the action bar.
    /// </summary>
    public static readonly InputTalentsScreenAction Action1 = new InputTalentsScreenAction("Action1",
     UIActionBar.Alpha1, UITalentsInfo.Action1, GameState.Talents);

    public static readonly InputTalentsScreenAction Action2 = new InputTalentsScreenAction("Action2",
     UIActionBar.Alpha2, UITalentsInfo.Action2, GameState.Talents);

    public static readonly InputTalentsScreenAction Action3 = new InputTalentsScreenAction("Action3",
     UIActionBar.Alpha3, UITalentsInfo.Action3, GameState.Talents);

    public static readonly InputTalentsScreenAction Action4 = new InputTalentsScreenAction("Action4",
     UIActionBar.Alpha4, UITalentsInfo.Action4, GameState.Talents);

    public static readonly InputTalentsScreenAction Action5 = new InputTalentsScreenAction("Action5",
     UIActionBar.Alpha5, UITalentsInfo.Action5, GameState.Talents);

    public static readonly InputTalentsScreenAction Action6 = new InputTalentsScreenAction("Action6",
     UIActionBar.Alpha6, UITalentsInfo.Action6, GameState.Talents);

    public static readonly InputTalentsScreenAction Action7 = new InputTalentsScreenAction("Action7",
     UIActionBar.Alpha7, UITalentsInfo.Action7, GameState.Talents);

    public static readonly InputTalentsScreenAction Action8 = new InputTalentsScreenAction("Action8",
     UIActionBar.Alpha8, UITalentsInfo.Action8, GameState.Talents);

    public static readonly InputTalentsScreenAction Action9 = new InputTalentsScreenAction("Action9",
     UIActionBar.Alpha9, UITalentsInfo.Action9, GameState.Talents);

    public static readonly InputTalentsScreenAction Action0 = new InputTalentsScreenAction("Action0",
     UIActionBar.Alpha0, UITalentsInfo.Action0, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF1 = new InputTalentsScreenAction("ActionF1",
     UIActionBar.F1, UITalentsInfo.ActionF1, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF2 = new InputTalentsScreenAction("ActionF2",
     UIActionBar.F2, UITalentsInfo.ActionF2, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF3 = new InputTalentsScreenAction("ActionF3",
     UIActionBar.F3, UITalentsInfo.ActionF3, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF4 = new InputTalentsScreenAction("ActionF4",
     UIActionBar.F4, UITalentsInfo.ActionF4, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF5 = new InputTalentsScreenAction("ActionF5",
     UIActionBar.F5, UITalentsInfo.ActionF5, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF6 = new InputTalentsScreenAction("ActionF6",
     UIActionBar.F6, UITalentsInfo.ActionF6, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF7 = new InputTalentsScreenAction("ActionF7",
     UIActionBar.F7, UITalentsInfo.ActionF7, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF8 = new InputTalentsScreenAction("ActionF8",
     UIActionBar.F8, UITalentsInfo.ActionF8, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF9 = new InputTalentsScreenAction("ActionF9",
     UIActionBar.F9, UITalentsInfo.ActionF9, GameState.Talents);

    public static readonly InputTalentsScreenAction ActionF10 = new InputTalentsScreenAction("ActionF10",
     UIActionBar.F10, UITalentsInfo.ActionF10, GameState.Talents);
}
