/// <summary>
/// Passive talent with no value of its own: it reports only the PhasedShieldCoating modifier type
/// and id, and it implements none of the value-returning interfaces the other talents use.
/// </summary>
public class PhasedShieldCoating : PassiveTalent
{

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.PhasedShieldCoating };

    public PhasedShieldCoating(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.PHASED_SHIELD_COATING, i18nKey, iconResource, talentLvl)
    {
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.PhasedShieldCoating;
    }
}
