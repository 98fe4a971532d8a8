/*
 * Gives an attacker a chance on each hit to freeze the target for a set number of ticks. The
 * chance, the freeze length and the delay before the FX are set with WithSpecifics after
 * construction. PutEffect only rolls and hands the freeze to the target's tile. The nested JSON
 * class saves those three values and rebuilds the modifier from them.
 */
using UnityEngine;

public class FreezeOnHitEffect : BaseModifier, IPutEffectOnTargetModifier
{
	public class JsonFreezeOnHitEffect : JsonBaseModifier
	{
		public int freezeTTL;

		public float chanceOnHit;

		public float timeBeforeFX;

		public JsonFreezeOnHitEffect()
		{
		}

		public JsonFreezeOnHitEffect(FreezeOnHitEffect modifier)
			: base(modifier)
		{
			freezeTTL = modifier.freezeTTL;
			chanceOnHit = modifier.chanceOnHit;
			timeBeforeFX = modifier.timeBeforeFX;
		}

		public override BaseModifier BuildOriginal()
		{
			return new FreezeOnHitEffect(this);
		}
	}

	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.PutTemporalEffectOnTargetModifier };

	private float chanceOnHit;

	private int freezeTTL;

	private float timeBeforeFX;

	public FreezeOnHitEffect(StatusEffect.Id statusEffect, ModifierId modifierId)
		: base(modifierId, statusEffect)
	{
		// All zero by default, so the roll never passes until WithSpecifics sets a chance.
		chanceOnHit = 0f;
		freezeTTL = 0;
		timeBeforeFX = 0f;
	}

	protected FreezeOnHitEffect(JsonFreezeOnHitEffect json)
		: base(json)
	{
		freezeTTL = json.freezeTTL;
		chanceOnHit = json.chanceOnHit;
		timeBeforeFX = json.timeBeforeFX;
	}

	/// <summary>
	/// Overwrites all three values and returns this for chaining after the constructor.
	/// </summary>
	public FreezeOnHitEffect WithSpecifics(float chanceOnHit, int freezeTTL, float timeBeforeFX)
	{
		this.chanceOnHit = chanceOnHit;
		this.freezeTTL = freezeTTL;
		this.timeBeforeFX = timeBeforeFX;
		return this;
	}

	public override string ToString()
	{
		return "[Freeze chance on hit. Freezes the target!";
	}

	public void PutEffect(Entity fromEntity, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit)
	{
		// Only the chance is checked; effect strength, weapon type and crit are ignored, and a
		// chanceOnHit of 1 or more always freezes.
		if (target != null && fromEntity != null && Random.value < chanceOnHit)
		{
			// The freeze goes through the target's tile rather than the entity, passing the stored
			// length and FX delay.
			target.tile.ApplyFreeze(fromEntity, freezeTTL, 0, false, timeBeforeFX);
		}
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonFreezeOnHitEffect(this);
	}
}
