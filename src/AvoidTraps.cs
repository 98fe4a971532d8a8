/*
 * A passive talent that gives its owner a chance to avoid traps. It exposes that chance through
 * the trap-avoidance interface and the AvoidTraps modifier type.
 */
using UnityEngine;

public class AvoidTraps : PassiveTalent, IAvoidsTraps
{
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.AvoidTraps };

    private ModifierId modifierId;

    private float avoidChance;

    public AvoidTraps(TalentRepository.TalentId talentId, ModifierId modifierId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, talentLvl)
    {
        // The default of 1.0 is a certain avoid until WithSpecifics sets another value.
        avoidChance = 1.0f;
        this.modifierId = modifierId;
    }

    public AvoidTraps WithSpecifics(float dodgeChance)
    {
        avoidChance = dodgeChance;
        return this;
    }

    public float GetAvoidChance(Entity entity)
    {
        // When the talent is disabled for this entity, the chance is 0.
        if (IsTalentEnabled(entity))
        {
            return avoidChance;
        }
        return 0f;
    }
    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}
