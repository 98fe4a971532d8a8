/*
 * Level 1 passive talent reporting a fixed 0.7 under EnemyCritRatingModifier, the same for any
 * entity.
 */
using Newtonsoft.Json;
using UnityEngine;
public class OrganProtection : PassiveTalent, IValueModifier<float>
{

    /// <summary>
    /// Protected and writable, so a subclass can assign a different value before it is read.
    /// </summary>
    protected float CRIT_RATING_DEC = 0.7f;

    private static readonly int TALENT_LVL = 1;
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.EnemyCritRatingModifier };

    public OrganProtection() : base(TalentRepository.TalentId.ORGAN_PROTECTION_ID, "OrganProtection", "UI/Talents/OrganProtection", TALENT_LVL)
    {
    }

    public float GetModifierValue(Entity e)
    {
        return CRIT_RATING_DEC;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.OrganProtection;
    }
}
