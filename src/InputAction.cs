using System;

/// <summary>
/// One binding of an Input*Action table: the input, what it runs, the state it is active in and the
/// state it leads to (null keeps the current one).
/// </summary>
public class InputAction
{
    /// <summary>
    /// What a table returns when nothing matches: it does nothing and changes no state.
    /// </summary>
    public static readonly InputAction NotFound = new InputAction("NotFound", null) { ActionExecuter = () => { } };

    protected GameState fromGameState;
    protected Action ActionExecuter;
    protected InputValue inputValue;
    protected bool changeStateOnlyIfActionResultTrue;
    public bool isUserAsignable = true;

    private readonly string id;
    private readonly GameState newState;
    private Func<GameState> conditionalGameStateCheck;

    /// <summary>
    /// The id is the Rewired action name of the binding.
    /// </summary>
    protected InputAction(string id, GameState newState)
    {
        this.id = id;
        this.newState = newState;
    }

    public void ExecuteAction()
    {
        ActionExecuter();
    }

    /// <summary>
    /// The conditional check decides when one is set, otherwise the state given at creation.
    /// </summary>
    public GameState GetNewGameState()
    {
        if (conditionalGameStateCheck != null)
        {
            return conditionalGameStateCheck();
        }
        return newState;
    }

    public InputValue GetInputValue()
    {
        return inputValue;
    }

    public string GetId()
    {
        return id;
    }

    public GameState GetFromGameState()
    {
        return fromGameState;
    }

    public InputAction SetAsNotUserAsignable()
    {
        isUserAsignable = false;
        return this;
    }

    public InputAction SetConditionalGameStateCheck(Func<GameState> check)
    {
        conditionalGameStateCheck = check;
        return this;
    }
}
