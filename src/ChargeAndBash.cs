/*
 * Charge talent: the actor rushes along a clear path to the tile just before its target, hits it
 * with a melee attack that grows with the distance covered and, on a hit, shoves the target
 * further along the line of the charge. DoAction checks the target and the path length and starts
 * the coroutine. The coroutine holds the actor's scheduling lock from the charge through the push
 * and a short final pause. PushTarget recurses to shove entities standing behind the target before
 * it moves the target itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChargeAndBash : ActiveTalent
{
    private int energyCost;
    private BaseSpecialEffect.Id toFXID;
    private BaseSpecialEffect.Id onHittingTileFX;
    private float timeToPush;
    private int bashDistance;

    /// <summary>
    /// Cooldown 99 and energy 1000 stand until WithSpecifics replaces them; bashDistance stays 0,
    /// so there is no push, until then.
    /// </summary>
    public ChargeAndBash(TalentRepository.TalentId talentId,
        string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource,
            ActionType.TalentAction, talentLvl, 99)
    {
        this.PATH_CAN_NOT_BE_BLOCKED = true;
        this.actionNeedsTarget = true;
        this.toFXID = BaseSpecialEffect.Id.NONE;
        this.onHittingTileFX = BaseSpecialEffect.Id.NONE;
        this.timeToPush = 0f;
        this.energyCost = 1000;
        this.canNotBeExecutedWhenInmobilized = true;
    }

    public ChargeAndBash WithSpecifics(int cooldown, int range, int energyCost, 
        BaseSpecialEffect.Id toFXID, BaseSpecialEffect.Id onHittingTileFX, int bashDistance, float timeToPush)
    {
        this.cooldown = cooldown;
        this.targetMaxDistance = range;
        this.toFXID = toFXID;
        this.onHittingTileFX = onHittingTileFX;
        this.energyCost = energyCost;
        this.timeToPush = timeToPush;
        this.bashDistance = bashDistance;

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
        // Counts the tiles strictly between actor and target. A blocked path or an adjacent target
        // both give 0, and either makes the charge fail.
        int distance = this.DistanceToCharge(actor, actor.tile, target);

        if (distance < 1)
        {
            return new ActionResult(false, -1, this.actionType);
        }

        GameManager.instance.StartCoroutine(ChargeToTargetCoroutine(actor, targetEntity));

        // Energy is scaled by attack speed: an energyCost of 1000 with a modifier of 1.25 uses
        // 800.
        return new ActionResult(true, actionType.baseEnergyCost, actionType)
        {
            energyUsed = Mathf.RoundToInt(this.energyCost / actor.GetAtackSpeedModifier()),
            source = actionType
        };
    }

    private IEnumerator ChargeToTargetCoroutine(Entity actor, Entity target)
    {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        List<Tile> path = Tile.GetFromToPath(actor.tile, target.tile);

        // path count goes from source to target but will include them both
        // so take only the tile before the target tile
        Tile fromTile = actor.tile;
        Tile toChargeTile = path[path.Count - 2];

        if (GraphicsManager.ShouldDisplayAnimationAndWait(fromTile, toChargeTile))
        {
            // launch the custom fx
            if (this.toFXID != BaseSpecialEffect.Id.NONE)
            {
                GameManager.instance.fxManager.CreateFXAndAttach(this.toFXID, actor.gameObject);
            }

            DoCharge(actor, fromTile, toChargeTile, this.timeToPush);

            yield return new WaitForSeconds(this.timeToPush + 0.05f);
        }
        else
        {
            DoCharge(actor, fromTile, toChargeTile, this.timeToPush);
        }

        // The damage multiplier rises by 0.3 per tile crossed: a five-tile path with three tiles
        // in between gives 1 + 3 × 0.3 = 1.9.
        bool wasDamaged = actor.MeleeAttack(target, 1f + (path.Count - 2) * 0.3f, true, true);

        if (wasDamaged)
        {
            // The push runs in the direction from the tile the actor landed on toward the target.
            PushTarget(actor, toChargeTile, target.tile, this.bashDistance);

            if (this.onHittingTileFX != BaseSpecialEffect.Id.NONE)
            {
                GameManager.instance.fxManager.CreateFXAt(this.onHittingTileFX, 
                    target.tile.transform.position);
            }
        }

        target.UpdateLoS();

        yield return new WaitForSeconds(0.1f);
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    private void PushTarget(Entity actor, Tile sourceTile, Tile targetTile, int steps)
    {
        if (steps > 0)
        {
            // This offset is reapplied from the target's current tile on each step, so the target
            // keeps moving in the same direction.
            int xDif = targetTile.x - sourceTile.x;
            int yDif = targetTile.y - sourceTile.y;
            Entity targetEntity = targetTile.entity;

            // supposedly when the attack hits the window should be broken already so the level should not detect
            // a window here
            while (steps > 0)
            {
                // Each pass uses up one step, whether or not the target moved.
                steps--;

                Level currentLevel = GameManager.instance.GetCurrentLevel();
                Tile furtherTile = currentLevel.tiles[targetEntity.tile.x + xDif][targetEntity.tile.y + yDif];

                // An occupied tile first has its occupant pushed with the steps still left, and
                // the target follows only if that leaves the tile walkable. A tile that is empty
                // but not walkable stops the target while the loop keeps using up steps.
                if (furtherTile.HasEntity())
                {
                    PushTarget(actor, targetEntity.tile, furtherTile, steps);

                    if (furtherTile.EntityCanWalkTo())
                    {
                        targetEntity.ChangePositionTo(furtherTile);
                    }
                }
                else if (furtherTile.EntityCanWalkTo())
                {
                    targetEntity.ChangePositionTo(furtherTile);
                }
            }
        }
    }

    /// <summary>
    /// Animation time is passed only when the move is displayed; otherwise the position changes
    /// instantly.
    /// </summary>
    protected void DoCharge(Entity actor, Tile sourceTile, Tile targetTile, float chargeTime)
    {
        actor.ChangePositionTo(targetTile, ignoreObstacles: false,
            movementAnimationTime: GraphicsManager.ShouldDisplayAnimationAndWait(sourceTile, targetTile) ? chargeTime : 0f);
    }

    private bool CanJumpNearTarget(Entity actor, Tile targetTile)
    {
        List<Tile> path = Tile.GetFromToPath(actor.tile, targetTile);

        if (Tile.IsPathBetweenClear(path, ignoreObstaclesThatAllowPassBy: false) == false)
        {
            InformIfPlayer(actor, ActionResult.I18N_PATH_BLOCKED);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Paths include both end tiles, so the count minus two is the number of tiles crossed. A
    /// blocked path informs a player and returns 0.
    /// </summary>
    protected int DistanceToCharge(Entity actor, Tile sourceTile, Tile targetTile)
    {
        List<Tile> path = Tile.GetFromToPath(sourceTile, targetTile);

        if (Tile.IsPathBetweenClear(path, ignoreObstaclesThatAllowPassBy: false) == false)
        {
            InformIfPlayer(actor, ActionResult.I18N_PATH_BLOCKED);

            return 0;
        }

        return path.Count - 2;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    /// <summary>
    /// An NPC charges only when it has a valid current target with at least one tile between them.
    /// </summary>
    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;

        if (actor.currentTarget != null &&
            this.TargetValid(actor, actor.currentTarget.tile) &&
            this.DistanceToCharge(actor, actor.tile, actor.currentTarget.tile) > 0)
        {
            this.DoActionAndUpdate(actor);

            return true;
        }

        return false;
    }
}
