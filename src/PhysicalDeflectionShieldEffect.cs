/*
 * Makes an entity immune to Physical damage alone for a limited time, exposes that one-element set
 * through GetInmunities and attaches a visual effect while it lasts. SetUp builds the set and
 * attaches the effect. The JSON constructor calls neither, so after a load the set is null until
 * SetUp runs. OnLastTick invokes the effect callback with true.
 */
using System;
using System.Collections.Generic;

public class PhysicalDeflectionShieldEffect : BaseTemporalModifier, IEffectHasLoadSetup, IImmuneToDamageTypeModifier
{
	private static readonly ModifierType[] modTypes = { TemporalModifierType.ImmuneToDamageType };

	private HashSet<DamageType.Id> immunities;
	private Action<bool> FXAction;

	public PhysicalDeflectionShieldEffect(ModifierId modifierId, int ttl,
		Entity entity) : base(StatusEffect.Id.MagicDeflectionShield, ttl, 1, modifierId)
	{
		SetUp(entity);
	}

	protected PhysicalDeflectionShieldEffect(JsonPhysicalDeflectionShieldEffect json) : base(json) { }

	public void SetUp(Entity e)
	{
		if (e != null)
		{
			FXAction = GameManager.instance.fxManager.CreateFXAndAttach(
				BaseSpecialEffect.Id.PHYSICAL_DEFLECTION_SHIELD_FX, e.gameObject);
		}
		// Built even when the entity is null, so a copy from Instantiate still has its immunity,
		// just without an effect attached.
		immunities = new HashSet<DamageType.Id>();
		immunities.Add(DamageType.Id.Physical);
	}

	public override void OnLastTick(Entity entity)
	{
		base.OnLastTick(entity);
		FXAction?.Invoke(true);
	}

	public HashSet<DamageType.Id> GetInmunities(Entity e)
	{
		return immunities;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		return new PhysicalDeflectionShieldEffect(modifierId, timeToLive, null);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonPhysicalDeflectionShieldEffect(this);
	}

	public class JsonPhysicalDeflectionShieldEffect : JsonBaseTemporalModifier
	{
		public JsonPhysicalDeflectionShieldEffect() { }

		public JsonPhysicalDeflectionShieldEffect(PhysicalDeflectionShieldEffect modifier) : base(modifier) { }

		public override BaseModifier BuildOriginal()
		{
			return new PhysicalDeflectionShieldEffect(this);
		}
	}
}
