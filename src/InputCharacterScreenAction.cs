/*
 * Maps key combinations pressed while the character screen is open to the actions they trigger.
 * Each static readonly field builds one action during type initialization. Its constructor stores
 * the action's InputValue in a shared lookup table and adds its keys to a set of used keys.
 * TranslateInputValue strips unrelated keys from an incoming input, looks the result up in that
 * table, and returns NotFound when nothing matches.
 */
using Rewired;
using System;
using System.Collections.Generic;

public class InputCharacterScreenAction : InputAction
{
    /// <summary>
    /// Lookup from key combination to action, filled by the registering constructor as each static
    /// action field is initialized.
    /// </summary>
    static Dictionary<InputValue, InputAction> byInput;
    /// <summary>
    /// Union of every key used by a registered action here; TranslateInputValue uses it to discard
    /// keys that no action cares about.
    /// </summary>
    static HashSet<KeyValue> usedKeyValues;
    /// <summary>
    /// Scratch slot for the lookup result; being static, it is shared by every call to
    /// TranslateInputValue.
    /// </summary>
    static InputAction igAction;
    #region Actions
    /// <summary>
    /// CloseCharacterScreenAlt below binds the ViewCharacterInfo key to the same close executer and
    /// InGame target, so both keys close the info screens.
    /// </summary>
    public static readonly InputCharacterScreenAction CloseCharacterScreen =
        new InputCharacterScreenAction("Close/Cancel", new InputValue(KeyValue.Cancel), WrappedActions.CloseInfoScreens,
            GameState.InGame);

    public static readonly InputCharacterScreenAction CloseCharacterScreenAlt =
        new InputCharacterScreenAction("ViewCharacterInfo", new InputValue(KeyValue.ViewCharacterInfo),
            WrappedActions.CloseInfoScreens, GameState.InGame);

    public static readonly InputCharacterScreenAction ViewInventory =
        new InputCharacterScreenAction("ViewInventory", new InputValue(KeyValue.ViewInventory),
            WrappedActions.ViewInventory, GameState.Inventory);

    /// <summary>
    /// The TabWindow key runs the same executer and targets the same state as ViewInventory.
    /// </summary>
    public static readonly InputCharacterScreenAction NextScreen =
        new InputCharacterScreenAction("NextScreen", new InputValue(KeyValue.TabWindow), WrappedActions.ViewInventory,
            GameState.Inventory);

    public static readonly InputCharacterScreenAction ViewTalentInfo =
        new InputCharacterScreenAction("ViewTalentInfo", new InputValue(KeyValue.ViewTalentInfo),
            WrappedActions.ViewTalentInfo, GameState.Talents);

    public static readonly InputCharacterScreenAction ViewSpellsInfo =
        new InputCharacterScreenAction("ViewSpellsInfo", new InputValue(KeyValue.ViewSpellsInfo),
            WrappedActions.ViewSpellsInfo, GameState.Spells)
            .SetConditionalGameStateCheck(InputSpellsScreenAction.FilterIfStateTransitions) as
            InputCharacterScreenAction;

    public static readonly InputCharacterScreenAction ViewQuestsInfo =
        new InputCharacterScreenAction("ViewQuestsInfo", new InputValue(KeyValue.ViewQuestsInfo),
            WrappedActions.ViewQuestsInfo, GameState.Quests);

    public static readonly InputCharacterScreenAction UIMoveDown =
        new InputCharacterScreenAction("UIMoveDown", new InputValue(KeyValue.MoveDownAlt), WrappedActions.UIMoveDown,
            GameState.Character);

    public static readonly InputCharacterScreenAction UIMoveUp =
        new InputCharacterScreenAction("UIMoveUp", new InputValue(KeyValue.MoveUpAlt), WrappedActions.UIMoveUp,
            GameState.Character);

    public static readonly InputCharacterScreenAction UIMoveRight =
        new InputCharacterScreenAction("UIMoveRight", new InputValue(KeyValue.MoveRightAlt), WrappedActions.UIMoveRight,
            GameState.Character);

    public static readonly InputCharacterScreenAction UIMoveLeft =
        new InputCharacterScreenAction("UIMoveLeft", new InputValue(KeyValue.MoveLeftAlt), WrappedActions.UIMoveLeft,
            GameState.Character);

    /// <summary>
    /// Bound to InfoSheetReturn and marked with SetAsNotUserAsignable; the as cast turns the
    /// InputAction returned by that call back into this type.
    /// </summary>
    public static readonly InputCharacterScreenAction ExecuteKeyBoardSelected =
        (new InputCharacterScreenAction("ExecuteKeyBoardSelected", new InputValue(KeyValue.InfoSheetReturn),
            WrappedActions.ExecuteKeyBoardSelected, GameState.Character))
            .SetAsNotUserAsignable() as InputCharacterScreenAction;
    #endregion

    /// <summary>
    /// This overload does not register an input; only the overload below adds the action to
    /// byInput. byInput has no initializer, so the first action constructed creates both tables.
    /// The passed gameState goes to the base, while fromGameState is fixed to Character for every
    /// action here.
    /// </summary>
    InputCharacterScreenAction(string id, Action actionExecuter, GameState gameState) : base(id, gameState)
    {
        if (byInput is null) {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }
        fromGameState = GameState.Character;
        ActionExecuter = actionExecuter;
    }

    InputCharacterScreenAction(string id, InputValue inputValue, Action actionExecuter, GameState gameState) : this(id,
        actionExecuter, gameState)
    {
        this.inputValue = inputValue;
        // Dictionary.Add throws if an equal InputValue is already registered, so two actions in
        // this table cannot share a key combination.
        byInput.Add(inputValue, this);
        usedKeyValues.UnionWith(inputValue.keysPressed);
    }

    public static InputAction TranslateInputValue(InputValue inputValue)
    {
        // Modifies the caller's key set in place. For example, if Cancel is held together with a
        // key no action here uses, only Cancel is left, and that trimmed value is what gets looked
        // up.
        inputValue.keysPressed.IntersectWith(usedKeyValues);
        igAction = null;
        // On a miss, TryGetValue leaves igAction null, which falls through to NotFound.
        byInput.TryGetValue(inputValue, out igAction);
        if (igAction != null)
            return igAction;
        return NotFound;
    }

    public static void Init()
    {

    }
}
