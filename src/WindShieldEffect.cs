/*
 * Holds a miss-chance modifier for ranged attacks and returns it unchanged through
 * GetRangeMissChanceModifier. SetUp attaches the wind shield effect and keeps its callback, which
 * OnLastTick calls with true. Only item-granted shields let the base countdown run. The JSON class
 * saves the modifier and the fromItem flag.
 */
using System;
using UnityEngine;

/*
 * Changes the chance that ranged attacks against the entity miss
 */
public class WindShieldEffect : BaseTemporalModifier, IChangeRangedMissChance, IEffectHasLoadSetup
{
	private static readonly ModifierType[] modTypes = { TemporalModifierType.ChangeRangeMissChance};

	float missRatingModifier;
	Action<bool> OnHitAction;

	bool fromItem;

	public WindShieldEffect(ModifierId modifierId, float missRatingModifier, Entity entity, bool fromItem, int ttl) : base(StatusEffect.Id.WindShielded, ttl, 1, modifierId)
	{
		this.missRatingModifier = missRatingModifier;
		SetUp(entity);
		this.fromItem = fromItem;
	}

	protected WindShieldEffect(JsonWindShieldEffect json) : base(json)
	{
		missRatingModifier = json.missRatingModifier;
		fromItem = json.fromItem;
	}

	public void SetUp(Entity e)
	{
		if (e != null)
		{
			OnHitAction = GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.WIND_SHIELD_FX, e.gameObject);
		}
		else
		{
			UnityEngine.Debug.LogWarning("Entity was null during setup!");
		}
	}

	public override void TickStacks(Entity entity)
	{
		// When fromItem is false the base tick is skipped, so the shield's time to live never
		// advances through this method.
		if(fromItem)
        {
			base.TickStacks(entity);
		}
	}

	public override void OnLastTick(Entity entity)
	{
		base.OnLastTick(entity);
		if (OnHitAction != null)
		{
			OnHitAction.Invoke(true);
		}
	}

	public float GetRangeMissChanceModifier()
	{
		return missRatingModifier;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		// Copies the time to live and fromItem but passes a null entity, so the copy gets no
		// effect attached and SetUp logs a warning.
		return new WindShieldEffect(this.modifierId, this.missRatingModifier, null, fromItem, timeToLive);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonWindShieldEffect(this);
	}

	public class JsonWindShieldEffect : JsonBaseTemporalModifier
	{
		public float missRatingModifier;
		public bool fromItem;
		public JsonWindShieldEffect()
		{
		}

		public JsonWindShieldEffect(WindShieldEffect modifier) : base(modifier)
		{
			this.missRatingModifier = modifier.missRatingModifier;
			this.fromItem = modifier.fromItem;
		}
		public override BaseModifier BuildOriginal()
		{
			return new WindShieldEffect(this);
		}
	}

}
