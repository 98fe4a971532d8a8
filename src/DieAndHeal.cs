/*
 * Sacrifices the actor to heal nearby friendly entities. GetPossibleTargets selects non-enemy,
 * non-object, non-spawn entities in view within reach. DoAction locks the actor's scheduling and,
 * if any target exists, starts a coroutine and returns the base energy cost. The coroutine plays
 * effects, heals each target from the actor's hit points up to the target's missing health and
 * runs an optional callback. It then unlocks scheduling and force-kills the actor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DieAndHeal : ActiveTalent {

    protected float healthTransferRate;
    protected BaseSpecialEffect.Id fxOnTarget;
    protected BaseSpecialEffect.Id fxOnActor;
    /// <summary>
    /// Used both as the wait after the actor effect and as the wait before each target's heal.
    /// </summary>
    protected float fxTimes;
    /// <summary>
    /// Receives the actor and each healed target, called after that target's heal.
    /// </summary>
    protected Action<Entity, Entity> ApplyOnTarget;


    public DieAndHeal(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl)
            : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 1) {

        actionNeedsTarget = false;
        this.fxOnActor = BaseSpecialEffect.Id.NONE;
        this.fxOnTarget = BaseSpecialEffect.Id.NONE;


    }
    public DieAndHeal WithSpecifics(float healthTransferRate, BaseSpecialEffect.Id fxOnActor, BaseSpecialEffect.Id fxOnTarget, float fxDelayFromActorToTarget) {
        this.healthTransferRate = healthTransferRate;
        this.fxOnActor = fxOnActor;
        this.fxOnTarget = fxOnTarget;
        this.fxTimes = fxDelayFromActorToTarget;
        return this;
    }

    public DieAndHeal AndApplyOnTargetsHit(Action<Entity, Entity> ApplyOnTarget) {
        this.ApplyOnTarget = ApplyOnTarget;
        return this;
    }

    protected List<Entity> GetPossibleTargets(Entity actor) {

        List<Entity> mightGetHealed = new List<Entity>(actor.entitiesInView);
        return mightGetHealed.FindAll(
            e => !e.IsEnemy(actor)
            && e.entityTier.id != EntityTier.Id.Object
            && e.entityTier.id != EntityTier.Id.Spawn
            && Tile.EightSideDistance(actor.tile, e.tile) <= 1 + ((e.GetSize() == 3) ? 1 : 0));
    }

    protected override ActionResult DoAction(Entity actor) {

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        List<Entity> targets = GetPossibleTargets(actor);

        // Scheduling is locked first, so this early exit must unlock it again.
        if (targets.Count <= 0) {
            GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
            ActionResult result = new ActionResult(false, -1, actionType);
            return result;
        }

        actor.RemoveStealth();
        actor.StartCoroutine(DoActionCoroutine(actor, targets));

        return new ActionResult(true, actionType.baseEnergyCost, actionType);

    }

    IEnumerator DoActionCoroutine(Entity actor, List<Entity> targets) {

        if (this.fxOnActor != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAt(this.fxOnActor, actor.transform.position);
        }

        yield return new WaitForSeconds(this.fxTimes);

        foreach (Entity target in targets) {

            if (target != null) {

                if (this.fxOnTarget != BaseSpecialEffect.Id.NONE) {
                    GameManager.instance.fxManager.CreateFXAndAttach(this.fxOnTarget, target.gameObject);
                }

                yield return new WaitForSeconds(this.fxTimes);

                // With 40 actor hit points and rate 0.5, the heal is at most 20; a target missing
                // 12 gets 12. Actor hit points are read again for each target after the wait.
                int maxHealed = Mathf.RoundToInt(actor.hitPoints * this.healthTransferRate);
                int amountHealed = Mathf.Min(maxHealed, target.maxHitPoints - target.hitPoints);
                target.RecoverHitPoints(amountHealed);

                if (this.ApplyOnTarget != null) {
                    this.ApplyOnTarget(actor, target);
                }

            }
        }
        // Scheduling is released before the kill, so the actor's last step happens after the
        // unlock.
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        actor.ForceKill(null, false, true);
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {

        avoidCastingForNTicks = 0;

        List<Entity> targets = GetPossibleTargets(npc);

        if (targets.Count >= 1) {
            DoActionAndUpdate(npc);
            return true;
        }

        return false;
    }

}
