/// <summary>
/// Returns an entity's resistance to a given damage type.
/// </summary>
public interface IDamageTypeResistance
{
    float GetDamageTypeResistance(Entity entity, DamageType damageType);
}
