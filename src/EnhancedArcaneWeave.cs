/// <summary>
/// Passive talent that reports an integer thread-strength addition under the
/// ChangeMaxArcaneThreadStrength type and the StrengthenedArcaneThreads id. The value is the same
/// for every entity asked.
/// </summary>
public class EnhancedArcaneWeave : PassiveTalent, IValueModifier<int>
{
	protected int additionalArcaneThreads;

	public EnhancedArcaneWeave(string i18nKey, string iconResource, int talentLvl)
		: base(TalentRepository.TalentId.STRENGTHENED_ARCANE_THREADS, i18nKey, iconResource, talentLvl)
	{
		// An unconfigured talent reports 0 until SetTotalArcaneThreadsAddition is called.
		additionalArcaneThreads		= 0;
	}

	public EnhancedArcaneWeave SetTotalArcaneThreadsAddition(int additionalArcaneThreadStrength)
	{
		additionalArcaneThreads		= additionalArcaneThreadStrength;
		return this;
	}

	#region

	public int GetModifierValue(Entity e)
	{
		return additionalArcaneThreads;
	}
	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.ChangeMaxArcaneThreadStrength};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.StrengthenedArcaneThreads;
	}
	#endregion
}
