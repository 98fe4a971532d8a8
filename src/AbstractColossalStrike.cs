/*
 * Melee talent that strikes one adjacent target with a damage multiplier set by each subclass, on
 * a fixed cooldown of 7. DoAction validates the targeted tile and calls MeleeAttack with
 * DAMAGE_MULT. It plays the effect only when that call returns true, then charges energy scaled by
 * attack speed.
 */
using System;
using UnityEngine;

public class AbstractColossalStrike : ActiveTalent
{
    protected static readonly int COOLDOWN = 7;

    protected float DAMAGE_MULT;

    protected AbstractColossalStrike(string i18nKey, String iconResource, ActionType actionType, int talentLvl) : base(TalentRepository.TalentId.COLOSSAL_STRIKE_ID, i18nKey, iconResource, actionType, talentLvl, COOLDOWN)
    {
        targetMinDistance = 1;
        targetMaxDistance = 1;
        ACTION_NEEDS_MELEE_WEAPON = true;
    }
    
    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetedTile = actor.targetedTile;
        if (!TargetValid(actor, targetedTile))
        {
            return new ActionResult(false, -1, actionType);
        }
        Entity targetEntity = targetedTile.entity;
        ActionResult actionResult = new ActionResult(true, actionType.baseEnergyCost, actionType);

        if (actor.MeleeAttack(targetEntity, DAMAGE_MULT, true, true, actor.currentlyEquiped.GetMeleeAttackingItems()))
        {
            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.COLOSSAL_STRIKE_FX, targetedTile.transform.position);
        }
        // Charged whatever MeleeAttack returned: the base cost divided by the attack-speed
        // modifier and rounded, e.g. 1000 / 1.25 gives 800.
        actionResult.energyUsed = Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier());
        actionResult.source = actionType;
        return actionResult;
    }
}
