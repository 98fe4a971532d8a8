/// <summary>
/// Passive talent that reports a spell-learning factor under the SpellLearningModifier type with
/// the QuickStudy id. GetLearningModifier ignores the entity passed to it.
/// </summary>
public class QuickStudy : PassiveTalent, ISpellLearningModifier
{
	protected float spellLearningModifier;

	public QuickStudy(string i18nKey, string iconResource, int talentLvl = 1)
		: base(TalentRepository.TalentId.QUICK_STUDY, i18nKey, iconResource, talentLvl)
	{
		// Defaults to 1.0 until SetLearningModifier, which returns this for chaining, replaces it.
		spellLearningModifier = 1.0f;
	}

	public QuickStudy SetLearningModifier(float spellLearningModifier)
	{
		this.spellLearningModifier = spellLearningModifier;
		return this;
	}

	#region

	public float GetLearningModifier(Entity e)
	{
		return spellLearningModifier;
	}

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.SpellLearningModifier};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.QuickStudy;
	}
	#endregion
}
