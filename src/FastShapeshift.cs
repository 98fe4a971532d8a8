/*
 * A passive talent holding a replacement shapeshift cooldown, 30 by default. Other code reads it
 * through the FastShapeshift modifier type. WithSpecifics sets another value.
 */
using SmartLocalization;
using UnityEngine;

public class FastShapeshift : PassiveTalent
{
    public float newCooldown;

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.FastShapeshift };

    public FastShapeshift(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.FAST_SHAPESHIFT, i18nKey, iconResource, talentLvl)
    {
        newCooldown = 30;
    }

    public FastShapeshift WithSpecifics(float newCooldown)
    {
        this.newCooldown = newCooldown;
        return this;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.FastShapeshift;
    }
}
