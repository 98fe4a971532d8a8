using SmartLocalization;
using UnityEngine;

/// <summary>
/// A passive druid talent that ties attributes, spell learning and experience to the druid's
/// balance. For druids, ApplyEffect adds a beast-weighted and a human-weighted share of the current
/// attributes, each scaled by a multiplier derived from balance. The learning modifier returns the
/// human multiplier, and the experience modifier returns how far that multiplier has moved from its
/// value at zero balance.
/// </summary>
public class NaturesBalance : PassiveTalent, IChangeAttributes, ISpellLearningModifier, IChangeExperience
{
    private static readonly ModifierType[] modTypes = { FixedModifierType.ChangeAttributesModEffect, FixedModifierType.SpellLearningModifier , FixedModifierType.ChangeExperienceModifier };

    protected ModifierId modifierId;

    protected Attributes beastAttributes;
    protected Attributes humanAttributes;

    public NaturesBalance(TalentRepository.TalentId talentId, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, talentLvl)
    {
        modifierId = modId;
    }

    /// <summary>
    /// Both attribute sets must be set before ApplyEffect runs for a druid, since they are used as
    /// multipliers there.
    /// </summary>
    public NaturesBalance SetSpecifics(Attributes beastAttributes, Attributes humanAttributes)
    {
        this.beastAttributes = beastAttributes;
        this.humanAttributes = humanAttributes;
        return this;
    }

    public void ApplyEffect(Attributes currentAttributes, Entity attributesOwner)
    {
        // Non-druid owners are left unchanged.
        if (attributesOwner.entityClass is Druid)
        {
            float balance = Druid.GetBalance(attributesOwner);
            float beastFactor = Druid.GetBeastMultiplier(balance);
            float humanFactor = Druid.GetHumanMutliplier(balance);
            // The pooled copy of the current attributes is scaled per attribute by the beast set,
            // then by the beast factor, and added back.
            currentAttributes.AddAndRelease(Attributes.PoolAttributes(currentAttributes).MultiplyBy(beastAttributes).MultiplyBy(beastFactor));
            currentAttributes.AddAndRelease(Attributes.PoolAttributes(currentAttributes).MultiplyBy(humanAttributes).MultiplyBy(humanFactor));
        }
    }

    public float GetLearningModifier(Entity e)
    {
        if (e.entityClass is Druid)
        {
            float bal = Druid.GetBalance(e);
            return Druid.GetHumanMutliplier(bal);
        }
        // Non-druids get 0.
        return 0;
    }

    public float GetExpirienceModifier(Entity e)
    {
        float bal = Druid.GetBalance(e);
        // At zero balance this gives exactly 0.1. It goes higher or lower as the human multiplier
        // moves away from its zero-balance value.
        float modifier = Druid.GetHumanMutliplier(bal) - Druid.GetHumanMutliplier(0) + 0.1f;
        return modifier;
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
