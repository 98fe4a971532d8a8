/*
 * Runs one turn for a ranged NPC. It refreshes line of sight and picks a target with the base
 * ChooseTarget. When the target is lost, it fires a Flare Shot while it still has a last stealthed
 * tile. Hunting plans an A* path and faces the target, then tries up to three random spells. Next
 * comes a chain of random talent rolls (jumps when adjacent, shadow nets, multishot, poison shot),
 * then a plain bow shot, a sidestep to a tile with a shot, or a step along the path. TakeAction
 * returns the energy of the first queued action result, or the Wait cost. A static stopwatch can
 * time the decision work across all instances.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
public class ShadowArcherXindiAI : AIStartegy {

    #region AI Tester
    
    /// <summary>
    /// Static and shared by every instance. It stays null until StartWatch runs, and time adds up
    /// across TakeAction calls until StopWatchAndReset, which needs StartWatch to have run first.
    /// </summary>
    public static Stopwatch stopWatch;
    
    public static void StartWatch() {
        stopWatch = new Stopwatch();
        UnityEngine.Debug.Log("+++ Starting AI time count +++");
    }

    public static void StopWatchAndReset() {
        stopWatch.Stop();
        UnityEngine.Debug.Log("Time to do AI: " + stopWatch.ElapsedMilliseconds);
        stopWatch.Reset();
    }

    #endregion

    /// <summary>
    /// Counts flares fired since the last turn with an enemy in view. It is reset to 0 whenever an
    /// enemy is seen.
    /// </summary>
    private int flareShootCount;
    /// <summary>
    /// Turns left in which the spell phase is skipped. It is set only through CastForAIIfPossible's
    /// out parameter.
    /// </summary>
    private int avoidCastingTime;
    
    #region Static Variables
    /// <summary>
    /// Random.value is never below 0, so at this value the idle wander branch never runs.
    /// </summary>
    protected static float MOVE_AROUND_WHEN_IDLE_CHANCE = 0;
    #endregion

    public override int TakeAction(NPC npc) {
        if (stopWatch != null) {
            stopWatch.Start();
        }

        if (npc.tile == null) {
            UnityEngine.Debug.LogError("Null tile for npc " + npc);
        }

        // Runs before enemiesInView is read.
        npc.UpdateLoS();

        //Decision Process
        Entity posibleTarget = ChooseTarget(npc.enemiesInView);

        if (npc.enemiesInView.Count > 0) {
            npc.engage = true;
            npc.currentTarget = posibleTarget;
            // A fresh sighting resets the flare count, so the next loss of the target starts again
            // with a first flare.
            this.flareShootCount = 0;
        }
        else if (npc.currentTarget == null) {
            // Flares are tried only when no enemy is visible, no target is held, and a last
            // stealthed tile is known. A flare is attempted on every such turn while the talent is
            // off cooldown.
            npc.engage = false;
            if (npc.lastStealthedTile != null) {
                Tile lastStealthedTileBackup = null;
                // The first flare after losing sight runs with lastStealthedTile set. Later ones
                // run with it null, and the saved value is written back afterwards so it survives
                // for the next turn.
                if (this.flareShootCount > 0) {
                    //We need to save it because when we execute the talent it will be erased and we dont want that.
                    lastStealthedTileBackup = npc.lastStealthedTile;
                    npc.lastStealthedTile = null;
                }
                // The lookup requires the NPC's active talents to contain FLARE_SHOT. The AI cost
                // reported by the talent is ignored here.
                FlareShot flareshotTalent = npc.currentActiveTalents[TalentRepository.TalentId.FLARE_SHOT] as FlareShot;
                if (!flareshotTalent.OnCooldown()) {
                    this.flareShootCount++;
                    int iaCost;
                    flareshotTalent.ExecuteForAIIfPossible(npc, out iaCost);
                }
                if (lastStealthedTileBackup != null) {
                    npc.lastStealthedTile = lastStealthedTileBackup;
                }
            }
        }

        if (npc.engage) {
            HuntTarget(npc, npc.currentTarget);
        }
        else if (UnityEngine.Random.value < MOVE_AROUND_WHEN_IDLE_CHANCE) {
            if (!(npc.bodyHandler is CamouflagedBodyRenderer) ||
                !((CamouflagedBodyRenderer)npc.bodyHandler).isCurrentlyCamouflaged) {
                //Random movement
                HashSet<Tile> possibleNewPos = Tile.GetAround(npc.tile, 1);
                List<Tile> possibleTiles = new List<Tile>();
                foreach (Tile t in possibleNewPos) {
                    if (t.EntityCanWalkTo()) {
                        // Only merchants standing in a room are kept to room tiles. All other NPCs
                        // may step to any walkable neighbour.
                        if (npc.IsMerchant() && npc.tile.room != null) {
                            if (t.room != null) {
                                possibleTiles.Add(t);
                            }
                        }
                        else {
                            possibleTiles.Add(t);
                        }
                    }
                }

                if (possibleTiles.Count > 0) {
                    Tile randomTile = possibleTiles[UnityEngine.Random.Range(0, possibleTiles.Count)];
                    npc.AttemptMove(randomTile, ActionType.MovementType);
                }
            }
        }

        if (stopWatch != null) {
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
    /// Exceptions are caught, logged with the NPC and target, and swallowed. The A* search limit is
    /// the rounded LoS plus 5 tiles.
    /// </summary>
    private void HuntTarget(NPC npc, Entity targetEntity) {
        try {
            List<Tile> path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS) + 5, 
                npc.ConsiderFriend);
            if (path.Count == 0) {
                UnityEngine.Debug.LogWarning("Path from " + npc.tile + " to " + targetEntity.tile + " has 0 lenght");
                return;
            }
            Tile nextPos = path[0];
            npc.path = path;
            //Face Target
            npc.FaceToward(targetEntity.tile);

            //CheckForSpells
            if (npc.knownSpells.Count > 0) {
                //We make a random selection of spells.

                if (avoidCastingTime-- <= 0) {
                    // The post-decrement in the check leaves the counter at -1 when it passes, so
                    // it is reset to 0. A value of N skips N turns.
                    avoidCastingTime = 0;
                    // Three draws with replacement. The first spell that executes ends the turn.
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
                            else if (selectedSpell.GetTemplate() is HealingSpell) {
                                HealingSpell healingSpell = selectedSpell.GetTemplate() as HealingSpell;
                                // The heal is cast only when missing HP exceeds a random integer
                                // from half the average heal up to one less than it. For example,
                                // with an average of 20, missing HP must beat a roll from 10 to
                                // 19.
                                int averageHealing = healingSpell.GetAvgHealingAmount();
                                if (npc.maxHitPoints - npc.hitPoints > UnityEngine.Random.Range(averageHealing / 2, averageHealing)) {
                                    executed = selectedSpell.CastIfPosible(npc, npc, npc.tile);
                                }

                            }
                            else if (selectedSpell.GetTemplate() is SummonSpell) {
                                // Summons are aimed at the target's tile.
                                executed = selectedSpell.CastIfPosible(npc, npc, targetEntity.tile);
                            }
                            else {
                                //For all other spells just try to cast it if possible
                                if (selectedSpell.GetTemplate().HasAIGuideLines()) {
                                    executed = selectedSpell.GetTemplate().CastForAIIfPossible(npc, 
                                        out avoidCastingTime, 1);
                                }
                            }

                        }

                        if (executed) {
                            return;
                        }
                    }
                }
            }

            bool hasRangedWeaponEquipped = npc.currentlyEquiped.HasRangedWeaponsEquiped();
            // The talent chain runs only with a ranged weapon and at least one active talent. The
            // rolls are independent and tried in order, and each successful talent ends the turn.
            if (hasRangedWeaponEquipped && npc.currentActiveTalents.Count > 0) {
                int distance = Tile.EightSideDistance(npc.tile, targetEntity.tile);
                // targetedTile is set before any talent runs below.
                npc.targetedTile = targetEntity.tile;
                int range = npc.currentlyEquiped.GetRangedWeapon().GetRange(npc);

                //Check For Ammo
                if (!npc.currentlyEquiped.HasEnoughAmmo()) {
                    // Steel arrows are added here first. The wooden top-up further down applies
                    // only if ammo is still short.
                    npc.CreateAndAddAmmo(ItemRepository.ArrowsSteel, 10);
                }

                Tile tileBehindTarget = Tile.GetTileBehind(targetEntity.tile, npc.tile, 1);
                ActiveTalent selectedTalent = npc.currentActiveTalents[TalentRepository.TalentId.JUMP_OVER] as ActiveTalent;
                // Adjacent case. When there is no walkable tile behind the target, Jump Over is
                // tried with 70% chance. After that, Shot And Jump is tried with 20% chance, even
                // when a jump was attempted but did not execute.
                if (distance == 1) {
                                        
                    //Shot And Jump or Jump, we check if this will put us in harms way (if there is a tile behind the enemy we are far
                    //from != Available Tile)
                    if (tileBehindTarget == null || !tileBehindTarget.EntityCanWalkTo()) {
                        //Try Jump Over the Target to not be caught in melee 
                        if (UnityEngine.Random.value < 0.7f && !selectedTalent.OnCooldown()) {
                            int iaCost;
                            if (selectedTalent.ExecuteForAIIfPossible(npc, out iaCost)) {
                                return;
                            }
                        }
                    }

                    //Shot And Jump do it little few
                    if (UnityEngine.Random.value < 0.2f) {
                        selectedTalent = npc.currentActiveTalents[TalentRepository.TalentId.SHOT_AND_JUMP] as ActiveTalent;
                        if (!selectedTalent.OnCooldown()) {
                            selectedTalent.DoActionAndUpdate(npc);
                            return;
                        }
                    }
                }

                //Shadow Net (only if not too cose)
                if (distance > 2 && UnityEngine.Random.value < 0.9f) {
                    selectedTalent = npc.currentActiveTalents[TalentRepository.TalentId.THROW_SHADOW_NETS] as ActiveTalent;
                    // Nets need the target within the talent's own maximum range, not the weapon
                    // range.
                    if (!selectedTalent.OnCooldown() && distance <= selectedTalent.GetMaxRange(npc)) {
                        selectedTalent.DoActionAndUpdate(npc);
                        return;
                    }
                }

                //Multi Shot
                if (distance <= range && UnityEngine.Random.value < 0.5f) {
                    selectedTalent = npc.currentActiveTalents[TalentRepository.TalentId.MULTISHOT] as ActiveTalent;
                    if (!selectedTalent.OnCooldown()) {
                        selectedTalent.DoActionAndUpdate(npc);
                        return;
                    }
                }

                //Poison a little bit less
                if (distance <= range && UnityEngine.Random.value < 0.85f) {
                    selectedTalent = npc.currentActiveTalents[TalentRepository.TalentId.POISON_SHOT] as ActiveTalent;
                    if (!selectedTalent.OnCooldown()) {
                        selectedTalent.DoActionAndUpdate(npc);
                        return;
                    }
                }
            }

            float danger;
            //Try range Atack
            if (npc.currentlyEquiped.HasRangedWeaponsEquiped()) {

                //Options allow us to attack far away
                if (!npc.currentlyEquiped.HasEnoughAmmo()) {
                    npc.CreateAndAddAmmo(ItemRepository.ArrowsWood, 20);
                }
                // Plain shot used when no spell or talent ended the turn.
                if (npc.RangedAttackPossible(targetEntity.tile, false, true, out danger)) {
                    npc.RangeAttack(targetEntity.tile, 1);
                    return;
                }
                else {
                    //not  possible to shot,  we check for another tile to bring us into shooting position
                    Tile defMove = null;
                    // Starting at -1 lets any candidate with a shot be taken, even one whose path
                    // length is 0.
                    int defaultMoveTargetDist = -1;
                    HashSet<Tile> possibleTargetPlaces = Tile.GetAround(npc.tile, 1);
                    // Among the adjacent tiles with a shot, the one farthest from the target by
                    // path is taken.
                    foreach (Tile possibleTarget in possibleTargetPlaces) {
                        if (possibleTarget != targetEntity.tile && possibleTarget.EntityCanWalkTo()) {
                            List<Tile> pathToTarget = AStarPathfinding.GetPathTo(targetEntity.tile, possibleTarget, 
                                Mathf.RoundToInt(npc.LoS) + 5, npc.ConsiderFriend);
                            int distFromTargetToAvailableRangeAttackTile = pathToTarget.Count;
                            if (npc.RangedAttackPossible(possibleTarget,
                                targetEntity.tile, true, out danger) &&
                                distFromTargetToAvailableRangeAttackTile > defaultMoveTargetDist) {
                                defaultMoveTargetDist = distFromTargetToAvailableRangeAttackTile;
                                defMove = possibleTarget;
                            }
                        }
                    }

                    //if no better position we normal movements
                    if (defMove != null) {
                        // npc.path is cleared because this sidestep is not the first step of the
                        // stored path.
                        npc.path = null;
                        npc.AttemptMove(defMove, ActionType.MoveTo);
                    }
                    else {
                        // No neighbour offers a shot, so the NPC advances along the path instead.
                        npc.AttemptMove(nextPos, ActionType.MoveTo);
                    }
                }
            }
            else {
                // Without a ranged weapon, the NPC only closes in along the path.
                npc.AttemptMove(nextPos, ActionType.MoveTo);
            }
        }
        catch {
            UnityEngine.Debug.LogError("npc = " + npc);
            UnityEngine.Debug.LogError("targetEntity = " + targetEntity);
        }
    }

    /// <summary>
    /// Nothing is ticked here for this AI.
    /// </summary>
    public override void TickTalentsCooldows(NPC npc) {
        
    }

    /// <summary>
    /// Returns a fresh instance, with flareShootCount and avoidCastingTime at zero.
    /// </summary>
    public override AIStartegy Instatiate() {
        return new ShadowArcherXindiAI();
    }

}
