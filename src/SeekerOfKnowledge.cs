/*
 * Passive talent that is triggered on level-up. It picks one learnable spell at random and tries
 * to teach it to the entity with the configured chance. It is registered under the
 * ChanceOfLearningSpellOnLevelUp type.
 */
using System.Collections.Generic;

public class SeekerOfKnowledge : PassiveTalent, ITriggerOnLevelUp
{

	protected float			chanceToLearnNewSpell;

	public SeekerOfKnowledge(string i18nKey, string iconResource, int talentLvl = 1)
		:base(TalentRepository.TalentId.SEEKER_OF_KNOWLEDGE, i18nKey, iconResource, talentLvl)
	{
		chanceToLearnNewSpell	= 1.0f;
	}

	public SeekerOfKnowledge SetChanceToLearnNewSpell(float chanceToLearnNewSpell)
	{
		this.chanceToLearnNewSpell	= chanceToLearnNewSpell;
		return this;
	}

	#region

	private static readonly ModifierType[] modTypes = new[]{FixedModifierType.ChanceOfLearningSpellOnLevelUp};
	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ModifierId GetModifierId()
	{
		return ModifierId.SeekerOfKnowledge;
	}

    public bool Trigger(Entity e)
	{
		// Copies the learnable spells into a new list and draws from that copy.
		var allSpells = new List<SpellTemplate>(SpellRepository.learnableSpells);
        // The integer Random.Range excludes its upper bound, so every index from 0 to Count-1 is
        // possible. The list must not be empty, since Range(0, 0) returns 0.
        var randomSpell = allSpells[UnityEngine.Random.Range(0, allSpells.Count)];
        return LearnSpellUtils.TryToLearnNoHandicap(e, randomSpell, chanceToLearnNewSpell);
	}
	#endregion

}
