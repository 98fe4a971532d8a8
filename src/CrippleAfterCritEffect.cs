/// <summary>
/// Cripples the target on every critical hit passed to PutEffect, with no chance roll and no tier
/// check. The duration is its only own field. That field is saved through the nested JSON class and
/// restored by the protected constructor.
/// </summary>
public class CrippleAfterCritEffect : BaseModifier, IPutEffectOnTargetModifier {

    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.PutTemporalEffectOnTargetModifier };

    /// <summary>
    /// The lifetime given to every CrippleEffect this modifier creates.
    /// </summary>
    private int crippleTTL;

    public CrippleAfterCritEffect(StatusEffect.Id statusEffect, ModifierId modifierId,
        int crippleTTL
        ) : base(modifierId, statusEffect) {
        this.crippleTTL = crippleTTL;
    }

    protected CrippleAfterCritEffect(JsonCrippleAfterCritEffect json) : base(json) {
        this.crippleTTL = json.crippleTTL;
    }

    public override string ToString() {
        return "[Cripples target on crit.]";
    }

    public void PutEffect(Entity fromEntity, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit) {
        // Both entities and wasCrit are needed, so a non-critical hit does nothing.
        if (target != null && fromEntity != null && wasCrit) {

            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.PHASE_DAGGER_OF_KGNARZUL_CRIPPLE_FX, target.transform.position);
            // Each crit adds a new CrippleEffect with the fixed ModifierId.CrippleEffect and
            // crippleTTL. Its tick effect uses the same FX id as the burst placed at the target
            // just before.
            CrippleEffect cE = new CrippleEffect(crippleTTL, ModifierId.CrippleEffect).WithSpecialEffectOnTick(BaseSpecialEffect.Id.PHASE_DAGGER_OF_KGNARZUL_CRIPPLE_FX) as CrippleEffect;
            target.AddTemporalModifier(cE);
        }
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonCrippleAfterCritEffect(this);
    }

    public class JsonCrippleAfterCritEffect : JsonBaseModifier {
        public int crippleTTL;

        public JsonCrippleAfterCritEffect() { }

        public JsonCrippleAfterCritEffect(CrippleAfterCritEffect modifier) : base (modifier) {
            this.crippleTTL = modifier.crippleTTL;
        }

        public override BaseModifier BuildOriginal() {
            return new CrippleAfterCritEffect(this);
        }
    }
}
