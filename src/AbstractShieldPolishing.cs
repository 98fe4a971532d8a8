/// <summary>
/// Passive talent reporting a fixed ranged block amount under RangeBlockAmountModifier;
/// GetModifierValue returns RANGE_BLOCK_AMOUNT_MODIFIER_INC for any entity, and that value stays
/// zero unless a subclass constructor sets it, as the tier classes do.
/// </summary>
public class AbstractShieldPolishing : PassiveTalent, IValueModifier<float>
{

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.RangeBlockAmountModifier };

    protected float RANGE_BLOCK_AMOUNT_MODIFIER_INC;

    protected AbstractShieldPolishing(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.SHIELD_POLISHING, i18nKey, iconResource, talentLvl)
    {
    }

    public float GetModifierValue(Entity e)
    {
        return RANGE_BLOCK_AMOUNT_MODIFIER_INC;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.ShieldPolishing;
    }
}
