/// <summary>
/// Reports the damage type id that an effect carries.
/// </summary>
public interface IEffectHasDamageType
{
    DamageType.Id GetDamageType();
}
