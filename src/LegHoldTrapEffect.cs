/*
 * Holds an entity in a trap that damages it every tick and drains its energy until a random roll
 * frees it. Damage comes from the source entity's dice, or is a flat 1 when that entity is not
 * found. The break-free roll is the only path to the base tick. An FX callback is registered per
 * modifier id when the effect is built directly, and the FX also plays on every tick.
 */
using System;
using UnityEngine;

public class LegHoldTrapEffect : BaseTemporalModifier
{
	public static readonly string I18N_BROKE_FREE = "broke.free";

	private static readonly ModifierType[] modTypes = {
		TemporalModifierType.LegHoldTrap
	};

	private Dice[] damageDices;
	private float breakFreeChance;
	
	private int entitySourceUniqueId;

	/// <summary>
	/// Fixed at lifetime 1 and one stack; only this constructor registers DoOnTickFX, the JSON one
	/// does not.
	/// </summary>
	public LegHoldTrapEffect(StatusEffect.Id statusEffect, Dice[] damageDices, float breakFreeChance, ModifierId modifierUniqueId, int entitySourceUniqueId) : base(statusEffect, 1, 1, modifierUniqueId)
	{
		this.damageDices = damageDices;
		this.entitySourceUniqueId = entitySourceUniqueId;
		this.breakFreeChance = breakFreeChance;
		ModifierUniqueIds.AddAfterTickFXbyId(modifierUniqueId, DoOnTickFX);
	}
	
	protected LegHoldTrapEffect(JsonLegHoldTrapEffect json) : base(json)
	{
		damageDices = json.damageDices;
		breakFreeChance = json.breakFreeChance;
		entitySourceUniqueId = json.entitySourceUniqueId;
	}
	
	private void DoOnTickFX(Entity entity)
	{
		GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.LEG_HOLD_FX, entity.gameObject);
	}

	public override void TickStacks(Entity entity)
	{
		if (ttls.Count > 0)
		{
			Entity entityById = GameManager.instance.TryToGetEntity(entitySourceUniqueId);
			int hpDiff = 1;
			if (entityById != null)
			{
				hpDiff = Dice.RollSeveral(damageDices);
			}
			entity.ReduceHitPoints(entityById, DamageType.Physical, hpDiff, 0, false, true, true, WeaponType.DamageType.PIERCING, false);

			// Pushes energy well below zero on each tick held: speed 100 gives -300.
			entity.energy = -entity.GetSpeed() - 200;

			float breakFree = breakFreeChance;
			// Entities larger than size 1 get double the chance, so 0.2 becomes 0.4.
			if (entity.GetSize() > 1)
			{
				breakFree = breakFree * 2;
			}
			// An entity under a movement impediment cannot break free this tick, whatever the
			// roll; on success energy is set to minus half the speed, which is -50 for speed 100.
			if (!entity.HasMovingImpedimentEffect() && UnityEngine.Random.value < breakFree)
			{
				base.TickStacks(entity);
				entity.energy = -Mathf.RoundToInt(entity.GetSpeed() * 0.5f);
				entity.uiDynamicWorldTextGroup.GenericInform(I18N_BROKE_FREE);
			}
			
			DoOnTickFX(entity);
		}
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		return new LegHoldTrapEffect(statusEffect, damageDices, breakFreeChance, modifierId, entitySourceUniqueId);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonLegHoldTrapEffect(this);
	}

	public class JsonLegHoldTrapEffect : JsonBaseTemporalModifier
	{
		public Dice[] damageDices;
		public float breakFreeChance;
		public int entitySourceUniqueId;

		public JsonLegHoldTrapEffect() { }

		public JsonLegHoldTrapEffect(LegHoldTrapEffect modifier) : base(modifier)
		{
			damageDices = modifier.damageDices;
			breakFreeChance = modifier.breakFreeChance;
			entitySourceUniqueId = modifier.entitySourceUniqueId;
		}

		public override BaseModifier BuildOriginal()
		{
			return new LegHoldTrapEffect(this);
		}
	}

}
