/// <summary>
/// Temporary effect that adds to or subtracts from critical hit damage, with one stack. The sign of
/// the amount decides the status effect it shows as. GetModifierValue returns the amount unchanged,
/// and Instantiate and the JSON class carry the lifetime, amount and id.
/// </summary>
public class ChangeCriticalDamageEffect : BaseTemporalModifier {

    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.ChangeCriticalDamage };

    private float criticalDamageAdditiveModifier;

    /// <summary>
    /// A positive amount shows as increased damage, and zero or a negative amount as decreased; for
    /// example, 0.25 gives Increased, while 0 or -0.25 gives Decreased.
    /// </summary>
    public ChangeCriticalDamageEffect(int timeToLive, float criticalDamageAdditiveModifier, ModifierId modifierId)
            : base(criticalDamageAdditiveModifier > 0f ? StatusEffect.Id.IncreasedCriticalDamageEffect : StatusEffect.Id.DecreasedCriticalDamageEffect,
                 timeToLive, 1, modifierId) {
        this.criticalDamageAdditiveModifier = criticalDamageAdditiveModifier;
    }

	/// <summary>
	/// The saved status effect is restored as is, not derived again from the amount.
	/// </summary>
	protected ChangeCriticalDamageEffect(JsonChangeCriticalDamageEffect json) : base(json) {
		this.criticalDamageAdditiveModifier = json.criticalDamageAdditiveModifier;
	}

	/// <summary>
	/// Only forwards to the base stack ticking.
	/// </summary>
	public override void TickStacks(Entity entity)
	{
		base.TickStacks(entity);
	}

	public float GetModifierValue()
	{
		return this.criticalDamageAdditiveModifier;
    }

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

    /// <summary>
    /// The status effect is recomputed from the sign here.
    /// </summary>
    public override ITemporalModifier Instantiate () {
        return new ChangeCriticalDamageEffect(timeToLive, criticalDamageAdditiveModifier, modifierId);
    }

    public override ISmartJson<BaseModifier> GetJson () {
        return new JsonChangeCriticalDamageEffect(this);
    }


    public class JsonChangeCriticalDamageEffect : JsonBaseTemporalModifier {
		public float criticalDamageAdditiveModifier;

		public JsonChangeCriticalDamageEffect() { }

		public JsonChangeCriticalDamageEffect(ChangeCriticalDamageEffect effect) : base (effect) {
			this.criticalDamageAdditiveModifier = effect.criticalDamageAdditiveModifier;
		}

        public override BaseModifier BuildOriginal() {
            return new ChangeCriticalDamageEffect(this);
        }
    }
}
