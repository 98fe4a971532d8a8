/*
 * Melee talent that strikes the targeted entity several times in a row with one weapon, optionally
 * requiring a weapon with a given template id in either hand. DoAction validates the target, picks
 * the weapon and plays facing-aware FX. It then queues numAttacks delayed melee attacks spaced by
 * timeBetweenAttacks and locks the actor's scheduling for the span those delays cover.
 * WithSpecifics, WithFX and ContditionToWeapon each return the instance, so they can be chained
 * after construction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MultiAttack : ActiveTalent {
    protected static readonly string I18N_WEAPON_NOT_EQUIPED = "defined.weapon.not.equiped";

    protected float meleeDamageMod;
    protected int numAttacks;
    private float timeBetweenAttacks = 0.2f;
    protected int numArcaneThreadsRemoved;
    protected BaseSpecialEffect.Id fxOnSelf;
    protected BaseSpecialEffect.Id fxOnTarget;
    /// <summary>
    /// Template id the used weapon must match; the default of -1 turns the check off.
    /// </summary>
    protected int weaponTemplateId;

    public MultiAttack(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {
        this.actionNeedsTarget = true;
        this.targetMaxDistance = 1;
        numAttacks = 1;
        meleeDamageMod = 0.0f;
        numArcaneThreadsRemoved = 0;
        weaponTemplateId = -1;
        fxOnSelf = BaseSpecialEffect.Id.NONE;
        fxOnTarget = BaseSpecialEffect.Id.NONE;
    }


    public MultiAttack WithSpecifics(float meleeDamageMod, int numAttacks, int cooldown) {
        this.meleeDamageMod = meleeDamageMod;
        this.numAttacks = numAttacks;
        this.cooldown = cooldown;
        return this;
    }

    public MultiAttack WithFX(BaseSpecialEffect.Id fxOnSelf, BaseSpecialEffect.Id fxOnTarget, float timeBetweenAttacks) {
        this.timeBetweenAttacks = timeBetweenAttacks;
        this.fxOnSelf = fxOnSelf;
        this.fxOnTarget = fxOnTarget;
        return this;
    }

    public MultiAttack ContditionToWeapon(int weaponTemplateId) {
        this.weaponTemplateId = weaponTemplateId;
        return this;
    }

    override protected ActionResult DoAction(Entity actor) {
        Tile targetTile = actor.targetedTile;
        if(!TargetValid(actor, targetTile)) {
            return new ActionResult(false, -1, actionType);
        }

        Weapon weapon = actor.currentlyEquiped.GetEquipedMainHandWeapon();
        // The main hand is tried first, then the left hand. With ContditionToWeapon(42), a
        // main-hand weapon of template 42 is used, otherwise a left-hand weapon of template 42.
        // Failing both, the actor is informed if it is the player and the cast fails.
        if(weaponTemplateId >= 0 && weapon.GetItemTemplateId() != weaponTemplateId) {
            Item it = null;
            actor.currentlyEquiped.currentlyEquiped.TryGetValue(BodyPart.LeftHand, out it);
            if(it == null || !(it is Weapon) || (it as Weapon).GetItemTemplateId() != weaponTemplateId) {
                InformIfPlayer(actor, I18N_WEAPON_NOT_EQUIPED);
                return new ActionResult(false, -1, actionType);
            }
            weapon = it as Weapon;
        }

        Entity other = targetTile.entity;
        actor.FaceToward(targetTile);

        if(fxOnSelf != BaseSpecialEffect.Id.NONE) {
            // The last CreateFXAndAttach argument follows the actor's facing so the effect is
            // oriented with the body.
            if(actor.bodyHandler.FacesRight()) {
                GameManager.instance.fxManager.CreateFXAndAttach(fxOnSelf, actor.gameObject, null, true);
            }
            else {
                GameManager.instance.fxManager.CreateFXAndAttach(fxOnSelf, actor.gameObject, null, false);
            }
        }
        if(fxOnTarget != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAt(fxOnTarget, targetTile.transform.position);
        }
        
        List<Weapon> ourWeapons = new List<Weapon>();
        ourWeapons.Add(weapon);
        // Each hit is delayed by timeBetweenAttacks * i: three attacks at 0.2 fire at 0, 0.2 and
        // 0.4 seconds, and the scheduling lock below spans 0.6 seconds. All hits share the same
        // one-weapon list.
        for(int i = 0;i < numAttacks;i++) {
            actor.DelayedMeleeAttack(other, meleeDamageMod, false, true, timeBetweenAttacks * i, ourWeapons, 3f);
        }

        // Energy is 40% of the base cost divided by attack speed: a base of 100 with modifier 2.0
        // gives 20.
        ActionResult result = new ActionResult(true, Mathf.RoundToInt((actionType.baseEnergyCost * 0.4f) / actor.GetAtackSpeedModifier()), actionType);
        actor.LockSheduling(timeBetweenAttacks * numAttacks);
        result.source = actionType;
        return result;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {
        // Set whether or not the attack runs, two ticks longer than the cooldown.
        avoidCastingForNTicks = cooldown + 2;
        if(npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= targetMaxDistance) {
            DoActionAndUpdate(npc);
            return true;
        }
        return false;
    }
}
