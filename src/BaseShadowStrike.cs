/*
 * Teleport-style strike: the actor reappears on the walkable tile next to the target that lies
 * furthest from where it started, and a delayed melee attack is launched at once. DoAction picks
 * the tile, locks the actor's scheduling and starts the coroutine. The coroutine waits out the
 * animation, moves the actor, refreshes both sides' line of sight and only then unlocks, so the
 * lock and the unlock must stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseShadowStrike : ActiveTalent
{
    public BaseShadowStrike(TalentRepository.TalentId talentId, string i18nKey, string iconResource, 
        ActionType actionType, int talentLvl, int cooldown) : base(talentId, i18nKey, iconResource, actionType,
            talentLvl, cooldown)
    {
        // Defaults to a reach of 1 to 3 tiles, which WithSpecificRange can replace, and needs no
        // melee weapon.
        this.ACTION_NEEDS_MELEE_WEAPON = false;
        this.targetMinDistance = 1;
        this.targetMaxDistance = 3;
        this.IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;
    }

    public BaseShadowStrike WithSpecificRange(int minDistance, int maxDistance)
    {
        this.targetMinDistance = minDistance;
        this.targetMaxDistance = maxDistance;

        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile target = actor.targetedTile;

        if (this.TargetValid(actor, target) == false)
        {
            return new ActionResult(false, -1, this.actionType);
        }

        Tile sourceTile = actor.tile;
        Entity targetEntity = target.entity;
        HashSet<Tile> aroundTarget = Tile.GetAround(target, 1, true);

        // Searches the radius-1 area around the target. The first walkable tile becomes the best,
        // and a later one replaces it only when strictly further by straight-line distance, so
        // ties keep the earlier tile.
        Tile furthertTile = null;
        float furthestDistance = -1;

        foreach (var item in aroundTarget)
        {
            if (item.EntityCanWalkTo())
            {
                float distance = Tile.StdDistance(sourceTile, item);

                if (furthertTile == null)
                {
                    furthertTile = item;
                    furthestDistance = distance;
                } else if (distance > furthestDistance)
                {
                    furthertTile = item;
                    furthestDistance = distance;
                }
            }
        }

        // With no walkable tile beside the target, the strike fails before any lock or effect is
        // started.
        if (furthertTile == null)
        {
            return new ActionResult(false, -1, this.actionType);
        }

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        GameManager.instance.StartCoroutine(this.ChangePositionSubrutine(actor, targetEntity, furthertTile, 0.8f));

        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.SHADOW_STRIKE, actor.gameObject);

        ActionResult actionResult = new ActionResult(true, actionType.baseEnergyCost, actionType);

        // The 0.8 here matches the 0.8-second wait handed to the coroutine above.
        actor.DelayedMeleeAttack(targetEntity, 1f, doAnimation: true, true, 0.8f, 
            actor.currentlyEquiped.GetMeleeAttackingItems(), 2f);

        actionResult.energyUsed = actionType.baseEnergyCost;
        actionResult.source = actionType;

        return actionResult;
    }

    private IEnumerator ChangePositionSubrutine(Entity actor, Entity target, Tile location, float time)
    {
        GameManager.instance.StartingMovementAnimation(actor.GetUniqueId());
        if (GraphicsManager.ShouldDisplayAnimationAndWait(target?.tile, location))
        {
            yield return new WaitForSeconds(time);
        }
        GameManager.instance.MovementAnimationFinished(actor.GetUniqueId());

        // An NPC actor drops its current target once the jump lands.
        if (actor is NPC)
        {
            (actor as NPC).currentTarget = null;
        }
        actor.ChangePositionTo(location);
        actor.UpdateLoS();
        target.UpdateLoS();

        // Releases the lock taken in DoAction; it runs whether or not the wait happened.
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }
}
