/*
 * Sets the inherited armor fields to fixed values: base and per-level reduction 1, six levels per
 * reduction, no minimum coverage.
 */
using UnityEngine;

public class GooArmor : AbstractArmorPerfectionist {
	private static readonly int TALENT_LVL = 1;

	public GooArmor(TalentRepository.TalentId id) : base(id, "GooArmor", null, TALENT_LVL) {
		this.baseDmgReduction = 1;
		this.perLevelDmgReduction = 1;
		this.levelsPerReduction = 6f;
		this.minArmorCoverage = 0f;
	}
}
