/*
 * Talent that drags a target entity along the tile path toward the actor, stopping on the tile
 * next to the actor. DoAction checks the target and the path, then starts PullCoroutine on the
 * GameManager. The coroutine locks the actor's scheduling, plays optional outgoing and returning
 * projectile FX when animation is shown, and moves the target. It unlocks once pullTime has
 * passed. CanPullTarget and PullTarget each rebuild the path with Tile.GetFromToPath, and the AI
 * hook reuses CanPullTarget.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SingleEntityPull : ActiveTalent { 
    /// <summary>
    /// Maximum number of steps the target may be moved; 0 until WithSpecifics sets it.
    /// </summary>
    private int range;
    private int energyCost;
    private BaseSpecialEffect.Id toFXID;
    private BaseSpecialEffect.Id fromFXID;
    private float timeBeforePull;
    private float pullTime;

    public SingleEntityPull(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 99) {
        this.PATH_CAN_NOT_BE_BLOCKED = true;
        this.actionNeedsTarget = true;
        toFXID = BaseSpecialEffect.Id.NONE;
        fromFXID = BaseSpecialEffect.Id.NONE;
        timeBeforePull = 0.0f;
        pullTime = 0.0f;
        energyCost = 1000;
    }

    public SingleEntityPull WithSpecifics(int cooldown, int range, int energyCost, BaseSpecialEffect.Id toFXID, BaseSpecialEffect.Id fromFXID, float timeBeforePull, float pullTime) {
        this.cooldown = cooldown;
        this.range = range;
        this.toFXID = toFXID;
        this.fromFXID = fromFXID;
        this.energyCost = energyCost;
        this.timeBeforePull = timeBeforePull;
        this.pullTime = pullTime;
        return this;
    }

    override protected ActionResult DoAction(Entity actor) {
        Tile targetTile = actor.targetedTile;
        if(!TargetValid(actor,targetTile)) {
            return new ActionResult(false, -1, actionType);
        }
        Tile fromTile = actor.tile;
        Entity entityToPull = targetTile.entity;
        if(!CanPullTarget(entityToPull, fromTile)) {
            return new ActionResult(false, -1, actionType);
        }

        GameManager.instance.StartCoroutine(PullCoroutine(actor.GetUniqueId(), entityToPull, fromTile, targetTile));

        // energyUsed is the configured cost divided by attack speed: the default 1000 with
        // modifier 1.25 gives 800.
        return new ActionResult(true, actionType.baseEnergyCost, actionType) { energyUsed = Mathf.RoundToInt(energyCost / actor.GetAtackSpeedModifier()), source = actionType };
    }

    private IEnumerator PullCoroutine(int actorUniqueId, Entity target, Tile pullTowardsTile, Tile pullFromTile) {
        GameManager.instance.entityScheduler.LockShedulling(actorUniqueId);
        if(GraphicsManager.ShouldDisplayAnimationAndWait(pullTowardsTile, pullFromTile)) {
            if(toFXID != BaseSpecialEffect.Id.NONE) {
                GameManager.instance.fxManager.CreateProjectilFXAt(toFXID, pullTowardsTile, pullFromTile.gameObject);
            }
            // The configured timeBeforePull is shortened by 0.4 seconds before the returning FX
            // starts.
            yield return new WaitForSeconds(timeBeforePull - 0.4f);
            if(fromFXID != BaseSpecialEffect.Id.NONE) {
                GameManager.instance.fxManager.CreateProjectilFXAt(fromFXID, pullFromTile, pullTowardsTile.gameObject);
            }

            yield return new WaitForSeconds(0.25f);  //delay pulling entity because of FX animation.
        }
        PullTarget(target, pullTowardsTile, pullFromTile, pullTime);
        target.UpdateLoS();
        yield return new WaitForSeconds(pullTime);
        GameManager.instance.entityScheduler.UnlockShedulling(actorUniqueId);
    }

    private bool CanPullTarget(Entity from, Tile targetTile) {
        List<Tile> fromTargetPath = Tile.GetFromToPath(from.tile, targetTile);

        // The path runs from the target to the actor, so its second-to-last tile is the one beside
        // the actor and Count - 2 is the steps to reach it. A target four steps away gives Count 5
        // and 3 steps. That is allowed when range is at least 3 and the landing tile is walkable.
        if(!Tile.IsPathBetweenClear(fromTargetPath, false) || fromTargetPath == null || fromTargetPath.Count - 2 > range || !fromTargetPath[fromTargetPath.Count - 2].EntityCanWalkTo()) {
            return false;
        }

        return true;
    }

    protected int PullTarget(Entity target, Tile sourceTile, Tile targetTile, float pullTime) {
        List<Tile> fromTargetPath = Tile.GetFromToPath(targetTile, sourceTile);
        // The move animates over pullTime only when it is displayed, otherwise the target moves
        // instantly. The return value is the number of steps moved.
        target.ChangePositionTo(fromTargetPath[fromTargetPath.Count - 2], false, GraphicsManager.ShouldDisplayAnimationAndWait(sourceTile, targetTile) ? pullTime : 0.0f);
        return fromTargetPath.Count - 2;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks) {
        avoidExecutingForNTicks = 0;
        // A path of more than two tiles means the target is not already beside the actor, so the
        // AI never pulls an adjacent target.
        if(actor.currentTarget != null && TargetValid(actor, actor.currentTarget.tile) && CanPullTarget(actor.currentTarget, actor.tile) && Tile.GetFromToPath(actor.tile, actor.currentTarget.tile).Count > 2) {
            avoidExecutingForNTicks = cooldown;
            DoActionAndUpdate(actor);
            return true;
        }
        return false;
    }
}
