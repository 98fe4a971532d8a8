using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Base class for enemy AI. TakeAction returns the energy the turn cost, and Instatiate gives each
/// NPC its own instance, since subclasses keep per-NPC state in fields.
/// </summary>
public abstract class AIStartegy {
    public abstract int TakeAction(NPC npc);
    public abstract void TickTalentsCooldows(NPC npc);
    public abstract AIStartegy Instatiate();

    protected virtual Entity ChooseTarget(List<Entity> posibleTargets) {

        if(posibleTargets == null || posibleTargets.Count == 0){
            return null;
        }

        if(posibleTargets.Count == 1){
            return posibleTargets[0];
        }

        //Select the one with the biggest Threat, if no threat select the one with the lowest health
        //Threat's a float
        float selectedThreat = -1;
        Entity selected = null;
        foreach(Entity e in posibleTargets){
            float eThreat = e.GetThreat();
            if(eThreat >= selectedThreat){
                selected = e;
                selectedThreat = eThreat;
            }
        }

        if(selected == null){
            return null;
        }

        // Threat of 0.1 or below counts as no threat, and the target falls back to the lowest hit
        // points; ties there keep the first found.
        if(selectedThreat > 0.1f){
            return selected;
        }

        //Cogemos al de menos vida
        int selectedHP = Int32.MaxValue;
        foreach(Entity e in posibleTargets){
            if(e.hitPoints < selectedHP){
                selected = e;
                selectedHP = e.hitPoints;
            }
        }
        return selected;
    }

    /// <summary>
    /// Checks for any friendly entity (for npcs) nearby
    /// </summary>
    /// <param name="actor">the entity doing the ia</param>
    /// <param name="getLowestHPtoMaXHPRatio"> if true it will return the Friend with the lowest hp to max hp ratio if false will return a pseudorandom Friend </param>
    /// <returns> An Entity of the same type (friend, enemy,merchant, etc.) or null if none were found </returns>
    protected Entity CheckForFriendlyNearBy(NPC actor, bool getLowestHPtoMaXHPRatio) {
        HashSet<Entity> entitiesInView = actor.entitiesInView;
        List<Entity> friendsInView = new List<Entity>();
        foreach (Entity e in entitiesInView) {
            // Any entity in view that is not hostile counts as a friend, whatever its type.
            if (!e.IsEnemy(actor)) {
                friendsInView.Add(e);
            }
        }

        if (friendsInView.Count <= 0) {
            return null;
        }

        // A single friend is returned directly; the random index is then always 0.
        if (!getLowestHPtoMaXHPRatio || friendsInView.Count == 1) {
            int randomIndex = UnityEngine.Random.Range(0, friendsInView.Count);
            return friendsInView[randomIndex];
        }

        //Get Friend with lowest hp to maxhp relation
        Entity friend = null;
        // Starts at 1, and <= accepts a ratio equal to it, so a friend at full health can still be
        // chosen. A ratio above 1 could leave the result null.
        float lowestRelation = 1;
        foreach (Entity e in friendsInView) {
            float eRelation = e.GetHPtoMaxHPRatio();
            if (eRelation <= lowestRelation) {
                friend = e;
                lowestRelation = eRelation;
            }
        }

        return friend;
    }

    /// <summary>
    /// Processes movements for range combat for ai
    /// </summary>
    /// <param name="npc"></param>
    /// <param name="targetEntity"></param>
    /// <param name="nextPos"></param>
    /// <returns>true if move was processed</returns>
    protected bool ProcessSmartRangeMovements(NPC npc, Entity targetEntity, Tile nextPos) {
        List<Tile> defaultMove = new List<Tile>();
        float danger;
        int defaultMoveTargetDist = -1;
        if (npc.tile != null) {
            HashSet<Tile> possibleTargetPlaces = npc.tile.GetNeighbors();
            // A 5% chance each call skips repositioning and falls back to the ordinary next step;
            // defaultMove is always empty at this point.
            if (UnityEngine.Random.value < 0.95f && defaultMove.Count <= 0) {
                possibleTargetPlaces = Tile.GetAround(npc.tile, 3);
                foreach (Tile possibleTarget in possibleTargetPlaces) {
                    // Candidates lie within 3 tiles of the NPC, and the target's own tile is
                    // excluded.
                    if (possibleTarget != targetEntity.tile && possibleTarget.EntityCanWalkTo()) {
                        List<Tile> pathToTarget = AStarPathfinding.GetPathTo(targetEntity.tile,
                            possibleTarget, Mathf.RoundToInt(npc.LoS + 5),
                            npc.ConsiderFriend);
                        // The path length from the target approximates how far the tile is from
                        // it; among tiles with a shot, the farthest one wins.
                        int distFromTargetToAvailableRangeAttackTile = pathToTarget.Count;
                        if (npc.RangedAttackPossible(possibleTarget,
                            targetEntity.tile, false, false, true, out danger) &&
                            distFromTargetToAvailableRangeAttackTile > defaultMoveTargetDist) {

                            //We take into consideration only movements towards
                            if (distFromTargetToAvailableRangeAttackTile > 1) {
                                List<Tile> pathTo = AStarPathfinding.GetPathTo(npc.tile, possibleTarget,
                                    Mathf.RoundToInt(npc.LoS + 5), npc.ConsiderFriend);
                                // The move is discarded if its first step lands next to the
                                // target, so the NPC does not walk into melee reach.
                                if (!targetEntity.tile.GetNeighbors().Contains(pathTo[0])) {
                                    defaultMoveTargetDist = distFromTargetToAvailableRangeAttackTile;
                                    defaultMove.Clear();
                                    defaultMove.AddRange(pathTo);
                                }
                            }
                            else if (distFromTargetToAvailableRangeAttackTile == 1) {
                                //The guy is right in front of us we have to melee him, we can't rangeAttack at that point
                                defaultMoveTargetDist = 1;
                            }
                        }
                    }
                }
            }
        }

        //Don't run away if the target has a Melee weapon Equiped
        if (defaultMoveTargetDist == 1 &&
            targetEntity.currentlyEquiped.HasMeleeWeaponOtherThanHandsEquiped()) {
            // With the target adjacent and holding a real melee weapon, false is returned and the
            // caller waits instead of retreating.
            return false;
        }

        if (defaultMove != null && defaultMove.Count > 0) {
            // The stored path is dropped so later turns do not follow the old route to the target.
            npc.path = null;
            npc.AttemptMove(defaultMove[0], ActionType.MoveTo);
            return true;
        }

        // Always returns true, so the caller's wait is reached only through the melee case above.
        npc.AttemptMove(nextPos, ActionType.MoveTo);

        return true;
    }

}
