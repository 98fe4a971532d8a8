/// <summary>
/// Supplies an integer increase to weapon range.
/// </summary>
public interface IWeaponRangeModifier
{
    int GetWeaponRangeIncrease();
}
