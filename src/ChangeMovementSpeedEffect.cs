/*
 * A timed, single-stack effect that supplies a movement cost modifier and is registered as an
 * effect put on targets. Each PutEffect call while the effect is alive calls TickAll with the
 * attacking entity. The weapon, strength and crit arguments are not used. The JSON form carries
 * the cost modifier over the base data.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeMovementSpeedEffect : BaseTemporalModifier, IChangeMovementCost, IPutEffectOnTargetModifier {
    #region Fields
    /// <summary>
    /// Registered only under the on-target type, so code that looks up effects by type finds it
    /// there.
    /// </summary>
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.PutTemporalEffectOnTargetModifier
    };

    protected float movingCostModifier;
	#endregion

	#region Constructor
    public ChangeMovementSpeedEffect(StatusEffect.Id statsEffect, ModifierId modifierId, int ttl, float movingCostModifier) :
        base(statsEffect, ttl, 1, modifierId) {
        
        this.movingCostModifier = movingCostModifier;
	}
    private float configuratedMovementSpeed;
	#endregion

	#region Methods

	#endregion
	
	#region Implementation of IChangeMovementCost
	/// <summary>
	/// Returned as stored; no range check is made.
	/// </summary>
	public float GetMovementCostModifier() {
		return movingCostModifier;
	}
	#endregion

	#region Implementation of IPutEffectOnTargetModifier
    public void PutEffect(Entity from, Entity target, float effectStrenght, WeaponType weaponType, bool wasCrit) {
		// Once the effect is no longer alive, further calls do nothing.
		if (IsAlive()) {
			TickAll(from);
		}
	}
	#endregion
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Instantiate
    public override ITemporalModifier Instantiate() {
		return new ChangeMovementSpeedEffect(statusEffect, modifierId, timeToLive, movingCostModifier);
	}
    #endregion

    #region Json

    protected ChangeMovementSpeedEffect(JsonChangeMovementSpeedEffect json) : base(json) {
        // With a null json, the cost modifier keeps its default of 0.
        if (json != null) {
            movingCostModifier = json.movingCostModifier;
        }
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeMovementSpeedEffect(this);
    }

    public class JsonChangeMovementSpeedEffect : JsonBaseTemporalModifier {
        public float movingCostModifier;

        public JsonChangeMovementSpeedEffect() {

        }
        public JsonChangeMovementSpeedEffect(ChangeMovementSpeedEffect modifier) :
            base(modifier) {
            // With a null source, the JSON value keeps its default of 0.
            if (modifier != null) {
                movingCostModifier = modifier.movingCostModifier;
            }
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeMovementSpeedEffect(this);
        }
    }
    #endregion
}
