/*
 * Self-cast talent that heals the actor by a fraction of maximum hit points and then applies a
 * timed LastStandEffect carrying the block, coverage, armor and resistance increases. DoAction
 * only checks for an existing effect and starts the optional heal FX. It hands the heal and the
 * effect to the PutEffect coroutine running on the actor, so success is reported before the heal
 * lands. Every percentage starts at zero and ttl at one until WithSpecifics sets them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class LastStand : ActiveTalent {
    protected int ttl;
    /// <summary>
    /// Fraction of maxHitPoints restored, not a whole percentage: 0.2 on 150 maximum hit points
    /// heals 30.
    /// </summary>
    protected float percentageHealed;
    protected float percentageBlockIncrease;
    protected float percentageCoverageIncrease;
    protected float percentageArmorIncrease;
    protected float percentageResistanceIncrease;
    protected float percentageBlockAmountIncrease;
    protected BaseSpecialEffect.Id fxOnSelf;
    protected BaseSpecialEffect.Id healFX;

    public LastStand(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 8640) {
        actionNeedsTarget = false;
        percentageHealed = 0.0f;
        percentageBlockIncrease = 0.0f;
        percentageCoverageIncrease = 0.0f;
        percentageArmorIncrease = 0.0f;
        percentageResistanceIncrease = 0.0f;
        percentageBlockAmountIncrease = 0.0f;
        ttl = 1;
        fxOnSelf = BaseSpecialEffect.Id.NONE;
        healFX = BaseSpecialEffect.Id.NONE;
    }

    /// <summary>
    /// Parameter order differs from field order: block amount comes before coverage, so positional
    /// callers must follow this signature. Returns the same instance for chaining.
    /// </summary>
    public LastStand WithSpecifics(float percentageHealed, float percentageBlockIncrease, float percentageBlockAmountIncrease, float percentageCoverageIncrease, float percentageArmorIncrease, float percentageResistanceIncrease, int ttl, int cooldown, BaseSpecialEffect.Id healFX, BaseSpecialEffect.Id fxOnSelf) {
        this.percentageHealed = percentageHealed;
        this.percentageBlockIncrease = percentageBlockIncrease;
        this.percentageCoverageIncrease = percentageCoverageIncrease;
        this.percentageArmorIncrease = percentageArmorIncrease;
        this.percentageResistanceIncrease = percentageResistanceIncrease;
        this.percentageBlockAmountIncrease = percentageBlockAmountIncrease;
        this.cooldown = cooldown;
        this.ttl = ttl;
        this.fxOnSelf = fxOnSelf;
        this.healFX = healFX;
        return this;
    }

    override protected ActionResult DoAction(Entity actor) {
        // Refuses to cast while an earlier LastStandEffect is still on the actor.
        if(actor.HasTemporalModifier(ModifierId.LastStandEffect)) {
            return new ActionResult(false, -1, actionType);
        }

        if(healFX != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAndAttach(healFX, actor.gameObject);
        }

        actor.StartCoroutine(PutEffect(actor));

        var result = new ActionResult(true, 0, actionType);
        return result;
    }

    protected IEnumerator PutEffect(Entity actor) {
        // Holds the actor's turns in the scheduler for the 0.7 seconds of waits below. Unlocking
        // only after AddTemporalModifier means the actor cannot act before the boosts are in
        // place.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        yield return new WaitForSeconds(0.5f);
        actor.RecoverHitPoints(Mathf.RoundToInt(actor.maxHitPoints * percentageHealed));
        yield return new WaitForSeconds(0.2f);

        BaseTemporalModifier effect = new LastStandEffect(ModifierId.LastStandEffect, ttl, percentageBlockIncrease, percentageBlockAmountIncrease, percentageCoverageIncrease, percentageArmorIncrease, percentageResistanceIncrease, actor, fxOnSelf);

        actor.AddTemporalModifier(effect);
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }
}
