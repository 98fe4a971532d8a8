/// <summary>
/// A effect that has <c>maxStack</c> TTLs.
/// In the end it is usefull for various and simple temporal polls.
/// </summary>
public class CountEffect : BaseTemporalModifier {

    /// <summary>
    /// The effect is reported under CountEffect whatever status id it is given.
    /// </summary>
    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.CountEffect };

    /// <summary>
    /// The caller picks the status id, the lifetime and the max stack count, and all three are
    /// passed straight to the base.
    /// </summary>
    public CountEffect(StatusEffect.Id statusEffect, int timeToLive, int maxStacks, ModifierId modifierId) 
        : base(statusEffect, timeToLive, maxStacks, modifierId) { }

    /// <summary>
    /// This constructor is public, unlike the JSON constructors of the other effects, and it
    /// restores only the base fields.
    /// </summary>
    public CountEffect(JsonCountEffect jsonCountEffect) 
        : base(jsonCountEffect) {

    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonCountEffect(this);
    }

    /// <summary>
    /// The copy reuses the status, lifetime, max stacks and id; this class keeps nothing else.
    /// </summary>
    public override ITemporalModifier Instantiate() {
        return new CountEffect(statusEffect, timeToLive, maxStacks, modifierId);
    }


    public class JsonCountEffect : JsonBaseTemporalModifier {

        public JsonCountEffect() : base() { }

        public JsonCountEffect(CountEffect countEffect) : base(countEffect) { }

        public override BaseModifier BuildOriginal() {
            return new CountEffect(this);
        }
    }
}
