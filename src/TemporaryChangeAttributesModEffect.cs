/*
 * Temporal modifier that scales selected attributes by a factor. It stores an Attributes value
 * choosing which attributes change and a float amount, and ApplyEffect adds the scaled difference
 * onto the attributes passed in. Instantiate builds a new instance from the same settings. The
 * nested JSON class copies both fields out and rebuilds the modifier through the protected
 * constructor.
 */
using UnityEngine;

public class TemporaryChangeAttributesModEffect : BaseTemporalModifier
{
	private static readonly ModifierType[] modTypes = { TemporalModifierType.ChangeAttributesModEffect };

	float changeAttributesAmount;
	Attributes attributesChanged;


	public TemporaryChangeAttributesModEffect (int timeToLive, Attributes attributesChanged, float changeAttributesAmount, ModifierId modifierId, StatusEffect.Id statusEffectId) : base(statusEffectId, timeToLive, 1, modifierId)
	{
		this.changeAttributesAmount = changeAttributesAmount;
		this.attributesChanged = attributesChanged;
	}

	protected TemporaryChangeAttributesModEffect(JsonTemporaryChangeAttributesEffect json) : base(json)
	{
		this.changeAttributesAmount = json.changeAttributesAmount;
		this.attributesChanged = json.attributesChanged;
	}

	public override void TickStacks(Entity entity)
	{
		base.TickStacks(entity);
	}

	public float GetModifierValue()
	{
		return changeAttributesAmount;
	}

	public Attributes GetAttributesChanged()
	{
		return attributesChanged;
	}

	public void ApplyEffect(Attributes currentAttributes)
	{
        // Adds a pooled copy of the current attributes, scaled by attributesChanged and then by
        // amount − 1. For a current value of 10 scaled by 1 and an amount of 1.5, the copy becomes
        // 10 × 1 × 0.5 = 5 and the total 15; an amount of 1 adds nothing, and an amount below 1
        // lowers the value.
        currentAttributes.AddAndRelease(Attributes.PoolAttributes(currentAttributes).MultiplyBy(attributesChanged).MultiplyBy(changeAttributesAmount - 1));
	}

	public override ITemporalModifier Instantiate()
	{
		return new TemporaryChangeAttributesModEffect(timeToLive, attributesChanged, changeAttributesAmount, modifierId, statusEffect);
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonTemporaryChangeAttributesEffect(this);
	}

	public class JsonTemporaryChangeAttributesEffect : JsonBaseTemporalModifier
	{
		public float changeAttributesAmount;
		public Attributes attributesChanged;

		public JsonTemporaryChangeAttributesEffect()
		{
		}

		public JsonTemporaryChangeAttributesEffect(TemporaryChangeAttributesModEffect effect) : base(effect)
		{
			this.changeAttributesAmount = effect.changeAttributesAmount;
			this.attributesChanged = effect.attributesChanged;
		}
		public override BaseModifier BuildOriginal()
		{
			return new TemporaryChangeAttributesModEffect(this);
		}
	}
}
