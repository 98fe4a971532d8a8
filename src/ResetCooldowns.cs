/*
 * Self-cast talent that clears the cooldowns of the actor's other active talents and of each
 * equipped item whose active talent differs from this one. It then plays its FX and refreshes the
 * active action bar.
 */
using UnityEngine;
using UnityEngine.AI;

public class ResetCooldowns : ActiveTalent {
    private BaseSpecialEffect.Id fx;

    public ResetCooldowns(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, int coolDown, BaseSpecialEffect.Id fx) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, coolDown) {
        actionNeedsTarget = false;
        this.fx = fx;
    }

    override protected ActionResult DoAction(Entity actor) {
        foreach(var t in actor.currentActiveTalents) {
            ActiveTalent at = t.Value as ActiveTalent;
            // Skipping its own id keeps this talent's own cooldown running; talents already at
            // zero are left untouched.
            if(at != null && at.GetCurrentCooldown() > 0 && at.id != id) {
                at.SetCurrentCooldown(0);
            }
        }

        foreach(var it in actor.currentlyEquiped.currentlyEquiped) {
            Item item = it.Value;
            if(item != null && item as IItemHasActiveTalent != null) {
                IItemHasActiveTalent ihat = item as IItemHasActiveTalent;
                if(ihat.GetTalent().id != id) {
                    ihat.SetCurrentCooldown(0);
                }
            }
        }

        GameManager.instance.fxManager.CreateFXAndAttach(fx, actor.gameObject);

        // Refreshes the shown cooldowns so the bar reflects the zeroed values.
        GameManager.instance.GetCurrentlyActiveActionBar().UpdateCooldowns();

        ActionResult result = new ActionResult(true, 0, actionType);
        return result;
    }
}
