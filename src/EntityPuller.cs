/// <summary>
/// Once the owner's HP-to-max ratio drops strictly below hpRatioToTrigger,
/// ConditionCheckAndExecution adds a PullTowardsEffect lasting ttlOnceConditionsMet, with the
/// configured radius, pull per turn and effect. It then records a counter named by the prefix plus
/// the owner's unique id. AbilityWasUsed reads that counter, so later checks add no second pull.
/// The trigger depends on HP alone; no distance is checked.
/// </summary>
public class EntityPuller : PassiveTalent, IWhenConditiondAreMet {
	private static readonly string COUNTER_PREFIX = "devourer.pull";
	private static readonly ModifierType[] modTypes = { FixedModifierType.WhenConditionOnTickMets };

	protected int radius;
	protected int pullPerTurn;
	protected float hpRatioToTrigger;
	protected int ttlOnceConditionsMet;
	protected BaseSpecialEffect.Id fxId;

	public EntityPuller(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl) :
		base(id, i18nKey, iconResource, talentLvl) {
	}

	public EntityPuller WithSpecifics(int radius, int pullPerTurn, BaseSpecialEffect.Id fxId, float hpRatioToTrigger, int ttlOnceConditionsMet) {
		this.hpRatioToTrigger = hpRatioToTrigger;
		this.radius = radius;
		this.pullPerTurn = pullPerTurn;
		this.fxId = fxId;
		this.ttlOnceConditionsMet = ttlOnceConditionsMet;
		return this;
	}
	
	public static bool AbilityWasUsed(Entity actor) {
		return actor.GetCounterCount(COUNTER_PREFIX + actor.GetUniqueId ()) != 0;
	}

	public void ConditionCheckAndExecution(Entity entity) {
		if (MeetsConditions(entity) && !AbilityWasUsed(entity)) {
			BaseTemporalModifier pulling = new PullTowardsEffect (ModifierId.PullTowards, entity, ttlOnceConditionsMet,
				radius, pullPerTurn, fxId);
			entity.AddTemporalModifier (pulling);

			Counter counter = new Counter (COUNTER_PREFIX + entity.GetUniqueId ());
			entity.AddCounter (counter);
		}
	}

	public bool MeetsConditions(Entity e) {
		return e.GetHPtoMaxHPRatio() < hpRatioToTrigger;
	}

	public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}
	
	public override ModifierId GetModifierId() {
		return ModifierId.PullTowards;
	}
}
