/// <summary>
/// Passive talent that reports two values under two types. GetModifierValue gives a float shock
/// factor for ChangeLightningShockAmount, and GetLightningDamageModifier gives a damage factor for
/// IIncreasedLightningDamage. Both are set together by SetMasterySpecifics.
/// </summary>
public class LightningMastery : PassiveTalent, IValueModifier<float>, IIncreasedLightningDamage
{

	protected float 			spellShockModifier;
	protected float				damageModifier;

	public LightningMastery(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.LIGHTNING_MASTERY, i18nKey, iconResource, talentLvl)
	{
		// The shock factor starts at 1, but damageModifier keeps the float default of 0 until
		// SetMasterySpecifics runs.
		spellShockModifier		= 1;
	}

	/// <summary>
	/// Overwrites both values at once and returns this for chaining.
	/// </summary>
	public LightningMastery SetMasterySpecifics(float spellShockModifier, float damageModifier)
	{
		this.spellShockModifier		= spellShockModifier;
		this.damageModifier			= damageModifier;
		return this;
	}

	#region IValueModifier

	public float GetModifierValue(Entity e)
	{
		return spellShockModifier;
	}

	#endregion

	#region IModifier

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.ChangeLightningShockAmount, FixedModifierType.IIncreasedLightningDamage};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.LightningMastery;
	}

	#endregion

	#region IIncreasedLightningDamage

	public float GetLightningDamageModifier()
	{
		return damageModifier;
	}

	#endregion
}
