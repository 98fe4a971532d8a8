/*
 * Deals area damage around a targeted tile after optional effects. Builder methods set range,
 * radius, damage dice, per-level scaling, effects and a follow-up callback. DoAction starts the
 * coroutine, refreshes the player's line of sight and returns the base talent cost. The coroutine
 * locks the actor's scheduling and plays the self and target effects with optional waits. It rolls
 * one damage value, applies it to the target tile's entity and a scaled amount to each entity on
 * the tiles around, runs the callback after a delay and unlocks scheduling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoAoeDamageOnLocation : ActiveTalent {

    protected int radius;
    /// <summary>
    /// Multiplier for damage to the entities on the area tiles; values below 1 also change a flag
    /// passed to ReduceHitPoints.
    /// </summary>
    protected float damageModOnNoneCentralTile;

    protected int baseDamage;
    /// <summary>
    /// Defaults are a base of 1 and a single d1, so an unconfigured talent still deals a small
    /// amount of damage.
    /// </summary>
    protected Dice[] diceDamage;
    protected float baseDamageChangePerLevel;
    protected Dice[] diceDamageChangePerLevel;

    protected Action<Tile, Entity> ActionOnLocationWithActor;
    protected float timeToTriggerAction;

    protected BaseSpecialEffect.Id fxOnSelf;
    protected BaseSpecialEffect.Id fxOnTarget;
    protected float timeBetweenFX;
    protected float timeAfterTargetFX;

    protected DamageType damageType;

    public DoAoeDamageOnLocation(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, int cooldown)
            : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, cooldown) {

        this.actionNeedsTarget = true;
        // The talent targets a tile rather than an entity, so an empty tile is a valid aim point.
        this.targetsEntities = false;
        this.targetMaxDistance = 1;
        this.targetMinDistance = 1;

        this.radius = 1;
        this.baseDamage = 1;
        this.diceDamage = new Dice[] { Dice.d1 };
        this.baseDamageChangePerLevel = 0;
        // Null per-level dice are passed to Dice.RollSeveral along with the actor's level.
        this.diceDamageChangePerLevel = null;
        this.ActionOnLocationWithActor = null;
        this.timeToTriggerAction = 0;

        this.fxOnSelf = BaseSpecialEffect.Id.NONE;
        this.fxOnTarget = BaseSpecialEffect.Id.NONE;
        this.timeBetweenFX = 0;
        this.timeAfterTargetFX = 0;
    }

    public DoAoeDamageOnLocation WithSpecifics(int range, int radius, int baseDamage, Dice[] diceDamage, float baseDamageChangePerLevel, Dice[] diceDamageChangePerLevel, float damageModOnNoneCentralTile, DamageType damageType) {

        this.targetMaxDistance = range;
        this.radius = radius;
        this.damageModOnNoneCentralTile = damageModOnNoneCentralTile;

        this.baseDamage = baseDamage;
        this.diceDamage = diceDamage;
        this.baseDamageChangePerLevel = baseDamageChangePerLevel;
        this.diceDamageChangePerLevel = diceDamageChangePerLevel;

        this.damageType = damageType;
        return this;
    }

    public DoAoeDamageOnLocation WithFX(BaseSpecialEffect.Id fxOnSelf, BaseSpecialEffect.Id fxOnTarget, float timeBetweenFX, float timeAfterTargetFX) {

        this.fxOnSelf = fxOnSelf;
        this.fxOnTarget = fxOnTarget;

        this.timeBetweenFX = timeBetweenFX;
        this.timeAfterTargetFX = timeAfterTargetFX;
        return this;
    }

    public DoAoeDamageOnLocation WithActionAfterHit(Action<Tile, Entity> actionOnLocationWithActor, float timeToTriggerAction) {
        this.ActionOnLocationWithActor = actionOnLocationWithActor;
        this.timeToTriggerAction = timeToTriggerAction;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        actor.StartCoroutine(DoActionCoroutine(actor));
        ActionResult actionResult = new ActionResult(true, ActionType.TalentAction.baseEnergyCost, ActionType.TalentAction);

        if (GameManager.instance.player != null) {
            GameManager.instance.player.UpdateLoS();
        }

        return actionResult;

    }

    IEnumerator DoActionCoroutine(Entity actor) {

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        Tile tagetTile = actor.targetedTile;
        HashSet<Tile> aoeDamageLocation = Tile.GetAround(tagetTile, this.radius, true);

        if (this.fxOnSelf != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAndAttach(this.fxOnSelf, actor.gameObject);
        }

        if (this.timeBetweenFX > 0) {
            yield return new WaitForSeconds(this.timeBetweenFX);
        }

        if (this.fxOnTarget != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAt(this.fxOnTarget, tagetTile.transform.position);
        }

        if (this.timeAfterTargetFX > 0) {
            yield return new WaitForSeconds(this.timeAfterTargetFX);
        }

        // Rolled once per cast: base + dice + per-level flat bonus × level + per-level dice rolled
        // by level. With base 5, dice total 4, 0.5 per level and level 6, the flat part is 12
        // before the per-level dice.
        float damage = this.baseDamage + Dice.RollSeveral(this.diceDamage) + this.baseDamageChangePerLevel * actor.level + Dice.RollSeveral(this.diceDamageChangePerLevel, actor.level);

        if (tagetTile.HasEntity()) {
            tagetTile.entity.ReduceHitPoints(actor, this.damageType, Mathf.RoundToInt(damage), 0, true, WeaponType.DamageType.NOT_PHYSICAL);
        }

        foreach (Tile t in aoeDamageLocation) {

            if (t.HasEntity()) {

                // Every entity on the area tiles takes the rounded product of damage and the
                // modifier: 12 damage with 0.5 gives 6.
                t.entity.ReduceHitPoints(actor, this.damageType, Mathf.RoundToInt(damage * this.damageModOnNoneCentralTile), 0, this.damageModOnNoneCentralTile < 1f ? false : true, WeaponType.DamageType.NOT_PHYSICAL);

            }

        }

        if (this.timeToTriggerAction > 0) {
            yield return new WaitForSeconds(this.timeToTriggerAction);
        }

        // The callback gets the targeted tile and the actor after the optional delay, before
        // scheduling is unlocked.
        ActionOnLocationWithActor?.Invoke(tagetTile, actor);

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());

    }

 
}
