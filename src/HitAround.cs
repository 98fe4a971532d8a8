/*
 * Performs an area melee talent that strikes each entity in range around the actor one after
 * another, with paced visual effects. DoAction locks the actor's scheduling, snapshots the targets
 * in range and starts DoActionCoroutine. The coroutine removes the sprint status and stealth,
 * plays the effects and melee-attacks each remaining target, then unlocks. An optional callback
 * runs on each target that was damaged. GetAreaOfEffect exposes the tiles around the actor within
 * the same range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitAround : ActiveTalent, IAOEAction  {

    protected float damageModifier;
    protected float fxDelay;
    protected float hitFXDelay;
    protected int maxRange;
    protected BaseSpecialEffect.Id fxOnActor;
    protected BaseSpecialEffect.Id fxOnTargets;
    protected System.Action<Entity, Entity> ApplyOnTarget;
    protected int minTargetsForAI;

    public HitAround(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl)
        : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {
        actionNeedsTarget = false;
        fxOnActor = BaseSpecialEffect.Id.NONE;
        fxOnTargets = BaseSpecialEffect.Id.NONE;
        // The AI default requires at least two targets in range.
        minTargetsForAI = 2;
    }

    public HitAround WithSpecifics(float damageModifier, float fxDelay, float hitFXDelay, int maxRange, int cooldown, BaseSpecialEffect.Id fxOnActor, BaseSpecialEffect.Id fxOnTargets) {
        this.damageModifier = damageModifier;
        this.cooldown = cooldown;
        this.hitFXDelay = hitFXDelay;
        this.fxDelay = fxDelay;
        this.maxRange = maxRange;
        this.fxOnActor = fxOnActor;
        this.fxOnTargets = fxOnTargets;
        return this;
    }


    public HitAround WithSpecificAmountOfMinTargetsForAI(int minTargetsForAI) {
        this.minTargetsForAI = minTargetsForAI;
        return this;
    }

    public HitAround AndApplyOnTargetsHit(System.Action<Entity, Entity> ApplyOnTarget) {
        this.ApplyOnTarget = ApplyOnTarget;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        // The lock is taken here, before the coroutine starts, and released only at the
        // coroutine's end.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        // Targets are fixed at cast time, so an entity that enters range during the delays is not
        // hit.
        List<Entity> targets = new List<Entity>(Tile.AdquireTargetsInRange(actor, maxRange));
        actor.StartCoroutine(DoActionCoroutine(actor, targets));

        ActionResult result = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);
        actor.RemoveStealth();
        result.source = actionType;
        return result;
    }


    public HashSet<Tile> GetAreaOfEffect(Entity e) {
        return Tile.GetAround(e.tile, maxRange, false);
    }

    private IEnumerator DoActionCoroutine(Entity actor, List<Entity> targets) {
        actor.RemoveTemporalModifiersByStatusEffect(StatusEffect.Id.AssassinsSprint);
        actor.RemoveStealth();
        if (fxOnActor != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAndAttach(fxOnActor, actor.gameObject);
        }

        // The delays are unconditional and add up: fxDelay 0.3 plus hitFXDelay 0.2 over three
        // targets takes about 0.9 seconds.
        yield return new WaitForSeconds(fxDelay);

        foreach (Entity target in targets) {
            // Skips targets that became null during the waits.
            if (target != null) {
                if (fxOnTargets != BaseSpecialEffect.Id.NONE) {
                    GameManager.instance.fxManager.CreateBlastFXAt(fxOnTargets, actor.tile, target.gameObject);
                }

                yield return new WaitForSeconds(hitFXDelay);

                bool wasDamaged = actor.MeleeAttack(target, damageModifier, false, true, actor.currentlyEquiped.GetMeleeAttackingItems(), 3f);
                // The callback receives the actor first and the target second, and runs only for
                // hits that dealt damage.
                if (wasDamaged && ApplyOnTarget != null) {
                    ApplyOnTarget(actor, target);
                }
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {
        avoidCastingForNTicks = 0;
        List<Entity> targets = new List<Entity>(Tile.AdquireTargetsInRange(npc, maxRange));
        // The target count here comes from its own range search, separate from the one DoAction
        // makes when casting.
        if ((npc.currentTarget != null) && (targets.Count >= minTargetsForAI)) {
            DoActionAndUpdate(npc);
            return true;
        }
        return false;
    }
}
