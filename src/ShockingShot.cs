/*
 * Ranged talent that shoots the chosen tile and, on a hit, drains the target's energy each tick
 * for ttl ticks through a ChangeEnergyOverTimeEffect. DoAction runs the shared target and ammo
 * checks. The AI entry adds its own target, cooldown and line-of-fire checks before casting.
 */
using UnityEngine;

public class ShockingShot : RangedBasedActiveAbility
{
    /// <summary>
    /// Energy removed per tick. It is stored as a positive number and negated when the effect is
    /// built, so 50 with ttl 3 removes 150 in total.
    /// </summary>
    protected int energyPerTurnRemoved;
    protected int ttl;

    public ShockingShot(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.SHOCKING_SHOT, i18nKey, iconResource, ActionType.TalentAction, talentLvl,1)
    {
        this.targetMinDistance = 1;
        NEEDS_RANGED_EQUIPED = true;
        energyPerTurnRemoved = 0;
        ttl = 1;
    }

    public ShockingShot WithSpecifics(int energyPerTurnRemoved, int ttl, int cooldown) {
        this.energyPerTurnRemoved = energyPerTurnRemoved;
        this.ttl = ttl;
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
        if (actor.currentlyEquiped.GetAmmo() == null || actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1 || actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id)
        {
            InformIfPlayer(actor,RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            if (actor is Player)
            {
                (actor as Player).CheckForMoreAmmo();
            }
            return new ActionResult(false, -1, actionType);
        }

        // The cost is the base cost divided by attack speed, and it is returned even if the shot
        // misses.
        ActionResult actionResult = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);

        // Captured before the attack, so the drain goes to the entity on the tile at the moment of
        // firing.
        Entity target = chosenTarget.entity;
        bool hit = actor.RangeAttack(chosenTarget,1,true,false,BaseSpecialEffect.Id.SHOCKING_SHOT);
        if (hit) {
            ChangeEnergyOverTimeEffect energyUpOverTimeEffect = new ChangeEnergyOverTimeEffect(StatusEffect.Id.Tired, -energyPerTurnRemoved, ttl, 1, ModifierId.ShockingShot);
            // Shows the drain amount and duration on the target before the effect is added.
            target.uiDynamicWorldTextGroup.InformEnergyChange(-energyPerTurnRemoved, ttl);
            target.AddTemporalModifier(energyUpOverTimeEffect);
        }
        // A brief scheduling lock lets the shot effect play.
        actor.LockSheduling(0.1f);
        actionResult.source = this.actionType;

        return actionResult;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        // Stays 0 on every failed check, so the NPC may try again at once.
        avoidExecutingForNTicks = 0;
        if(actor.currentTarget == null) {
            return false;
        }
        // TargetValid and OnCooldown are checked here as well, so the NPC never attempts a cast
        // that is invalid or on cooldown.
        if (!TargetValid(actor, actor.currentTarget.tile)) {
            return false;
        }

        if (OnCooldown()) {
            return false;
        }


        float chance;
        if (actor.RangedAttackPossible(actor.currentTarget.tile, true, false, out chance)) {
            // Creates ammo of the weapon's type when the NPC is short, so the ammo check in
            // DoAction passes.
            if (!actor.currentlyEquiped.HasEnoughAmmo()) {
                actor.CreateAndAddAmmo(actor.currentlyEquiped.GetRangedWeapon().GetWeaponType());
            }
            // Set before the cast, so the NPC waits a full cooldown afterwards.
            avoidExecutingForNTicks = cooldown;
            DoActionAndUpdate(actor);
            return true;
        }
        return false;
    }

}
