/*
 * Maps raw input to the actions available on the inventory screen, in the same way as the
 * targeting-state table. Each static field builds one action, and the constructor adds it to a
 * shared table keyed by its InputValue. The constructor also adds that input's keys to a set of
 * used keys. TranslateInputValue filters an incoming input against that set, then looks up the
 * exact match. Every action here starts from GameState.Inventory. Closing returns to InGame, and
 * the view keys switch to other info screens. Selection, item and action-bar inputs keep the
 * inventory open.
 */
using System;
using System.Collections.Generic;

public class InputInventoryScreenAction : InputAction {

    /// <summary>
    /// Exact input to action for this screen only; entries here are separate from the targeting
    /// table, so the same input can be bound in both.
    /// </summary>
    private static Dictionary<InputValue, InputAction> byInput;

    /// <summary>
    /// Keys seen in any registered InputValue here; keys outside it are dropped before lookup.
    /// </summary>
    private static HashSet<KeyValue> usedKeyValues;

    /// <summary>
    /// Cancel and the inventory key both close the info screens and return to InGame, so the
    /// inventory key toggles the screen off.
    /// </summary>
    public static readonly InputInventoryScreenAction CloseInventory = new InputInventoryScreenAction("Close/Cancel", new InputValue(KeyValue.Cancel), WrappedActions.CloseInfoScreens, GameState.InGame);
    public static readonly InputInventoryScreenAction CloseInventoryAlt = new InputInventoryScreenAction("ViewInventory", new InputValue(KeyValue.ViewInventory), WrappedActions.CloseInfoScreens, GameState.InGame);

    /// <summary>
    /// Each view key runs its screen's delegate and switches to that screen's state, moving
    /// directly between info screens without passing through InGame.
    /// </summary>
    public static readonly InputInventoryScreenAction ViewCharacterInfo = new InputInventoryScreenAction("ViewCharacterInfo", new InputValue(KeyValue.ViewCharacterInfo), WrappedActions.ViewCharacterInfo, GameState.Character);
    public static readonly InputInventoryScreenAction ViewQuestsInfo = new InputInventoryScreenAction("ViewQuestsInfo", new InputValue(KeyValue.ViewQuestsInfo), WrappedActions.ViewQuestsInfo, GameState.Quests);
    /// <summary>
    /// The spells transition also carries a conditional state check taken from
    /// InputSpellsScreenAction; the `as` cast would leave this field null if the setter returned
    /// another type.
    /// </summary>
    public static readonly InputInventoryScreenAction ViewSpellsInfo = new InputInventoryScreenAction("ViewSpellsInfo", new InputValue(KeyValue.ViewSpellsInfo), WrappedActions.ViewSpellsInfo, GameState.Spells).SetConditionalGameStateCheck(InputSpellsScreenAction.FilterIfStateTransitions) as InputInventoryScreenAction;
    public static readonly InputInventoryScreenAction ViewMapInfo = new InputInventoryScreenAction("ViewMapInfo", new InputValue(KeyValue.ToggleMap), WrappedActions.ViewMapInfo, GameState.ViewingMap);
    public static readonly InputInventoryScreenAction ViewTalentInfo= new InputInventoryScreenAction("ViewTalentInfo", new InputValue(KeyValue.ViewTalentInfo), WrappedActions.ViewTalentInfo, GameState.Talents);
    /// <summary>
    /// The window-tab key runs the same delegate and target state as ViewTalentInfo, giving the
    /// talents screen a second binding.
    /// </summary>
    public static readonly InputInventoryScreenAction NextScreen= new InputInventoryScreenAction("NextScreen", new InputValue(KeyValue.TabWindow), WrappedActions.ViewTalentInfo, GameState.Talents);

    /// <summary>
    /// Selection movement on this screen uses only the alternate movement keys, not the primary
    /// ones. These entries target GameState.Inventory, so the screen stays open.
    /// </summary>
    public static readonly InputInventoryScreenAction MoveToItemDown = new InputInventoryScreenAction("UIMoveDown", new InputValue(KeyValue.MoveDownAlt), WrappedActions.UIMoveDown, GameState.Inventory);
    public static readonly InputInventoryScreenAction MoveToItemUp = new InputInventoryScreenAction("UIMoveUp", new InputValue(KeyValue.MoveUpAlt), WrappedActions.UIMoveUp, GameState.Inventory);
    public static readonly InputInventoryScreenAction MoveToItemRight = new InputInventoryScreenAction("UIMoveRight", new InputValue(KeyValue.MoveRightAlt), WrappedActions.UIMoveRight, GameState.Inventory);
    public static readonly InputInventoryScreenAction MoveToItemLeft = new InputInventoryScreenAction("UIMoveLeft", new InputValue(KeyValue.MoveLeftAlt), WrappedActions.UIMoveLeft, GameState.Inventory);

    /// <summary>
    /// Runs the keyboard-selected entry and is marked not user-assignable.
    /// </summary>
    public static readonly InputInventoryScreenAction ExecuteKeyBoardSelected = new InputInventoryScreenAction("ExecuteKeyBoardSelected", new InputValue(KeyValue.InfoSheetReturn), WrappedActions.ExecuteKeyBoardSelected, GameState.Inventory).SetAsNotUserAsignable() as InputInventoryScreenAction;
    public static readonly InputInventoryScreenAction ToggleItemCategory = new InputInventoryScreenAction("ToggleItemCategory", new InputValue(KeyValue.ToggleItemCategory), WrappedActions.ToggleItemCategory, GameState.Inventory);

    /// <summary>
    /// Weapon swapping goes through a delegate specific to the inventory screen, and the screen
    /// stays open afterwards.
    /// </summary>
    public static readonly InputInventoryScreenAction SwapWeaponSet = new InputInventoryScreenAction("SwapWeaponSet", new InputValue(KeyValue.SwapWeapon), WrappedActions.SwapWeaponFromInventory, GameState.Inventory);
    public static readonly InputInventoryScreenAction DropFromInventory = new InputInventoryScreenAction("DropFromInventory", new InputValue(KeyValue.DropFromInventory), WrappedActions.DropFromInventory, GameState.Inventory);

    /// <summary>
    /// Action-bar paging reuses input values defined by UIActionBar rather than building new ones
    /// here.
    /// </summary>
    public static readonly InputInventoryScreenAction PreviusActionBar = new InputInventoryScreenAction("PreviousActionBar", UIActionBar.PreviousActionBar, WrappedActions.PreviousActionBar, GameState.Inventory);
    public static readonly InputInventoryScreenAction NextActionBar = new InputInventoryScreenAction("NextActionBar", UIActionBar.NextActionBar, WrappedActions.NextActionBar, GameState.Inventory);

    /// <summary>
    /// Slot bindings take their inputs from UIActionBar and their delegates from UIInventoryInfo.
    /// These are the number keys 1–0 and F1–F10, twenty entries in all, and each leaves the
    /// inventory open.
    /// </summary>
    public static readonly InputInventoryScreenAction Action1 = new InputInventoryScreenAction("Action1", UIActionBar.Alpha1, UIInventoryInfo.Action1, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action2 = new InputInventoryScreenAction("Action2", UIActionBar.Alpha2, UIInventoryInfo.Action2, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action3 = new InputInventoryScreenAction("Action3", UIActionBar.Alpha3, UIInventoryInfo.Action3, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action4 = new InputInventoryScreenAction("Action4", UIActionBar.Alpha4, UIInventoryInfo.Action4, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action5 = new InputInventoryScreenAction("Action5", UIActionBar.Alpha5, UIInventoryInfo.Action5, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action6 = new InputInventoryScreenAction("Action6", UIActionBar.Alpha6, UIInventoryInfo.Action6, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action7 = new InputInventoryScreenAction("Action7", UIActionBar.Alpha7, UIInventoryInfo.Action7, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action8 = new InputInventoryScreenAction("Action8", UIActionBar.Alpha8, UIInventoryInfo.Action8, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action9 = new InputInventoryScreenAction("Action9", UIActionBar.Alpha9, UIInventoryInfo.Action9, GameState.Inventory);
    public static readonly InputInventoryScreenAction Action0 = new InputInventoryScreenAction("Action0", UIActionBar.Alpha0, UIInventoryInfo.Action0, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF1 = new InputInventoryScreenAction("ActionF1", UIActionBar.F1, UIInventoryInfo.ActionF1, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF2 = new InputInventoryScreenAction("ActionF2", UIActionBar.F2, UIInventoryInfo.ActionF2, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF3 = new InputInventoryScreenAction("ActionF3", UIActionBar.F3, UIInventoryInfo.ActionF3, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF4 = new InputInventoryScreenAction("ActionF4", UIActionBar.F4, UIInventoryInfo.ActionF4, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF5 = new InputInventoryScreenAction("ActionF5", UIActionBar.F5, UIInventoryInfo.ActionF5, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF6 = new InputInventoryScreenAction("ActionF6", UIActionBar.F6, UIInventoryInfo.ActionF6, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF7 = new InputInventoryScreenAction("ActionF7", UIActionBar.F7, UIInventoryInfo.ActionF7, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF8 = new InputInventoryScreenAction("ActionF8", UIActionBar.F8, UIInventoryInfo.ActionF8, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF9 = new InputInventoryScreenAction("ActionF9", UIActionBar.F9, UIInventoryInfo.ActionF9, GameState.Inventory);
    public static readonly InputInventoryScreenAction ActionF10 = new InputInventoryScreenAction("ActionF10", UIActionBar.F10, UIInventoryInfo.ActionF10, GameState.Inventory);

    /// <summary>
    /// Base-setup constructor; its body runs first in the chain, before the overload below stores
    /// and registers the input.
    /// </summary>
    private InputInventoryScreenAction(string id, System.Action actionExecuter, GameState newState)
        : base(id, newState) {

        // The first instance built creates the shared tables, which must exist before the first
        // byInput.Add below.
        if (byInput == null) {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }

        // All actions here apply only while the inventory screen is the current state.
        this.fromGameState = GameState.Inventory;
        this.ActionExecuter = actionExecuter;
    }

    /// <summary>
    /// The only overload that registers an action; there is no flag overload here, so none of these
    /// actions sets the change-only-on-success option.
    /// </summary>
    private InputInventoryScreenAction(string id, InputValue inputValue, System.Action actionExecuter, GameState newState) :
        this(id, actionExecuter, newState) {

        this.inputValue = inputValue;

        // A second field whose InputValue equals an existing key would make Add throw during the
        // class's static initialization.
        byInput.Add(inputValue, this);
        usedKeyValues.UnionWith(inputValue.keysPressed);
    }

    /// <summary>
    /// Filters the caller's key set down to keys bound on this screen, then returns the exactly
    /// matching action or NotFound. Example: {ViewInventory, X} with X unbound becomes
    /// {ViewInventory}, which is the key set of CloseInventoryAlt.
    /// </summary>
    public static InputAction TranslateInputValue(InputValue inputValue) {
        // The filtering is done in place on the caller's set.
        inputValue.keysPressed.IntersectWith(usedKeyValues);
        igAction = null;
        byInput.TryGetValue(inputValue, out igAction);

        if (igAction != null) {
            return igAction;
        }

        // No binding on this screen matches the filtered input.
        return NotFound;
    }


    //static members
    private static InputAction igAction;
    /// <summary>
    /// Empty body: the bindings are created by the static field initializers above, in declaration
    /// order.
    /// </summary>
    public static void Init() { }
}
