/*
 * A modifier with no timer that supplies a miss-chance value to whoever reads it through
 * GetModifierValue. The status id is passed in, the value starts at 1, and the fluent
 * SetMissChanceChange sets it. The JSON form stores only that value over the base modifier data.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeEnemiesMissChanceEffect : BaseModifier, IValueModifier<float> {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeMissChance
    };

    protected float chanceChange;
	#endregion

	#region Constructor
    public ChangeEnemiesMissChanceEffect(StatusEffect.Id statusEffect, ModifierId modifierId) :
        base(modifierId, statusEffect) {
        // The default that stays in place until SetMissChanceChange is called.
        chanceChange = 1;
	}
    /// <summary>
    /// Returns this so it can be chained after the constructor.
    /// </summary>
    public ChangeEnemiesMissChanceEffect SetMissChanceChange(float chanceChange) {
        this.chanceChange = chanceChange;
        return this;
    }
    #endregion

    /// <summary>
    /// The owner is ignored, so every entity gets the same value.
    /// </summary>
    public float GetModifierValue (Entity mOwner) {
		return chanceChange;
	}

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Json

    protected ChangeEnemiesMissChanceEffect(JsonChangeEnemiesMissChanceEffect json)
        : base(json) {
        chanceChange = json.chanceChange;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeEnemiesMissChanceEffect(this);
    }

    public class JsonChangeEnemiesMissChanceEffect : JsonBaseModifier
    {
        public float chanceChange;

        public JsonChangeEnemiesMissChanceEffect()
        {

        }
        public JsonChangeEnemiesMissChanceEffect(ChangeEnemiesMissChanceEffect modifier) :
            base(modifier)
        {
            chanceChange = modifier.chanceChange;
        }

        public override BaseModifier BuildOriginal()
        {
            return new ChangeEnemiesMissChanceEffect(this);
        }
    }
    #endregion
}
