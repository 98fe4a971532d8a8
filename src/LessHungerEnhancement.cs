/*
 * Stores a hunger multiplier that starts at 1, a neutral factor. The chained setter replaces it as
 * given, with no range check.
 */
using UnityEngine;

public class LessHungerEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float hungerMultiplier;

    public LessHungerEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        this.hungerMultiplier = 1;
    }

    public LessHungerEnhancement SetHungerMultiplier(float hungerMultiplier)
    {
        this.hungerMultiplier = hungerMultiplier;
        return this;
    }
}
