/// <summary>
/// Supplies a float modifier applied multiplicatively to maximum hit points.
/// </summary>
public interface IChangeMaxHpMultiplicative
{
    float GetHPModifier();
}
