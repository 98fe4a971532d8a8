/// <summary>
/// Level-up trigger for an entity that returns a bool result.
/// </summary>
public interface ITriggerOnLevelUp
{
    bool Trigger(Entity e);
}
