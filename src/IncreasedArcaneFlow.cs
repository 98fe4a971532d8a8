/// <summary>
/// Passive talent that reports a float under the ChangeManaRegenMultiplicative type with the
/// IncreasedArcaneFlow id. GetModifierValue returns the stored factor for any entity.
/// </summary>
public class IncreasedArcaneFlow : PassiveTalent, IValueModifier<float>
{
	protected float increasedManaRegeneration;

	public IncreasedArcaneFlow(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.INCREASED_ARCANE_FLOW, i18nKey, iconResource, talentLvl)
	{
		// Defaults to 1. After SetManaRegenModifier(1.2f), GetModifierValue returns 1.2.
		increasedManaRegeneration			= 1;
	}

	public IncreasedArcaneFlow SetManaRegenModifier(float increasedManaRegeneration)
	{
		this.increasedManaRegeneration		= increasedManaRegeneration;
		return this;
	}

	#region IModifier

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.ChangeManaRegenMultiplicative};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.IncreasedArcaneFlow;
	}

	#endregion

	#region IValueModifier

	public float GetModifierValue(Entity mOwner)
	{
		return increasedManaRegeneration;
	}

	#endregion
}
