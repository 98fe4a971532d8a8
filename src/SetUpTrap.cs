/*
 * Active talent that places a trap on the caster's own tile. DoAction fails on an obstructed tile,
 * plays an optional creation effect, replaces any existing trap with a new one built from the
 * template for trapId, and keeps the caster out of the trap's hits. A coroutine on the new trap
 * reveals its active visual after a configured delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetUpTrap : ActiveTalent
{

    protected BaseSpecialEffect.Id creationSpecialEffect;
    protected Trap.Id trapId;
    protected int energyUsage;
    protected float timeToShowActiveForPlayer;

    private Dictionary<WeaponType.Id, Ammo> ammoByWeaponType;

    /// <summary>
    /// Starts with a cooldown of 1000, which WithSpecifics overrides. No target is needed because
    /// the trap goes under the caster.
    /// </summary>
    public SetUpTrap(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int lvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, lvl,1000)
    {
        this.actionNeedsTarget = false;
    }


    /// <summary>
    /// A timeToShowActiveForPlayer of 0 or less means the active visual is never switched on by
    /// this class.
    /// </summary>
    public SetUpTrap WithSpecifics(Trap.Id trapId, BaseSpecialEffect.Id creationSpecialEffect, int energyUsage, int cooldown,float timeToShowActiveForPlayer) {
        this.trapId = trapId;
        this.creationSpecialEffect = creationSpecialEffect;
        this.energyUsage = energyUsage;
        this.cooldown = cooldown;
        this.timeToShowActiveForPlayer = timeToShowActiveForPlayer;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.tile;
        if (targetTile.HasObstruction()) {
            InformIfPlayer(actor, ActionResult.I18N_TILE_NEEDS_TO_BE_FREE);
            return new ActionResult(false, -1, actionType);
        }

        if (creationSpecialEffect != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAt(creationSpecialEffect, actor.tile.transform.position);
        }
        Trap trap = GameManager.instance.trapsManager.GetSpecialTrapTemplateById(trapId);
        HashSet<int> noHitEntityIdList = new HashSet<int>();
        // The caster's id goes into the no-hit set, so its own new trap does not hit it.
        noHitEntityIdList.Add(actor.GetUniqueId());
        // Any existing trap on the tile is removed first, so only the new one remains.
        if(targetTile.HasTrap()) {
            targetTile.RemoveTrap();
        }
        Trap newTrap = GameManager.instance.trapsManager.CreateNewFloorTrap(targetTile, trap, noHitEntityIdList, true, actor,true);
        // The coroutine runs on the trap's own object, so it stops if that object is destroyed or
        // deactivated.
        newTrap.StartCoroutine(ShowActiveForPlayer(newTrap));
        // The energy cost is the fixed energyUsage and is not scaled by attack speed.
        ActionResult ret = new ActionResult(true, energyUsage, actionType);
        return ret;
    }

    private IEnumerator ShowActiveForPlayer(Trap trap) {
        if (timeToShowActiveForPlayer > 0) {
            yield return new WaitForSeconds(timeToShowActiveForPlayer);
            trap.activeVisualGO.SetActive(true);
        }
    }

}
