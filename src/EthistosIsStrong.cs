/*
 * Stores a shadow propagation modifier that stays 1, a neutral factor, until the chained setter
 * replaces it. No bounds are checked, so any float is kept as given.
 */
using UnityEngine;

public class EthistosIsStrong : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float shadowPropagationModifier;

    public EthistosIsStrong(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        shadowPropagationModifier = 1;
    }

    public EthistosIsStrong SetShadowPropagationModifier(float shadowPropagationModifier)
    {
        this.shadowPropagationModifier = shadowPropagationModifier;
        return this;
    }
}
