using System.Collections.Generic;

/// <summary>
/// Says how much change in resistances of certain kind our entity will have.
/// Many mods may sum up it.
/// </summary>
public class ChangeResistanceEffect : BaseModifier, IDamageTypeResistance {
    static readonly ModifierType[] modTypes = new ModifierType[] {TemporalModifierType.DamageTypeResistance};

    private HashSet<DamageType.Id> damageTypes;
    private float resistanceAdditiveChange;

    public ChangeResistanceEffect(StatusEffect.Id statusEffectId, ModifierId modifierId, float resistanceAdditiveChange) :
        base(modifierId, statusEffectId)
    {
        this.damageTypes = new HashSet<DamageType.Id>();
        this.resistanceAdditiveChange = resistanceAdditiveChange;
    }

    protected ChangeResistanceEffect(JsonChangeResistanceEffect json) : base(json) {
        this.resistanceAdditiveChange = json.resistanceAdditiveChange;
        // The set from the save data is used as is, so SetDamageTypes afterwards adds into that
        // same set.
        this.damageTypes = json.damageTypes;
    }

    public ChangeResistanceEffect SetDamageTypes(params DamageType.Id[] damageTypes) {
        // Adds to the types already held, so repeated calls accumulate and duplicates are dropped
        // by the set.
        this.damageTypes.UnionWith(damageTypes);
        return this;
    }

    /// <summary>
    /// how does the resistance affect mods.
    /// </summary>
    /// <param name="incomingDamageType">The damage type of the incoming inflicted.</param>
    /// <returns>how much resistance this should gain or loss to attacks.</returns>
    public float GetDamageTypeResistance(Entity entity, DamageType incomingDamageType) {
        // DamageType.Id.Any in the set makes this effect apply to every incoming damage type.
        if (damageTypes.Contains(incomingDamageType.GetId()) || damageTypes.Contains(DamageType.Id.Any)) {
            // The change is additive, so several such mods on one entity can be summed, e.g. 0.1
            // and 0.15 give 0.25.
            return resistanceAdditiveChange;
        }
        // Zero is the neutral value for an additive change.
        return 0;
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeResistanceEffect(this);
    }

    public class JsonChangeResistanceEffect : JsonBaseModifier {
        public float resistanceAdditiveChange;
        public HashSet<DamageType.Id> damageTypes;

        public JsonChangeResistanceEffect() { }

        public JsonChangeResistanceEffect(ChangeResistanceEffect effect) : base(effect) {
            this.resistanceAdditiveChange = effect.resistanceAdditiveChange;
            // The save form holds the same set as the live effect, so later SetDamageTypes calls
            // show up in it too.
            this.damageTypes = effect.damageTypes;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeResistanceEffect(this);
        }
    }
}
