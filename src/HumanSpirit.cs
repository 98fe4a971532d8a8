/// <summary>
/// Passive talent fixed at level 1, with its id chosen by the caller, registered under the
/// AdditionalAbilitiesChoosingWhenLevelingUp type. It only stores a level that callers read back
/// through GetModLevelWhenTriggered.
/// </summary>
public class HumanSpirit : PassiveTalent
{

	int				modLevelWhenTriggered;

	public HumanSpirit(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int modLevelWhenTriggered)
		: base(talentId, i18nKey, iconResource, 1)
	{
		this.modLevelWhenTriggered		= modLevelWhenTriggered;
	}

	public int GetModLevelWhenTriggered()
	{
		return modLevelWhenTriggered;
	}

	#region IModifier

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.AdditionalAbilitiesChoosingWhenLevelingUp};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.HumanSpirit;
   	}
	#endregion
}
