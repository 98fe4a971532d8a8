/*
 * Shapeshift talent that swaps the actor's hand weapons for a fixed set before the base shapeshift
 * runs. Both hands are emptied, each weapon in the set is equipped and the special effect is
 * attached, then BaseShapeshift.DoAction supplies the result.
 */
using UnityEngine;

public class TheAncientEagleDruidTharandumShapeShift : BaseShapeshift {
    private Weapon[] weaponSet;
    protected BaseSpecialEffect.Id specialEffect;

    public TheAncientEagleDruidTharandumShapeShift(TalentRepository.TalentId talentId, ShapeShiftingBodyRenderer.BodyForm bodyFormToChangeTo, Weapon[] newWeaponSet, BaseSpecialEffect.Id specialEffect) : base(talentId, "TheAncientEagleDruidTharandumShapeShiftToEagle", null, ActionType.TalentAction, 1, bodyFormToChangeTo) {
        actionNeedsTarget = false;
        this.bodyFormToChangeTo = bodyFormToChangeTo;
        weaponSet = newWeaponSet;
        this.specialEffect = specialEffect;
    }

    override protected ActionResult DoAction(Entity actor) {
        // Both hands are cleared first so the new set does not sit alongside the old weapons.
        actor.currentlyEquiped.UnEquip(BodyPart.RightHand);
        actor.currentlyEquiped.UnEquip(BodyPart.LeftHand);
        foreach(Weapon w in weaponSet) {
            actor.currentlyEquiped.Equip(w);
        }

        GameManager.instance.fxManager.CreateFXAndAttach(specialEffect, actor.gameObject);
        return base.DoAction(actor);
    }
}
