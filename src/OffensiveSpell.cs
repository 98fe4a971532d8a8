/*
 * Holds an attack spell's flat damage and dice and derives its average damage and its range from
 * the caster's spell power and the spell level. Subclasses can change the growth per level through
 * GetSpellLevelMultiplier or replace GetDamageModifier outright.
 */
using UnityEngine;

public abstract class OffensiveSpell : SpellTemplate {
	protected int baseFlatDamage;

	protected Dice[] baseDiceDamage;

	public OffensiveSpell(Id id, int manaCost, int baseMinRange, int baseMaxRange, SchoolType schoolType, int baseFlatDamage, Dice[] baseDiceDamage) : base(id, manaCost, baseMinRange, baseMaxRange, schoolType) {
		this.baseFlatDamage = baseFlatDamage;
		this.baseDiceDamage = baseDiceDamage;
	}

	protected float GetAverageBaseDamage(Entity actor, int spellLevel) {
		float baseDamage = baseFlatDamage + Dice.GetAverage(baseDiceDamage);
		return baseDamage * GetDamageModifier(actor, spellLevel);
	}

	protected virtual float GetDamageModifier(Entity actor, int spellLevel) {
		// Level 1 gives exactly the spell power modifier; level 3 with the default 0.3 gives 1 + 2
		// × 0.3 = 1.6 times it.
		float spellLevelPower = 1 + ((spellLevel - 1f) * GetSpellLevelMultiplier());
		return Formulas.GetSpellPowerModifier(actor) * spellLevelPower;
	}

	protected string TranslateBaseDamage() {
		return TranslateUtils.TranslateFlatAndDices(baseFlatDamage, baseDiceDamage);
	}

	protected virtual float GetSpellLevelMultiplier() {
		return 0.3f;
	}

	public override int GetMaxRange(Entity e, int spellLevel) {
		// Ranges of 1 or less stay fixed; otherwise base 5, power modifier 1.0 and level 2 give
		// round(5 + 1) = 6.
		if (baseMaxRange <= 1) {
			return baseMaxRange;
		}
		return Mathf.RoundToInt(baseMaxRange * Formulas.GetSpellPowerModifier(e) + spellLevel / 2f);
	}

	public override bool TargetValid(Entity actor, Tile targetTile, int spellLevel) {
		return base.TargetValid(actor, targetTile, spellLevel);
	}
}
