/*
 * A modifier with no timer that supplies a food consumption multiplier. GetModifierValue and
 * GetFoodConsumptionMultiplicativeModifier both return the same stored value. The status id and
 * the value are given at construction, and the JSON form stores only the value on top of the base
 * modifier data.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeFoodConsumptionEffect : BaseModifier, IChangeFoodConsumption {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeFoodConsumption
    };
    
    /// <summary>
    /// Returned as is as the multiplicative value; no range check is made.
    /// </summary>
    private float foodConsumptionDecrease;
    #endregion

    #region Constructor
    public ChangeFoodConsumptionEffect(StatusEffect.Id statusEffect, float foodConsumptionDecrease, ModifierId modifierId) : base (modifierId, statusEffect){
        this.foodConsumptionDecrease = foodConsumptionDecrease;
    }
    #endregion

    /// <summary>
    /// The owner is ignored; forwarding keeps both read paths in agreement.
    /// </summary>
    public float GetModifierValue(Entity mOwner) {
        return GetFoodConsumptionMultiplicativeModifier();
    }

    public float GetFoodConsumptionMultiplicativeModifier() {
        return foodConsumptionDecrease;
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Json

    protected ChangeFoodConsumptionEffect(JsonChangeFoodConsumptionEffect json) :
        base(json) {
        foodConsumptionDecrease = json.foodConsumptionDecrease;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeFoodConsumptionEffect(this);
    }

    public class JsonChangeFoodConsumptionEffect : JsonBaseModifier {
        public float foodConsumptionDecrease;

        public JsonChangeFoodConsumptionEffect() {

        }
        public JsonChangeFoodConsumptionEffect(ChangeFoodConsumptionEffect modifier) :
            base(modifier) {
            foodConsumptionDecrease = modifier.foodConsumptionDecrease;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeFoodConsumptionEffect(this);
        }
    }
    #endregion
}
