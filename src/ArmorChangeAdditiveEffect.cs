/*
 * Armour bonus or penalty that adds a fixed amount per stack for a limited time, reported as an
 * integer through IValueModifier. The per-stack amount is a float, so GetModifierValue turns
 * amount × stacks × scaling factor into a whole number by rolling the fractional part. SetModifier
 * can rescale the amount later. An optional visual effect is attached in SetUp and removed on the
 * last tick through the callback returned when it was created. The nested JSON class saves and
 * restores the amount, scaling factor, spell-cast flag and effect id.
 */
using UnityEngine;

public class ArmorChangeAdditiveEffect : BaseTemporalModifier, IValueModifier<int>, IEffectHasLoadSetup {

    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.ChangeArmorEffectAdditive };

    private float armorChange;
    /// <summary>
    /// Scaling factor applied on top of the per-stack amount; it starts at 1, so a fresh effect is
    /// unscaled.
    /// </summary>
    private float armorChangeModifier = 1f;
    /// <summary>
    /// Callback returned when the visual effect is attached; it stays null when no effect was
    /// attached, which OnLastTick checks before calling it.
    /// </summary>
    private System.Action<bool> OnDestroyAction;
    private bool fromSpellCast;

    private BaseSpecialEffect.Id specialFXOnSetup;

    /// <summary>
    /// The int overload forwards a null entity, so no visual effect is attached here; SetUp must be
    /// called later with the target.
    /// </summary>
    public ArmorChangeAdditiveEffect(
        StatusEffect.Id statusEffect,
        int armorChange,
        int timeToLive,
        int maxStacks,
        ModifierId modifierId,
        bool fromSpellCast = false,
        BaseSpecialEffect.Id specialFXOnSetup = BaseSpecialEffect.Id.NONE)
        : this(statusEffect, armorChange, timeToLive, maxStacks, modifierId, null, fromSpellCast, specialFXOnSetup) { }

    public ArmorChangeAdditiveEffect(
        StatusEffect.Id statusEffect,
        float armorChange,
        int timeToLive,
        int maxStacks,
        ModifierId modifierId,
        Entity entity,
        bool fromSpellCast,
        BaseSpecialEffect.Id specialFXOnSetup)
        : base(statusEffect, timeToLive, maxStacks, modifierId) {
        this.armorChange = armorChange;
        this.specialFXOnSetup = specialFXOnSetup;
        this.SetUp(entity);
        this.fromSpellCast = fromSpellCast;
    }

    /// <summary>
    /// Restoring from JSON attaches no visual effect, and OnDestroyAction stays null until SetUp
    /// runs with an entity.
    /// </summary>
    protected ArmorChangeAdditiveEffect(JsonArmorReductionEffect json)  : base(json) {
        this.armorChange = json.armorChange;
        this.armorChangeModifier = json.armorChangeModifier;
        this.fromSpellCast = json.fromSpellCast;
        this.specialFXOnSetup = json.specialFXOnSetup;
    }

    public void SetUp(Entity e) {
        // The effect is created only when both an entity and an effect id other than NONE are
        // given.
        if (e != null && specialFXOnSetup != BaseSpecialEffect.Id.NONE) {
            OnDestroyAction = GameManager.instance.fxManager.CreateFXAndAttach(specialFXOnSetup, e.gameObject);
        } else {
            Debug.LogWarning("Entity was null during setup!");
        }
    }

    public override void OnLastTick(Entity entity) {
        base.OnLastTick(entity);
        if (OnDestroyAction != null) {
            OnDestroyAction(true);
        }
    }

    public void SetModifier(float modifier) {
        this.armorChangeModifier = modifier;
    }

	/// <summary>
	/// Instances created from a spell cast skip the base stack ticking entirely.
	/// </summary>
	public override void TickStacks(Entity entity)
	{
		if (!fromSpellCast)
		{
			base.TickStacks(entity);
		}
	}

    public int GetModifierValue(Entity mOwner) {
        return this.GetIntValue(armorChange, GetAmountOfStacks(), armorChangeModifier);
    }

    /// <summary>
    /// The fractional part is rolled once per stack, so the whole-number value is correct on
    /// average. Example: 1.5 armour times 2 stacks gives 3 with no roll, and 0.3 times 2 gives 0.6,
    /// so 0 plus up to two 30% rolls. The field is used in place of the modifier parameter.
    /// </summary>
    private int GetIntValue(float baseArmorChange, int stacks, float modifier) {
        float rawValue = baseArmorChange * this.armorChangeModifier * stacks;
        int retVal = (int) rawValue;
        float remainder = (rawValue - (int) rawValue) / stacks;

        // With zero stacks the loop never runs and the truncated value, 0, is returned.
        while (stacks-- > 0) {
            if (Random.value < remainder) {
                retVal++;
            }
        }
        return retVal;
    }

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	/// <summary>
	/// The copy keeps amount, lifetime, stack cap, id and spell-cast flag, but its scaling factor
	/// starts again at 1, and it gets no visual effect because no entity is passed.
	/// </summary>
	public override ITemporalModifier Instantiate () {
		return new ArmorChangeAdditiveEffect(this.statusEffect, this.armorChange, timeToLive, maxStacks, modifierId, null, fromSpellCast, specialFXOnSetup);
	}

    public override ISmartJson<BaseModifier> GetJson () {
        return new JsonArmorReductionEffect(this);
    }

    public bool IsFromSpellCast() {
        return this.fromSpellCast;
    }



    /// <summary>
    /// Serializable snapshot of the effect; the parameterless constructor lets a deserializer fill
    /// the public fields, and BuildOriginal rebuilds the effect through the protected JSON
    /// constructor.
    /// </summary>
    public class JsonArmorReductionEffect : JsonBaseTemporalModifier {
        public float armorChange;
        public float armorChangeModifier;
        public bool fromSpellCast;
        public BaseSpecialEffect.Id specialFXOnSetup;

        public JsonArmorReductionEffect() { }

        public JsonArmorReductionEffect(ArmorChangeAdditiveEffect modifier) : base (modifier) {
            this.armorChange = modifier.armorChange;
            this.armorChangeModifier = modifier.armorChangeModifier;
            this.fromSpellCast = modifier.fromSpellCast;
            this.specialFXOnSetup = modifier.specialFXOnSetup;
        }

        public override BaseModifier BuildOriginal() {
            return new ArmorChangeAdditiveEffect(this);
        }
    }
}
