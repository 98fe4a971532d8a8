/// <summary>
/// Carries the Pinned modifier type with one stack for timeToLive ticks. UnPin clears it early by
/// calling TickStacks until IsAlive is false, without calling OnLastTick itself. Saving and loading
/// go through GetJson and the nested class's BuildOriginal.
/// </summary>
public class PinnedEffect : BaseTemporalModifier
{
	private static readonly ModifierType[] modTypes = {
		TemporalModifierType.Pinned
	};

	public PinnedEffect(StatusEffect.Id statusEffectId, int timeToLive, ModifierId modifierId) : base(statusEffectId, timeToLive, 1, modifierId)
	{

	}

	protected PinnedEffect(JsonPinnedEffect json) : base(json)
	{

	}

	public void UnPin(Entity e)
	{
		while (IsAlive())
		{
			TickStacks(e);
		}
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		return new PinnedEffect(statusEffect, timeToLive, modifierId);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonPinnedEffect(this);
	}

	public class JsonPinnedEffect : JsonBaseTemporalModifier
	{
		public JsonPinnedEffect() { }

		public JsonPinnedEffect(PinnedEffect modifier) : base(modifier) { }

		public override BaseModifier BuildOriginal()
		{
			return new PinnedEffect(this);
		}
	}
}
