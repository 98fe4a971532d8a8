/*
 * A timed, single-stack effect that changes field of view and flat miss chance. It can also keep a
 * special effect attached to an entity while it lasts. WithFXDuringDuration stores the effect id
 * and starts a coroutine on the game manager that waits, calls SetUp and refreshes line of sight.
 * SetUp attaches the effect and keeps the returned callback, which OnLastTick invokes with true
 * before refreshing line of sight again. The JSON form carries both changes and the effect id, but
 * not the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using SmartLocalization;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections;

public class ChangedVisionEffect : BaseTemporalModifier, IEffectHasLoadSetup {
    #region Fields
    private static readonly ModifierType[] modTypes = new ModifierType[] {
        TemporalModifierType.ChangedVisionEffect
    };

    protected float flatMissChanceChange;
	protected int fovChange;
	#endregion


	#region Constructor
	public ChangedVisionEffect(
        float flatMissChanceChange,
		int fovChange,
		int timeToLive,
        StatusEffect.Id statusEffectId,
        ModifierId modifierId) : base (statusEffectId, timeToLive, 1, modifierId) {

        this.flatMissChanceChange = flatMissChanceChange;
		this.fovChange = fovChange;
        // NONE makes SetUp attach nothing until WithFXDuringDuration sets an id.
        this.perpetualFX = BaseSpecialEffect.Id.NONE;
	}
	#endregion

	#region "Fluent" setters
    protected BaseSpecialEffect.Id perpetualFX;
    
    /// <summary>
    /// Null until SetUp attaches an effect; OnLastTick skips it while it is null.
    /// </summary>
    private Action<bool> DestroyFXAction;

    public ChangedVisionEffect WithFXDuringDuration(BaseSpecialEffect.Id perpetualFX, float secondsForSetup, Entity entityForSetup) {
        this.perpetualFX = perpetualFX;

        // The effect is attached only after the delay, so this method returns before SetUp runs.
        GameManager.instance.StartCoroutine(SetupAfterXSeconds(secondsForSetup, entityForSetup));
        return this;
    }

    IEnumerator SetupAfterXSeconds(float secondsForSetup, Entity entityForSetup) {
        yield return new WaitForSeconds(secondsForSetup);
        // Called even for a null entity, since SetUp checks for null itself.
        SetUp(entityForSetup);

        if (entityForSetup != null) {
            entityForSetup.UpdateLoS();
        }
    }
	#endregion

	#region Find Effect Scripts
	#endregion
	
	#region Methods
	public int GetFieldOfViewChange() {
        return fovChange;
    }
    
	public float GetMissChanceChange() { 
		return flatMissChanceChange;
	}
	#endregion

	#region Events
	public override void OnLastTick(Entity entity) {
        base.OnLastTick(entity);
        if (DestroyFXAction != null) {
            DestroyFXAction.Invoke(true);
        }
        if (entity != null) {
            // Line of sight is recomputed at expiry.
            entity.UpdateLoS();
        }
    }
    #endregion

    public void SetUp(Entity e) {
        // With a null entity or NONE, nothing is attached and the callback stays null.
        if (e != null && perpetualFX != BaseSpecialEffect.Id.NONE) {
            DestroyFXAction = GameManager.instance.fxManager.CreateFXAndAttach(perpetualFX, e.gameObject);
        }
    }
    public override ModifierType[] GetModifierTypes() {
        return modTypes;
    }
    #region Instantiate
    public override ITemporalModifier Instantiate() {
		// The copy starts with perpetualFX set to NONE by the constructor and has no callback.
		return new ChangedVisionEffect(flatMissChanceChange, fovChange, timeToLive, statusEffect, modifierId);
	}
	#endregion
    
    
    #region Json

    protected ChangedVisionEffect(JsonChangedVisionEffect json) : base(json) {
        flatMissChanceChange = json.flatMissChanceChange;
        fovChange = json.fovChange;
        // DestroyFXAction is not restored from JSON; it stays null until SetUp runs.
        perpetualFX = json.perpetualFX;
    }

    public override ISmartJson<BaseModifier> GetJson() {
        return new JsonChangedVisionEffect(this);
    }

    public class JsonChangedVisionEffect : JsonBaseTemporalModifier {
        public float flatMissChanceChange;
        public int fovChange;
        public BaseSpecialEffect.Id perpetualFX;


        public JsonChangedVisionEffect() {

        }
        public JsonChangedVisionEffect(ChangedVisionEffect modifier) :
            base(modifier) {
            flatMissChanceChange = modifier.flatMissChanceChange;
            fovChange = modifier.fovChange;
            perpetualFX = modifier.perpetualFX;
        }

        public override BaseModifier BuildOriginal() {
            return new ChangedVisionEffect(this);
        }
    }
    #endregion
}
