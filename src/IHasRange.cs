/// <summary>
/// Returns an integer range for the entity using it.
/// </summary>
public interface IHasRange
{
    int GetRange(Entity user);
}
