/*
 * Heals or damages an entity on each tick of a timed, stackable effect. The effect has a damage
 * type that immunity checks use. TickStacks first burns ticks while the entity is immune, then
 * applies the per-stack change, then ticks the base once more. GetIntValue turns a fractional
 * amount into whole points by random rounding. Positive amounts heal, while zero or negative ones
 * go to ReduceHitPoints, credited to the entity found by the stored source id.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeHealthOverTimeEffect : BaseTemporalModifier, IEffectHasDamageType {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeHealthEffect
    };

    private float healthChange;
    private DamageType damageType;
    private int entitySourceUniqueId;
    #endregion

    #region Constructor
    /// <summary>
    /// Takes a whole-number amount and passes -1 as the source id.
    /// </summary>
    public ChangeHealthOverTimeEffect(StatusEffect.Id statusEffect, DamageType damageType, int healthChange, int timeToLive, int maxStacks, ModifierId modifierId) :
        this(statusEffect, damageType, healthChange, timeToLive, maxStacks, modifierId, -1) {
        
	}

    /// <summary>
    /// Scale applied to healthChange inside GetIntValue; 1 leaves the amount unchanged.
    /// </summary>
    private float healthChangeModifier = 1;

    public ChangeHealthOverTimeEffect(StatusEffect.Id statusEffect, DamageType damageType, float healthChange, int timeToLive, int maxStacks, ModifierId modifierId, int entitySourceUniqueId) :
        base(statusEffect, timeToLive, maxStacks, modifierId) {

        this.healthChange = healthChange;
        this.damageType = damageType;
        this.entitySourceUniqueId = entitySourceUniqueId;
    }
    #endregion

    #region EffectHasDamageType Implementation
    public DamageType.Id GetDamageType() {
        return damageType.GetId();
    }
    #endregion

    public void SetModifier(float modifier) {
        healthChangeModifier = modifier;
    }
    
	#region Events
	public override void TickStacks(Entity entity) {
		// Each pass calls the base tick, so an immune entity spends the effect's life without
		// being healed or harmed. The loop ends when the immunity stops or the effect is no longer
		// alive.
		while (entity.IsImmuneTo (damageType.GetId()) && IsAlive ()) {
			base.TickStacks (entity);
		}
		// Skips the change when no stacks or no time remain after the immunity loop.
		if (ttls.Count > 0 && GetTimeToLive () > 0) {
			if (healthChange > 0) {
                entity.RecoverHitPoints(GetIntValue(healthChange, ttls.Count, healthChangeModifier));
            }
            else {
                // Negated so that GetIntValue works on a non-negative amount; a healthChange of 0
                // gives 0 points.
                int hp = GetIntValue(-healthChange, ttls.Count, healthChangeModifier);
                entity.ReduceHitPoints(GameManager.instance.TryToGetEntity(entitySourceUniqueId), damageType, hp, 0, false, false, true, WeaponType.DamageType.NOT_PHYSICAL);
            }
		}
		// The lifetime advances only after the change, so the change uses the stack count from
		// before this tick.
		base.TickStacks(entity);
	}

	/// <summary>
	/// Uses the field healthChangeModifier, not the modifier argument. Each stack gives its whole
	/// part plus one roll for its fraction: 0.4 x 1 with 3 stacks gives 0, and each of the 3 rolls
	/// adds 1 with chance 0.4, so 1.2 on average.
	/// </summary>
	private int GetIntValue(float baseHPChange, int stacks, float modifier) {
		float f = baseHPChange * healthChangeModifier;
		// Example: f = 2.5 with 2 stacks gives a minimum of 4 and a fraction of 0.5, so the two
		// rolls add 0 to 2 more.
		int minimumChange = (int)f * stacks;
		float fractional = f - (int)f;
		while(stacks-- > 0) {
			if(Random.value < fractional) {
				minimumChange++;
			}
		}
		return minimumChange;
	}

	/// <summary>
	/// Rolls again on each call, so two calls can return different totals.
	/// </summary>
	public int GetTotalHealthChange() {
		return GetIntValue(healthChange, ttls.Count, healthChangeModifier);
	}

	#endregion
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Instantiate
    public override ITemporalModifier Instantiate() {
		return new ChangeHealthOverTimeEffect(statusEffect, damageType, healthChange, timeToLive, maxStacks, modifierId, entitySourceUniqueId);
	}
    #endregion

    #region Json

    protected ChangeHealthOverTimeEffect(JsonChangeHealthOverTimeEffect json) : base(json) {
        healthChange = json.healthChange;
        healthChangeModifier = json.healthChangeModifier;
        damageType = DamageType.GetById(json.damageTypeId);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeHealthOverTimeEffect(this);
    }

    public class JsonChangeHealthOverTimeEffect : JsonBaseTemporalModifier {
        public float healthChange;
        public float healthChangeModifier;
        public DamageType.Id damageTypeId;

        public JsonChangeHealthOverTimeEffect() {

        }
        public JsonChangeHealthOverTimeEffect(ChangeHealthOverTimeEffect modifier) :
            base(modifier) {
            healthChange = modifier.healthChange;
            damageTypeId = modifier.damageType.GetId();
            healthChangeModifier = modifier.healthChangeModifier;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeHealthOverTimeEffect(this);
        }
    }
    #endregion
}
