/// <summary>
/// Gives each PutEffect call a chance to confuse the target by adding a fresh ConfuseEffect to it
/// and showing a confused message over it. The duration, chance and an optional FX id are set at
/// construction. They are saved through the nested JSON class, which rebuilds the modifier through
/// the protected constructor.
/// </summary>
public class ConfuseOnHitEffect : BaseModifier, IPutEffectOnTargetModifier {

    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.PutTemporalEffectOnTargetModifier };

    private int confuseTTL;
    private float confuseChance;
    private BaseSpecialEffect.Id procFX;

    public ConfuseOnHitEffect(StatusEffect.Id statusEffect, ModifierId modifierId,
        int confuseTTL, float confuseChance, BaseSpecialEffect.Id procFX
        ) : base(modifierId, statusEffect) {
        this.confuseTTL = confuseTTL;
        this.confuseChance = confuseChance;
        this.procFX = procFX;
    }

    protected ConfuseOnHitEffect(JsonConfuseOnHitEffect json) : base(json) {
        this.confuseTTL = json.confuseTTL;
        this.confuseChance = json.confuseChance;
        this.procFX = json.procFX;
    }

    public override string ToString() {
        return "[Chance to confuse target on hit.]";
    }

    public void PutEffect(Entity fromEntity, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit) {
        // All four conditions must hold: there is a target, it is not of the Object tier, there is
        // an attacker, and the roll is under confuseChance. With a confuseChance of 0.25, about
        // one call in four passes.
        if (target != null && target.entityTier.id != EntityTier.Id.Object && fromEntity != null
            && UnityEngine.Random.value < confuseChance
            ) {

            // A procFX of NONE disables the proc FX; otherwise the FX is attached to the attacker,
            // not the target.
            if (procFX != BaseSpecialEffect.Id.NONE) {
                GameManager.instance.fxManager.CreateFXAndAttach(procFX, fromEntity.gameObject);
            }

            // Each success adds a new effect with the fixed ModifierId.Confused and the CONFUSE
            // tick effect, whatever procFX is.
            ConfuseEffect cE = new ConfuseEffect(confuseTTL, ModifierId.Confused).WithSpecialEffectOnTick(BaseSpecialEffect.Id.CONFUSE) as ConfuseEffect;
            target.AddTemporalModifier(cE);

            target.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_CONFUSED, UnityEngine.Color.magenta);
        }
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonConfuseOnHitEffect(this);
    }

    public class JsonConfuseOnHitEffect : JsonBaseModifier {
        public int confuseTTL;
        public float confuseChance;
        public BaseSpecialEffect.Id procFX;

        public JsonConfuseOnHitEffect() { }

        public JsonConfuseOnHitEffect(ConfuseOnHitEffect modifier) : base (modifier) {
            this.confuseTTL = modifier.confuseTTL;
            this.confuseChance = modifier.confuseChance;
            this.procFX = modifier.procFX;
        }

        public override BaseModifier BuildOriginal() {
            return new ConfuseOnHitEffect(this);
        }
    }
}
