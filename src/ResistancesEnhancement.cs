/*
 * Stores a resistance improvement multiplier for a circumstantial enhancement, defaulting to 1 as
 * a neutral factor. The setter stores the value as given and returns this, so it chains after the
 * constructor.
 */
using UnityEngine;

public class ResistancesEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public float resistancesImprovementMultiplier;

    public ResistancesEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
        this.resistancesImprovementMultiplier = 1;
    }

    public ResistancesEnhancement SetResistancesImprovementMultiplier(float resistancesImprovementMultiplier)
    {
        this.resistancesImprovementMultiplier = resistancesImprovementMultiplier;
        return this;
    }
}
