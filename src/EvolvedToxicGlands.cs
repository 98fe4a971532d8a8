/*
 * A passive talent holding replacement poison values, by default a 0.5 chance and 1 total damage.
 * Other code reads them through the EvolvedToxicGlands modifier type. WithSpecifics overrides the
 * defaults and returns the same instance for chaining.
 */
using SmartLocalization;
using UnityEngine;

public class EvolvedToxicGlands : PassiveTalent
{
    public float newChanceToPoison;
    public float newTotalPoisonDamage;

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.EvolvedToxicGlands };

    public EvolvedToxicGlands(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.EVOLVED_TOXIC_GLANDS, i18nKey, iconResource, talentLvl)
    {
        newChanceToPoison = 0.5f;
        newTotalPoisonDamage = 1f;
    }

    public EvolvedToxicGlands WithSpecifics(float newChanceToPoison, float newTotalPoisonDamage)
    {
        this.newChanceToPoison = newChanceToPoison;
        this.newTotalPoisonDamage = newTotalPoisonDamage;
        return this;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.EvolvedToxicGlands;
    }
}
