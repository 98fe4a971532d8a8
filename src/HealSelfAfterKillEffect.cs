/*
 * Heals an attacker after its hit has killed a target, by a fraction of the target's maximum hit
 * points. PutEffect checks that the target died and is neither Undead nor of the Object tier,
 * plays an optional FX on the corpse and starts a coroutine on the attacker. The coroutine locks
 * the attacker's scheduling, waits timeBetweenFXs, plays an optional FX on the attacker, heals and
 * unlocks. The nested JSON class saves the percentage and FX settings and rebuilds the modifier.
 */
using UnityEngine;
using System.Collections;

public class HealSelfAfterKillEffect : BaseModifier, IPutEffectOnTargetModifier
{
	public class JsonHealSelfAfterKillEffect : JsonBaseModifier
	{
		public float targetHPBackPercentage;

		public BaseSpecialEffect.Id fx;

		public BaseSpecialEffect.Id fxOnSelf;

		public float timeBetweenFXs;

		public JsonHealSelfAfterKillEffect()
		{
		}

		public JsonHealSelfAfterKillEffect(HealSelfAfterKillEffect modifier)
			: base(modifier)
		{
			targetHPBackPercentage = modifier.targetHPBackPercentage;
			fx = modifier.fx;
			fxOnSelf = modifier.fxOnSelf;
			timeBetweenFXs = modifier.timeBetweenFXs;
		}

		public override BaseModifier BuildOriginal()
		{
			return new HealSelfAfterKillEffect(this);
		}
	}

	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.PutTemporalEffectOnTargetModifier };

	private float targetHPBackPercentage;

	private BaseSpecialEffect.Id fx;

	private BaseSpecialEffect.Id fxOnSelf;

	private float timeBetweenFXs;

	public HealSelfAfterKillEffect(StatusEffect.Id statusEffect, ModifierId modifierId, float targetHPBackPercentage)
		: base(modifierId, statusEffect)
	{
		this.targetHPBackPercentage = targetHPBackPercentage;
		// Both FX default to NONE and the delay to 0, so without WithFxSpecifics the heal happens
		// with no visuals.
		fx = BaseSpecialEffect.Id.NONE;
		fxOnSelf = BaseSpecialEffect.Id.NONE;
		timeBetweenFXs = 0f;
	}

	protected HealSelfAfterKillEffect(JsonHealSelfAfterKillEffect json)
		: base(json)
	{
		// A null json leaves every field at its default.
		if (json != null)
		{
			targetHPBackPercentage = json.targetHPBackPercentage;
			fx = json.fx;
			fxOnSelf = json.fxOnSelf;
			timeBetweenFXs = json.timeBetweenFXs;
		}
	}

	public HealSelfAfterKillEffect WithFxSpecifics(BaseSpecialEffect.Id fx, BaseSpecialEffect.Id fxOnSelf, float timeBetweenFXs)
	{
		this.fx = fx;
		this.fxOnSelf = fxOnSelf;
		this.timeBetweenFXs = timeBetweenFXs;
		return this;
	}

	public override string ToString()
	{
		return "[Heals on targets death]";
	}

	public void PutEffect(Entity fromEntity, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit)
	{
		// The target must already be dead, so this acts only on the killing hit; Undead targets
		// and Object-tier entities never give a heal.
		if (target != null && fromEntity != null && target.IsDead() && target.race.id != Race.Id.Undead && target.entityTier.id != EntityTier.Id.Object)
		{
			if (fx != BaseSpecialEffect.Id.NONE)
			{
				GameManager.instance.fxManager.CreateFXAt(fx, target.transform.position);
			}
			// The coroutine runs on the attacker, which has to stay active for the heal to finish.
			fromEntity.StartCoroutine(HealSelfCoroutine(fromEntity, target));
		}
	}

	public IEnumerator HealSelfCoroutine(Entity fromEntity, Entity target)
	{
		// The attacker's scheduling stays locked for the whole delay, so it does not act until the
		// heal is done.
		GameManager.instance.entityScheduler.LockShedulling(fromEntity.GetUniqueId());
		yield return new WaitForSeconds(timeBetweenFXs);
		if (fxOnSelf != BaseSpecialEffect.Id.NONE)
		{
			GameManager.instance.fxManager.CreateFXAndAttach(fxOnSelf, fromEntity.gameObject);
		}
		// The heal is the target's max HP times the percentage, rounded, with a floor of 1: 40 max
		// HP at 0.25 heals 10, while 3 max HP at 0.1 rounds to 0 and is raised to 1.
		fromEntity.RecoverHitPoints(Mathf.Max(1, Mathf.RoundToInt(target.maxHitPoints * targetHPBackPercentage)), false);
		// The unlock uses the same unique id as the lock.
		GameManager.instance.entityScheduler.UnlockShedulling(fromEntity.GetUniqueId());
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonHealSelfAfterKillEffect(this);
	}
}
