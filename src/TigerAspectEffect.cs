/*
 * A stance effect that scales its owner's speed and physical damage and changes how it looks and
 * sounds. It registers five modifier types, and its empty TickStacks means the one-tick lifetime
 * given at construction never counts down through ticking. SetUp, used on load, swaps the player's
 * body sprite and sets the hit sounds for any entity from Resources under aspectResourceLocation.
 * The balance and damage-type queries are forwarded to the TigerAspect talent, and the JSON class
 * saves the three tuning values.
 */
using System.Collections.Generic;
using UnityEngine;

public class TigerAspectEffect : BaseTemporalModifier, IEffectHasLoadSetup, IChangeDamageDealtEffect, IChangeEntitySpeed, IShiftsBalance, IChangesDamageType
{
	private static readonly ModifierType[] modTypes = new ModifierType[5]
	{
		TemporalModifierType.ChangeGlobalSpeed,
		TemporalModifierType.ChangeDamageDealt,
		TemporalModifierType.TigerAspect,
		TemporalModifierType.InAspect,
		TemporalModifierType.ChangesDamageType
	};

	private float speedModifier;

	private float physicalDamageModifier;

	private string aspectResourceLocation;

	/// <summary>
	/// The lifetime is fixed at 1, and the three tuning values stay at 0, 0 and null until
	/// SetSpecifics is called.
	/// </summary>
	public TigerAspectEffect(StatusEffect.Id statusEffect, ModifierId modifierUniqueId)
		: base(statusEffect, 1, 1, modifierUniqueId)
	{
	}

	protected TigerAspectEffect(TigerAspectEffectJson json)
		: base(json)
	{
		speedModifier = json.speedModifier;
		physicalDamageModifier = json.physicalDamageModifier;
		aspectResourceLocation = json.aspectResourceLocation;
	}

	public TigerAspectEffect SetSpecifics(float speedModifier, float physicalDamageModifier, string aspectResourceLocation)
	{
		this.speedModifier = speedModifier;
		this.physicalDamageModifier = physicalDamageModifier;
		this.aspectResourceLocation = aspectResourceLocation;
		return this;
	}

	public float GetSpeedMultiplicativeChange(Entity e)
	{
		// A speedModifier of 0.2 gives a multiplier of 1.2; 0 leaves speed unchanged.
		return 1f + speedModifier;
	}

	public float ChangeDamageDealt(Entity damageReciever, Entity perpetrator, float damage, DamageType damageType, out bool ignoreMessasge)
	{
		ignoreMessasge = false;
		if (damageType == DamageType.Physical)
		{
			// Only Physical damage is scaled: 10 damage with a modifier of 0.3 becomes 13, and
			// every other type passes through unchanged.
			return damage * (1f + physicalDamageModifier);
		}
		return damage;
	}

	/// <summary>
	/// Uses the same formula as ChangeDamageDealt, so average-damage figures match what is actually
	/// dealt.
	/// </summary>
	public float ChangeAvgDamageDealt(Entity perpetrator, float avgDamageVal, DamageType damageType)
	{
		if (damageType == DamageType.Physical)
		{
			return avgDamageVal * (1f + physicalDamageModifier);
		}
		return avgDamageVal;
	}

	public void SetUp(Entity e)
	{
		// Only a Player gets its renderer switched; the hit sounds are set for every entity.
		if (e is Player)
		{
			PlayerBodyRenderer playerBodyRenderer = e.bodyHandler as PlayerBodyRenderer;
			playerBodyRenderer.SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.TIGER_ASPECT, true);
		}
		e.SetWasHitSounds(GetAspectHitClips());
	}

	protected Sprite GetAspectSprite()
	{
		// Loads the sprite named AspectBodySprite inside the folder at aspectResourceLocation.
		return Resources.Load<Sprite>(aspectResourceLocation + "/AspectBodySprite");
	}

	protected AudioClip[] GetAspectHitClips()
	{
		// Loads every AudioClip under the WasHit folder inside aspectResourceLocation.
		return Resources.LoadAll<AudioClip>(aspectResourceLocation + "/WasHit");
	}

	public bool IgnoredAllDamage(Entity entity)
	{
		return false;
	}

	/// <summary>
	/// Does not call the base, so the stance never runs out through ticking.
	/// </summary>
	public override void TickStacks(Entity entity)
	{
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		// The copy takes over the speed, damage and resource-path values through SetSpecifics.
		return new TigerAspectEffect(statusEffect, modifierId).SetSpecifics(speedModifier, physicalDamageModifier, aspectResourceLocation);
	}

	public float GetAspectBalanceChange()
	{
		// This and the two methods below read from the TigerAspect talent in TalentRepository
		// rather than from this instance.
		return (TalentRepository.TigerAspect as TigerAspect).GetAspectBalanceChange();
	}

	public WeaponType.DamageType GetNewDamageType()
	{
		return (TalentRepository.TigerAspect as TigerAspect).GetNewDamageType();
	}

	public HashSet<WeaponType.DamageType> GetDamageTypes()
	{
		return (TalentRepository.TigerAspect as TigerAspect).GetDamageTypes();
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new TigerAspectEffectJson(this);
	}

	public class TigerAspectEffectJson : JsonBaseTemporalModifier
	{
		public float speedModifier;

		public float physicalDamageModifier;

		public string aspectResourceLocation;

		public TigerAspectEffectJson()
		{
		}

		public TigerAspectEffectJson(TigerAspectEffect modifier)
			: base(modifier)
		{
			speedModifier = modifier.speedModifier;
			physicalDamageModifier = modifier.physicalDamageModifier;
			aspectResourceLocation = modifier.aspectResourceLocation;
		}

		public override BaseModifier BuildOriginal()
		{
			return new TigerAspectEffect(this);
		}
	}
}
