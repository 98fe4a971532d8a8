/*
 * Holds a timed multiplier on resistance for a fixed set of damage type ids, read through
 * GetResistanceChange. Ids in the set yield the stored multiplier and every other id yields 1, so
 * multiplying by the result leaves unlisted types unchanged. The nested JSON class copies the
 * multiplier and the set out for saving, and its BuildOriginal rebuilds the effect through the
 * protected constructor.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A Temporal Effect that temporary change resistances based on a list of DamageType.Id
/// </summary>
public class ChangeResistancesMultiplicativeEffect : BaseTemporalModifier, IChangeResistancesMultiplicative {

    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.ChangeResistancesMultiplicative };

    private float resistancesMultChange;
    /// <summary>
    /// The set is kept as given, not copied. Instantiate and the JSON form pass on the same set, so
    /// changing it later changes every effect and saved form that shares it.
    /// </summary>
    private HashSet<DamageType.Id> damageTypesModified;

    /// <summary>
    /// Max stacks is fixed at one, and timeToLive is passed straight to the base.
    /// </summary>
    public ChangeResistancesMultiplicativeEffect(ModifierId modifierId, StatusEffect.Id statusEffect, float resistancesMultChange, 
        HashSet<DamageType.Id> damageTypesModified, int timeToLive) : 
        base(statusEffect, timeToLive, 1, modifierId)
    {
        this.resistancesMultChange = resistancesMultChange;
        this.damageTypesModified = damageTypesModified;
    }

    protected ChangeResistancesMultiplicativeEffect(JsonChangeResistancesMultiplicativeEffect json) : base(json) {
        if (json != null) {
            this.resistancesMultChange = json.resistancesMultChange;
            this.damageTypesModified = json.damageTypesModified;
        }
    }

    public override void TickStacks(Entity entity) {
        base.TickStacks(entity);
    }

    /// <summary>
    /// Example: with resistancesMultChange 0.8, an id in the set returns 0.8 and any id outside it
    /// returns 1.
    /// </summary>
    public float GetResistanceChange(DamageType.Id damageType) {
        if (damageTypesModified.Contains(damageType)) {
            return resistancesMultChange;
        }
        return 1;
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ITemporalModifier Instantiate() {
        return new ChangeResistancesMultiplicativeEffect(modifierId, statusEffect, resistancesMultChange, damageTypesModified, timeToLive);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeResistancesMultiplicativeEffect(this);
    }

    public class JsonChangeResistancesMultiplicativeEffect : JsonBaseTemporalModifier {
        public float resistancesMultChange;
        public HashSet<DamageType.Id> damageTypesModified;

        public JsonChangeResistancesMultiplicativeEffect() { }

        public JsonChangeResistancesMultiplicativeEffect(ChangeResistancesMultiplicativeEffect effect) : base(effect) {
            this.resistancesMultChange = effect.resistancesMultChange;
            this.damageTypesModified = effect.damageTypesModified;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeResistancesMultiplicativeEffect(this);
        }
    }
}
