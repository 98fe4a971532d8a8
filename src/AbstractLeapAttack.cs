/*
 * Melee talent that moves the actor along the straight path toward a target at least two tiles
 * away, landing on the tile just before it, and then attacks. DoAction validates the target, then
 * JumpNearTarget checks the path, moves the actor and returns the landing index. That index is
 * passed to MeleeAttack as its multiplier argument. Highlighting also requires a clear path and a
 * walkable landing tile.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractLeapAttack : ActiveTalent
{
    protected AbstractLeapAttack(string i18nKey, string iconResource, ActionType actionType, int talentLvl, int cooldown) : base(TalentRepository.TalentId.LEAP_ATTACK, i18nKey, iconResource, actionType, talentLvl, cooldown)
    {
        ACTION_NEEDS_MELEE_WEAPON = true;
        targetMinDistance = 2;
        targetTileNeedsToViewed = true;
        canNotBeExecutedWhenInmobilized = true;
    }
    
    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.targetedTile;
        if (!TargetValid(actor, targetTile))
        {
            return new ActionResult(false, -1, actionType);
        }
        Tile executorTile = actor.tile;
        Entity targetEntity = targetTile.entity;

        int distanceJumped = JumpNearTarget(actor, actor.tile, targetTile);
        if (distanceJumped < 1) {
            return new ActionResult(false, -1, actionType);
        }

        // Placed at the starting tile, which was captured before the jump moved the actor.
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.LEAP_ATTACK, executorTile.transform.position);

        ActionResult actionResult = new ActionResult(true, actionType.baseEnergyCost, actionType);

        // distanceJumped is the multiplier here, so a longer leap passes a larger value.
        if (actor.MeleeAttack(targetEntity, distanceJumped, true, true, actor.currentlyEquiped.GetMeleeAttackingItems()))
        {
        }
        actionResult.energyUsed = Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier());
        actionResult.source = actionType;
        return actionResult;
    }

    /// <summary>
    /// Only the AI check uses this. It tests the path with IsPathBetweenClear but, unlike
    /// JumpValid, does not look at the landing tile; DoAction checks that later.
    /// </summary>
    private bool CanJumpNearTarget(Entity actor, Tile targetTile)
    {
        List<Tile> path = Tile.GetFromToPath(actor.tile, targetTile);
        if (!Tile.IsPathBetweenClear(path, false))
        {
            InformIfPlayer(actor, ActionResult.I18N_PATH_BLOCKED);
            return false;
        }
        return true;
    }

    protected override bool CustomIsValidFuncForHighlighting(Tile sourceTile, Tile targetTile)
    {
        List<Tile> path = Tile.GetFromToPath(sourceTile, targetTile);
        return base.CustomIsValidFuncForHighlighting(sourceTile, targetTile) && JumpValid(path);
    }

    protected bool JumpValid(List<Tile> path)
    {
        // The landing tile is the second-to-last path entry, right before the target, and must be
        // walkable.
        return PathHasNoObstruction(path) && path[path.Count - 2].EntityCanWalkTo();
    }

    protected int JumpNearTarget(Entity actor, Tile sourceTile, Tile targetTile)
    {
        List<Tile> path = Tile.GetFromToPath(sourceTile, targetTile);
        if (!JumpValid(path)) {
            InformIfPlayer(actor, ActionResult.I18N_PATH_BLOCKED);
            return 0;
        }
       
        // Returns the landing tile's index. For example, a path [start, a, b, target] lands on b
        // and returns 2. Returning 0 signals failure, and DoAction rejects anything below 1.
        actor.ChangePositionTo(path[path.Count - 2]);
        return path.Count - 2;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;
        if (actor.currentTarget != null && TargetValid(actor, actor.currentTarget.tile) && CanJumpNearTarget(actor, actor.currentTarget.tile))
        {
            // The NPC backs off for the full cooldown after using the talent.
            avoidExecutingForNTicks = cooldown;
            DoActionAndUpdate(actor);
            return true;
        }
        return false;
    }

}
