/// <summary>
/// Carries the Invisibility modifier type for timeToLive ticks with a one-stack cap, adding nothing
/// to the base tick. Saving goes through GetJson, loading goes through the nested class's
/// BuildOriginal and the protected JSON constructor, and Instantiate copies lifetime and id into a
/// new instance.
/// </summary>
public class InvisibilityEffect : BaseTemporalModifier
{
	private static readonly ModifierType[] modTypes = { TemporalModifierType.Invisibility };

	public InvisibilityEffect(int timeToLive, ModifierId modifierId) : base(StatusEffect.Id.Invisibility, timeToLive, 1, modifierId)
	{

	}

	protected InvisibilityEffect(JsonInvisibilityEffect json) : base(json)
	{

	}

	public override void TickStacks(Entity entity)
	{
		base.TickStacks(entity);
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		return new InvisibilityEffect(timeToLive, modifierId);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonInvisibilityEffect(this);
	}

	public class JsonInvisibilityEffect : JsonBaseTemporalModifier
	{
		public JsonInvisibilityEffect() { }

		public JsonInvisibilityEffect(InvisibilityEffect effect) : base(effect) { }

		public override BaseModifier BuildOriginal()
		{
			return new InvisibilityEffect(this);
		}
	}
}
