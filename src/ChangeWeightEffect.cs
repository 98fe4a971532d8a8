/// <summary>
/// Scales an entity's temporal weight for a limited time, reapplying the change on every tick from
/// the entity's current weight. The sign of weightModifier decides both the status chosen at
/// construction and the modifier type reported, so the two always agree. A value of 0 counts as
/// underweighted.
/// </summary>
public class ChangeWeightEffect : BaseTemporalModifier {

    static readonly ModifierType[] modTypesOverwighted = new ModifierType[] { TemporalModifierType.Overweighted };
    static readonly ModifierType[] modTypesUnderweighted = new ModifierType[] { TemporalModifierType.Underweighted };

    float weightModifier;

    public ChangeWeightEffect(
        int timeToLive, float weightModifier, ModifierId modifierId) : 
        base(weightModifier > 0 ? StatusEffect.Id.OverweightedEffect : StatusEffect.Id.UnderweightedEffect, 
            timeToLive, 1, modifierId)
    {
        this.weightModifier = weightModifier;
    }

    protected ChangeWeightEffect(JsonChangeWeightEffect json) : base(json)
    {
        this.weightModifier = json.weightModifier;
    }

    public override void TickStacks(Entity entity) {
        base.TickStacks(entity);
        // The base tick runs first, so IsAlive reflects this tick, and an expired effect only
        // resets the temporal weight. Example: a current weight of 40 with a modifier of 0.25 adds
        // 10, and with -0.25 adds -10.
        if (IsAlive()) {
            //Remove if existing
            entity.ResetTemporalWeight();
            //Update weight
            entity.ChangeTemporalWeight(entity.GetCurrentWeight() * weightModifier);
        } else {
            entity.ResetTemporalWeight();
        }
    }

    public override ModifierType[] GetModifierTypes() {
        if (weightModifier > 0) {
            return modTypesOverwighted;
        }
        return modTypesUnderweighted;
    }

    public override ITemporalModifier Instantiate() {
        return new ChangeWeightEffect(timeToLive, weightModifier, modifierId);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeWeightEffect(this);
    }

    public class JsonChangeWeightEffect : JsonBaseTemporalModifier {
        public float weightModifier;

        public JsonChangeWeightEffect() { }

        public JsonChangeWeightEffect(ChangeWeightEffect effect) : base(effect) {
            this.weightModifier = effect.weightModifier;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeWeightEffect(this);
        }
    }
}
