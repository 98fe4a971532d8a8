/*
 * A modifier with no timer that holds a whole-number change to maximum mana, read through
 * GetModifierValue. The status id and the amount are fixed at construction. The JSON form stores
 * only the amount over the base modifier data.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeMaxMPEffect : BaseModifier {

    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeMaxMPEffect
    };

    /// <summary>
    /// The signed change to maximum mana; a negative value lowers the cap.
    /// </summary>
    private int maxMPChange;
	#endregion

	#region Constructor
    public ChangeMaxMPEffect(StatusEffect.Id statusEffect, int maxMPChange, ModifierId modifierId) :
        base(modifierId, statusEffect) {
        this.maxMPChange = maxMPChange;
	}
	#endregion

	#region Methods
	#endregion
	
	
    /// <summary>
    /// Takes no owner and returns the stored amount, which can be negative.
    /// </summary>
    public int GetModifierValue() {
        return maxMPChange;
    }
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Json

    protected ChangeMaxMPEffect(JsonChangeMaxMPEffect json) : base(json) {
        maxMPChange = json.maxMPChange;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeMaxMPEffect(this);
    }

    public class JsonChangeMaxMPEffect : JsonBaseModifier {
        public int maxMPChange;

        public JsonChangeMaxMPEffect() {

        }
        public JsonChangeMaxMPEffect(ChangeMaxMPEffect modifier) :
            base(modifier) {
            maxMPChange = modifier.maxMPChange;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeMaxMPEffect(this);
        }
    }
    #endregion
}
