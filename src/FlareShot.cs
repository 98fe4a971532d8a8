/*
 * Ranged talent that shoots a flare at a tile and reveals the surrounding tiles to the shooter.
 * DoAction checks the target and the ammo, plays the launch sound, attacks, then reveals the area,
 * and locks the actor only when the animation is shown. For NPCs, ExecuteForAIIfPossible fires it
 * only when there is no visible target, aiming at the last stealthed tile or at a random nearby
 * tile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlareShot : RangedBasedActiveAbility
{
    private static readonly string PATH_TO_INITIAL_SOUND = "Audio/FX/Talents/Archer/FlareShotInitial";

    /// <summary>
    /// Radius is 0 until WithSpecifics sets it.
    /// </summary>
    private int radius;
    private AudioClip intialFlareSoundFX;

    public FlareShot(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.FLARE_SHOT, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 1)
    {
        // Minimum range is 0, but the inherited self-target check still rejects the actor's own
        // tile.
        this.targetMinDistance = 0;
        this.NEEDS_RANGED_EQUIPED = true;
        this.targetsEntities = false;
        this.radius = 0;
        // The sound is loaded from Resources once per talent instance.
        this.intialFlareSoundFX = Resources.Load<AudioClip>(PATH_TO_INITIAL_SOUND);
    }

    public FlareShot WithSpecifics(int radius, int cooldown)
    {
        this.cooldown = cooldown;
        this.radius = radius;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.targetedTile;
        if (!this.TargetValid(actor, targetTile))
        {
            return new ActionResult(false, -1, this.actionType);
        }

        if (actor.currentlyEquiped.GetAmmo() == null || 
            actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1 || 
            actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id)
        {
            this.InformIfPlayer(actor, RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            return new ActionResult(false, -1, this.actionType);
        }

        ActionResult ar = new ActionResult(true, Mathf.RoundToInt(this.actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), this.actionType);
        GameManager.instance.audioManager.PlayRandomSFXAt(new AudioClip[]{this.intialFlareSoundFX}, actor.tile);
        actor.RangeAttack(targetTile, 1.0f, true, false, BaseSpecialEffect.Id.FLARE_SHOT, true, true);
        // Each tile in the area around the impact is revealed to the actor.
        HashSet<Tile> illuminatedTiles = Tile.GetAround(targetTile, this.radius, false);
        foreach (Tile tile in illuminatedTiles)
        {
            tile.RevealAll(actor, 10);
        }
        // The 1.4-second lock applies only when GraphicsManager says the animation should play and
        // be waited for.
        if(GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile))
        {
            actor.LockSheduling(1.4f);
        }
        ar.source = this.actionType;

        return ar;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;
        // Runs when the NPC has no target or its target is invisible; with a visible target it
        // returns false.
        if (actor.currentTarget == null || actor.currentTarget.IsInvisible())
        {
            if(actor.targetedTile == null)
            {
                // The last stealthed tile is used only when it is strictly closer than the weapon
                // range: a range of 6 accepts distance 5 but not 6.
                if(actor.lastStealthedTile != null && Tile.EightSideDistance(actor.lastStealthedTile, actor.tile) < actor.currentlyEquiped.GetRangedWeapon().GetRange(actor))
                {
                    actor.targetedTile = actor.lastStealthedTile;
                }
                else
                {
                    // Otherwise picks a random tile around the NPC, within the smaller of 5 and
                    // the weapon range.
                    HashSet<Tile> tileArroundWeaponRange = Tile.GetAround(actor.tile, Mathf.Min(5, actor.currentlyEquiped.GetRangedWeapon().GetRange(actor)), true);
                    List<Tile> listOfTilesArroundWeaponRange = new List<Tile>(tileArroundWeaponRange);
                    actor.targetedTile = listOfTilesArroundWeaponRange[UnityEngine.Random.Range(0, listOfTilesArroundWeaponRange.Count)];
                }
            }
            // Makes sure at least one matching round is available, creating a single round when
            // short.
            if (!actor.currentlyEquiped.HasEnoughAmmo() || actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1)
            {
                Ammo ammo = actor.GetAmmoType(actor.currentlyEquiped.GetRangedWeapon().GetWeaponType());
                actor.CreateAndAddAmmo(ammo, 1);
            }
            this.DoActionAndUpdate(actor);
            // A fixed 4-tick delay, independent of the cooldown.
            avoidExecutingForNTicks = 4;
            return true;
        }
        return false;
    }
}
