/*
 * Stores an exploring bonus multiplier for a circumstantial enhancement. It starts at 1 as a
 * neutral factor, and a setter that returns this for chaining replaces it as given.
 */
using UnityEngine;

public class WorldExploringEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float exploringBonusMultiplier;

    public WorldExploringEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        this.exploringBonusMultiplier = 1;
    }

    public WorldExploringEnhancement SetExploringBonusMultiplier(float exploringBonusMultiplier)
    {
        this.exploringBonusMultiplier = exploringBonusMultiplier;
        return this;
    }
}
