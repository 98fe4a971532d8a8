/*
 * Self-cast talent that applies a timed ReflectDamageRecievedEffect with the configured reflected
 * fraction, duration and FX. The modifier id and status effect come from the constructor, so one
 * class can serve several talents. A cast is refused while that same modifier is still on the
 * actor.
 */
using UnityEngine;

public class ReflectDamageRecieved : ActiveTalent {
    protected float percentageReflected;
    protected int ttl;
    protected ModifierId modifierId;
    protected StatusEffect.Id statusEffect;
    protected BaseSpecialEffect.Id fxOnSelf;
    protected BaseSpecialEffect.Id fxOnTarget;

    public ReflectDamageRecieved(TalentRepository.TalentId talentId, StatusEffect.Id statusEffect, string i18nKey, string iconResource, int talentLvl, ModifierId modifierId) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 8640) {
        actionNeedsTarget = false;
        fxOnSelf = BaseSpecialEffect.Id.NONE;
        fxOnTarget = BaseSpecialEffect.Id.NONE;
        percentageReflected = 0f;
        ttl = 1;
        this.modifierId = modifierId;
        this.statusEffect = statusEffect;
    }

    /// <summary>
    /// Returns the same instance for chaining; until it is called the reflected fraction is 0 and
    /// ttl is 1.
    /// </summary>
    public ReflectDamageRecieved WithSpecifics(float percentageReflected, int ttl, int cooldown, BaseSpecialEffect.Id fxOnSelf, BaseSpecialEffect.Id fxOnTarget) {
        this.percentageReflected = percentageReflected;
        this.cooldown = cooldown;
        this.ttl = ttl;
        this.fxOnSelf = fxOnSelf;
        this.fxOnTarget = fxOnTarget;

        return this;
    }

    protected override ActionResult DoAction(Entity actor) {
        if(actor.HasTemporalModifier(modifierId)) {
            return new ActionResult(false, -1, actionType);
        }

        BaseTemporalModifier effect = new ReflectDamageRecievedEffect(statusEffect, modifierId, ttl, percentageReflected, actor, fxOnSelf, fxOnTarget);

        actor.AddTemporalModifier(effect);

        // Success is returned with 0 as the second argument, unlike the melee talents that compute
        // an energy value there.
        ActionResult result = new ActionResult(true, 0, actionType);
        return result;
    }
}
