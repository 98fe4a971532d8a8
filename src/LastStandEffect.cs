/*
 * Raises an entity's defensive numbers for a limited time by returning five stored multipliers
 * through the multiplicative change interfaces, and attaches a visual effect to the entity while
 * it lasts. The public constructor stores the multipliers and calls SetUp, which attaches the
 * effect and keeps the callback it returns. OnLastTick invokes that callback with true. End runs
 * the base end, then RemoveEffect, which ticks away all stacks before calling OnLastTick. Loading
 * from JSON restores the numbers but not the callback, which stays null until SetUp is called
 * again.
 */
using System;

public class LastStandEffect : BaseTemporalModifier, IEffectHasLoadSetup, 
	IChangeResistancesMultiplicative, IChangeTotalArmorCoverageMultiplicative, 
	IChangeTotalBlockValueMultiplicative, IChangeTotalArmorMultiplicative, IChangeTotalBlockAmountMultiplicative
{

	protected float percentageBlockIncrease;
	protected float percentageCoverageIncrease;
	protected float percentageArmorIncrease;
	protected float percentageResistanceIncrease;
	protected float percentageBlockAmountIncrease;

	protected BaseSpecialEffect.Id fxOnSelf;

	private Action<bool> OnHitAction;

	/// <summary>
	/// The reported types include Pinned alongside the five change types this class implements.
	/// </summary>
	private static readonly ModifierType[] modTypes = {
		TemporalModifierType.ChangeResistancesMultiplicative, TemporalModifierType.ChangeTotalArmorCoverageMultiplicative,
		TemporalModifierType.ChangeTotalShieldBlockValueMultiplicative, TemporalModifierType.ChangeTotalArmorMultiplicative,
		TemporalModifierType.ChangeTotalBlockAmountMultiplicative,TemporalModifierType.Pinned
	};

	/// <summary>
	/// The entity is used only by SetUp to attach the effect; passing null skips the effect and
	/// logs a warning.
	/// </summary>
	public LastStandEffect(ModifierId modifierId, int ttl, float percentageBlockIncrease, float percentageBlockAmountIncrease,
	                       float percentageCoverageIncrease,
	                       float percentageArmorIncrease, float percentageResistanceIncrease, Entity entity,
	                       BaseSpecialEffect.Id fxOnSelf) : base(StatusEffect.Id.LastStandEffect, ttl, 1, modifierId)
	{
		this.fxOnSelf = fxOnSelf;
		this.percentageBlockIncrease = percentageBlockIncrease;
		this.percentageCoverageIncrease = percentageCoverageIncrease;
		this.percentageArmorIncrease = percentageArmorIncrease;
		this.percentageResistanceIncrease = percentageResistanceIncrease;
		this.percentageBlockAmountIncrease = percentageBlockAmountIncrease;
		SetUp(entity);
	}

	protected LastStandEffect(JsonLastStandEffect json) : base(json)
	{
		fxOnSelf = json.fxOnSelf;
		percentageBlockIncrease = json.percentageBlockIncrease;
		percentageCoverageIncrease = json.percentageCoverageIncrease;
		percentageArmorIncrease = json.percentageArmorIncrease;
		percentageResistanceIncrease = json.percentageResistanceIncrease;
		percentageBlockAmountIncrease = json.percentageBlockAmountIncrease;
	}

	/// <summary>
	/// Called by the public constructor; the JSON constructor does not call it, so after a load
	/// OnHitAction stays null until SetUp runs.
	/// </summary>
	public void SetUp(Entity e)
	{
		if (e != null)
		{
			OnHitAction = GameManager.instance.fxManager.CreateFXAndAttach(fxOnSelf, e.gameObject);
		}
		else
		{
			UnityEngine.Debug.LogWarning("Entity was null during setup!");
		}
	}

	public override void OnLastTick(Entity entity)
	{
		base.OnLastTick(entity);
		// Null-conditional because the callback is missing when SetUp was skipped or was given a
		// null entity.
		OnHitAction?.Invoke(true);
	}

	/// <summary>
	/// Non-physical types get the stored multiplier and Physical gets 1, a neutral factor: with 1.5
	/// stored, fire yields 1.5 while physical stays at 1.
	/// </summary>
	public float GetResistanceChange(DamageType.Id damageType)
	{
		if (damageType != DamageType.Id.Physical)
		{
			return percentageResistanceIncrease;
		}
		return 1;
	}

	public float GetArmorCoverageChange()
	{
		return percentageCoverageIncrease;
	}

	public float GetShieldBlockValueChange()
	{
		return percentageBlockIncrease;
	}

	public float GetArmorChange()
	{
		return percentageArmorIncrease;
	}

	public float GetBlockAmountChange()
	{
		return percentageBlockAmountIncrease;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		// The copy gets a null entity, so its SetUp only logs a warning and attaches no effect.
		return new LastStandEffect(modifierId, timeToLive, percentageBlockIncrease, percentageBlockAmountIncrease,
		                           percentageCoverageIncrease, percentageArmorIncrease, percentageResistanceIncrease,
		                           null, fxOnSelf);
	}

	/// <summary>
	/// Ticks until IsAlive turns false, then fires OnLastTick so the attached effect gets its end
	/// callback.
	/// </summary>
	public void RemoveEffect(Entity e)
	{
		while (IsAlive())
		{
			TickStacks(e);
		}
		OnLastTick(e);
	}

	public override void End(Entity owner)
	{
		base.End(owner);
		RemoveEffect(owner);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonLastStandEffect(this);
	}

	public class JsonLastStandEffect : JsonBaseTemporalModifier
	{
		public float percentageBlockIncrease;
		public float percentageCoverageIncrease;
		public float percentageArmorIncrease;
		public float percentageResistanceIncrease;
		public float percentageBlockAmountIncrease;
		public BaseSpecialEffect.Id fxOnSelf;

		public JsonLastStandEffect() { }

		public JsonLastStandEffect(LastStandEffect modifier) : base(modifier)
		{
			percentageBlockIncrease = modifier.percentageBlockIncrease;
			percentageCoverageIncrease = modifier.percentageCoverageIncrease;
			percentageArmorIncrease = modifier.percentageArmorIncrease;
			percentageResistanceIncrease = modifier.percentageResistanceIncrease;
			percentageBlockAmountIncrease = modifier.percentageBlockAmountIncrease;
			fxOnSelf = modifier.fxOnSelf;
		}

		public override BaseModifier BuildOriginal()
		{
			return new LastStandEffect(this);
		}
	}
}
