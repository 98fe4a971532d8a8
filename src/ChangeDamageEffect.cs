/*
 * Defines a timed damage multiplier that other code reads through GetModifierValue. It holds one
 * value and one stack, and it can be cloned or round-tripped through JSON. The status shown
 * follows the sign of the value. The JSON form carries only the multiplier on top of the base
 * temporal data.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeDamageEffect : BaseTemporalModifier, IValueModifier<float> {
	#region Fields
	/// <summary>
	/// The single type this effect is registered under. Every instance returns this same shared
	/// array from GetModifierTypes.
	/// </summary>
	private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeDamageMultiplicative
	};
	
    /// <summary>
    /// Stored as given with no clamping, so zero or negative values are kept unchanged.
    /// </summary>
    private float damageMultiplicativeModifier;
	#endregion

	#region Constructor
    /// <summary>
    /// A positive multiplier shows the increased damage status; zero or negative shows the
    /// decreased one, so zero counts as a debuff.
    /// </summary>
    public ChangeDamageEffect(int timeToLive, float damageMultiplicativeModifier, ModifierId modifierId)
        : base(damageMultiplicativeModifier > 0 ? StatusEffect.Id.IncreasedDamageMultiplicativeEffect : StatusEffect.Id.DecreasedDamageMultiplicativeEffect, timeToLive, 1, modifierId) {

        this.damageMultiplicativeModifier = damageMultiplicativeModifier;
	}
	#endregion

	#region Methods
	#endregion

	#region Events
	public override void TickStacks(Entity entity) {
		// Adds nothing to the base tick; the multiplier acts only when another part of the code
		// reads it.
		base.TickStacks(entity);
	}
	#endregion

	/// <summary>
	/// The owner argument is ignored, so every entity gets the same value.
	/// </summary>
	public float GetModifierValue(Entity mOwner) {
		return damageMultiplicativeModifier;
	}
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Instantiate
    public override ITemporalModifier Instantiate() {
		// The clone works out its status again from the sign of the stored value, so it matches
		// the source's status.
		return new ChangeDamageEffect(timeToLive, damageMultiplicativeModifier, modifierId);
	}
    #endregion

    #region Json

    protected ChangeDamageEffect(JsonChangeDamageEffectEffect json)
        : base(json) {
        damageMultiplicativeModifier = json.damageMultiplicativeModifier;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeDamageEffectEffect(this);
    }

    public class JsonChangeDamageEffectEffect : JsonBaseTemporalModifier {
        public float damageMultiplicativeModifier;
        public JsonChangeDamageEffectEffect() {

        }
        public JsonChangeDamageEffectEffect(ChangeDamageEffect effect)
            : base(effect) {
            damageMultiplicativeModifier = effect.damageMultiplicativeModifier;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeDamageEffect(this);
        }
    }
    #endregion
}
