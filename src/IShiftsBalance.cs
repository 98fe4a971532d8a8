/// <summary>
/// Supplies a float change to aspect balance.
/// </summary>
public interface IShiftsBalance
{
    float GetAspectBalanceChange();
}
