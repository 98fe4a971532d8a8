/// <summary>
/// Marks an entity as crippled for a limited time under the Crippled modifier type, with one max
/// stack and no fields of its own. The nested JSON class carries only the base fields.
/// </summary>
public class CrippleEffect : BaseTemporalModifier {
    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.Crippled };

    public CrippleEffect(int timeToLive, ModifierId modifierId) : 
        base(StatusEffect.Id.Crippled, timeToLive, 1, modifierId) {
    }

    protected CrippleEffect(JsonCrippleEffect json) : base(json) {
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ITemporalModifier Instantiate() {
        // The copy keeps the tick special effect along with the lifetime and id.
        return new CrippleEffect(timeToLive, modifierId).WithSpecialEffectOnTick(specialEffectOnTick);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonCrippleEffect(this);
    }

    public class JsonCrippleEffect : JsonBaseTemporalModifier {
        public JsonCrippleEffect() { }

        public JsonCrippleEffect(CrippleEffect effect): base(effect) {
        }

        public override BaseModifier BuildOriginal() {
            return new CrippleEffect(this);
        }
    }
}
