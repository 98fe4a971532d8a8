/*
 * A timed, single-stack effect that supplies an armor coverage multiplier for items through
 * GetModifierValue. The status id is passed in rather than chosen from the sign of the value. Its
 * tick adds nothing to the base tick. Instantiate and the JSON form carry the value, lifetime, id
 * and status.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeItemArmorCoverageMultiplicativeEffect : BaseTemporalModifier, IValueModifier<float> {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeItemArmorCoverageMultiplicative
    };
	
    /// <summary>
    /// Stored as given; no range check is made.
    /// </summary>
    private float armorCoverageMultChange;
	#endregion

	#region Constructor
    public ChangeItemArmorCoverageMultiplicativeEffect(int timeToLive, float armorCoverageMultChange, ModifierId modifierId, StatusEffect.Id statusEffect) :
        base(statusEffect, timeToLive, 1, modifierId) {

        this.armorCoverageMultChange = armorCoverageMultChange;
	}
    #endregion
    
    #region Events
    public override void TickStacks(Entity entity) {
		// Only the base tick runs; the value matters only when another part of the code reads it.
		base.TickStacks(entity);
	}
	#endregion

	/// <summary>
	/// The owner is ignored, so every entity gets the same value.
	/// </summary>
	public float GetModifierValue(Entity mOwner) {
		return armorCoverageMultChange;
	}
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Instantiate
    public override ITemporalModifier Instantiate() {
        // Takes the lifetime first and the status last, in the order this class's constructor
        // expects.
        return new ChangeItemArmorCoverageMultiplicativeEffect(timeToLive, armorCoverageMultChange, modifierId, statusEffect);
	}
    #endregion
    #region Json

    protected ChangeItemArmorCoverageMultiplicativeEffect(JsonChangeItemArmorCoverageMultiplicativeEffect json) : base(json) {
        armorCoverageMultChange = json.armorCoverageMultChange;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeItemArmorCoverageMultiplicativeEffect(this);
    }

    public class JsonChangeItemArmorCoverageMultiplicativeEffect : JsonBaseTemporalModifier {
        public float armorCoverageMultChange;
        public JsonChangeItemArmorCoverageMultiplicativeEffect() {

        }
        public JsonChangeItemArmorCoverageMultiplicativeEffect(ChangeItemArmorCoverageMultiplicativeEffect effect) : base(effect) {
            armorCoverageMultChange = effect.armorCoverageMultChange;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeItemArmorCoverageMultiplicativeEffect(this);
        }
    }
    #endregion
}
