/*
 * A modifier with no timer that holds a whole-number change to maximum hit points, read through
 * GetModifierValue. The status id and the amount are fixed at construction. The JSON form stores
 * only the amount over the base modifier data.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeMaxHPEffect : BaseModifier {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeMaxHPEffect
    };

    /// <summary>
    /// The signed change to maximum hit points; a negative value lowers the cap.
    /// </summary>
    private int maxHPChange;
	#endregion

	#region Constructor
    public ChangeMaxHPEffect(StatusEffect.Id statusEffect, int maxHPChange, ModifierId modifierId) :
        base(modifierId, statusEffect) {
        this.maxHPChange = maxHPChange;
	}
	#endregion

	#region Methods
	#endregion
	
	
    /// <summary>
    /// Takes no owner and returns the stored amount, which can be negative.
    /// </summary>
    public int GetModifierValue() {
        return maxHPChange;
    }
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Json

    protected ChangeMaxHPEffect(JsonChangeMaxHPEffect json) : base(json) {
        maxHPChange = json.maxHPChange;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeMaxHPEffect(this);
    }

    public class JsonChangeMaxHPEffect : JsonBaseModifier {
        public int maxHPChange;

        public JsonChangeMaxHPEffect() {

        }
        public JsonChangeMaxHPEffect(ChangeMaxHPEffect modifier) :
            base(modifier) {
            maxHPChange = modifier.maxHPChange;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeMaxHPEffect(this);
        }
    }
    #endregion
}
