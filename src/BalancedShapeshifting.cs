/*
 * A passive talent that moves a druid's balance toward zero by a fixed amount each time
 * UpdateBalance is called, without crossing zero. It registers under the balance-recovery modifier
 * type.
 */
using SmartLocalization;
using UnityEngine;

public class BalancedShapeshifting : PassiveTalent
{
    public float balanceRecovery;

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.BalanceRecovery };

    public BalancedShapeshifting(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.NATURES_CALL, i18nKey, iconResource, talentLvl)
    {
        balanceRecovery = 0f;
    }

    public BalancedShapeshifting WithSpecifics(float balanceRecovery)
    {
        this.balanceRecovery = balanceRecovery;
        return this;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.NaturesCall;
    }

    public void UpdateBalance(Entity actor)
    {
        float bal = Druid.GetBalance(actor);
        // A balance of exactly 0 takes the else branch, where Min(0, recovery) keeps it at 0.
        if (bal > 0f)
        {
            // Example: with a balance of 0.3 and a recovery of 0.5, the result is clamped to 0
            // instead of -0.2.
            bal = Mathf.Max(0f, bal - balanceRecovery);
        }
        else
        {
            // Example: with a balance of -0.8 and a recovery of 0.5, the result is -0.3.
            bal = Mathf.Min(0f, bal + balanceRecovery);
        }
        Druid.SetBalance(bal, actor);
    }
}
