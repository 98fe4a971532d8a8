/// <summary>
/// Carries the Invincibility modifier type on an entity for timeToLive ticks, capped at one stack,
/// with ticking left entirely to the base class. GetJson and the nested JSON class's BuildOriginal
/// form a save and load round trip, and Instantiate gives a fresh copy with the same lifetime and
/// id.
/// </summary>
public class InvincibilityEffect : BaseTemporalModifier
{
	private static readonly ModifierType[] modTypes = {
		TemporalModifierType.Invincibility
	};

	public InvincibilityEffect(int timeToLive, ModifierId modifierId) : base(StatusEffect.Id.Invincibility, timeToLive, 1, modifierId)
	{

	}

	protected InvincibilityEffect(JsonInvincibilityEffect json) : base(json)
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
		return new InvincibilityEffect(timeToLive, modifierId);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonInvincibilityEffect(this);
	}

	public class JsonInvincibilityEffect : JsonBaseTemporalModifier
	{
		public JsonInvincibilityEffect() { }

		public JsonInvincibilityEffect(InvincibilityEffect effect) : base(effect) { }

		public override BaseModifier BuildOriginal()
		{
			return new InvincibilityEffect(this);
		}
	}
}
