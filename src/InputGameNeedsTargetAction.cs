/*
 * Maps raw input to the actions available while the game waits for a target. Each static field
 * below builds one action, and its constructor adds it to a shared table keyed by its InputValue.
 * The constructor also records every key the action uses. TranslateInputValue strips unbound keys
 * from an incoming input, then looks it up in that table. Actions carry a source state of
 * InGameNeedsTarget and a state to switch to. Movement stays in targeting, while clicking,
 * confirming and cancelling lead back to InGame.
 */
using System;
using System.Collections.Generic;

public class InputGameNeedsTargetAction : InputAction {

    /// <summary>
    /// Target state for the constructor overload that takes no state, so the movement bindings keep
    /// the game in targeting mode after they run.
    /// </summary>
    private static readonly GameState defaultGameState = GameState.InGameNeedsTarget;

    /// <summary>
    /// Lookup from an exact input to its action, shared by every instance of this class and filled
    /// one entry per constructed field.
    /// </summary>
    private static Dictionary<InputValue, InputAction> byInput;

    /// <summary>
    /// Union of the keys of every registered InputValue; TranslateInputValue uses it to discard
    /// keys that mean nothing in this state.
    /// </summary>
    private static HashSet<KeyValue> usedKeyValues;

    /// <summary>
    /// Primary movement bindings: each moves the target one step in its direction and, by the
    /// default state, leaves targeting active.
    /// </summary>
    public static readonly InputGameNeedsTargetAction MoveTargetUp = new InputGameNeedsTargetAction("Up", new InputValue(KeyValue.MoveUp), WrappedActions.MoveTargetUp);
    public static readonly InputGameNeedsTargetAction MoveTargetDown = new InputGameNeedsTargetAction("Down", new InputValue(KeyValue.MoveDown), WrappedActions.MoveTargetDown);
    public static readonly InputGameNeedsTargetAction MoveTargetLeft = new InputGameNeedsTargetAction("Left", new InputValue(KeyValue.MoveLeft), WrappedActions.MoveTargetLeft);
    public static readonly InputGameNeedsTargetAction MoveTargetRight = new InputGameNeedsTargetAction("Right", new InputValue(KeyValue.MoveRight), WrappedActions.MoveTargetRight);
    public static readonly InputGameNeedsTargetAction MoveTargetUpLeft = new InputGameNeedsTargetAction("UpLeft", new InputValue(KeyValue.MoveUpLeft), WrappedActions.MoveTargetUpLeft);
    public static readonly InputGameNeedsTargetAction MoveTargetUpRight = new InputGameNeedsTargetAction("UpRight", new InputValue(KeyValue.MoveUpRight), WrappedActions.MoveTargetUpRight);
    public static readonly InputGameNeedsTargetAction MoveTargetDownLeft = new InputGameNeedsTargetAction("DownLeft", new InputValue(KeyValue.MoveDownLeft), WrappedActions.MoveTargetDownLeft);
    public static readonly InputGameNeedsTargetAction MoveTargetDownRight = new InputGameNeedsTargetAction("DownRight", new InputValue(KeyValue.MoveDownRight), WrappedActions.MoveTargetDownRight);

    /// <summary>
    /// Secondary bindings that run the same movement delegates as the primary ones but are marked
    /// not user-assignable; the `as` cast restores this type from the base-typed return, and any
    /// other return type would leave the field null.
    /// </summary>
    public static readonly InputGameNeedsTargetAction MoveTargetUpAlt = new InputGameNeedsTargetAction("UpAlt", new InputValue(KeyValue.MoveUpAlt), WrappedActions.MoveTargetUp).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    public static readonly InputGameNeedsTargetAction MoveTargetDownAlt = new InputGameNeedsTargetAction("DownAlt", new InputValue(KeyValue.MoveDownAlt), WrappedActions.MoveTargetDown).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    public static readonly InputGameNeedsTargetAction MoveTargetLeftAlt = new InputGameNeedsTargetAction("LeftAlt", new InputValue(KeyValue.MoveLeftAlt), WrappedActions.MoveTargetLeft).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    public static readonly InputGameNeedsTargetAction MoveTargetRightAlt = new InputGameNeedsTargetAction("RightAlt", new InputValue(KeyValue.MoveRightAlt), WrappedActions.MoveTargetRight).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    /// <summary>
    /// Diagonal alternates need two alternate keys held together, so their InputValue carries both
    /// keys and only matches when both survive filtering.
    /// </summary>
    public static readonly InputGameNeedsTargetAction MoveTargetUpLeftAlt = new InputGameNeedsTargetAction("UpLeftAlt", new InputValue(KeyValue.MoveUpAlt, KeyValue.MoveLeftAlt), WrappedActions.MoveTargetUpLeft).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    public static readonly InputGameNeedsTargetAction MoveTargetUpRightAlt = new InputGameNeedsTargetAction("UpRightAlt", new InputValue(KeyValue.MoveUpAlt, KeyValue.MoveRightAlt), WrappedActions.MoveTargetUpRight).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    public static readonly InputGameNeedsTargetAction MoveTargetDownLeftAlt = new InputGameNeedsTargetAction("DownLeftAlt", new InputValue(KeyValue.MoveDownAlt, KeyValue.MoveLeftAlt), WrappedActions.MoveTargetDownLeft).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    public static readonly InputGameNeedsTargetAction MoveTargetDownRightAlt = new InputGameNeedsTargetAction("DownRightAlt", new InputValue(KeyValue.MoveDownAlt, KeyValue.MoveRightAlt), WrappedActions.MoveTargetDownRight).SetAsNotUserAsignable() as InputGameNeedsTargetAction;

    /// <summary>
    /// Passing GameState.InGame makes a click end the targeting state after ClickTarget runs.
    /// </summary>
    public static readonly InputGameNeedsTargetAction ClickTarget = new InputGameNeedsTargetAction("Click", new InputValue(MouseValue.LeftClick), WrappedActions.ClickTarget, GameState.InGame);
    /// <summary>
    /// Right click runs the same delegate as the Cancel key, so either one closes targeting and
    /// returns to InGame.
    /// </summary>
    public static readonly InputGameNeedsTargetAction ProcessRightClick = new InputGameNeedsTargetAction("ProcessRightClick", new InputValue(MouseValue.RightClick), WrappedActions.CloseTargetState, GameState.InGame).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    public static readonly InputGameNeedsTargetAction MouseMoving = new InputGameNeedsTargetAction("MouseMoving", new InputValue(MouseValue.NoClick), WrappedActions.MoveTarget);

    /// <summary>
    /// Three keys are bound to ConfirmTarget here; of these, only the field ConfirmAlt is hidden
    /// from user rebinding.
    /// </summary>
    public static readonly InputGameNeedsTargetAction Confirm = new InputGameNeedsTargetAction("ConfirmTarget", new InputValue(KeyValue.ConfirmTarget), WrappedActions.ConfirmTarget, GameState.InGame);
    public static readonly InputGameNeedsTargetAction ConfirmAlt = new InputGameNeedsTargetAction("ConfirmTargetAlt", new InputValue(KeyValue.Confirm), WrappedActions.ConfirmTarget, GameState.InGame).SetAsNotUserAsignable() as InputGameNeedsTargetAction;
    public static readonly InputGameNeedsTargetAction ConfirmAltAlt = new InputGameNeedsTargetAction("ConfirmAlt", new InputValue(KeyValue.ConfirmAlt), WrappedActions.ConfirmTarget, GameState.InGame);
    public static readonly InputGameNeedsTargetAction ConfirmRangedTarget = new InputGameNeedsTargetAction("ConfirmRangedTarget", new InputValue(KeyValue.ConfirmRangedTarget), WrappedActions.ConfirmRangedTarget, GameState.InGame);
    public static readonly InputGameNeedsTargetAction CloseTargetState = new InputGameNeedsTargetAction("CloseTargetState", new InputValue(KeyValue.Cancel), WrappedActions.CloseTargetState, GameState.InGame);

    /// <summary>
    /// Innermost constructor in the chain, so its body runs before the body of any overload that
    /// calls it.
    /// </summary>
    private InputGameNeedsTargetAction(string id, System.Action actionExecuter, GameState newState)
        : base(id, newState) {

        // The tables are created by whichever instance is built first; without this, the Add in
        // the overload below would hit a null dictionary.
        if(byInput == null) {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }

        // Every action in this class applies only in the targeting state, whatever state it moves
        // to.
        this.fromGameState = GameState.InGameNeedsTarget;
        this.ActionExecuter = actionExecuter;
    }

    /// <summary>
    /// Chain order: this overload → state overload (defaultGameState) → flag overload (false) →
    /// base-setup constructor.
    /// </summary>
    private InputGameNeedsTargetAction(string id, InputValue inputValue, System.Action actionExecuter) : 
        this(id, inputValue, actionExecuter, defaultGameState) {

    }
    private InputGameNeedsTargetAction(string id, InputValue inputValue, System.Action actionExecuter, GameState newState) :
        this(id, inputValue, actionExecuter, newState, false) {

    }

    /// <summary>
    /// Only this overload stores the input and the flag; the other overloads pass false, so every
    /// action here changes state whatever the action returns.
    /// </summary>
    private InputGameNeedsTargetAction(string id, InputValue inputValue, System.Action actionExecuter, GameState newState, bool changeStateIfActionResultTrue) :
        this(id, actionExecuter, newState) {

        this.inputValue = inputValue;
        this.changeStateOnlyIfActionResultTrue = changeStateIfActionResultTrue;

        // Dictionary.Add throws on a duplicate key, so two fields with equal InputValues would
        // make the class's static initialization fail.
        byInput.Add(inputValue, this);
        usedKeyValues.UnionWith(inputValue.keysPressed);
    }
    /// <summary>
    /// Returns the action bound to the filtered input, or NotFound. Example: {MoveUpAlt,
    /// MoveLeftAlt} plus an unbound key filters down to {MoveUpAlt, MoveLeftAlt}. That is the key
    /// set of MoveTargetUpLeftAlt.
    /// </summary>
    public static InputAction TranslateInputValue(InputValue inputValue) {
        // IntersectWith changes the caller's set in place, so the caller sees the filtered keys
        // after this call.
        inputValue.keysPressed.IntersectWith(usedKeyValues);
        igAction = null;
        byInput.TryGetValue(inputValue, out igAction);

        if(igAction != null) {
            return igAction;
        }

        // No entry matched the filtered input; callers get the shared NotFound action rather than
        // null.
        return NotFound;
    }


    //static members
    private static InputAction igAction;
    /// <summary>
    /// Empty body: all registration happens in the static field initializers above, in their
    /// declaration order.
    /// </summary>
    public static void Init() { }
}
