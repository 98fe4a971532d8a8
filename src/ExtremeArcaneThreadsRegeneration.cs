/// <summary>
/// Passive talent that reports an integer regeneration addition under the
/// ChangeArcaneThreadRegeneration type and the ExtremeArcaneThreadsRegeneration id. The same number
/// is returned whatever entity is passed.
/// </summary>
public class ExtremeArcaneThreadsRegeneration : PassiveTalent, IValueModifier<int>
{
	protected int additionalThreadRegeneration;

	public ExtremeArcaneThreadsRegeneration(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.EXTREME_ARCANE_THREADS_REGENERATION, i18nKey, iconResource, talentLvl)
	{
		// Stays 0 unless SetTotalArcaneThreadRegeneration is called.
		additionalThreadRegeneration		= 0;
	}

	/// <summary>
	/// Chainable: for example, setting 2 makes GetModifierValue return 2.
	/// </summary>
	public ExtremeArcaneThreadsRegeneration SetTotalArcaneThreadRegeneration(int additionalThreadRegeneration)
	{
		this.additionalThreadRegeneration	= additionalThreadRegeneration;
		return this;
	}

	#region

	public int GetModifierValue(Entity e)
	{
		return additionalThreadRegeneration;
	}
	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.ChangeArcaneThreadRegeneration};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.ExtremeArcaneThreadsRegeneration;
	}
    #endregion

}
