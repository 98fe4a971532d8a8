/// <summary>
/// Temporary effect that changes critical hit chance by a multiplier, with one stack. The sign of
/// the multiplier decides which status effect it shows as. GetModifierValue returns the multiplier
/// unchanged for the code that applies it.
/// </summary>
public class ChangeCriticalChanceEffect : BaseTemporalModifier {

    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.ChangeCriticalChance };

    private float criticalChanceMultModifier;

    /// <summary>
    /// A positive multiplier shows as increased chance, and zero or a negative value shows as
    /// decreased; for example, 0.5 gives Increased, while -0.2 or 0 gives Decreased.
    /// </summary>
    public ChangeCriticalChanceEffect(int timeToLive, float criticalChanceMultModifier, ModifierId modifierId)
            : base(criticalChanceMultModifier > 0f ? StatusEffect.Id.IncreasedCriticalChanceEffect : StatusEffect.Id.DecreasedCriticalChanceEffect,
                 timeToLive, 1, modifierId) {
        this.criticalChanceMultModifier = criticalChanceMultModifier;
    }

	/// <summary>
	/// The status effect comes from the saved base fields and is not recomputed from the sign.
	/// </summary>
	protected ChangeCriticalChanceEffect(JsonChangeCriticalChanceEffect json) : base(json) {
		this.criticalChanceMultModifier = json.criticalChanceMultModifier;
	}

	public override void TickStacks(Entity entity)
	{
		base.TickStacks(entity);
	}

	public float GetModifierValue()
	{
        return criticalChanceMultModifier;
    }

    /// <summary>
    /// The copy's status effect is chosen again from the sign by the public constructor.
    /// </summary>
    public override ITemporalModifier Instantiate () {
        return new ChangeCriticalChanceEffect(timeToLive, criticalChanceMultModifier, modifierId);
    }

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

    public override ISmartJson<BaseModifier> GetJson () {
        return new JsonChangeCriticalChanceEffect(this);
    }



    public class JsonChangeCriticalChanceEffect : JsonBaseTemporalModifier {
		public float criticalChanceMultModifier;

		public JsonChangeCriticalChanceEffect() { }

		public JsonChangeCriticalChanceEffect(ChangeCriticalChanceEffect effect) : base (effect) {
			this.criticalChanceMultModifier = effect.criticalChanceMultModifier;
		}

        public override BaseModifier BuildOriginal() {
            return new ChangeCriticalChanceEffect(this);
        }
    }
}
