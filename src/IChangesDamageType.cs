/*
 * Exposes a replacement weapon damage type and a set of weapon damage types.
 */
using System.Collections.Generic;

public interface IChangesDamageType
{
    WeaponType.DamageType GetNewDamageType();
    HashSet<WeaponType.DamageType> GetDamageTypes();
}
