/// <summary>
/// Temporary effect that scales all damage an entity receives by one factor, with a single stack.
/// ChangeDamageRecieved multiplies the incoming amount and never suppresses the damage message.
/// Instantiate and the nested JSON class carry the factor together with the id, status effect and
/// lifetime.
/// </summary>
public class ChangeAnyDamageRecievedEffect : BaseTemporalModifier, IChangeDamageRecievedEffect {

    private static readonly ModifierType[] modTypes = new ModifierType[]{ TemporalModifierType.ChangeDamageRecieved };

    /// <summary>
    /// Multiplier on incoming damage; for example, 0.5 turns 20 damage into 10 and 1.5 turns it
    /// into 30, while 0 removes all of it.
    /// </summary>
    protected float damageChangeModifier;

    public ChangeAnyDamageRecievedEffect(ModifierId modifierId, StatusEffect.Id statusEffect, float damageChangeModifier, int ttl)
            : base(statusEffect, ttl, 1, modifierId) {
        this.damageChangeModifier = damageChangeModifier;
    }

	protected ChangeAnyDamageRecievedEffect(JsonChangeAnyDamageRecievedEffect json) : base (json) {
		if (json != null) {
			this.damageChangeModifier = json.damageChangeModifier;
		}
	}

	public float ChangeDamageRecieved(Entity entity, Entity attacker, float damage, DamageType damageType, out bool ignoreMessasge) {
		ignoreMessasge = false;
        return damage * damageChangeModifier;
	}

	public override ModifierType[] GetModifierTypes()
	{
		return modTypes;
	}

    public override ITemporalModifier Instantiate () {
		return new ChangeAnyDamageRecievedEffect(modifierId, statusEffect, damageChangeModifier, timeToLive);
    }

    public override ISmartJson<BaseModifier> GetJson () {
        return new JsonChangeAnyDamageRecievedEffect(this);
    }

    /// <summary>
    /// Serialized form that stores only the factor beyond the base fields; BuildOriginal rebuilds
    /// the effect through the protected constructor.
    /// </summary>
    public class JsonChangeAnyDamageRecievedEffect : JsonBaseTemporalModifier {
		public float damageChangeModifier;

		public JsonChangeAnyDamageRecievedEffect() { }

		public JsonChangeAnyDamageRecievedEffect(ChangeAnyDamageRecievedEffect modifier) : base (modifier) {
			if (modifier != null) {
				this.damageChangeModifier = modifier.damageChangeModifier;
			}
		}

        public override BaseModifier BuildOriginal() {
            return new ChangeAnyDamageRecievedEffect(this);
        }
    }
}
