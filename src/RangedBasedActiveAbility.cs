/*
 * Base for ranged talents. It requires a ranged weapon to be equipped, does not allow a blocked
 * path, and takes its maximum range from the equipped ranged weapon.
 */
using UnityEngine;

public abstract class RangedBasedActiveAbility : ActiveTalent
{

    public RangedBasedActiveAbility(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ActionType actionType, int talentLvl,int cooldown) : base(talentId, i18nKey, iconResource, actionType, talentLvl,cooldown) {
        NEEDS_RANGED_EQUIPED = true;
        PATH_CAN_NOT_BE_BLOCKED = true;
    }

    public override int GetMaxRange(Entity actor)
    {
        RangedWeapon rangedWeapon = actor.currentlyEquiped.GetRangedWeapon();
        // Without a ranged weapon, the method returns 0 instead of failing.
        if(rangedWeapon == null) {
            return 0;
        }
        int range = rangedWeapon.GetRange(actor);
        return range;
    }
}
