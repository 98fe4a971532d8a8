/// <summary>
/// Passive talent that reports an integer under the ChangeSummonsAmount type with the
/// MasterOfSummons id. The result does not depend on the entity passed.
/// </summary>
public class MasterOfSummons : PassiveTalent, IValueModifier<int>
{
	protected int						additionalSummons;

	public MasterOfSummons(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.MASTER_OF_SUMMONS, i18nKey, iconResource, talentLvl)
	{
		// Reports 0 until SetTotalAdditionalSummons supplies a count.
		additionalSummons				= 0;
	}

	public MasterOfSummons SetTotalAdditionalSummons(int additionalSummons)
	{
		this.additionalSummons			= additionalSummons;
		return this;
	}

    #region

    public int GetModifierValue(Entity e)
    {
        return additionalSummons;
    }

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.ChangeSummonsAmount};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.MasterOfSummons;
	}
    #endregion
}
