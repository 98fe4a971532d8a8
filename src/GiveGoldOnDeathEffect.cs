/// <summary>
/// A temporary status that carries no data of its own: it lasts timeToLive ticks under the
/// GiveGoldOnDeath status id and type, and its TickStacks and JSON class add nothing to the base
/// behaviour.
/// </summary>
public class GiveGoldOnDeathEffect : BaseTemporalModifier
{
	public class JsonGiveGoldOnDeathEffect : JsonBaseTemporalModifier
	{
		public JsonGiveGoldOnDeathEffect()
		{
		}

		public JsonGiveGoldOnDeathEffect(GiveGoldOnDeathEffect effect)
			: base(effect)
		{
		}

		public override BaseModifier BuildOriginal()
		{
			return new GiveGoldOnDeathEffect(this);
		}
	}

	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.GiveGoldOnDeath };

	/// <summary>
	/// The status id is fixed here, so callers supply only the lifetime and modifier id.
	/// </summary>
	public GiveGoldOnDeathEffect(int timeToLive, ModifierId modifierId)
		: base(StatusEffect.Id.GiveGoldOnDeath, timeToLive, 1, modifierId)
	{
	}

	protected GiveGoldOnDeathEffect(JsonGiveGoldOnDeathEffect json)
		: base(json)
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

	/// <summary>
	/// The copy keeps the current lifetime and modifier id.
	/// </summary>
	public override ITemporalModifier Instantiate()
	{
		return new GiveGoldOnDeathEffect(timeToLive, modifierId);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonGiveGoldOnDeathEffect(this);
	}
}
