/// <summary>
/// Attribute change that scales the current attributes instead of adding a fixed amount. It reuses
/// the attributes stored in its base as per-attribute factors and adds a percentage. It reports its
/// own modifier type, so it is handled apart from the additive base. ApplyEffect changes the given
/// attributes in place.
/// </summary>
public class ChangeAttributesMultiplicativeEffect : ChangeAttributesEffect {

    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.ChangeAttributesModEffect };

	protected float percentage;

    public ChangeAttributesMultiplicativeEffect(StatusEffect.Id statusEffect, Attributes attributes, float percentage, ModifierId modifierId)
            : base(statusEffect, attributes, modifierId) {
        this.percentage = percentage;
    }

	protected ChangeAttributesMultiplicativeEffect(JsonChangeAttributesMultiplicativeEffect json) : base(json) {
		this.percentage = json.percentage;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public void ApplyEffect(Attributes currentAttributes) {
		// The result of PoolAttributes on the current attributes is multiplied by the stored
		// attributes, then by the percentage, and added back into currentAttributes through
		// AddAndRelease.
		currentAttributes.AddAndRelease(Attributes.PoolAttributes(currentAttributes).MultiplyBy(this.attributes).MultiplyBy(percentage));
	}

	public override ISmartJson<BaseModifier> GetJson () {
		return new JsonChangeAttributesMultiplicativeEffect(this);
	}


    /// <summary>
    /// Extends the base JSON class, so the attributes and the base fields are saved along with the
    /// percentage.
    /// </summary>
    public class JsonChangeAttributesMultiplicativeEffect : JsonChangeAttributesEffect {
		public float percentage;


		public JsonChangeAttributesMultiplicativeEffect() { }

		public JsonChangeAttributesMultiplicativeEffect(ChangeAttributesMultiplicativeEffect modifier) : base (modifier) {
			this.percentage = modifier.percentage;
		}

        public override BaseModifier BuildOriginal() {
            return new ChangeAttributesMultiplicativeEffect(this);
        }
    }
}
