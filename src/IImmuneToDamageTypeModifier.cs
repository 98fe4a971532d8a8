/*
 * Returns the set of damage type ids that an entity is immune to.
 */
using System.Collections.Generic;
public interface IImmuneToDamageTypeModifier
{
    HashSet<DamageType.Id> GetInmunities(Entity e);
}
