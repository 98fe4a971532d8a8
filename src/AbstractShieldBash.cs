/*
 * Shield talent that hits an adjacent target. If MeleeAttack returns true and the target is alive,
 * it drains the target's energy and pushes it up to DISTANCE_BASHED tiles directly away from the
 * actor. Bash recurses when the pushed entity runs into another one. That blocker is drained and
 * pushed with the remaining steps before the first victim tries to take its tile. The drain grows
 * with the actor's Strength along a saturating curve.
 */
using System;
using UnityEngine;

public class AbstractShieldBash : ActiveTalent
{
    protected float DMG_MOD;
    protected int ENERGY_REMOVE_BASE;
    protected int ENERGY_REMOVE_MULT;
    protected int DISTANCE_BASHED;

    private static readonly float STR_FACTOR = 75; //at Strength = STR_FACTOR the energy bonus will be 50%, 2x STR_FACTOR: 66%, 4x STR_FACTOR: 80%.
    private static readonly float STR_INF_CAP = 5;

    protected AbstractShieldBash(string i18nKey, string iconResource, ActionType actionType, int talentLvl, int cooldown) : base(TalentRepository.TalentId.SHIELD_BASH, i18nKey, iconResource, actionType, talentLvl, cooldown)
    {
        targetMinDistance = 1;
        targetMaxDistance = 1;
        NEEDS_SHIELD_EQUIPED = true;
    }
    
    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.targetedTile;
        if (!TargetValid(actor, targetTile))
        {
            return new ActionResult(false, -1, actionType);
        }

        ActionResult actionResult = new ActionResult(true, actionType.baseEnergyCost, actionType);
        Entity target = targetTile.entity;

        if (actor.MeleeAttack(target, DMG_MOD, true, true, actor.currentlyEquiped.GetMeleeAttackingItems()) && !target.IsDead())
        {
            Bash(actor, actor.tile, targetTile, DISTANCE_BASHED);
        }

        actionResult.energyUsed = Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier());
        actionResult.source = actionType;

        return actionResult;
    }

    private void Bash(Entity p, Tile sourceTile, Tile targetTile, int steps)
    {
        if (steps <= 0)
        {
            return;
        }
        // The source and target are adjacent, so each component is -1, 0 or 1, and every step
        // moves one tile in that direction.
        int dirX = targetTile.x - sourceTile.x;
        int dirY = targetTile.y - sourceTile.y;

        Entity victim = targetTile.entity;
        int healthRemove = GetEnergyRemoveValue(p, victim);
        // Happens once per Bash call and before any movement, so each entity in a chain is drained
        // even if it cannot move.
        victim.ChangeEnergyAndInform(-healthRemove);
        bool blockerBashed = false;

        while (steps > 0)
        {
            steps--;
            Level actualLevel = GameManager.instance.GetCurrentLevel();
            Tile futureTile = actualLevel.tiles[victim.tile.x + dirX][victim.tile.y + dirY];
            // Only the first occupied tile met is bashed. On later steps the victim moves only if
            // EntityCanWalkTo allows it.
            if (futureTile.HasEntity() && !blockerBashed)
            {
                blockerBashed = true;
                // Passes the steps left after this one, so with 3 steps a blocker met on the first
                // step is pushed 2.
                Bash(p, victim.tile, futureTile, steps);
                if (futureTile.EntityCanWalkTo())
                {
                    victim.ChangePositionTo(futureTile);
                }
            }
            else
            {
                if (futureTile.EntityCanWalkTo())
                {
                    victim.ChangePositionTo(futureTile);
                }
            }
        }
    }

    private int GetEnergyRemoveValue(Entity performer, Entity target)
    {
        float str = performer.GetCurrentAttributes().strength;
        // The bonus approaches STR_INF_CAP * ENERGY_REMOVE_MULT. With Strength 75 and multiplier
        // 15: 75 / 150 * 5 * 15 = 37.5, rounded to 38, so a base of 300 yields 338.
        int additionalMidPoint = Mathf.RoundToInt(((str) / (str + STR_FACTOR)) * STR_INF_CAP * ENERGY_REMOVE_MULT);

        return Math.Max(0, ENERGY_REMOVE_BASE + additionalMidPoint);
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;
        if (actor.currentTarget != null && TargetValid(actor, actor.currentTarget.tile))
        {
            DoActionAndUpdate(actor);
            return true;
        }
        return false;
    }

}
