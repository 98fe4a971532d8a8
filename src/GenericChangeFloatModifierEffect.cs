/// <summary>
/// A permanent modifier that holds one float and reports it under whatever modifier type it was
/// built with, so the same class can serve any float-valued stat; its JSON class saves and restores
/// the float.
/// </summary>
public class GenericChangeFloatModifierEffect : BaseModifier, IValueModifier<float>, IModifier
{
	public class JsonGenericChangeFloatModifierEffect : JsonBaseModifier
	{
		public float valueChange;

		public JsonGenericChangeFloatModifierEffect()
		{
		}

		public JsonGenericChangeFloatModifierEffect(GenericChangeFloatModifierEffect modifier)
			: base(modifier)
		{
			valueChange = modifier.valueChange;
		}

		public override BaseModifier BuildOriginal()
		{
			return new GenericChangeFloatModifierEffect(this);
		}
	}

	private float valueChange;

	private ModifierType modType;

	public GenericChangeFloatModifierEffect(StatusEffect.Id statusEffect, float valueChange, ModifierId modifierId, ModifierType modType)
		: base(modifierId, statusEffect)
	{
		this.valueChange = valueChange;
		this.modType = modType;
	}

	protected GenericChangeFloatModifierEffect(JsonGenericChangeFloatModifierEffect json)
		: base(json)
	{
		valueChange = json.valueChange;
	}

	public float GetModifierValue()
	{
		return valueChange;
	}

	/// <summary>
	/// The owner is ignored; the result is always the stored value.
	/// </summary>
	public float GetModifierValue(Entity mOwner)
	{
		return GetModifierValue();
	}

	public override ModifierType[] GetModifierTypes()
	{
		// Allocates a new one-element array on each call, holding the type given to the
		// constructor.
		return new ModifierType[1] { modType };
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonGenericChangeFloatModifierEffect(this);
	}
}
