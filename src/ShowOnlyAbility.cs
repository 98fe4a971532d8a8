/// <summary>
/// Passive talent fixed at level 1 whose modifier id and types are both supplied by the caller. It
/// carries no value of its own.
/// </summary>
public class ShowOnlyAbility : PassiveTalent
{

	protected ModifierId modId;
	protected ModifierType[] modTypes;

	public ShowOnlyAbility(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ModifierId modId, params ModifierType[] modTypes)
		: base(talentId, i18nKey, iconResource, 1)
	{
		this.modId = modId;
		this.modTypes = modTypes;
	}

	#region IModifier

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return modId;
	}
	#endregion
}
