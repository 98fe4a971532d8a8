/*
 * Ranged talent that fires several shots at one targeted tile. DoAction validates the target and
 * the ammo, charges energy once, and hands the volley to a coroutine that fires shot by shot while
 * the actor's scheduling is locked. WithSpecifics sets the damage modifier, shot count and
 * cooldown, and NPCs use the talent through ExecuteForAIIfPossible, which tops up ammo first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseMultiShot : RangedBasedActiveAbility
{
    /// <summary>
    /// Seconds between shots; the actor's lock time scales with it.
    /// </summary>
    private static readonly float DELAY_BETWEEN_SHOTS = 0.2f;
    protected float damageMod;
    protected int shotAmount;

    public BaseMultiShot(TalentRepository.TalentId talentId, string i18nKey, string iconResource,int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 1)
    {
        this.targetMinDistance = 1;
        this.NEEDS_RANGED_EQUIPED = true;
        this.damageMod = 1;
        this.shotAmount = 1;
    }

    public BaseMultiShot WithSpecifics(float damageMod, int shotAmount, int cooldown)
    {
        this.damageMod = damageMod;
        this.shotAmount = shotAmount;
        this.cooldown = cooldown;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.targetedTile;
        if (!this.TargetValid(actor, targetTile))
        {
            return new ActionResult(false, -1, this.actionType);
        }
            

        // The whole volley must be covered up front: the ammo must match the weapon type and hold
        // at least shotAmount rounds.
        if (actor.currentlyEquiped.GetAmmo() == null || 
            actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id ||
            actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < this.shotAmount)
        {
            this.InformIfPlayer(actor, RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            if(actor is Player)
            {
                (actor as Player).CheckForMoreAmmo();
            }
            return new ActionResult(false, -1, this.actionType);
        }

        // Energy is charged once for the whole volley and divided by attack speed: a base of 100
        // with a modifier of 1.25 gives 80.
        ActionResult ar = new ActionResult(true, Mathf.RoundToInt(this.actionType.baseEnergyCost/ actor.GetAtackSpeedModifier()), this.actionType);
        GameManager.instance.StartCoroutine(this.ShootingCoroutine(actor, targetTile));
        // For example, three shots lock the actor for 0.6 seconds.
        actor.LockSheduling(BaseMultiShot.DELAY_BETWEEN_SHOTS * this.shotAmount);
        ar.source = this.actionType;

        return ar;
    }

    /// <summary>
    /// Stops early once the target tile is empty or its occupant is dead, so a kill with the first
    /// shot spends no more shots. The scheduler lock is released after the loop in both cases.
    /// </summary>
    IEnumerator ShootingCoroutine(Entity actor, Tile targetTile)
    {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        int numShots = 0;
        while (numShots < this.shotAmount)
        {
            actor.RangeAttack(targetTile, this.damageMod,true,true);
            numShots++;

            if(targetTile.entity == null || targetTile.entity.IsDead()) {
                break;
            }

            yield return new WaitForSeconds(DELAY_BETWEEN_SHOTS);
        }
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());         
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    /// <summary>
    /// Acts only when there is a current target. If ammo is short, it adds shotAmount rounds, and
    /// it sets the AI delay to the cooldown before acting; it returns true even if the action
    /// itself is then refused.
    /// </summary>
    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;
        if (actor.currentTarget != null)
        {
            if (!actor.currentlyEquiped.HasEnoughAmmo() || 
                actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < this.shotAmount)
            {
                Ammo ammo = actor.GetAmmoType(actor.currentlyEquiped.GetRangedWeapon().GetWeaponType());
                actor.CreateAndAddAmmo(ammo, this.shotAmount);
            }
            avoidExecutingForNTicks = this.cooldown;
            this.DoActionAndUpdate(actor);
            return true;
        }
        return false;
    }
}
