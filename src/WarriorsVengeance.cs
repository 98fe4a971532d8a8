/*
 * Level 1 talent whose melee damage modifier grows as its owner loses health.
 */
using Newtonsoft.Json;
using UnityEngine;
public class WarriorsVengeance : PassiveTalent, IValueModifier<float>
{

    private static readonly int TALENT_LVL = 1;
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.MeleeDamageModifier };

    public WarriorsVengeance() : base(TalentRepository.TalentId.WARRIORS_VENGEANCE_ID, "WarriorsVengeance", "UI/Talents/WarriorsVengeance", TALENT_LVL)
    {
    }

    public float GetModifierValue(Entity mOwner)
    {
        // Runs from 1 at full health to 2 at zero: 30 of 100 hit points gives 2 - 0.3 = 1.7, and
        // hit points above the maximum are clamped to 1.
        float toAdd = Mathf.Max(1, 2 - (float)mOwner.hitPoints / mOwner.maxHitPoints);
        return toAdd;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.WarriorsVengeance;
    }
}
