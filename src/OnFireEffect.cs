/*
 * Burns an entity each tick with dice damage scaled by a health modifier and the stack count. It
 * may put itself out on a random roll and may spread a new copy to adjacent entities. Quell and
 * propagation chances start at 0.25 and can be changed by WithSpecificProperties, and the health
 * modifier is set by SetModdifier. The direct constructor registers the fire FX per modifier id,
 * and the FX plays on damaging ticks when the player is within 10 tiles. The damage type is stored
 * by id in JSON and looked up again on load.
 */
using System.Collections.Generic;

public class OnFireEffect : BaseTemporalModifier
{
	public static readonly float BASE_FLAME_QUELL_CHANCE = 0.25f;
	public static readonly float BASE_FLAME_PROPAGATION_CHANCE = 0.25f;

	public static readonly string I18N_FIRE_SPREDED = "fire.spread";

	private static readonly ModifierType[] modTypes = {
		TemporalModifierType.OnFire
	};

	private Dice[] damageDices;
	private float flameQuellChance;
	private float flamePropagationChance;
	private float healthChangeModifier = 1;
	/// <summary>
	/// Hides the base class member of the same name with new; this field is what the tick damage
	/// uses and what gets saved.
	/// </summary>
	private new DamageType damageType;
	private int entitySourceUniqueId;

	public OnFireEffect(StatusEffect.Id statusEffect, Dice[] damage, int timeToLive, int maxStacks, ModifierId modifierUniqueId) : this(statusEffect, damage, timeToLive, maxStacks, modifierUniqueId, -1) {}
	
	public OnFireEffect(StatusEffect.Id statusEffect, Dice[] damage, int timeToLive, int maxStacks, ModifierId modifierUniqueId, int entitySourceUniqueId) : base(statusEffect, timeToLive, maxStacks, modifierUniqueId)
	{
		damageDices = damage;
		damageType = DamageType.Fire;
		this.entitySourceUniqueId = entitySourceUniqueId;
		flameQuellChance = BASE_FLAME_QUELL_CHANCE;
		flamePropagationChance = BASE_FLAME_PROPAGATION_CHANCE;
		ModifierUniqueIds.AddAfterTickFXbyId(modifierUniqueId, DoOnTickFX);
	}

	protected OnFireEffect(JsonOnFireEffect json) : base(json)
	{
		damageDices = json.damageDices;
		flameQuellChance = json.flameQuellChance;
		flamePropagationChance = json.flamePropagationChance;
		healthChangeModifier = json.healthChangeModifier;
		entitySourceUniqueId = json.entitySourceUniqueId;
		damageType = DamageType.GetById(json.damageTypeId);
	}
	
	private void DoOnTickFX(Entity entity)
	{
		if (GameManager.instance.player != null && Tile.EightSideDistance(GameManager.instance.player.tile, entity.tile) < 10)
		{
			GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ON_FIRE, entity.gameObject);
		}
	}

	public void SetModdifier(float modifier)
	{
		healthChangeModifier = modifier;
	}

	public OnFireEffect WithSpecificProperties(float flameQuellChance, float flamePropagationChance)
	{
		this.flameQuellChance = flameQuellChance;
		this.flamePropagationChance = flamePropagationChance;
		return this;
	}

	public override void TickStacks(Entity entity)
	{
		if (ttls.Count > 0)
		{
			// Without dice the tick deals no damage and plays no FX, but it still rolls to quell
			// and to spread.
			if(damageDices != null && damageDices.Length > 0)
			{
				int baseHPChange = GetIntValue(Dice.RollSeveral(damageDices), ttls.Count, healthChangeModifier);
				entity.ReduceHitPoints(GameManager.instance.TryToGetEntity(entitySourceUniqueId), damageType, baseHPChange, 0, false, false, true, WeaponType.DamageType.NOT_PHYSICAL);
				DoOnTickFX(entity);
			}
			// With a chance of 0.25, one tick in four on average reaches the base tick.
			if (UnityEngine.Random.value < flameQuellChance)
			{
				base.TickStacks(entity);
			}
			HashSet<Tile> around = Tile.GetAround(entity.tile, 1, true);
			foreach (Tile tile in around)
			{
				// Skips fire-immune entities and ones already carrying OnFire, so a burning
				// neighbour is not re-ignited.
				if (tile.HasEntity() && !tile.entity.IsImmuneTo(DamageType.Id.Fire) && !tile.entity.HasTemporalModifier(ModifierId.OnFire) && UnityEngine.Random.value < flamePropagationChance)
				{
					// The new fire copies dice, lifetime, stacks, id, source and health modifier,
					// but its quell and propagation chances reset to the 0.25 bases.
					OnFireEffect modifier = new OnFireEffect(statusEffect, damageDices, timeToLive, maxStacks, modifierId, entitySourceUniqueId);
					modifier.SetModdifier(healthChangeModifier);
					tile.entity.AddTemporalModifier(modifier);
					tile.entity.uiDynamicWorldTextGroup.GenericInform(I18N_FIRE_SPREDED, ColorUtils.FireOrange);
					GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.ON_FIRE, tile.entity.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Scales the roll by healthChangeModifier, multiplies the whole part by stacks, then rolls the
	/// fraction once per stack. For example, roll 5, modifier 0.7 and 3 stacks give 3.5, so the
	/// result is 9 plus up to 3 more, each with even odds.
	/// </summary>
	private int GetIntValue(int baseHPChange, int stacks, float modifier) {
		float totalBase = (baseHPChange * healthChangeModifier);
		int intPart = (int)totalBase * stacks;
		float fracPart = totalBase - (int)totalBase;
		while (stacks-- > 0)
		{
			if (UnityEngine.Random.value < fracPart)
			{
				intPart++;
			}
		}
		return intPart;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		return new OnFireEffect(statusEffect, damageDices, timeToLive, maxStacks, modifierId, entitySourceUniqueId);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonOnFireEffect(this);
	}

	public class JsonOnFireEffect : JsonBaseTemporalModifier
	{
		public Dice[] damageDices;
		public float flameQuellChance;
		public float flamePropagationChance;
		public float healthChangeModifier;
		public DamageType.Id damageTypeId;
		public int entitySourceUniqueId;

		public JsonOnFireEffect() { }

		public JsonOnFireEffect(OnFireEffect modifier) : base(modifier)
		{
			damageDices = modifier.damageDices;
			flameQuellChance = modifier.flameQuellChance;
			flamePropagationChance = modifier.flamePropagationChance;
			damageTypeId = modifier.damageType.GetId();
			healthChangeModifier = modifier.healthChangeModifier;
			entitySourceUniqueId = modifier.entitySourceUniqueId;
		}

		public override BaseModifier BuildOriginal()
		{
			return new OnFireEffect(this);
		}
	}
}
