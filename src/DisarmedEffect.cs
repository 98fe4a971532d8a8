/// <summary>
/// Marks an entity as disarmed for a limited time under the Disarmed modifier type, with one max
/// stack and no fields of its own. Saving and loading go through the nested JSON class, which holds
/// only base fields.
/// </summary>
public class DisarmedEffect : BaseTemporalModifier {

    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.Disarmed };

    public DisarmedEffect(int timeToLive, ModifierId modifierId) :
        base(StatusEffect.Id.Disarmed, timeToLive, 1, modifierId) {
    }

    protected DisarmedEffect(JsonDisarmedEffect json) : base(json) {
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ITemporalModifier Instantiate() {
        // The copy keeps the tick special effect along with the lifetime and id.
        return new DisarmedEffect(timeToLive, modifierId).WithSpecialEffectOnTick(specialEffectOnTick);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonDisarmedEffect(this);
    }

    public class JsonDisarmedEffect : JsonBaseTemporalModifier {
        public JsonDisarmedEffect() { }

        public JsonDisarmedEffect(DisarmedEffect effect): base(effect) {
        }

        public override BaseModifier BuildOriginal() {
            return new DisarmedEffect(this);
        }
    }
}
