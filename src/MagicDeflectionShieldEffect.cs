/*
 * Makes an entity immune to every resistable damage type except Physical for a limited time,
 * exposes that set through GetInmunities and shows an attached effect. SetUp builds the set and
 * attaches the effect. The JSON constructor calls neither, so after a load the set is null until
 * SetUp runs. OnLastTick invokes the effect's callback with true.
 */
using System;
using System.Collections.Generic;

public class MagicDeflectionShieldEffect : BaseTemporalModifier, IEffectHasLoadSetup, IImmuneToDamageTypeModifier
{
	private static readonly ModifierType[] modTypes = { TemporalModifierType.ImmuneToDamageType };

	private HashSet<DamageType.Id> immunities;
	private Action<bool> FXAction;

	public MagicDeflectionShieldEffect(ModifierId modifierId, int ttl,
		Entity entity) : base(StatusEffect.Id.MagicDeflectionShield, ttl, 1, modifierId)
	{
		SetUp(entity);
	}

	protected MagicDeflectionShieldEffect(JsonMagicReflectionShieldEffect json) : base(json) { }

	public void SetUp(Entity e)
	{
		if (e != null)
		{
			FXAction = GameManager.instance.fxManager.CreateFXAndAttach(
													BaseSpecialEffect.Id.MAGIC_DEFLECTION_SHIELD_FX, e.gameObject);
		}
		// The set is built even when the entity is null, so copies from Instantiate still carry
		// their immunities.
		immunities = new HashSet<DamageType.Id>();
		immunities.UnionWith(DamageType.GetAllResistableTypeIds());
		immunities.Remove(DamageType.Id.Physical);
	}

	public override void OnLastTick(Entity entity)
	{
		base.OnLastTick(entity);
		FXAction?.Invoke(true);
	}

	/// <summary>
	/// Returns the same stored set regardless of the entity argument.
	/// </summary>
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
		return new MagicDeflectionShieldEffect(modifierId, timeToLive, null);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonMagicReflectionShieldEffect(this);
	}
	
	public class JsonMagicReflectionShieldEffect : JsonBaseTemporalModifier
	{
		public JsonMagicReflectionShieldEffect() { }

		public JsonMagicReflectionShieldEffect(MagicDeflectionShieldEffect modifier) : base(modifier) { }

		public override BaseModifier BuildOriginal()
		{
			return new MagicDeflectionShieldEffect(this);
		}
	}

}
