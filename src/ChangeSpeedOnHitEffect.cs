/// <summary>
/// On each PutEffect call, rolls a chance to slow the target by adding a fresh ChangeSpeedEffect to
/// it. The roll chance, slow duration, speed factor and FX id are fixed at construction. They are
/// saved through the nested JSON class, whose BuildOriginal rebuilds the modifier via the protected
/// constructor.
/// </summary>
public class ChangeSpeedOnHitEffect : BaseModifier, IPutEffectOnTargetModifier {

    static readonly ModifierType[] modTypes = new ModifierType[] { TemporalModifierType.PutTemporalEffectOnTargetModifier };



    private int crushTTL;
    private float crushChance;
    private float speedChange;
    private BaseSpecialEffect.Id fx;

    public ChangeSpeedOnHitEffect(StatusEffect.Id statusEffect, ModifierId modifierId,
        int crushTTL, float crushChance, float speedChange, BaseSpecialEffect.Id fx
        ) : base(modifierId, statusEffect) {
        this.crushTTL = crushTTL;
        this.crushChance = crushChance;
        this.speedChange = speedChange;
        this.fx = fx;
    }

    protected ChangeSpeedOnHitEffect(JsonReduceSpeedOnHitEffect json) : base(json) {
        this.crushTTL = json.crushTTL;
        this.crushChance = json.crushChance;
        this.speedChange = json.speedChange;
        this.fx = json.fx;
    }

    public override string ToString() {
        return "[Chance to Reduces speed target on crit.]";
    }

    public void PutEffect(Entity fromEntity, Entity target, float effectStrength, WeaponType weaponType, bool wasCrit) {
        if (target != null) {
            // Example: a crushChance of 0.4 on a target larger than size 1 becomes 0.4 * 0.3 =
            // 0.12.
            float finalCrushChance = crushChance;
            if (target.GetSize() > 1) {
                finalCrushChance *= 0.3f; //Bigger enemies can't be crushed as easily.
            }
            // Objects are never slowed, and an attacker is required. Random.value lies between 0
            // and 1, so a chance of 0 never passes and a chance above 1 always does.
            if (target.entityTier.id != EntityTier.Id.Object && fromEntity != null && UnityEngine.Random.value < finalCrushChance) {
                GameManager.instance.fxManager.CreateFXAt(fx, target.transform.position);
                // Each success adds a new effect built with the fixed ModifierId.ChangeSpeed. The
                // same FX id serves as the tick effect and as the burst at the target's position.
                ChangeSpeedEffect se = new ChangeSpeedEffect(crushTTL, ModifierId.ChangeSpeed, speedChange).WithSpecialEffectOnTick(fx) as ChangeSpeedEffect;
                target.AddTemporalModifier(se);
            }
        }
    }

    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonReduceSpeedOnHitEffect(this);
    }

    public class JsonReduceSpeedOnHitEffect : JsonBaseModifier {
        public int crushTTL;
        public float crushChance;
        public float speedChange;
        public BaseSpecialEffect.Id fx;

        public JsonReduceSpeedOnHitEffect() { }

        public JsonReduceSpeedOnHitEffect(ChangeSpeedOnHitEffect modifier) : base (modifier) {
            this.crushTTL = modifier.crushTTL;
            this.crushChance = modifier.crushChance;
            this.speedChange = modifier.speedChange;
            this.fx = modifier.fx;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeSpeedOnHitEffect(this);
        }
    }
}
