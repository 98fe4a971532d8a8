/// <summary>
/// A permanent modifier that, when OnMissOrDodge is called, gives the passed entity a set amount of
/// energy and optionally attaches an FX to it; both values are set through chained setters and
/// saved by the nested JSON class.
/// </summary>
public class GiveEnergyOnDodgeOrMissEffect : BaseModifier
{
    public class JsonGiveEnergyOnDodgeOrMissEffect : JsonBaseModifier
    {
        public int energyRecover;

		public BaseSpecialEffect.Id fx;

		public JsonGiveEnergyOnDodgeOrMissEffect()
		{
		}

		public JsonGiveEnergyOnDodgeOrMissEffect(GiveEnergyOnDodgeOrMissEffect modifier)
			: base(modifier)
		{
			energyRecover = modifier.energyRecover;
			fx = modifier.fx;
		}

		public override BaseModifier BuildOriginal()
		{
			return new GiveEnergyOnDodgeOrMissEffect(this);
		}
	}

	private static readonly ModifierType[] modTypes = new ModifierType[1] { TemporalModifierType.GiveEnergyOnDodgeOrMiss };

	protected int energyRecover;

	protected BaseSpecialEffect.Id fx;

	public GiveEnergyOnDodgeOrMissEffect(StatusEffect.Id statusEffect, ModifierId modifierId)
		: base(modifierId, statusEffect)
	{
		// The defaults recover 1 energy and play no FX.
		energyRecover = 1;
		fx = BaseSpecialEffect.Id.NONE;
	}

	protected GiveEnergyOnDodgeOrMissEffect(JsonGiveEnergyOnDodgeOrMissEffect json)
		: base(json)
	{
		energyRecover = json.energyRecover;
		fx = json.fx;
	}

	public GiveEnergyOnDodgeOrMissEffect SetEnergyRecover(int energyRecover)
	{
		this.energyRecover = energyRecover;
		return this;
	}

	/// <summary>
	/// Returns this so it can be chained with SetEnergyRecover.
	/// </summary>
	public GiveEnergyOnDodgeOrMissEffect WithFX(BaseSpecialEffect.Id fx)
	{
		this.fx = fx;
		return this;
	}

	public void OnMissOrDodge(Entity e)
	{
		e.ChangeEnergyAndInform(energyRecover);
		// NONE disables the FX, so only the energy change happens.
		if (fx != BaseSpecialEffect.Id.NONE)
		{
			GameManager.instance.fxManager.CreateFXAndAttach(fx, e.gameObject);
		}
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

	public override ISmartJson<BaseModifier> GetJson()
	{
		return new JsonGiveEnergyOnDodgeOrMissEffect(this);
	}
}
