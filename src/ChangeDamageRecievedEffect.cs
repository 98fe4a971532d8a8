/*
 * Scales the damage an entity receives when the incoming damage type is in its set, with a timed
 * life and one stack. ChangeDamageRecieved returns the damage times (1 + value) on a match and
 * returns it unchanged otherwise; it always sets ignoreMessage to false. The set is filled through
 * the fluent SetDamageTypes after construction. Clones get a copy of the set, while the JSON form
 * takes the same set object.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeDamageRecievedEffect : BaseTemporalModifier, IChangeDamageRecievedEffect {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeDamageRecieved
    };

    /// <summary>
    /// The damage types the effect reacts to; an entry of DamageType.Id.Any makes it match every
    /// incoming type.
    /// </summary>
    private HashSet<DamageType.Id> damageTypes;
    private float damageRecievedMultiplicativeModifier;
    #endregion
    
    #region Constructor
    /// <summary>
    /// A positive value shows the increased status, zero or negative the decreased one. The type set starts
    /// empty, so damage is left unchanged until SetDamageTypes adds types.
    /// </summary>
    public ChangeDamageRecievedEffect(int timeToLive, ModifierId modifierId, float damageRecievedMultiplicativeModifier) :
        base(damageRecievedMultiplicativeModifier > 0 ? StatusEffect.Id.IncreasedDamageRecievedMultiplicativeEffect : StatusEffect.Id.DecreasedDamageRecievedMultiplicativeEffect, timeToLive, 1, modifierId) {
        this.damageTypes = new HashSet<DamageType.Id>();
        this.damageRecievedMultiplicativeModifier = damageRecievedMultiplicativeModifier;
    }
    

    /// <summary>
    /// Adds to the existing set rather than replacing it, so calling it twice merges both lists and
    /// duplicates collapse.
    /// </summary>
    public ChangeDamageRecievedEffect SetDamageTypes(DamageType.Id[] damageTypes) {
        this.damageTypes.UnionWith(damageTypes);
        return this;
    }
    #endregion
    

    #region Events
    public override void TickStacks(Entity entity) {
        base.TickStacks(entity);
    }
    #endregion


    #region Action Event Implementations
    public float ChangeDamageRecieved(Entity entity, Entity attacker, float damage, DamageType damageType, out bool ignoreMessage) {
        ignoreMessage = false;
        // Example: with a value of 0.5, 10 damage becomes 15; -0.25 gives 7.5; -1 gives 0.
        if (damageTypes.Contains(damageType.GetId()) || damageTypes.Contains(DamageType.Id.Any))
            return damage * (1 + damageRecievedMultiplicativeModifier);
        else
            return damage;
    }
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #endregion

    #region Instantiate
    public override ITemporalModifier Instantiate() {
		// Copying into an array and then into the fresh set made by the new instance's constructor
		// gives the clone its own set. The clone also keeps specialEffectOnTick.
		DamageType.Id[] arr = new DamageType.Id[damageTypes.Count];
        damageTypes.CopyTo(arr);
        return new ChangeDamageRecievedEffect(timeToLive, modifierId, damageRecievedMultiplicativeModifier)
            .SetDamageTypes(arr)
            .WithSpecialEffectOnTick(specialEffectOnTick);
	}
    #endregion

    #region Json
    protected ChangeDamageRecievedEffect(JsonChangeDamageRecievedEffect json) :
        base(json) {
        damageRecievedMultiplicativeModifier = json.damageRecievedMultiplicativeModifier;
        // The loaded set object is used directly as this effect's set.
        damageTypes = json.damageTypeVulnerabilities;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeDamageRecievedEffect(this);
    }
    
    public class JsonChangeDamageRecievedEffect : JsonBaseTemporalModifier {
        public float damageRecievedMultiplicativeModifier;
        /// <summary>
        /// Filled with the effect's own set object, not a copy, so both refer to the same HashSet.
        /// </summary>
        public HashSet<DamageType.Id> damageTypeVulnerabilities;
        public JsonChangeDamageRecievedEffect() {

        }
        public JsonChangeDamageRecievedEffect(ChangeDamageRecievedEffect effect) :
            base(effect) {
            damageRecievedMultiplicativeModifier = effect.damageRecievedMultiplicativeModifier;
            damageTypeVulnerabilities = effect.damageTypes;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeDamageRecievedEffect(this);
        }
    }
    #endregion
}
