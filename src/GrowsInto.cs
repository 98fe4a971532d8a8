/*
 * ApplyTo gives the entity a GrowIntoEffect temporal modifier with a random duration, carrying the
 * target template, the growing effect and its time. The modifier is added only when the entity
 * lacks one with the same type and id, so applying the talent again does not stack or restart the
 * timer.
 */
using UnityEngine;

public class GrowsInto : PassiveTalent {
	private static readonly int TALENT_LVL = 1;
	private static readonly ModifierType[] modTypes = { FixedModifierType.GrowInto };

	protected NPCTemplate.Id npcTemplateId;
	protected int minTTL;
	protected int maxTTL;
	protected BaseSpecialEffect.Id growingSpecialFX;
	protected float growingFXTime;

	public GrowsInto(TalentRepository.TalentId talentId, string i18nKey, NPCTemplate.Id npcTemplateId, int minTTL, int maxTTL, BaseSpecialEffect.Id growingSpecialFX, float growingFXTime) : 
		base(talentId, i18nKey, null, TALENT_LVL) {
		this.npcTemplateId = npcTemplateId;
		this.minTTL = minTTL;
		this.maxTTL = maxTTL;
		this.growingSpecialFX = growingSpecialFX;
		this.growingFXTime = growingFXTime;
	}

	public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.GrowInto;
	}

	public override void ApplyTo(Entity entity) {
		foreach (ModifierType modType in GetModifierTypes ()) {
			if (!entity.HasTemporalModifier (modType, GetModifierId ())) {
				// The integer Random.Range excludes its upper bound, hence the +1. For example,
				// min 3 and max 5 can give 3, 4 or 5.
				int randTTL = UnityEngine.Random.Range (minTTL, maxTTL + 1);
				GrowIntoEffect pulling = new GrowIntoEffect (randTTL, GetModifierId (), npcTemplateId, growingSpecialFX, growingFXTime);
				entity.AddTemporalModifier (pulling);
			}
		}
	}
}
