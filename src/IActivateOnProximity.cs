/// <summary>
/// Checks an entity against a tile, activates if possible, and returns a bool result.
/// </summary>
public interface IActivateOnProximity
{
    bool CheckAndActivateIfPossible(Entity checker, Tile proximityCheck);
}
