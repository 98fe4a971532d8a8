/*
 * Holds the navigation and confirm bindings used while a decision popup is up, in the same pattern
 * as the other input tables. Each static action registers its key combination and keys in static
 * tables when it is constructed. TranslateInputValue trims incoming input against those keys,
 * looks it up, and returns NotFound on a miss.
 */
using Rewired;
using System.Collections.Generic;

public class InputCustomOutOfGameAction : InputAction
{
    static HashSet<KeyValue> usedKeyValues;
    static Dictionary<InputValue, InputAction> byInput;
    System.Action closeStateAction;
    static InputAction igAction;
    #region Actions
    /// <summary>
    /// The four directional actions reuse the Alt movement keys and the shared UI move executers.
    /// </summary>
    public static readonly InputCustomOutOfGameAction MoveToItemDown =
        new InputCustomOutOfGameAction("UIMoveDown",
            new InputValue(KeyValue.MoveDownAlt), WrappedActions.UIMoveDown);

    public static readonly InputCustomOutOfGameAction MoveToItemUp =
        new InputCustomOutOfGameAction("UIMoveUp",
            new InputValue(KeyValue.MoveUpAlt), WrappedActions.UIMoveUp);

    public static readonly InputCustomOutOfGameAction MoveToItemRight =
        new InputCustomOutOfGameAction("UIMoveRight",
            new InputValue(KeyValue.MoveRightAlt), WrappedActions.UIMoveRight);

    public static readonly InputCustomOutOfGameAction MoveToItemLeft =
        new InputCustomOutOfGameAction("UIMoveLeft",
            new InputValue(KeyValue.MoveLeftAlt), WrappedActions.UIMoveLeft);

    /// <summary>
    /// Confirm and ConfirmAlt both run ExecuteKeyBoardSelected and are both marked with
    /// SetAsNotUserAsignable.
    /// </summary>
    public static readonly InputCustomOutOfGameAction ExecuteKeyBoardSelected =
        (new InputCustomOutOfGameAction("Confirm",
            new InputValue(KeyValue.Confirm), WrappedActions.ExecuteKeyBoardSelected).SetAsNotUserAsignable() as
            InputCustomOutOfGameAction);

    public static readonly InputCustomOutOfGameAction ExecuteKeyBoardSelectedAlt =
        (new InputCustomOutOfGameAction("ConfirmAlt", new InputValue(KeyValue.ConfirmAlt),
            WrappedActions.ExecuteKeyBoardSelected).SetAsNotUserAsignable() as InputCustomOutOfGameAction);
    #endregion
    /// <summary>
    /// Passes null as the base game state and fixes fromGameState to InDecisionPopup. There is no
    /// overload without an input, so every action here is registered in byInput, and a repeated
    /// InputValue makes Add throw.
    /// </summary>
    InputCustomOutOfGameAction(string id, InputValue inputValue, System.Action actionExecuter) : base(id, null)
    {
        if (byInput is null) {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }
        fromGameState = GameState.InDecisionPopup;
        ActionExecuter = actionExecuter;
        this.inputValue = inputValue;
        byInput.Add(inputValue, this);
        usedKeyValues.UnionWith(inputValue.keysPressed);
    }

    public static void Init()
    {

    }

    public static InputAction TranslateInputValue(InputValue inputValue)
    {
        // Removes, in place, the keys of the passed set that no popup action uses, before the
        // lookup.
        inputValue.keysPressed.IntersectWith(usedKeyValues);
        igAction = null;
        byInput.TryGetValue(inputValue, out igAction);
        if (igAction != null)
            return igAction;
        return NotFound;
    }
}
