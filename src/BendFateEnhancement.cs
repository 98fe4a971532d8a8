/*
 * Adds no data or behaviour to the base; unlike its siblings, it takes dependencies as an explicit
 * array, not params.
 */
using UnityEngine;

public class BendFateEnhancement : SoulEnhancement, ICircumstantialSoulEnhancement
{
    public BendFateEnhancement(SoulEnhancement.Id id, string resourceKey, Id[] dependencies) : base(id, resourceKey, dependencies)
    {

    }
}
