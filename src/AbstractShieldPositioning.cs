/// <summary>
/// Abstract base for a passive talent that adds a fixed amount to block rating; GetModifierValue
/// returns BLOCK_MODIFIER_ADD whatever the entity, and each concrete tier sets that field in its
/// constructor, otherwise it stays zero.
/// </summary>
public abstract class AbstractShieldPositioning : PassiveTalent, IValueModifier<float>
{

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.BlockRatingModifier };

    protected float BLOCK_MODIFIER_ADD;

    protected AbstractShieldPositioning(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.SHIELD_POSITIONING, i18nKey, iconResource, talentLvl)
    {
    }

    public float GetModifierValue(Entity e)
    {
        return BLOCK_MODIFIER_ADD;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }
    public override ModifierId GetModifierId()
    {
        return ModifierId.ShieldPositioning;
    }

}
