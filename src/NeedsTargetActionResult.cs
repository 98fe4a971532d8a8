using System;

/// <summary>
/// A result that asks the player for a target first. Once one is confirmed the player runs
/// SourceActionWithCallback with Callback when it is set, otherwise sourceAction.
/// </summary>
public class NeedsTargetActionResult : ActionResult
{
    public Action sourceAction;
    public Func<Action, bool> SourceActionWithCallback;
    public Action Callback;
    /// <summary>
    /// Run each time the target changes, so the UI can show what the action would reach.
    /// </summary>
    public Action UITargetingCallBack;
    public bool autoTargetEnemy;
    public bool isOneRadiusAction;

    public NeedsTargetActionResult(bool couldTakeAction, int energyUsed, ActionType source, Action sourceAction)
        : base(couldTakeAction, energyUsed, source)
    {
        this.sourceAction = sourceAction;
    }

    public NeedsTargetActionResult(bool couldTakeAction, int energyUsed, ActionType source, Func<Action, bool> sourceActionWithCallback, Action callback, Action uiTargetingCallBack)
        : base(couldTakeAction, energyUsed, source)
    {
        this.SourceActionWithCallback = sourceActionWithCallback;
        this.Callback = callback;
        this.UITargetingCallBack = uiTargetingCallBack;
    }

    /// <summary>
    /// The target is a tile next to the player, so a direction key picks and confirms it at once.
    /// </summary>
    public NeedsTargetActionResult AndIsOneRadiusAction()
    {
        isOneRadiusAction = true;
        return this;
    }

    /// <summary>
    /// The nearest enemy in view is targeted first; the player only picks among those it can reach
    /// with the weapon, so the range itself is not kept.
    /// </summary>
    public void SetAutoTargetEnemy(int range)
    {
        autoTargetEnemy = true;
    }
}
