/// <summary>
/// Temporary effect that scales all damage an entity deals by a single factor, with at most one
/// stack. ChangeDamageDealt and ChangeAvgDamageDealt apply the same factor, so the average estimate
/// and the real hit move together. The nested JSON class saves the factor.
/// </summary>
public class ChangeAnyDamageDealtEffect : BaseTemporalModifier, IChangeDamageDealtEffect {

    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.ChangeDamageDealt };

    /// <summary>
    /// Multiplier on outgoing damage; for example, 1.2 turns 10 damage into 12 and 0.5 turns it
    /// into 5.
    /// </summary>
    protected float damageChangeModifier;

    public ChangeAnyDamageDealtEffect(ModifierId modifierId, StatusEffect.Id statusEffect, float damageChangeModifier, int ttl)
            : base(statusEffect, ttl, 1, modifierId) {
        this.damageChangeModifier = damageChangeModifier;
    }

	protected ChangeAnyDamageDealtEffect(JsonChangeAnyDamageDealtEffect json) : base (json) {
		if (json != null) {
			this.damageChangeModifier = json.damageChangeModifier;
		}
	}

	public float ChangeDamageDealt(Entity damageReciever, Entity perpetrator, float damage, DamageType damageType, out bool ignoreMessasge) {
      	// This effect never asks for the damage message to be suppressed.
      	ignoreMessasge = false;

        return damage * damageChangeModifier;
  	}

  	public float ChangeAvgDamageDealt(Entity perpetrator, float avgDamageVal, DamageType damageType) {
    	return avgDamageVal * damageChangeModifier;
  	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

    /// <summary>
    /// The copy reuses the id, status effect, factor and lifetime.
    /// </summary>
    public override ITemporalModifier Instantiate () {
		return new ChangeAnyDamageDealtEffect(modifierId, statusEffect, damageChangeModifier, timeToLive);
    }

    public override ISmartJson<BaseModifier> GetJson () {
        return new JsonChangeAnyDamageDealtEffect(this);
    }

    public class JsonChangeAnyDamageDealtEffect : JsonBaseTemporalModifier {
		public float damageChangeModifier;

		public JsonChangeAnyDamageDealtEffect() { }

		public JsonChangeAnyDamageDealtEffect(ChangeAnyDamageDealtEffect modifier) : base (modifier) {
			if (modifier != null) {
				this.damageChangeModifier = modifier.damageChangeModifier;
			}
		}

        /// <summary>
        /// Rebuilds through the protected constructor, which restores the base fields from the JSON
        /// and then the factor.
        /// </summary>
        public override BaseModifier BuildOriginal() {
            return new ChangeAnyDamageDealtEffect(this);
        }
    }

}
