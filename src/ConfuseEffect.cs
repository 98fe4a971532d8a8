/// <summary>
/// Marks an entity as confused for a limited time under the Confused modifier type, with one max
/// stack. It keeps no data beyond what the base class holds, so the nested JSON class carries only
/// the base fields.
/// </summary>
public class ConfuseEffect : BaseTemporalModifier {
    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.Confused };

    public ConfuseEffect(int timeToLive, ModifierId modifierId) : base(StatusEffect.Id.Confused, timeToLive, 1, modifierId) {
    }

    protected ConfuseEffect(JsonConfuseEffect json) : base(json) {
    }

    /// <summary>
    /// Adds nothing to the base tick.
    /// </summary>
    public override void TickStacks(Entity entity) {
        base.TickStacks(entity);
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    /// <summary>
    /// The copy is built from timeToLive and modifierId alone.
    /// </summary>
    public override ITemporalModifier Instantiate() {
        return new ConfuseEffect(timeToLive, modifierId);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonConfuseEffect(this);
    }

    public class JsonConfuseEffect : JsonBaseTemporalModifier {
        public JsonConfuseEffect() { }

        public JsonConfuseEffect(ConfuseEffect effect): base(effect) {
        }

        public override BaseModifier BuildOriginal() {
            return new ConfuseEffect(this);
        }
    }
}
