/// <summary>
/// Interacts with an entity and returns a bool result.
/// </summary>
public interface IItemInteractable
{
    bool Interact(Entity e);
}
