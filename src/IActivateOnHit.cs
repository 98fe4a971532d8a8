/// <summary>
/// Runs on a hit, given the actor, the damage done, and both kinds of damage type.
/// </summary>
public interface IActivateOnHit
{
    void Activate(Entity actor, int damageDone, DamageType mainDamageType, WeaponType.DamageType physicalDamageType);
}
