/// <summary>
/// Supplies a multiplicative change to total armor.
/// </summary>
public interface IChangeTotalArmorMultiplicative
{
    float GetArmorChange();
}
