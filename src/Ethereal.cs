/*
 * Cuts physical damage by a fixed fraction but always leaves at least 1.
 */
using UnityEngine;

public class Ethereal : PassiveTalent, IResistPhysicalDamage {
	private static readonly ModifierType[] modTypes = { FixedModifierType.PhysicalDamageReduction };

	private float percentageIgnored;

	public Ethereal(TalentRepository.TalentId id, int talentLvl, float percentageIgnored) : 
		base(id, "Ethereal", null, talentLvl) {
		this.percentageIgnored = percentageIgnored;
	}

	public int GetFinalDamageDone(Entity talentOwner, int originalDamage) {
		// For example, 10 damage with 0.3 ignored becomes 7, and 1 damage with 0.9 ignored stays
		// 1.
		return Mathf.Max(1, Mathf.RoundToInt(originalDamage * (1-percentageIgnored)));
	}

    public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.Ethereal;
	}
}
