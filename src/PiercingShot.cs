/*
 * Ranged talent that fires at the chosen tile and then at each tile of the path from the shooter
 * to that tile. DoAction checks the target and checks that the equipped ammo exists, is not empty
 * and matches the ranged weapon's type. It then starts the DoShot coroutine and returns the energy
 * cost at once. DoShot locks the shooter's scheduling while the shots play out in timed steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiercingShot : RangedBasedActiveAbility
{
    protected float damageModifier;

    public PiercingShot(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.PIERCING_SHOT, i18nKey, iconResource, ActionType.TalentAction, talentLvl,1)
    {
        this.targetMinDistance = 1;
        NEEDS_RANGED_EQUIPED = true;
        this.targetsEntities = false;
        damageModifier = 1;
    }

    public PiercingShot WithSpecifics(float damageModifier, int cooldown) {
        this.damageModifier = damageModifier;
        this.cooldown = cooldown;
        return this;
    }


    protected override ActionResult DoAction(Entity actor)
    {
        Tile chosenTarget = actor.targetedTile;
        if (!TargetValid(actor, chosenTarget)) {
            return new ActionResult(false, -1, actionType);
        }
        // Short-circuit order makes sure GetAmmo is tested for null before it is used. Having no
        // ammo, zero ammo, or ammo for another weapon type each blocks the shot, and players also
        // get CheckForMoreAmmo called.
        if(actor.currentlyEquiped.GetAmmo() == null || actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1 || actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id) {
            InformIfPlayer(actor,RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            if(actor is Player) {
                (actor as Player).CheckForMoreAmmo();
            }
            return new ActionResult(false, -1, actionType);
        }
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.PIERCING_SHOT, actor.tile.transform.position);

        // The cost uses ActionType.TalentAction's base cost, which is the same action type that
        // was passed to the base constructor.
        ActionResult actionResult = new ActionResult(true, Mathf.RoundToInt(ActionType.TalentAction.baseEnergyCost/actor.GetAtackSpeedModifier()), actionType);
        // The path leaves out the shooter's own tile, so the shooter never attacks itself along
        // the way.
        List<Tile> path = Tile.GetFromToPathSourceExcluded(actor.tile, chosenTarget);
        actor.StartCoroutine(DoShot(actor,path,chosenTarget));
        actionResult.source = this.actionType;

        return actionResult;
    }

    private IEnumerator DoShot(Entity actor, List<Tile> path, Tile targetTile) {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        yield return new WaitForSeconds(0.5f);
        // The first attack hits the chosen tile. The path attacks that follow pass different
        // trailing flags.
        actor.RangeAttack(targetTile, damageModifier,true,false,BaseSpecialEffect.Id.NONE,true);
        for (int i = 0; i < path.Count; i++) {
            // Each path tile adds a 0.1 s wait. A path of 4 tiles therefore adds 0.4 s after the
            // first 0.5 s.
            yield return new WaitForSeconds(0.1f);
            actor.RangeAttack(path[i], damageModifier,true,false,BaseSpecialEffect.Id.NONE,false,true);
        }
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

}
