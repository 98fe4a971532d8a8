/// <summary>
/// Returns a multiplicative resistance change for one damage type id.
/// </summary>
public interface IChangeResistancesMultiplicative
{
    float GetResistanceChange(DamageType.Id damageType);
}
