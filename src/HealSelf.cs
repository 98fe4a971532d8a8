/*
 * Casts a self-heal that restores a percentage of maximum hit points plus a level-based dice roll,
 * and may also clear poison, burning and freezing. DoAction only starts DoHealSelf and returns the
 * configured energy. The coroutine locks the actor's scheduling, plays the effect, waits if the
 * animation is shown, heals, rolls the cures and then unlocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealSelf : ActiveTalent {


    protected BaseSpecialEffect.Id healSpecialEffect;
    protected float basePercentageHealed;
    protected Dice healPerActorLevel;
    protected int energyUsage;
    protected float chanceToCureEffect;

    public HealSelf(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ActionType actionType, int talentLvl)
        : base(talentId, i18nKey, iconResource, actionType, talentLvl, 288) {
        actionNeedsTarget = false;
        chanceToCureEffect = 0f;
        healPerActorLevel = Dice.d2;
        basePercentageHealed = 0.05f;
        healSpecialEffect = BaseSpecialEffect.Id.NONE;
    }

    public HealSelf SetSpecifics(float basePercentageHealed, Dice healPerActorLevel, float chanceToCureEffect, BaseSpecialEffect.Id healSpecialEffect, int cooldown, int energyUsage) {
        this.healSpecialEffect = healSpecialEffect;
        this.cooldown = cooldown;
        this.energyUsage = energyUsage;
        this.basePercentageHealed = basePercentageHealed;
        this.healPerActorLevel = healPerActorLevel;
        this.chanceToCureEffect = chanceToCureEffect;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        // Started on the GameManager rather than on the actor.
        GameManager.instance.StartCoroutine(DoHealSelf(actor));

        ActionResult result = new ActionResult(true, energyUsage, actionType);

        return result;
    }

    private IEnumerator DoHealSelf(Entity actor) {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        if (healSpecialEffect != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAndAttach(healSpecialEffect, actor.gameObject);
        }

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor.tile, null)) {
            yield return new WaitForSeconds(0.7f);
        }

        // The total can be fractional. For example, 80 max hit points at 0.05 gives 4, plus the
        // roll of the dice that X builds from the actor's level.
        float hpHealed = actor.maxHitPoints * basePercentageHealed + Dice.RollSeveral(healPerActorLevel.X(actor.level));
        actor.RecoverHitPoints(GetIntValue(hpHealed), false);

        // Each cure is a separate roll against the same chance, so with a 0.5 chance all three
        // rolls succeed together with probability 0.125.
        if (Random.value < chanceToCureEffect) {
            actor.RemoveTemporalModifiers(TemporalModifierType.ChangeHealthEffect, StatusEffect.Id.Poisoned);
        }


        if (Random.value < chanceToCureEffect) {
            actor.RemoveTemporalModifiers(TemporalModifierType.OnFire, StatusEffect.Id.OnFire);
        }

        if (Random.value < chanceToCureEffect) {
            actor.RemoveTemporalModifiersByStatusEffect(StatusEffect.Id.Freezed);
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    /// <summary>
    /// Randomised rounding keeps the expected value. For example, 7.3 becomes 8 with 30% odds and
    /// stays 7 otherwise.
    /// </summary>
    private int GetIntValue(float hpHealed) {
        int result = (int)hpHealed;
        float reminder = hpHealed - (int)hpHealed;
        if (Random.value < reminder) {
            result++;
        }

        return result;
    }
}
