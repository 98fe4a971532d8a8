/// <summary>
/// Passive talent that reports two values under two modifier types. GetModifierValue gives an
/// integer count of extra freeze turns for ChangeFreezeLength, and GetFreezeDamageModifier gives a
/// float factor for IIncreasedFreezingDamage. Both are set by one SetMasterySpecifics call.
/// </summary>
public class FreezeMastery : PassiveTalent, IValueModifier<int>, IIncreasedFreezingDamage
{

	protected int				additionalFreezeTurns;
	protected float				damageModifier;

	public FreezeMastery(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.FREEZE_MASTERY, i18nKey, iconResource, talentLvl)
	{
		// Only the turn count gets an explicit default; damageModifier keeps the float default of
		// 0 until SetMasterySpecifics sets it.
		additionalFreezeTurns	= 0;
	}

	public FreezeMastery SetMasterySpecifics(int additionalFreezeTurns, float damageModifier)
	{
		this.additionalFreezeTurns	= additionalFreezeTurns;
		this.damageModifier			= damageModifier;
		return this;
	}

	#region IValueModifier

	public int GetModifierValue(Entity e)
	{
		return additionalFreezeTurns;
	}

	#endregion

	#region IModifier

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.ChangeFreezeLength, FixedModifierType.IIncreasedFreezingDamage};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.FreezeMastery;
	}

	#endregion

	#region IIncreasedFreezingDamage

	public float GetFreezeDamageModifier()
	{
		return damageModifier;
	}

	#endregion
}
