/*
 * A timed, single-stack effect that supplies a multiplier for the cap on spell power influence
 * through GetModifierValue. The constructor picks the increased or decreased status from the sign
 * of the value. Instantiate and the JSON form carry the value, which the JSON class stores under a
 * field name without "Cap".
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeMaxSpellPowerInfluenceMultiplicativeEffect : BaseTemporalModifier, IValueModifier<float> {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeMaxSpellPowerInfluenceCapMultiplicative
    };
	
    private float maxSpellPowerInfluenceCapMultiplicative;
	#endregion

	#region Constructor
    /// <summary>
    /// A positive value shows the increased cap status; zero or negative shows the decreased one.
    /// </summary>
    public ChangeMaxSpellPowerInfluenceMultiplicativeEffect(int timeToLive, float maxSpellPowerInfluenceMultiplicative, ModifierId modifierId)
        : base((maxSpellPowerInfluenceMultiplicative > 0) ? StatusEffect.Id.IncreasedMaxSpellPowerInfluenceMultiplicative : StatusEffect.Id.DecreasedMaxSpellPowerInfluenceMultiplicative, timeToLive, 1, modifierId) {

        // Stored as given; a value of 0 gets the decreased status and still returns 0.
        this.maxSpellPowerInfluenceCapMultiplicative = maxSpellPowerInfluenceMultiplicative;
	}
	#endregion
	#region Events
	public override void TickStacks(Entity entity) {
		// Only the base tick runs; the value acts only when another part of the code reads it.
		base.TickStacks(entity);
	}
	#endregion

	/// <summary>
	/// The owner is ignored, so every entity gets the same value.
	/// </summary>
	public float GetModifierValue(Entity mOwner) {
        return maxSpellPowerInfluenceCapMultiplicative;
	}
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Instantiate
    public override ITemporalModifier Instantiate() {
		// The clone works out its status again from the sign of the value, so it matches the
		// source's status.
		return new ChangeMaxSpellPowerInfluenceMultiplicativeEffect(timeToLive, maxSpellPowerInfluenceCapMultiplicative, modifierId);
	}
    #endregion

    #region Json

    protected ChangeMaxSpellPowerInfluenceMultiplicativeEffect(JsonChangeMaxSpellPowerInfluenceMultiplicativeEffect json) : base(json) {
        // The JSON field maps onto this class's cap field.
        maxSpellPowerInfluenceCapMultiplicative = json.maxSpellPowerInfluenceMultiplicative;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeMaxSpellPowerInfluenceMultiplicativeEffect(this);
    }

    public class JsonChangeMaxSpellPowerInfluenceMultiplicativeEffect : JsonBaseTemporalModifier {
        public float maxSpellPowerInfluenceMultiplicative;

        public JsonChangeMaxSpellPowerInfluenceMultiplicativeEffect() {

        }
        public JsonChangeMaxSpellPowerInfluenceMultiplicativeEffect(ChangeMaxSpellPowerInfluenceMultiplicativeEffect effect) : base(effect) {
            // The cap field is written under the JSON field's shorter name.
            maxSpellPowerInfluenceMultiplicative = effect.maxSpellPowerInfluenceCapMultiplicative;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeMaxSpellPowerInfluenceMultiplicativeEffect(this);
        }
    }
    #endregion
}
