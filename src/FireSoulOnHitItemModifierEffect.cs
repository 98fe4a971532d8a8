/*
 * Gives an attacker a chance on each hit to deal extra fire damage to the target, scaled by the
 * attacker's level. The nested JSON class copies the four tuning fields out for saving and
 * rebuilds the modifier from them on load, so both directions must list the same fields. Callers
 * create it with the public constructor and then set its numbers through WithSpecifics; PutEffect
 * is the on-hit hook that rolls and deals the damage.
 */
using UnityEngine;

public class FireSoulOnHitItemModifierEffect : BaseModifier, IPutEffectOnTargetModifier
{
	public class JsonFireSoulOnHitModifier : JsonBaseModifier
	{
		public int baseDamage;

		public Dice[] diceDamage;

		public float chanceOnHit;

		public int numLevelsPerDamageIncrease;

		public JsonFireSoulOnHitModifier()
		{
		}

		public JsonFireSoulOnHitModifier(FireSoulOnHitItemModifierEffect modifier)
			: base(modifier)
		{
			baseDamage = modifier.baseDamage;
			diceDamage = modifier.diceDamage;
			chanceOnHit = modifier.chanceOnHit;
			numLevelsPerDamageIncrease = modifier.numLevelsPerDamageIncrease;
		}

		public override BaseModifier BuildOriginal()
		{
			return new FireSoulOnHitItemModifierEffect(this);
		}
	}

	/// <summary>
	/// One shared static array is returned by every instance, so it must not be modified.
	/// </summary>
	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.PutTemporalEffectOnTargetModifier };

	private int baseDamage;

	private Dice[] diceDamage;

	private float chanceOnHit;

	private int numLevelsPerDamageIncrease;

	public FireSoulOnHitItemModifierEffect(StatusEffect.Id statusEffect, ModifierId modifierId)
		: base(modifierId, statusEffect)
	{
		// With chanceOnHit left at 0 the roll in PutEffect can never pass, so an instance that
		// never gets WithSpecifics stays inert.
		baseDamage = 0;
		diceDamage = new Dice[0];
		chanceOnHit = 0f;
		numLevelsPerDamageIncrease = 100;
	}

	protected FireSoulOnHitItemModifierEffect(JsonFireSoulOnHitModifier json)
		: base(json)
	{
		baseDamage = json.baseDamage;
		diceDamage = json.diceDamage;
		chanceOnHit = json.chanceOnHit;
		numLevelsPerDamageIncrease = json.numLevelsPerDamageIncrease;
	}

	/// <summary>
	/// Overwrites all four values and returns this, so it can be chained straight after the
	/// constructor.
	/// </summary>
	public FireSoulOnHitItemModifierEffect WithSpecifics(float chanceOnHit, int baseDamage, Dice[] diceDamage, int numLevelsPerDamageIncrease)
	{
		this.chanceOnHit = chanceOnHit;
		this.baseDamage = baseDamage;
		this.diceDamage = diceDamage;
		this.numLevelsPerDamageIncrease = numLevelsPerDamageIncrease;
		return this;
	}

	public override string ToString()
	{
		return "[Scorch chance on hit. Scorches the target!";
	}

	public void PutEffect(Entity fromEntity, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit)
	{
		// The proc needs both entities, a passing Unity roll and an attacker who is not Disarmed;
		// with chanceOnHit 0.25, only a Random.value below 0.25 fires it.
		if (target != null && fromEntity != null && Random.value < chanceOnHit && !fromEntity.HasTemporalModifier(TemporalModifierType.Disarmed))
		{
			int level = fromEntity.level;
			// Damage is baseDamage times the attacker's level plus one roll of the dice list built
			// from that level; with baseDamage 2 at level 5, the fixed part is 10 before the dice
			// are added.
			int finalDamage = baseDamage * level + Dice.RollSeveral(Dice.GetAdditionalPerLevelRolls(level, numLevelsPerDamageIncrease, diceDamage));
			GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.FIRE_SOUL_PROC, target.transform.position);
			// The damage is dealt as Fire and tagged as not physical.
			target.ReduceHitPoints(fromEntity, DamageType.Fire, finalDamage, 0, true, true, true, WeaponType.DamageType.NOT_PHYSICAL);
		}
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonFireSoulOnHitModifier(this);
	}
}
