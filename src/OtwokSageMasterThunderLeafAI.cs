/*
 * Runs one turn for an NPC. It refreshes line of sight, picks a target with the base ChooseTarget,
 * and stores the friend with the lowest HP ratio. It then either hunts the target or, when idle,
 * sometimes steps to a random walkable neighbour. Hunting plans an A* path and faces the target.
 * It first tries up to three random spells, with special self or ally logic for Nature
 * Regeneration and Divine Aegis, then falls back to a staff shot, a bow shot, repositioning, or a
 * step along the path. TakeAction then turns the NPC's queued action result into the energy it
 * returns.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class OtwokSageMasterThunderLeafAI : AIStartegy {

    #region AI Tester
            
    /// <summary>
    /// Static, so every instance of this class shares it. It stays null until StartWatch runs.
    /// TakeAction starts and stops it around each decision, so the elapsed time keeps adding up
    /// across calls until StopWatchAndReset.
    /// </summary>
    public static Stopwatch stopWatch;
    
    public static void StartWatch() {
        stopWatch = new Stopwatch();
        UnityEngine.Debug.Log("+++ Starting AI time count +++");
    }

    /// <summary>
    /// Reads stopWatch directly, so StartWatch must have run first.
    /// </summary>
    public static void StopWatchAndReset() {
        stopWatch.Stop();
        UnityEngine.Debug.Log("Time to do AI: " + stopWatch.ElapsedMilliseconds);
        stopWatch.Reset();
    }

    #endregion

    /// <summary>
    /// Set on every TakeAction call before HuntTarget reads it. It holds the visible non-enemy with
    /// the lowest HP to max HP ratio, or null when there is none.
    /// </summary>
    private Entity friendlyNearBy;
    /// <summary>
    /// Number of hunting turns in which the spell phase is skipped. A value of N skips N turns.
    /// Instatiate creates a fresh instance, so this counter starts at zero in each instance it
    /// returns.
    /// </summary>
    private int avoidCastingTime;

    /// <summary>
    /// Chance per idle turn of trying a random step. At 0.2, about one idle turn in five moves.
    /// </summary>
    protected static float MOVE_AROUND_WHEN_IDLE_CHANCE = 0.2f;

    public override int TakeAction(NPC npc) {
        if (stopWatch != null) {
            stopWatch.Start();
        }

        // Only logs. The turn continues with the null tile.
        if (npc.tile == null) {
            UnityEngine.Debug.LogError("Null tile for npc " + npc);
        }

        // Runs before enemiesInView is read by ChooseTarget and by the count check below.
        npc.UpdateLoS();

        //Decision Process
        Entity posibleTarget = ChooseTarget(npc.enemiesInView);
        // Passing true asks for the friend with the lowest HP ratio rather than a random friend.
        friendlyNearBy = CheckForFriendlyNearBy(npc, true);

        // A visible enemy always re-engages and retargets. When no enemy is visible but
        // currentTarget is still set, engage keeps its old value, so the NPC keeps hunting a
        // target it can no longer see.
        if (npc.enemiesInView.Count > 0) {
            npc.engage = true;
            npc.currentTarget = posibleTarget;
        }
        else if (npc.currentTarget == null) {
            npc.engage = false;
        }

        if (npc.engage) {
            HuntTarget(npc, npc.currentTarget);
        }
        else if (UnityEngine.Random.value < MOVE_AROUND_WHEN_IDLE_CHANCE) {
            // Wandering is skipped only for a camouflaged body renderer that is currently
            // camouflaged. Every other body wanders normally.
            if (!(npc.bodyHandler is CamouflagedBodyRenderer) ||
                !((CamouflagedBodyRenderer)npc.bodyHandler).isCurrentlyCamouflaged) {
                //Random movement
                HashSet<Tile> possibleNewPos = Tile.GetAround(npc.tile, 1);
                List<Tile> possibleTiles = new List<Tile>();
                foreach (Tile t in possibleNewPos) {
                    if (t.EntityCanWalkTo()) {
                        // An NPC standing in a room only picks neighbours that also belong to a
                        // room. Outside a room, any walkable neighbour is allowed.
                        if (npc.tile.room != null) {
                            if (t.room != null) {
                                possibleTiles.Add(t);
                            }
                        }
                        else {
                            possibleTiles.Add(t);
                        }
                    }
                }

                // With no candidate tile nothing is queued, so the turn ends up returning the Wait
                // cost.
                if (possibleTiles.Count > 0) {
                    Tile randomTile = possibleTiles[UnityEngine.Random.Range(0, possibleTiles.Count)];
                    npc.AttemptMove(randomTile, ActionType.MovementType);
                }
            }
        }

        if (stopWatch != null) {
            // Stopped before the result is read, so only the decision and move logic are timed.
            stopWatch.Stop();
        }

        // Only one queued result is consumed per turn. A failed action, or no action at all, costs
        // the Wait energy.
        if (npc.GetAmountOfActionResultsQueued() > 0) {
            ActionResult actionResult = npc.DequeueActionResult();
            if (actionResult.couldTakeAction) {
                return actionResult.energyUsed;
            }
            else {
                UnityEngine.Debug.LogWarning("Enemy could not take action " + actionResult.source);
            }

        }
        return ActionType.Wait.baseEnergyCost;
    }

    /// <summary>
    /// Exceptions are caught, logged with the NPC and target, and swallowed. The turn then falls
    /// back to the Wait cost unless something was queued before the throw. The A* search limit is
    /// the rounded LoS plus 5 tiles.
    /// </summary>
    private void HuntTarget(NPC npc, Entity targetEntity) {
        try {
            List<Tile> path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile,
                Mathf.RoundToInt(npc.LoS) + 5, npc.ConsiderFriend);
            // An empty path returns before any spell or attack is tried.
            if (path.Count == 0) {
                UnityEngine.Debug.LogWarning("Path from " + npc.tile + " to " +
                 targetEntity.tile + " has 0 lenght");
                return;
            }
            // First step toward the target. It is used by every branch below that falls back to
            // plain approach movement.
            Tile nextPos = path[0];
            npc.path = path;
            //Face Target
            npc.FaceToward(targetEntity.tile);

            //CheckForSpells
            if (npc.knownSpells.Count > 0) {
                //We make a random selection of spells.

                if (avoidCastingTime-- <= 0) {
                    // The post-decrement in the check leaves the counter at -1 when it passes, so
                    // it is reset to 0 here. For example, a value of 2 becomes 1 and then 0 on two
                    // skipped turns, and the third turn casts.
                    avoidCastingTime = 0;
                    // Three draws with replacement, so the same spell can be picked more than
                    // once. A spell that fails its checks simply uses up one draw.
                    int timesToTruUsingSpell = 3;
                    while (timesToTruUsingSpell-- > 0) {
                        Spell selectedSpell = npc.knownSpells[UnityEngine.Random.Range(0, npc.knownSpells.Count)];
                        bool executed = false;
                        if (selectedSpell.HasEnoughMana(npc)) {
                            if (selectedSpell.GetTemplate() is OffensiveSpell) {
                                if (selectedSpell.TargetValid(npc, targetEntity.tile)) {
                                    executed = selectedSpell.CastIfPosible(npc, npc, targetEntity.tile);
                                }
                            }
                            else {
                                // Nature Regeneration targets the caster when it is alone and at
                                // or below 75% HP, or at or below 30% regardless of friends.
                                // Otherwise it goes to whichever of self and friend has the lower
                                // ratio, with ties going to the friend, and only if that ratio is
                                // at most 0.75. For example, self at 0.6 and friend at 0.4 heals
                                // the friend; self at 0.9 and friend at 0.8 casts nothing.
                                float npcHptoMaxHPRatio = npc.GetHPtoMaxHPRatio();
                                if (selectedSpell.GetTemplate().GetId() == SpellTemplate.Id.NatureRegeneration) {
                                    if ((friendlyNearBy == null && npcHptoMaxHPRatio <= 0.75f) || npcHptoMaxHPRatio <= 0.3f) {
                                        executed = selectedSpell.CastIfPosible(npc, npc, npc.tile);
                                    }
                                    else if (friendlyNearBy != null) {
                                        Entity entityToEval = npc;
                                        if (friendlyNearBy.GetHPtoMaxHPRatio() <= npcHptoMaxHPRatio) {
                                            entityToEval = friendlyNearBy;
                                        }
                                        if (entityToEval.GetHPtoMaxHPRatio() <= 0.75f) {
                                            executed = selectedSpell.CastIfPosible(npc, npc, entityToEval.tile);
                                        }
                                    }
                                }
                                else if (selectedSpell.GetTemplate().GetId() == SpellTemplate.Id.DivineAegis) {
                                    // With no friend in view, Divine Aegis always goes on the
                                    // caster.
                                    if (friendlyNearBy == null) {
                                        executed = selectedSpell.CastIfPosible(npc, npc, npc.tile);
                                    }
                                    else {
                                        Entity entityToEval = npc;
                                        // When neither has the Divine Aegis invincibility, the
                                        // lower HP ratio wins, with ties going to the friend. If
                                        // the caster already has it, the friend is chosen even
                                        // when the friend has it too. If only the friend has it,
                                        // the caster is chosen.
                                        if (!npc.HasTemporalModifier(TemporalModifierType.Invincibility,
                                            ModifierId.DivineAegis) && !friendlyNearBy.HasTemporalModifier(
                                            TemporalModifierType.Invincibility, ModifierId.DivineAegis)) {
                                            if (friendlyNearBy.GetHPtoMaxHPRatio() <= npcHptoMaxHPRatio) {
                                                entityToEval = friendlyNearBy;
                                            }
                                        }
                                        else if (npc.HasTemporalModifier(TemporalModifierType.Invincibility,
                                            ModifierId.DivineAegis)) {
                                            //we give it to our friend
                                            entityToEval = friendlyNearBy;
                                        }
                                        else if (friendlyNearBy.HasTemporalModifier(
                                            TemporalModifierType.Invincibility, ModifierId.DivineAegis)) {
                                            //We give it to ourselves
                                            entityToEval = npc;
                                        }
                                        if (entityToEval != null) {
                                            executed = selectedSpell.CastIfPosible(npc, npc, entityToEval.tile);
                                        }
                                    }
                                }
                                else {
                                    //For all other spells just try to cast it if possible
                                    if (selectedSpell.GetTemplate().HasAIGuideLines()) {
                                        // The spell's own AI routine writes avoidCastingTime
                                        // through the out parameter, setting how many turns the
                                        // spell phase will be skipped.
                                        executed = selectedSpell.GetTemplate().CastForAIIfPossible(npc,
                                            out avoidCastingTime, 1);
                                    }
                                }
                            }

                        }

                        if (executed) {
                            // Adds one more skipped turn with probability 1.2 minus the HP ratio,
                            // capped at 1. At full HP that is 0.2; at half HP it is 0.7. The
                            // increment stacks on any value set by CastForAIIfPossible.
                            if (npc.GetHPtoMaxHPRatio() - 0.2f < UnityEngine.Random.value) {
                                //Delay to Check for healing
                                avoidCastingTime++;
                            }
                            return;
                        }
                    }
                }
            }

            float danger;
            //Try staff attack or range Atack
            if (npc.currentlyEquiped.HasStaffEquiped()) {
                if (npc.RangedAttackPossible(targetEntity.tile, false, false, out danger)) {
                    npc.StaffAttack(targetEntity.tile, 1f, true);
                    return;
                }
                else {
                    //not  possible to shot,  we check for another tile to bring us into shooting position
                    bool processed = ProcessSmartRangeMovements(npc, targetEntity, nextPos);
                    // ProcessSmartRangeMovements returns false only when the target is adjacent
                    // and holds a melee weapon other than bare hands. In that case the NPC waits
                    // instead of moving.
                    if (!processed) {
                        npc.WaitAction();
                    }
                }
            }
            else if (npc.currentlyEquiped.HasRangedWeaponsEquiped()) {
                // Tops up with 20 wooden arrows whenever HasEnoughAmmo reports false, before the
                // shot check.
                if (!npc.currentlyEquiped.HasEnoughAmmo()) {
                    npc.CreateAndAddAmmo(ItemRepository.ArrowsWood, 20);
                }

                if (npc.RangedAttackPossible(targetEntity.tile, false, true, out danger)) {
                    npc.RangeAttack(targetEntity.tile, 1);
                    return;
                }
                else {
                    //not  possible to shot,  we check for another tile to bring us into shooting position
                    Tile defaultMove = null;
                    int defaultMoveTargetDist = -1;
                    // The path measured here runs from the NPC's tile to the target, so its length
                    // is the same for every candidate. Because the comparison is strictly
                    // greater-than, the first neighbour in set order that has a shot is kept.
                    HashSet<Tile> possibleTargetPlaces = Tile.GetAround(npc.tile, 1);
                    foreach (Tile possibleTarget in possibleTargetPlaces) {
                        if (possibleTarget != targetEntity.tile && possibleTarget.EntityCanWalkTo()) {
                            List<Tile> pathToTarget = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile,
                                Mathf.RoundToInt(npc.LoS) + 5, npc.ConsiderFriend);
                            int distFromTargetToAvailableRangeAttackTile = pathToTarget.Count;
                            if (npc.RangedAttackPossible(possibleTarget, targetEntity.tile,
                                true, out danger) && distFromTargetToAvailableRangeAttackTile > defaultMoveTargetDist) {
                                defaultMoveTargetDist = distFromTargetToAvailableRangeAttackTile;
                                defaultMove = possibleTarget;
                            }
                        }
                    }

                    //if no better position we normal movements
                    if (defaultMove != null) {
                        // npc.path is cleared because this sidestep is not the first step of the
                        // stored path.
                        npc.path = null;
                        npc.AttemptMove(defaultMove, ActionType.MoveTo);
                    }
                    else {
                        npc.AttemptMove(nextPos, ActionType.MoveTo);
                    }
                }
            }
            else {
                // Without a staff or ranged weapon, the NPC only closes in along the path.
                npc.AttemptMove(nextPos, ActionType.MoveTo);
            }
        }
        catch {
            UnityEngine.Debug.LogError("npc = " + npc);
            UnityEngine.Debug.LogError("targetEntity = " + targetEntity);
        }
    }

    /// <summary>
    /// No talent cooldowns are ticked for this AI.
    /// </summary>
    public override void TickTalentsCooldows(NPC npc) {
        //Nothing special here
    }

    public override AIStartegy Instatiate() {
        return new OtwokSageMasterThunderLeafAI();
    }

}
