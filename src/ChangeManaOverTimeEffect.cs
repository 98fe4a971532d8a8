/*
 * Recovers or drains mana on each tick of a timed, stackable effect. TickStacks ticks the base
 * first. If stacks remain, it turns the amount times the scale times the stack count into whole
 * points by random rounding and passes them to RecoverMana, as a negative number for a drain.
 * SetModifier sets the scale fluently, and the JSON form stores both the amount and the scale.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeManaOverTimeEffect : BaseTemporalModifier {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeManaEffect
    };

    private float manaChange;
    /// <summary>
    /// 1 leaves the amount unchanged.
    /// </summary>
    private float manaChangeModifier = 1;
	#endregion

	#region Constructor
    public ChangeManaOverTimeEffect(StatusEffect.Id statusEffect, float manaChange, int timeToLive, int maxStacks, ModifierId modifierId) :
        base (statusEffect, timeToLive, maxStacks, modifierId){
        this.manaChange = manaChange;
	}
    #endregion

    public ChangeManaOverTimeEffect SetModifier(float modifier) {
        manaChangeModifier = modifier;
        return this;
    }
    
	#region Events
	public override void TickStacks(Entity entity) {
        base.TickStacks(entity);
		// Uses the stack count after the base tick; with no stacks left, nothing happens.
		if (ttls.Count > 0) {
			if (manaChange > 0) {
                entity.RecoverMana(GetIntValue(manaChange, ttls.Count, manaChangeModifier), true);
            }
            else {
                int mana = GetIntValue(-manaChange, ttls.Count, manaChangeModifier);
                // A drain is sent as a negative recovery.
                entity.RecoverMana(-mana, true);
            }
		}
	}

    /// <summary>
    /// Uses the field, not the modifier argument, and makes one roll for the whole total. Example:
    /// manaChange 0.4 with scale 1 and 3 stacks gives 1.2, so the result is 1, or 2 with chance
    /// 0.2.
    /// </summary>
    private int GetIntValue(float baseManaChange, int stacks, float modifier) {
        float f = baseManaChange * manaChangeModifier * stacks;
        int minimumChange = (int)f;
        float fractional = f - (int)f;
        if (Random.value < fractional) {
            minimumChange++;
        }
        return minimumChange;
    }
    #endregion
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Instantiate
    public override ITemporalModifier Instantiate() {
		return new ChangeManaOverTimeEffect(statusEffect, manaChange, timeToLive, maxStacks, modifierId);
	}
    #endregion
    #region Json

    protected ChangeManaOverTimeEffect(JsonChangeManaOverTimeEffect json) : base(json) {
        manaChange = json.manaChange;
        manaChangeModifier = json.manaChangeModifier;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeManaOverTimeEffect(this);
    }

    public class JsonChangeManaOverTimeEffect : JsonBaseTemporalModifier {
        public float manaChange;
        public float manaChangeModifier;

        public JsonChangeManaOverTimeEffect() {

        }
        public JsonChangeManaOverTimeEffect(ChangeManaOverTimeEffect modifier) :
            base(modifier) {
            manaChange = modifier.manaChange;
            manaChangeModifier = modifier.manaChangeModifier;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeManaOverTimeEffect(this);
        }
    }
    #endregion
}
