/// <summary>
/// Temporary modifier with stacks: liveness, ticking, adding stacks, making a new instance, stack
/// count and ending.
/// </summary>
public interface ITemporalModifier : IModifier
{
    bool IsAlive();
    void TickStacks(Entity entity);
    void IncreaseStack();
    ITemporalModifier Instantiate();
    int GetAmountOfStacks();
    void End(Entity owner);
}
