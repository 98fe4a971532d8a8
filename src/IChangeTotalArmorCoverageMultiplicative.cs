/// <summary>
/// Supplies a multiplicative change to total armor coverage.
/// </summary>
public interface IChangeTotalArmorCoverageMultiplicative
{
    float GetArmorCoverageChange();
}
