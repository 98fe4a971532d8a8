using System.Collections.Generic;

/// <summary>
/// An out-of-game state whose window registers what each input does. A window registers its close
/// actions first and then its custom ones, so a close action drops the custom actions an earlier
/// window of the same state left behind. Registering an input again replaces its action.
/// </summary>
public class CustomOutOfGameGS : GameState
{
    private readonly Dictionary<InputValue, System.Action> closeActions = new Dictionary<InputValue, System.Action>();
    private readonly Dictionary<InputValue, System.Action> customActions = new Dictionary<InputValue, System.Action>();

    public CustomOutOfGameGS(string name) : base(name)
    {
    }

    public void SetCloseStateAction(System.Action action, params InputValue[] inputs)
    {
        customActions.Clear();
        foreach (InputValue input in inputs)
        {
            closeActions[input] = action;
        }
    }

    public void SetCustomStateAction(System.Action action, InputValue input)
    {
        customActions[input] = action;
    }

    /// <summary>
    /// Runs the action registered for the input, a custom one before a close one; with none, the
    /// input moves the keyboard selection of the popup.
    /// </summary>
    public void ProcessInputValue(InputValue input)
    {
        System.Action action;
        if (customActions.TryGetValue(input, out action) || closeActions.TryGetValue(input, out action))
        {
            action();
        }
        else
        {
            InputCustomOutOfGameAction.TranslateInputValue(input).ExecuteAction();
        }
    }
}
