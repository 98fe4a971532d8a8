/*
 * Adds no fields or behaviour; it only forwards the id, resource key and dependencies to the base.
 */
using UnityEngine;

public class IncreasedLevelUpTanlentDrawSoulEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public IncreasedLevelUpTanlentDrawSoulEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {
    }
}
