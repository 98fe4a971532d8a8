/// <summary>
/// Supplies a multiplicative change to total block amount.
/// </summary>
public interface IChangeTotalBlockAmountMultiplicative
{
    float GetBlockAmountChange();
}
