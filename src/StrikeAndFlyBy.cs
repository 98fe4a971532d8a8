/*
 * Hit-and-run talent: the actor dashes into its target, strikes it once and lands on the walkable
 * tile around the target that is furthest from where it started. That tile lies the original
 * distance minus flyByRangeReduction away from the target. DoAction picks the tile, locks the
 * actor's scheduling and starts the coroutine. The coroutine animates the dash, attacks, moves the
 * actor to the landing tile, refreshes line of sight, turns the actor toward where the target
 * stood and unlocks. The AI path repeats DoAction's distance check and then holds off for a full
 * cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrikeAndFlyBy : ActiveTalent
{
    protected int flyByRangeReduction;

    public StrikeAndFlyBy(TalentRepository.TalentId talentId,
        string i18nKey, string iconResource, ActionType actionType,
        int talentLvl, int cooldown) :
        base(talentId, i18nKey, iconResource, actionType, talentLvl, cooldown)
    {
        this.ACTION_NEEDS_MELEE_WEAPON = false;
        // Defaults to a reach of 2 to 3 tiles with a reduction of 1, all replaceable through
        // WithSpecificRange.
        this.targetMinDistance = 2;
        this.targetMaxDistance = 3;
        this.flyByRangeReduction = 1;
        this.canNotBeExecutedWhenInmobilized = true;
    }

    public StrikeAndFlyBy WithSpecificRange(int minDistance, int maxDistance, int flyByRangeReduction)
    {
        this.targetMinDistance = minDistance;
        this.targetMaxDistance = maxDistance;
        this.flyByRangeReduction = flyByRangeReduction;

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
        // Radius of the landing area around the target: from 3 tiles away with a reduction of 1,
        // the actor lands 2 tiles from the target. A result of 0 or less fails.
        int appearanceDistance = Tile.EightSideDistance(sourceTile, target) - this.flyByRangeReduction;

        if (appearanceDistance <= 0)
        {
            return new ActionResult(false, -1, this.actionType);
        }

        HashSet<Tile> aroundTarget = Tile.GetAround(target, appearanceDistance, true);

        Tile furthertTile = null;
        float furthestDistance = -1;

        foreach (var item in aroundTarget)
        {
            if (item.EntityCanWalkTo())
            {
                // The ±0.3 jitter lets tiles at nearly equal distance win in varying order, so the
                // landing spot can differ between uses.
                float distance = Tile.StdDistance(sourceTile, item) + 
                    UnityEngine.Random.Range(-0.3f, 0.3f);

                if (furthertTile == null)
                {
                    furthertTile = item;
                    furthestDistance = distance;
                }
                else if (distance > furthestDistance)
                {
                    furthertTile = item;
                    furthestDistance = distance;
                }
            }
        }

        if (furthertTile == null)
        {
            return new ActionResult(false, -1, this.actionType);
        }

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        GameManager.instance.StartCoroutine(this.ChangePositionSubrutine(actor, targetEntity, furthertTile, 0.5f, 0.3f));

        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.STRIKE_AND_FLY_BY, actor.gameObject);

        return new ActionResult(true, actionType.baseEnergyCost, actionType)
        {
            energyUsed = actionType.baseEnergyCost,
            source = actionType
        };
    }

    private IEnumerator ChangePositionSubrutine(
        Entity actor, Entity target, Tile appearanceTile, float timeToTarget, float timeToLastPosition)
    {
        // The first Move heads toward the target's tile before any wait; the target's tile is
        // captured after it for the final facing.
        actor.Move(target.tile, true);

        Tile targetTile = target.tile;

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor?.tile, target?.tile))
        {
            yield return new WaitForSeconds(timeToTarget);
        }

        // Marks the landing tile as holding the actor before the attack and the second move, ahead
        // of the actual position change below.
        appearanceTile.entity = actor;
        actor.MeleeAttack(target, 1f, false, true);
        actor.PlayGotHitSound();
        actor.Move(appearanceTile, true);

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor?.tile, target?.tile))
        {
            yield return new WaitForSeconds(timeToLastPosition);
        }

        if (actor is NPC)
        {
            (actor as NPC).currentTarget = null;
        }
        actor.ChangePositionTo(appearanceTile);
        actor.UpdateLoS();
        target.UpdateLoS();

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor?.tile, target?.tile))
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Faces the tile the target held when the strike began, even if the target has moved since
        // then.
        actor.FaceToward(targetTile);

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;

        if (actor.currentTarget == null)
        {
            return false;
        }

        if (!this.TargetValid(actor, actor.currentTarget.tile))
        {
            return false;
        }

        if (Tile.EightSideDistance(actor.tile, actor.currentTarget.tile) - this.flyByRangeReduction <= 0)
        {
            return false;
        }

        // After casting, the NPC is told to hold off for as many ticks as the cooldown.
        avoidExecutingForNTicks = this.cooldown;

        this.DoActionAndUpdate(actor);

        return true;
    }
}
