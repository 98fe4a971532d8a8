/*
 * Stores an experience multiplier that starts at 1. The setter takes the final multiplier
 * directly, so a quarter more is 1.25, not 0.25.
 */
using UnityEngine;

public class MoreXPEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float xpMultiplier;

    public MoreXPEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        this.xpMultiplier = 1;
    }

    public MoreXPEnhancement SetXPMultiplier(float xpMultiplier)
    {
        this.xpMultiplier = xpMultiplier;
        return this;
    }
}
