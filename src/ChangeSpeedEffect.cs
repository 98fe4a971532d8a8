/// <summary>
/// Says how much change in speed our entity will have.
/// </summary>
public class ChangeSpeedEffect : BaseTemporalModifier, IChangeEntitySpeed {
    /// <summary>
    /// The effect is reported under ChangeGlobalSpeed, and every instance shares this one array.
    /// </summary>
    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.ChangeGlobalSpeed };

    private float speedChange;

    /// <summary>
    /// The status is always SpeedChanged with one max stack, so only timeToLive, the id and the
    /// factor vary.
    /// </summary>
    public ChangeSpeedEffect(int timeToLive, ModifierId modifierId ,float speedChange) : 
        base(StatusEffect.Id.SpeedChanged, timeToLive, 1, modifierId)
    {
        this.speedChange = speedChange;
    }

    /// <summary>
    /// Only the factor is restored here; the remaining fields are left to the base JSON
    /// constructor.
    /// </summary>
    protected ChangeSpeedEffect(JsonChangeSpeedEffect json) : base(json) {
        this.speedChange = json.speedChange;
    }

    /// <summary>
    /// get how should the multiplicative change in speed behave.
    /// 0.7 means 70% the speed.
    /// 1.3 means 130% the speed.
    /// </summary>
    public float GetSpeedMultiplicativeChange(Entity e) {
        // The stored factor is returned whatever entity is passed, so a 0.7 effect gives 0.7 for
        // any entity.
        return speedChange;
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ITemporalModifier Instantiate() {
        // The copy carries this instance's special effect as well as its timeToLive, id and
        // factor.
        return new ChangeSpeedEffect(timeToLive, modifierId, speedChange).WithSpecialEffectOnTick(specialEffectOnTick);
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeSpeedEffect(this);
    }

    public class JsonChangeSpeedEffect : JsonBaseTemporalModifier {
        public float speedChange;

        public JsonChangeSpeedEffect() { }

        public JsonChangeSpeedEffect(ChangeSpeedEffect effect) : base(effect) {
            this.speedChange = effect.speedChange;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeSpeedEffect(this);
        }
    }
}
