/// <summary>
/// Passive talent that reports a float under the ChangeMaxManaMultiplicative type with the
/// ManaCompression id. The factor is the same for every entity.
/// </summary>
public class ManaCompression : PassiveTalent, IValueModifier<float>
{

	protected float 				maxManaModifier;

	public ManaCompression(string i18nKey, string iconResource, int talentLvl)
		: base(TalentRepository.TalentId.MANA_COMPRESSION, i18nKey, iconResource, talentLvl)
	{
		// Stays 1 until SetMaxManaModifier, which returns this for chaining, replaces it.
		maxManaModifier				= 1;										
	}

	public ManaCompression SetMaxManaModifier(float maxManaModifier)
	{
		this.maxManaModifier		= maxManaModifier;
		return this;
	}

	#region IModifier

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.ChangeMaxManaMultiplicative};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.ManaCompression;
	}

	#endregion

	#region IValueModifier

	public float GetModifierValue(Entity mOwner)
	{
		return maxManaModifier;
	}

	#endregion
}
