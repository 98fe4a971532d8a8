/*
 * Changes an entity's energy by a fixed amount per stack on each tick of a timed, stackable
 * effect. TickStacks lets the base class tick first, then applies the change scaled by the stack
 * count. Instantiate and the JSON form carry the status, amount, lifetime and stack cap.
 */
using UnityEngine;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;

public class ChangeEnergyOverTimeEffect : BaseTemporalModifier {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangeEnergyEffect
    };

    /// <summary>
    /// The change per stack per tick; a negative value drains energy.
    /// </summary>
    private int energyChange;
    #endregion

    #region Constructor
    public ChangeEnergyOverTimeEffect(StatusEffect.Id statusEffect, int energyChange, int timeToLive, int maxStacks, ModifierId modifierId) :
        base(statusEffect, timeToLive, maxStacks, modifierId) {
        
        this.energyChange = energyChange;
	}
	#endregion

	#region Methods
	#endregion

	#region Events
	public override void TickStacks(Entity entity) {
        base.TickStacks(entity);
		// Reads ttls.Count after base.TickStacks has run, so it uses the count left after that
		// call. Example: an energyChange of -2 with 3 stacks passes -6; with no stacks left it
		// passes 0.
		entity.ChangeEnergyAndInform(energyChange*ttls.Count);
	}
    #endregion

    public override ModifierType[] GetModifierTypes () {
        return modTypes;
    }
	
    #region Instantiate
    public override ITemporalModifier Instantiate () {
        return new ChangeEnergyOverTimeEffect(statusEffect, energyChange, timeToLive, maxStacks, modifierId);
	}
    #endregion
    
    #region Json

    protected ChangeEnergyOverTimeEffect(JsonChangeEnergyOverTimeEffect json) : base(json) {
        energyChange = json.energyChange;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangeEnergyOverTimeEffect(this);
    }

    public class JsonChangeEnergyOverTimeEffect : JsonBaseTemporalModifier {
        public int energyChange;

        public JsonChangeEnergyOverTimeEffect(){

        }
        public JsonChangeEnergyOverTimeEffect(ChangeEnergyOverTimeEffect modifier) :
            base(modifier) {
            energyChange = modifier.energyChange;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangeEnergyOverTimeEffect(this);
        }
    }
    #endregion
}
