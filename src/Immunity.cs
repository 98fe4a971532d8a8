/*
 * Holds a set of damage type ids that the owner is immune to, fixed at talent level 1;
 * GetInmunities returns that set whatever the entity. The shorter constructor passes a null icon.
 */
using System.Collections.Generic;

public class Immunity : PassiveTalent, IImmuneToDamageTypeModifier {
	private static readonly ModifierType[] modTypes = { FixedModifierType.ImmuneToDamageType };

	private HashSet <DamageType.Id> immunities;

	public Immunity(TalentRepository.TalentId talentId, string i18nKey, params DamageType.Id[] immunities) :
		this(talentId, i18nKey, null, immunities) {
	}

	public Immunity(TalentRepository.TalentId talentId, string i18nKey, string iconResource, params DamageType.Id[] immunities) : 
		base(talentId, i18nKey, iconResource, 1) {
		this.immunities = new HashSet <DamageType.Id> ();
		// UnionWith drops duplicate ids. GetInmunities hands out this same set, so a caller that
		// changes it changes the talent.
		this.immunities.UnionWith (immunities);
	}

	public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.DamageTypeImmunity;
	}

	public HashSet<DamageType.Id> GetInmunities(Entity e) {
		return immunities;
	}
}
