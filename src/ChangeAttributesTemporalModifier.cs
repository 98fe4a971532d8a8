/*
 * Applies an attribute change that scales with the number of active stacks. The change is held in
 * a ChangeAttributesEffect, while ticking and stacking come from BaseTemporalModifier.
 */
using UnityEngine;

public class ChangeAttributesTemporalModifier : BaseTemporalModifier {

	private static readonly ModifierType[] modTypes = {
		TemporalModifierType.ChangeAttributesEffect
	};

	private ChangeAttributesEffect effect;

	public ChangeAttributesTemporalModifier(StatusEffect.Id statusEffect, Attributes attributes, int timeToLive, int maxStacks, ModifierId modifierId)
		: base(statusEffect, timeToLive, maxStacks, modifierId) {
		effect = new ChangeAttributesEffect(statusEffect, attributes, modifierId);
	}

	protected ChangeAttributesTemporalModifier(JsonChangeAttributesEffect json) : base(json) {
		// The as cast yields null when the rebuilt effect is not a ChangeAttributesEffect.
		this.effect = json.effect.BuildOriginal() as ChangeAttributesEffect;
	}

	/// <summary>
	/// MultiplyBy changes the Attributes returned by effect.GetModifierValue in place; +2 strength
	/// with 3 stacks gives +6, and with no stacks left every value is 0.
	/// </summary>
	public Attributes GetModifierValue() {
		return effect.GetModifierValue().MultiplyBy(ttls.Count);
	}

	public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	/// <summary>
	/// Builds a new modifier with one stack from the same status effect, attribute value, lifetime,
	/// cap and id.
	/// </summary>
	public override ITemporalModifier Instantiate() {
		return new ChangeAttributesTemporalModifier(statusEffect, effect.GetModifierValue(), timeToLive, maxStacks, modifierId);
	}

	public override ISmartJson<BaseModifier> GetJson() {
		return new JsonChangeAttributesEffect(this);
	}

	public class JsonChangeAttributesEffect : JsonBaseTemporalModifier {
		public ISmartJson<BaseModifier> effect;

		public JsonChangeAttributesEffect() {

		}

		public JsonChangeAttributesEffect(ChangeAttributesTemporalModifier modifier) : base(modifier) {
			this.effect = modifier.effect.GetJson();
		}

		public override BaseModifier BuildOriginal() {
			return new ChangeAttributesTemporalModifier(this);
		}
	}
}
