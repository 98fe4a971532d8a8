/// <summary>
/// Passive talent that reports one float through GetModifierValue under the
/// MagicalCritRatingModifier type and the CoupleArcaneThreads id. The value ignores the entity it
/// is asked about.
/// </summary>
public class ArcaneThreadsCoupling : PassiveTalent, IValueModifier<float>
{
	protected float					increasedSpellCriticalChance;

	public ArcaneThreadsCoupling(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.ARCANE_THREADS_COUPLING, i18nKey, iconResource, talentLvl)
	{
		// The value stays 1 until SetIncreasedSpellCriticalChance replaces it.
		increasedSpellCriticalChance	= 1;
	}

	/// <summary>
	/// Returns this so the setter can be chained onto the constructor.
	/// </summary>
	public ArcaneThreadsCoupling SetIncreasedSpellCriticalChance(float increasedSpellCriticalChance)
	{
		this.increasedSpellCriticalChance	= increasedSpellCriticalChance;
		return this;
	}

	#region IModifier

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.MagicalCritRatingModifier};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.CoupleArcaneThreads;
	}

	#endregion

	#region IValueModifier

	public float GetModifierValue(Entity mOwner)
	{
		return increasedSpellCriticalChance;
	}

	#endregion

}
