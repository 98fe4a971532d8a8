/*
 * Binds the Console key to closing the debug console and returning to InGame, using the same
 * register-then-translate lookup as the other input tables. The only action forwards to the UI
 * handler's OpenCloseDebugConsole.
 */
using System;
using System.Collections.Generic;
using Rewired;

public class InputDebugConsoleAction : InputAction
{
    static Dictionary<InputValue, InputAction> byInput;
    static HashSet<KeyValue> usedKeyValues;
    static InputAction igAction;
    #region Actions
    public static readonly InputDebugConsoleAction CloseConsole =
        new InputDebugConsoleAction("CloseDebugConsole",new InputValue(KeyValue.Console),
            OpenCloseDebugConsole, GameState.InGame);

    /// <summary>
    /// Creates the static tables on first use and fixes fromGameState to DebugConsole; registration
    /// happens only in the overload below.
    /// </summary>
    InputDebugConsoleAction(string id, Action actionExecuter, GameState gameState) : base(id, gameState)
    {
        if (byInput is null) {
            byInput = new Dictionary<InputValue, InputAction>();
            usedKeyValues = new HashSet<KeyValue>();
        }
        fromGameState = GameState.DebugConsole;
        ActionExecuter = actionExecuter;
    }

    InputDebugConsoleAction(string id, InputValue inputValue, Action actionExecuter, GameState gameState) : this(id, actionExecuter, gameState)
    {
        this.inputValue = inputValue;
        byInput.Add(inputValue, this);
        usedKeyValues.UnionWith(inputValue.keysPressed);
    }
    #endregion
    public static void OpenCloseDebugConsole()
    {
        GameManager.instance.uiHandler.OpenCloseDebugConsole();
    }


    /// <summary>
    /// Keys outside usedKeyValues, which here holds only the console binding's keys, are dropped
    /// from the passed set before the lookup; an unmatched input returns NotFound.
    /// </summary>
    public static InputAction TranslateInputValue(InputValue inputValue)
    {
        inputValue.keysPressed.IntersectWith(usedKeyValues);
        igAction = null;
        byInput.TryGetValue(inputValue, out igAction);
        if (igAction != null)
            return igAction;
        return NotFound;
    }

    public static void Init()
    {

    }
}
