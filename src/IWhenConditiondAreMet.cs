/// <summary>
/// Checks conditions for an actor and executes when they are met.
/// </summary>
public interface IWhenConditiondAreMet
{
    void ConditionCheckAndExecution(Entity actor);
}
