/// <summary>
/// Temporary effect that multiplies an item's armour value, reported as a float through
/// IValueModifier. The multiplier is fixed at construction and returned unchanged for whichever
/// owner asks. The effect has one stack, and Instantiate and the JSON class carry the lifetime,
/// multiplier, id and status effect.
/// </summary>
public class ChangeArmorValueMultiplicativeEffect : BaseTemporalModifier, IValueModifier<float> {

    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.ChangeItemArmorValueMultiplicative };

    private float armorValueMultChange;

    public ChangeArmorValueMultiplicativeEffect(int timeToLive, float armorValueMultChange, ModifierId modifierId, StatusEffect.Id statusEffect)
            : base(statusEffect, timeToLive, 1, modifierId) {
        this.armorValueMultChange = armorValueMultChange;
    }

	protected ChangeArmorValueMultiplicativeEffect(JsonChangeArmorValueMultiplicativeEffect json)  : base(json) {
		this.armorValueMultChange = json.armorValueMultChange;
	}

	/// <summary>
	/// Only delegates to the base stack ticking, with no extra rule.
	/// </summary>
	public override void TickStacks(Entity entity)
	{
		base.TickStacks(entity);
	}

    /// <summary>
    /// The owner argument is not consulted, so every entity gets the same multiplier.
    /// </summary>
    public float GetModifierValue(Entity mOwner)
    {
		return this.armorValueMultChange;
    }

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

    public override ITemporalModifier Instantiate () {
		return new ChangeArmorValueMultiplicativeEffect(this.timeToLive, this.armorValueMultChange, this.modifierId, this.statusEffect);
    }

    public override ISmartJson<BaseModifier> GetJson () {
        return new JsonChangeArmorValueMultiplicativeEffect(this);
    }



    /// <summary>
    /// Saves the multiplier alongside the base temporal fields so BuildOriginal can restore it.
    /// </summary>
    public class JsonChangeArmorValueMultiplicativeEffect : JsonBaseTemporalModifier {
		public float armorValueMultChange;

		public JsonChangeArmorValueMultiplicativeEffect() { }

		public JsonChangeArmorValueMultiplicativeEffect(ChangeArmorValueMultiplicativeEffect effect)  : base (effect) {
			this.armorValueMultChange = effect.armorValueMultChange;
		}

        public override BaseModifier BuildOriginal() {
            return new ChangeArmorValueMultiplicativeEffect(this);
        }
    }
}
