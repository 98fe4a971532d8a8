/*
 * Ranged talent that fires a full-damage shot at a tile and then deals fire damage to every entity
 * on the tiles around it. The target tile does not need an entity, so the shot can be aimed at
 * empty ground. The splash damage is derived from the actor's average ranged damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveShot : RangedBasedActiveAbility
{
    /// <summary>
    /// The fraction of the actor's average ranged damage dealt as splash; radius is the area size
    /// passed to Tile.GetAround.
    /// </summary>
    protected float explotionDamagePercentage;
    protected int radius;

    public ExplosiveShot(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.EXPLOSIVE_SHOT, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 1)
    {
        this.targetMinDistance = 1;
        this.NEEDS_RANGED_EQUIPED = true;
        this.targetsEntities = false;
        this.explotionDamagePercentage = 0;
        this.radius = 2;
    }

    public ExplosiveShot WithSpecifics(float explotionDamagePercentage, int radius, int cooldown)
    {
        this.explotionDamagePercentage = explotionDamagePercentage;
        this.radius = radius;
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

        if(actor.currentlyEquiped.GetAmmo() == null || 
            actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1 ||
            actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id)
       {
            this.InformIfPlayer(actor, RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            if (actor is Player)
            {
                (actor as Player).CheckForMoreAmmo();
            }
            return new ActionResult(false, -1, this.actionType);
       }

        ActionResult ar = new ActionResult(true, Mathf.RoundToInt(this.actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), this.actionType);
        actor.RangeAttack(targetTile, 1.0f, true, false, BaseSpecialEffect.Id.EXPLOSIVE_SHOT);
        // Splash damage is at least 1: an average of 12 at 0.5 gives 6, and a percentage of 0
        // still deals 1.
        int explotionDamage = Mathf.Max(1, Mathf.RoundToInt(Formulas.GetCurrentRangedAverageDamge(actor) * this.explotionDamagePercentage));
        HashSet<Tile> splashTiles = Tile.GetAround(targetTile, this.radius, false);
        foreach (Tile tile in splashTiles)
        {
            Entity entity = tile.entity;
            if(entity != null)
            {
                // Dealt as non-physical fire damage to each entity found on those tiles.
                entity.ReduceHitPoints(actor, DamageType.Fire, explotionDamage, 0, false,true, true, WeaponType.DamageType.NOT_PHYSICAL);
            }
        }
        // A fixed 0.4-second lock after the shot.
        actor.LockSheduling(0.4f);
        ar.source = this.actionType;

        return ar;
    }

    private void DoAfflictedEffect(Entity entity)
    {
        GameManager.instance.fxManager.FlashEntity(entity, 0.1f, ColorUtils.PoisonBrown);
        entity.InformEffectTickedForFX(StatusEffect.Id.Poisoned);
    }
}
