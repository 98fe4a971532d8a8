/*
 * Ranged talent for a heavier shot. It costs its own configurable energy, scales damage and crit
 * chance, and fires through a delayed range attack after a charge-up effect at the shooter's tile.
 */
using UnityEngine;

public class PreparedShot : RangedBasedActiveAbility
{

    protected int baseAbilityEnergyCost;
    protected float damageModifier;
    protected float critChanceModifier;
    public PreparedShot(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.PREPARED_SHOT, i18nKey, iconResource, ActionType.TalentAction, talentLvl,1)
    {
        this.targetMinDistance = 1;
        NEEDS_RANGED_EQUIPED = true;
        // The default energy is 2000 before attack speed scaling. WithSpecifics overrides it.
        baseAbilityEnergyCost = 2000;
        damageModifier = 1;
        critChanceModifier = 1;
    }

    public PreparedShot WithSpecifics(int baseAbilityEnergyCost, float damageModifier, float critChanceModifier, int cooldown) {
        this.baseAbilityEnergyCost = baseAbilityEnergyCost;
        this.damageModifier = damageModifier;
        this.critChanceModifier = critChanceModifier;
        this.cooldown = cooldown;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile chosenTarget = actor.targetedTile;
        if (!TargetValid(actor, chosenTarget))
        {
            return new ActionResult(false, -1, actionType);
        }
        // Unlike the other shots here, a failed ammo check does not call CheckForMoreAmmo for
        // players.
        if (actor.currentlyEquiped.GetAmmo() == null || actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1 || actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id)
        {
            InformIfPlayer(actor,RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            return new ActionResult(false, -1, actionType);
        }
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.PREPARED_SHOT, actor.tile.transform.position);

        // The cost is baseAbilityEnergyCost divided by attack speed, so 2000 with a modifier of 2
        // gives 1000.
        ActionResult actionResult = new ActionResult(true, Mathf.RoundToInt(baseAbilityEnergyCost / actor.GetAtackSpeedModifier()), actionType);

        // The 0.7 passed to DelayedRangeAttack is less than the 0.8 scheduling lock that follows.
        actor.DelayedRangeAttack(chosenTarget, damageModifier,true,false,BaseSpecialEffect.Id.NONE,false,false, critChanceModifier, 0.7f);
        actor.LockSheduling(0.8f);
        actionResult.source = this.actionType;

        return actionResult;
    }

}
