/// <summary>
/// Supplies a multiplicative change to shield block value.
/// </summary>
public interface IChangeTotalBlockValueMultiplicative
{
    float GetShieldBlockValueChange();
}
