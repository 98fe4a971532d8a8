/*
 * Lets an actor finish off a weakened adjacent NPC and grow stronger. DoAction picks a target
 * through GetPosibleTarget, starts a coroutine on the GameManager and returns at once with a fixed
 * energy use. The coroutine locks the actor's scheduling, deals damage equal to twice the target's
 * current hit points and plays the effects. After fxDuration it adds a stacking attribute
 * modifier, heals the actor by the absorbed amount and resizes its body by stack count, then
 * unlocks scheduling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConsumeAndGrow : ActiveTalent {

    protected int hpTriggerAmount;
    /// <summary>
    /// Compared against the target's HP-to-max-HP ratio; a target below it qualifies regardless of
    /// its absolute hit points.
    /// </summary>
    protected float relativeHPTriggerAmount;
    /// <summary>
    /// Scales a copy of the actor's fixed attributes to form each stack's bonus.
    /// </summary>
    protected float attributesModifier;
    protected int ttl;
    protected int maxStacks;

    protected BaseSpecialEffect.Id fxOnTarget;
    protected BaseSpecialEffect.Id fxOnActor;
    protected float fxDuration;

    public ConsumeAndGrow(TalentRepository.TalentId talendId, string i18nKey, string iconResource, int talentLvl)
        : base(talendId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {
        this.targetMinDistance = 1;
        this.targetMaxDistance = 1;
    }

    public ConsumeAndGrow SetSpecifics(int hpTriggerAmount, float relativeHPTriggerAmount, float attributesModifier, int ttl, int maxStacks,
        BaseSpecialEffect.Id fxOnTarget, BaseSpecialEffect.Id fxOnActor, float fxDuration, int cooldown) {
        this.hpTriggerAmount = hpTriggerAmount;
        this.attributesModifier = attributesModifier;
        this.ttl = ttl;
        this.maxStacks = maxStacks;

        this.fxOnTarget = fxOnTarget;
        this.fxOnActor = fxOnActor;
        this.cooldown = cooldown;
        this.relativeHPTriggerAmount = relativeHPTriggerAmount;
        this.fxDuration = fxDuration;

        return this;

    }

    protected override ActionResult DoAction(Entity actor) {

        Entity target = GetPosibleTarget(actor);

        if (target == null) {
            return new ActionResult(false, -1, this.actionType);
        }

        GameManager.instance.StartCoroutine(DoActionCoroutine(actor, target));
        // energyUsed is set explicitly to 1000 on the returned result, alongside the base cost
        // passed to the constructor.
        return new ActionResult(true, actionType.baseEnergyCost, actionType) {
            energyUsed = 1000,
            source = actionType 
        };
    }

    IEnumerator DoActionCoroutine(Entity actor, Entity target){

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        // Hit points are captured before the damage so the later heal uses the target's pre-hit
        // value.
        int hitPointsAbsorbed = target.hitPoints;

        try {
            actor.FaceToward(target.tile);
            target.ReduceHitPoints(actor, DamageType.NoneResistable, hitPointsAbsorbed * 2, 0, false, true, false, WeaponType.DamageType.NOT_PHYSICAL);

            if (this.fxOnTarget != BaseSpecialEffect.Id.NONE) {
                GameManager.instance.fxManager.CreateFXAndAttach(this.fxOnTarget, target.tile.gameObject);
            }

            if (this.fxOnActor != BaseSpecialEffect.Id.NONE) {
                GameManager.instance.fxManager.CreateFXAndAttach(this.fxOnActor, actor.gameObject);
            }
        } catch {
             GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        }

        yield return new WaitForSeconds(this.fxDuration);

        try {
            // The bonus is built from a pooled copy of the actor's fixed attributes multiplied by
            // attributesModifier, then wrapped in a modifier with ttl and maxStacks.
            Attributes attributes = Attributes.PoolAttributes(actor.fixedAttributes).MultiplyBy(this.attributesModifier);

            ChangeAttributesTemporalModifier status = new ChangeAttributesTemporalModifier(StatusEffect.Id.ConsumedAndGrown, attributes, ttl, maxStacks, ModifierId.ConsumedAndGrow);
            actor.AddTemporalModifier(status);
            actor.RecoverHitPoints(hitPointsAbsorbed);

            ChangeAttributesTemporalModifier consumeAndGrowStatus = actor.GetTemporalModifier(TemporalModifierType.ChangeAttributesEffect, ModifierId.ConsumedAndGrow) as ChangeAttributesTemporalModifier;
            if (consumeAndGrowStatus != null) {
                int stacks = consumeAndGrowStatus.GetAmountOfStacks();
                // The scale grows 12% per stack: 3 stacks give 1.36.
                actor.bodyHandler.ChangeSize(1f + 0.12f * stacks, true);
            }
            

        } catch {
             GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());

    }

    /// <summary>
    /// Scans the tiles within one step of the actor and returns the first non-object NPC that
    /// qualifies. The scan follows HashSet order, so it does not choose among several candidates in
    /// any fixed way.
    /// </summary>
    protected Entity GetPosibleTarget(Entity actor) {

        HashSet<Tile> around = Tile.GetAround(actor.tile, 1, true);

        foreach(Tile t in around) {

            if (t.HasEntity()) {

                if (t.entity is NPC && t.entity.entityTier.id != EntityTier.Id.Object) {

                    // With hpTriggerAmount 10 and actor level 5, a target with 15 or fewer hit
                    // points qualifies even if its ratio is high.
                    if (t.entity.GetHPtoMaxHPRatio() < this.relativeHPTriggerAmount || t.entity.hitPoints <= this.hpTriggerAmount + actor.level) {

                        return t.entity;

                    }
                }



            }

        }

        return null;

    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {

        avoidCastingForNTicks = 0;

        // The same target search as DoAction, so the AI casts only when a qualifying neighbour
        // exists.
        Entity target = GetPosibleTarget(npc);
        if(target != null) {

            DoActionAndUpdate(npc);
            avoidCastingForNTicks = this.cooldown;
            return true;
        }

        return false;
    }
}
