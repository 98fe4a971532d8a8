/*
 * Holds a timed multiplier on spell power influence, exposed through GetModifierValue. The sign of
 * the multiplier picks the displayed status once, at construction. The value is saved and restored
 * through the nested JSON class, and Instantiate builds a fresh copy from the stored lifetime,
 * multiplier and id.
 */
using UnityEngine;

public class ChangeSpellPowerInfluenceMultiplicativeEffect : BaseTemporalModifier, IValueModifier<float> {

    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.ChangeSpellPowerInfluenceMultiplicative };

    float spellPowerInfluenceMultiplicative;

    /// <summary>
    /// The status choice tests against zero: 1.2 or 0.5 picks the increased status, and 0 or -0.3
    /// picks the decreased one. Max stacks is one.
    /// </summary>
    public ChangeSpellPowerInfluenceMultiplicativeEffect(int timeToLive, float spellPowerInfluenceMultiplier, ModifierId modifierId) : 
        base(spellPowerInfluenceMultiplier > 0 ? StatusEffect.Id.IncreasedSpellPowerInfluenceMultiplicative : StatusEffect.Id.DecreasedSpellPowerInfluenceMultiplierMultiplicative, 
            timeToLive, 1, modifierId)
    {
        this.spellPowerInfluenceMultiplicative = spellPowerInfluenceMultiplier;
    }

    protected ChangeSpellPowerInfluenceMultiplicativeEffect(JsonChangeSpellPowerInfluenceMultiplicativeEffect json) : base(json)
    {
        this.spellPowerInfluenceMultiplicative = json.spellPowerInfluenceMultiplicative;
    }

    /// <summary>
    /// Adds nothing to the base tick.
    /// </summary>
    public override void TickStacks(Entity entity) {
        base.TickStacks(entity);
    }

    /// <summary>
    /// Returns the stored multiplier whatever owner is passed.
    /// </summary>
    public float GetModifierValue(Entity mOwner) {
        return spellPowerInfluenceMultiplicative;
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    /// <summary>
    /// The copy reruns the constructor, so its status is chosen again from the same multiplier and
    /// matches this one.
    /// </summary>
    public override ITemporalModifier Instantiate() {
        return new ChangeSpellPowerInfluenceMultiplicativeEffect(timeToLive, spellPowerInfluenceMultiplicative, modifierId);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeSpellPowerInfluenceMultiplicativeEffect(this);
    }

    public class JsonChangeSpellPowerInfluenceMultiplicativeEffect : JsonBaseTemporalModifier {
        public float spellPowerInfluenceMultiplicative;

        public JsonChangeSpellPowerInfluenceMultiplicativeEffect() { }

        public JsonChangeSpellPowerInfluenceMultiplicativeEffect(ChangeSpellPowerInfluenceMultiplicativeEffect effect) : base(effect) {
            this.spellPowerInfluenceMultiplicative = effect.spellPowerInfluenceMultiplicative;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeSpellPowerInfluenceMultiplicativeEffect(this);
        }
    }
}
