/*
 * Performs a single-target melee talent that damages the targeted entity and heals the actor by a
 * share of the damage dealt. DoAction validates the target and returns the attack-speed-scaled
 * energy cost at once. DrainingAttack then, with the actor's scheduling locked, deals the physical
 * hit, shows the effect and restores hit points. The AI uses it only on a target within range
 * while its own health ratio is below the configured threshold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HPDraningAttack : ActiveTalent {

    protected float damagePercentageOfWeaponReturned;
    protected float damageToHPUsageRatioThreashold;
    protected BaseSpecialEffect.Id fxId;

    public HPDraningAttack(string i18nKey, string iconResource, int talentLvl)
        : base(TalentRepository.TalentId.HP_DRAINING_ATTACK, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {
        actionNeedsTarget = true;
        targetMaxDistance = 1;
        targetsEntities = true;
        PATH_CAN_NOT_BE_BLOCKED = false;
        damagePercentageOfWeaponReturned = 0f;
        fxId = BaseSpecialEffect.Id.NONE;
    }

    public HPDraningAttack WithSpecifics(int maxRange, float damagePercentageOfWeaponReturned, float damageToHPUsageRatioThreashold, int cooldown, BaseSpecialEffect.Id fxId) {

        this.targetMaxDistance = maxRange;
        this.damagePercentageOfWeaponReturned = damagePercentageOfWeaponReturned;
        this.damageToHPUsageRatioThreashold = damageToHPUsageRatioThreashold;
        this.cooldown = cooldown;
        this.fxId = fxId;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        Tile targetedTile = actor.targetedTile;
        // A valid tile is not enough: the drain needs an entity on it, because the coroutine is
        // handed that entity directly.
        if (!TargetValid(actor, targetedTile) || targetedTile.entity == null) {
            return new ActionResult(false, -1, actionType);
        }

        actor.StartCoroutine(DrainingAttack(actor, targetedTile.entity));

        ActionResult result = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);
        actor.RemoveStealth();
        result.source = actionType;
        return result;
    }

    private IEnumerator DrainingAttack(Entity actor, Entity target) {

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        bool wasCriticalHit = false;
        // Damage lands before any animation wait, so the heal is based on the amount actually
        // dealt.
        int damage = actor.DamageTargetPhysicaly(target, 1f, 0.5f, actor.GetEquipedMainHandWeapon(), out wasCriticalHit);
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, target == null ? null : target.tile)) {
            GameManager.instance.fxManager.CreateFXAndAttach(fxId, target.gameObject);
            yield return new WaitForSeconds(0.2f);
        }

        // The heal is rounded to nearest. For example, 17 damage with a 0.3 return gives 5.1,
        // which heals 5 hit points.
        actor.RecoverHitPoints(Mathf.RoundToInt(damage * damagePercentageOfWeaponReturned));

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {
        avoidCastingForNTicks = 0;
        // Health gate: with a threshold of 0.5, an NPC at 40 of 100 hit points (ratio 0.4) casts,
        // while one at 50 does not.
        if ((npc.currentTarget != null) && (Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= targetMaxDistance) && npc.GetHPtoMaxHPRatio() < damageToHPUsageRatioThreashold) {
            avoidCastingForNTicks = cooldown;
            DoActionAndUpdate(npc);
            return true;
        }
        return false;

    }
}
