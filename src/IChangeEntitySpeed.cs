/// <summary>
/// Returns a multiplicative speed change for the given entity.
/// </summary>
public interface IChangeEntitySpeed
{
    float GetSpeedMultiplicativeChange(Entity e);
}
