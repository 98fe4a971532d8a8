/*
 * Freezes an entity for a number of ticks. DoInitialFX tints a living occupant ice-blue, stops its
 * breathing animation and attaches the frozen FX to the tile. The look is restored when the effect
 * runs out, either through its own TickStacks or through End. Entities immune to ice have every
 * remaining tick drained at once, and UnFreeze drains them on demand.
 */
using UnityEngine;

public class FreezeEffect : BaseTemporalModifier
{
	public class JsonFreezeEffect : JsonBaseTemporalModifier
	{
		public JsonFreezeEffect()
		{
		}

		public JsonFreezeEffect(FreezeEffect modifier)
			: base(modifier)
		{
		}

		public override BaseModifier BuildOriginal()
		{
			return new FreezeEffect(this);
		}
	}

	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.Freezed };

	public FreezeEffect(int timeToLive, ModifierId modifierId)
		: base(StatusEffect.Id.Freezed, timeToLive, 1, modifierId)
	{
	}

	protected FreezeEffect(JsonFreezeEffect json)
		: base(json)
	{
	}

	/// <summary>
	/// The tint and breathing change apply only to a living entity on the tile, but the frozen FX
	/// is attached to the tile in every case.
	/// </summary>
	public void DoInitialFX(Tile t)
	{
		if (t.HasEntity() && !t.entity.IsDead())
		{
			t.entity.bodyHandler.ChangeColor(ColorUtils.IceBlue);
			if (t.entity.bodyHandler.breaths)
			{
				t.entity.bodyHandler.breathingEffect.StopBreathing();
			}
		}
		GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.FROZEN_FX, t.gameObject);
	}

	public float GetFreezeAgilityChange()
	{
		// A fixed value for every frozen entity.
		return 0.5f;
	}

	public void UnFreeze(Entity e)
	{
		// Ends the freeze at once by ticking until the base reports it is no longer alive; the
		// overridden TickStacks then restores the entity's colour and breathing.
		while (IsAlive())
		{
			TickStacks(e);
		}
	}

	public override void TickStacks(Entity entity)
	{
		base.TickStacks(entity);
		// For an ice-immune entity this keeps ticking until the effect expires, so the freeze is
		// gone after that entity's first tick.
		while (entity.IsImmuneTo(DamageType.Id.Ice) && IsAlive())
		{
			base.TickStacks(entity);
		}
		// Restores white and breathing only once the effect has expired; End does the same, so
		// both ways out leave the entity looking normal.
		if (!IsAlive())
		{
			entity.bodyHandler.ChangeColor(new Color(1f, 1f, 1f));
			if (entity.bodyHandler.breaths)
			{
				entity.bodyHandler.breathingEffect.StartBreathing();
			}
		}
	}

	public override void End(Entity owner)
	{
		base.End(owner);
		owner.bodyHandler.ChangeColor(new Color(1f, 1f, 1f));
		if (owner.bodyHandler.breaths)
		{
			owner.bodyHandler.breathingEffect.StartBreathing();
		}
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		return new FreezeEffect(timeToLive, modifierId);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonFreezeEffect(this);
	}
}
