/*
 * Casts a self-buff that adds a flat dodge chance for a set duration, under the modifier and
 * status ids given at construction, optionally with a visual effect. SetSpecifics fills in the
 * dodge bonus, energy, duration, cooldown and effect. Before that call, the bonus is 0, the
 * duration 1 and the energy 1000.
 */
using UnityEngine;

public class FlatDodgeIncrease : ActiveTalent {

    protected float increaseDodgeChance;
    protected int energyUsage;
    protected int ttl;
    protected BaseSpecialEffect.Id specialFX;
    protected ModifierId modifierId;
    protected StatusEffect.Id statusEffect;

    public FlatDodgeIncrease(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, ModifierId modifierId, StatusEffect.Id statusEffect)
       : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, TalentRepository.TICKS_IN_A_DAY) {
        actionNeedsTarget = false;
        increaseDodgeChance = 0f;
        ttl = 1;
        specialFX = BaseSpecialEffect.Id.NONE;
        energyUsage = 1000;
        this.modifierId = modifierId;
        this.statusEffect = statusEffect;
    }

    public FlatDodgeIncrease SetSpecifics(float increaseDodgeChance, int energyUsage, int ttl, int cooldown, BaseSpecialEffect.Id specialFX) {
        this.increaseDodgeChance = increaseDodgeChance;
        this.cooldown = cooldown;
        this.ttl = ttl;
        this.specialFX = specialFX;
        this.energyUsage = energyUsage;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        // The same effect id plays once on cast and again on each tick of the modifier; NONE skips
        // both.
        if (specialFX != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAndAttach(specialFX, actor.gameObject);
        }

        FlatDodgeModifierEffect effect = new FlatDodgeModifierEffect(ttl, increaseDodgeChance, modifierId, statusEffect);

        if (specialFX != BaseSpecialEffect.Id.NONE) {
            effect.WithSpecialEffectOnTick(specialFX);
        }

        actor.AddTemporalModifier(effect);

        // Energy comes from SetSpecifics, not from the action type's base cost.
        ActionResult result = new ActionResult(true, energyUsage, actionType);

        return result;
    }



}
