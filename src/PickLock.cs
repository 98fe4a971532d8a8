/*
 * An active talent that tries to open a locked object on an adjacent, visible tile, succeeding
 * with a formula-based chance. DoAction records whether the attempt ended in the success path, and
 * CheckCooldownReset reads that flag afterwards to zero the cooldown. The constructor's ttl
 * argument is passed to the base as the cooldown.
 */
using UnityEngine;

public class PickLock : ActiveTalent
{
    /// <summary>
    /// Written by DoAction and read by CheckCooldownReset, so it only describes the latest attempt
    /// if DoAction runs first.
    /// </summary>
    bool lastUnlockSuccessfull;
    public PickLock(string i18nKey, string iconResource, int talentLvl, int ttl) : base(TalentRepository.TalentId.PICK_LOCK, i18nKey, iconResource, ActionType.TalentAction, talentLvl, ttl)
    {
        actionNeedsTarget = true;
        targetsEntities = false;
        // targetsEntities is false and the range is 1, so only tiles next to the actor holding an
        // object, not a creature, are targets.
        targetMaxDistance = 1;


    }


    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.targetedTile;
        lastUnlockSuccessfull = false;
        if(!TargetValid(actor, targetTile))
            return new ActionResult(false, -1, actionType);

        // Each early rejection here returns a failed result with cost -1, typed as SpellCast
        // rather than the talent's own action type.
        if(!targetTile.HasUnlockable()){
            InformIfPlayer(actor, TranslateUtils.I18N_NOT_UNLOCKABLE_OBJECT);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        IUnlockable unlockable = targetTile.GetUnlockable();
        if( !unlockable.IsLocked()){
            InformIfPlayer(actor, TranslateUtils.I18N_OBJECT_ALREADY_UNLOCKED);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        if( actor.canView == null || !actor.canView.Contains(targetTile)){
            InformIfPlayer(actor, TranslateUtils.I18N_TARGET_NEEDS_TO_BE_IN_SIGHT);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        // There are three outcomes. If the object can't be unlocked, the player is informed and
        // control falls through to the shared success return. If the roll beats the formula
        // chance, the object unlocks. Otherwise the attempt fails but still costs base energy.
        if(!unlockable.CanBeUnlocked()){
            InformIfPlayer(actor, TranslateUtils.I18N_CAN_NOT_BE_UNLOCKED);
        } else if( Random.value < Formulas.GetPickLockUnlockChance(actor, unlockable)) {
            unlockable.UnLock(actor);

        } else {
            InformIfPlayer(actor, TranslateUtils.I18N_UNLOCK_FAILED);
            return new ActionResult(true, actionType.baseEnergyCost, actionType);
        }
        lastUnlockSuccessfull = true;
        return new ActionResult(true, actionType.baseEnergyCost, actionType);
    }

    protected override void CheckCooldownReset(ActionResult ar, Entity actor){
        // The base check runs first; then, after a successful unlock, the cooldown is set to 0 and
        // the action bar is refreshed so the display matches.
        base.CheckCooldownReset(ar, actor);
        if(lastUnlockSuccessfull){ //Reset cooldown
            currentCooldown = 0;
            GameManager.instance.GetCurrentlyActiveActionBar().UpdateCooldowns();

        }
    }
}
