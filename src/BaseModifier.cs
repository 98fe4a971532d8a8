/// <summary>
/// Common base for every modifier. It holds the modifier id and the status effect the modifier
/// shows as, and it declares the modifier types a subclass reports. Each subclass is paired with a
/// JSON snapshot class whose BuildOriginal rebuilds it. The JSON constructor copies both fields
/// back, so subclasses chain to it from their own JSON constructors.
/// </summary>
public abstract class BaseModifier : IModifier, IJsonSmartSerializable<BaseModifier> {

    protected ModifierId modifierId;
    protected StatusEffect.Id statusEffect;

    public abstract ModifierType[] GetModifierTypes();
    public abstract ISmartJson<BaseModifier> GetJson();


    protected BaseModifier(ModifierId modifierId, StatusEffect.Id statusEffect) {
        this.modifierId = modifierId;
        this.statusEffect = statusEffect;
    }

    protected BaseModifier(JsonBaseModifier json) {
        this.modifierId = json.modifierId;
        this.statusEffect = json.statusEffect;
    }

    /// <summary>
    /// Compares ModifierId values directly and hashes them by their integer value, for use as a
    /// dictionary or set comparer.
    /// </summary>
    public struct ModifierIdEnumComparer : System.Collections.Generic.IEqualityComparer<ModifierId> {
        public bool Equals (ModifierId x, ModifierId y) {
            return x == y;
        }

        public int GetHashCode(ModifierId obj) {
            return (int) obj;
        }
    }

    public StatusEffect.Id GetStatusEffect()
    {
        return this.statusEffect;
    }

    public ModifierId GetModifierId()
    {
		return this.modifierId;
    }


	public abstract class JsonBaseModifier : ISmartJson<BaseModifier> {
		public ModifierId modifierId;
		public StatusEffect.Id statusEffect;

		public abstract BaseModifier BuildOriginal();


		/// <summary>
		/// Parameterless constructor for deserializers; the fields are filled afterwards.
		/// </summary>
		public JsonBaseModifier() {}

		public JsonBaseModifier(BaseModifier modifier) {
			this.modifierId = modifier.modifierId;
			this.statusEffect = modifier.statusEffect;
		}
	}

}
