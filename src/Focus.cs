/*
 * Casts a self-buff that plays the focus visual on the actor and adds a flat critical chance
 * modifier, charging the energy set through SetSpecifics.
 */
using Rewired;
using UnityEngine;

public class Focus : ActiveTalent {

    protected float increaseCritChance;
    protected int energyUsage;

    public Focus(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ActionType actionType, int talentLvl)
        : base(talentId, i18nKey, iconResource, actionType, talentLvl, 288) {
        actionNeedsTarget = false;
        increaseCritChance = 0f;
    }

    /// <summary>
    /// Call this before use: without it, both the crit bonus and the energy usage stay 0.
    /// </summary>
    public Focus SetSpecifics(float increaseCritChance, int energyUsage, int cooldown) {
        this.increaseCritChance = increaseCritChance;
        this.cooldown = cooldown;
        this.energyUsage = energyUsage;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.FOCUS, actor.gameObject);

        // The effect always uses a duration of 1 and the increaseCritChance set by
        // SetSpecifics as its value.
        FlatChangeCriticalChanceEffect effect = new FlatChangeCriticalChanceEffect(1, increaseCritChance, ModifierId.Focus, StatusEffect.Id.Focused);
        actor.AddTemporalModifier(effect);

        // Always succeeds; nothing checks for an already active Focus modifier first.
        ActionResult result = new ActionResult(true, energyUsage, actionType);

        return result;
    }
}
