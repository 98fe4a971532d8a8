/// <summary>
/// Holds a healing spell's flat amount and dice and scales them. GetAverageBaseHealing adds the
/// flat value to the dice average and multiplies the sum by the actor's spell power modifier and by
/// 1 + (spellLevel − 1) × GetSpellLevelMultiplier(), which is 0.3 unless overridden; level 3 thus
/// gives 1.6 times the power modifier. GetAvgHealingAmount rolls the dice instead of averaging
/// them.
/// </summary>
public abstract class HealingSpell : SpellTemplate {
	protected int baseFlatHealing;

	protected Dice[] baseDiceHealing;

	public HealingSpell(Id id, int manaCost, int baseMinRange, int baseMaxRange, SchoolType schoolType, int baseFlatHealing, Dice[] baseDiceHealing) : base(id, manaCost, baseMinRange, baseMaxRange, schoolType) {
		this.baseFlatHealing = baseFlatHealing;
		this.baseDiceHealing = baseDiceHealing;
		this.canTargetSelf = true;
	}

	public virtual int GetAvgHealingAmount() {
		return baseFlatHealing + Dice.RollSeveral(baseDiceHealing);
	}

	protected float GetAverageBaseHealing(Entity actor, int spellLevel) {
		float baseHealing = baseFlatHealing + Dice.GetAverage(baseDiceHealing);
		return baseHealing * GetHealingModifier(actor, spellLevel);
	}

	protected float GetHealingModifier(Entity actor, int spellLevel) {
		float spellLevelPower = 1 + ((spellLevel - 1f) * GetSpellLevelMultiplier());
		return Formulas.GetSpellPowerModifier(actor) * spellLevelPower;
	}

	protected string TranslateBaseHealing() {
		return TranslateUtils.TranslateFlatAndDices(baseFlatHealing, baseDiceHealing);
	}

	protected virtual float GetSpellLevelMultiplier() {
		return 0.3f;
	}
}
