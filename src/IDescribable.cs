/// <summary>
/// Produces a description string relative to an acting entity.
/// </summary>
public interface IDescribable
{
    string Describe(Entity actor);
}
