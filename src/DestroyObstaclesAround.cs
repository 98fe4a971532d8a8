/*
 * Clears blockers around the actor. DoAction starts a coroutine that locks the actor's scheduling,
 * plays an effect and waits 0.6 seconds. The coroutine then handles each neighbouring tile: it
 * clears a destructible obstruction, breaks a closed door or hits an adjacent enemy, and finally
 * unlocks scheduling. The AI uses it when it is not next to its target and pathfinding gives no
 * usable route.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyObstaclesAround : ActiveTalent {

    public DestroyObstaclesAround(TalentRepository.TalentId talentId, string i18nKey, string iconResource)
            : base(talentId, i18nKey, iconResource, ActionType.TalentAction, 1, 99) {

        actionNeedsTarget = false;

    }

    protected override ActionResult DoAction(Entity actor) {

        Tile actorTile = actor.tile;

        // The action fails only when the target check fails and the actor also has no obstruction
        // or door around it.
        if (!this.TargetValid(actor, null) && !actorTile.HasObstructionOrDoorAround()) {
            return new ActionResult(false, -1, actionType);
        }

        GameManager.instance.StartCoroutine(DestroyCoroutine(actor, actorTile));
        return new ActionResult(true, actionType.baseEnergyCost, actionType) { source = this.actionType };

    }

    public IEnumerator DestroyCoroutine(Entity actor, Tile centerTile) {

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.DESTROY_OBJECTS_AROUND, actor.tile.gameObject);
        yield return new WaitForSeconds(.6f);

        bool wasCriticalHit = false;

        foreach (Tile t in centerTile.GetNeighbors()) {
            // The branches are exclusive, so each neighbour gets only the first matching
            // treatment: obstruction, then door, then enemy.
            if (t.HasObstruction() && !t.obstruction.isIndestructibleInGame && !t.isOuter) {
                SpellRepository.ClearPath.CastIfPosible(null, null, t, 1);
            } else if (t.HasDoor() && t.door.IsClosedOrLocked() && !t.door.isIndestructible) {
                t.door.ForceDoorToBreak();
            } else if (t.HasEntity() && actor.IsEnemy(t.entity)) {
                actor.DamageTargetPhysicaly(t.entity, 1f, 1f, ItemRepository.DestroyObjectsWeapon, out wasCriticalHit);
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks) {

        avoidExecutingForNTicks = 0;

        if (actor.currentTarget != null && actor.tile.HasObstructionOrDoorAround()) {

            int distance = Tile.EightSideDistance(actor.tile, actor.currentTarget.tile);
            // The search limit is the NPC's line of sight plus five, rounded, and the NPC's
            // friends are considered during the search.
            List<Tile> path = AStarPathfinding.GetPathTo(actor.tile, actor.currentTarget.tile, Mathf.RoundToInt(actor.LoS + 5f), actor.ConsiderFriend);

            if (distance != 1) {
                // Casts when not adjacent and the path is null, or the path is a single tile that
                // does not sit next to the target; the cooldown is then reported.
                if (path == null || (path.Count == 1 && Tile.EightSideDistance(path[0], actor.currentTarget.tile) != 1)) {
                    avoidExecutingForNTicks = this.cooldown;
                    DoActionAndUpdate(actor);
                    return true;
                }

            }

        }

        return false;

    }

}
