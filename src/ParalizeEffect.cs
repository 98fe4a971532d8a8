/// <summary>
/// Each tick changes the entity's energy by its own negation minus one, so an energy of 40 is
/// changed by -41 to reach -1, and then runs the base tick. Stacks and lifetime come from the
/// constructor. The nested JSON class carries only the base data through its constructor and
/// BuildOriginal.
/// </summary>
public class ParalizeEffect : BaseTemporalModifier
{
	private static readonly ModifierType[] modTypes = {
		TemporalModifierType.Paralized
	};

	public ParalizeEffect(StatusEffect.Id statusEffect, int timeToLive, int maxStacks, ModifierId modifierId) : base (statusEffect, timeToLive, maxStacks, modifierId)
	{

	}

	protected ParalizeEffect(JsonParalizeEffect json) : base(json)
	{

	}

	public override void TickStacks(Entity entity)
	{
		entity.ChangeEnergyBy(-entity.energy - 1);
		base.TickStacks(entity);
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ITemporalModifier Instantiate()
	{
		return new ParalizeEffect(statusEffect, timeToLive, maxStacks, modifierId);
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonParalizeEffect(this);
	}

	public class JsonParalizeEffect : JsonBaseTemporalModifier
	{
		public float energyChangePercentage;

		public JsonParalizeEffect() { }

		public JsonParalizeEffect(ParalizeEffect modifier) : base(modifier) { }

		public override BaseModifier BuildOriginal()
		{
			return new ParalizeEffect(this);
		}
	}
}
