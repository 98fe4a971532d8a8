/*
 * A passive talent that returns a speed multiplier growing as the owner loses health, with a floor
 * of 1. It is exposed through the ChangeSpeed modifier type.
 */
using UnityEngine;

public class SpeedChangeOnHPRatio : PassiveTalent, IValueModifier<float>
{
    ModifierId modifierId;

    private float bonusModifier;

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.ChangeSpeed };

    public SpeedChangeOnHPRatio(TalentRepository.TalentId talentId, ModifierId modifierId, string i18nKey, string iconResource, int talentLvl, float bonusModifier) : base(talentId, i18nKey, iconResource, talentLvl)
    {
        this.modifierId = modifierId;
        this.bonusModifier = bonusModifier;
    }

    public float GetModifierValue(Entity mOwner)
    {
        if (IsTalentEnabled(mOwner))
        {
            // The missing-HP fraction scales the bonus. Example: bonus 2 at 25/100 HP gives 1.5;
            // at 60/100 HP the result is 0.8, raised to 1.
            return Mathf.Max(1, bonusModifier * (1 - (mOwner.hitPoints / (float)mOwner.maxHitPoints)));
        }
        // A disabled talent returns 1.
        return 1;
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
