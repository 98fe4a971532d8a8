/// <summary>
/// Puts an effect from one entity on a target, using the strength, the weapon type and a crit flag.
/// </summary>
public interface IPutEffectOnTargetModifier
{
    void PutEffect(Entity from, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit);
}
