/// <summary>
/// Attribute change that derives from BaseModifier directly, so it has no lifetime, stacks or
/// Instantiate. It stores an Attributes value, hands it out through Attributes.PoolAttributes, and
/// saves it in its JSON class.
/// </summary>
public class ChangeAttributesEffect : BaseModifier {

    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.ChangeAttributesEffect };

    protected Attributes attributes;

    public ChangeAttributesEffect(StatusEffect.Id statusEffect, Attributes attributes, ModifierId modifierId)
            : base (modifierId, statusEffect) {
        this.attributes = attributes;
    }

	protected ChangeAttributesEffect(JsonChangeAttributesEffect json) : base(json) {
		this.attributes = json.attributes;
	}

	public Attributes GetModifierValue()
	{
        // The stored attributes are passed through PoolAttributes rather than returned directly.
        return Attributes.PoolAttributes(attributes);
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson () {
		return new JsonChangeAttributesEffect(this);
	}


    /// <summary>
    /// Stores the attributes for BuildOriginal; the multiplicative subclass's JSON class extends
    /// it.
    /// </summary>
    public class JsonChangeAttributesEffect : JsonBaseModifier {
		public Attributes attributes;


		public JsonChangeAttributesEffect() { }

		public JsonChangeAttributesEffect(ChangeAttributesEffect modifier) : base (modifier) {
			this.attributes = modifier.attributes;
		}

        public override BaseModifier BuildOriginal() {
            return new ChangeAttributesEffect(this);
        }
    }
}
