/*
 * Drives an NPC that follows its summoner. Each turn it refreshes line of sight and then either
 * closes in on the summoner or tries one random off-cooldown talent. If it has no summoner, it
 * kills itself. It then converts the queued action result into the energy the turn cost. Talent
 * cooldown bookkeeping comes from the inherited talentCooldowns and GetTalentsNotOnCooldown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class ShadowMassAI : StandardAIStrategy
{
    public override int TakeAction(NPC npc)
    {
        // The shared static watch exists only after StandardAIStrategy.StartWatch, so timing is
        // skipped otherwise.
        if (stopWatch != null)
        {
            stopWatch.Start();
        }

        if (npc.tile == null)
        {
            UnityEngine.Debug.LogError("Null tile for npc " + npc);
        }

        npc.UpdateLoS();

        Entity summoner = npc.GetSummoner();

        if (summoner != null)
        {
            ReachTarget(npc, summoner);
        }
        else
        {
            // The queue handling below still runs after the kill.
            npc.ForceKill();
        }

        // Queuing a wait whenever nothing was queued means the dequeue below normally finds a
        // result. A failed result is logged, and the Wait cost is returned instead.
        if (npc.GetAmountOfActionResultsQueued() == 0)
        {
            npc.WaitAction();
        }

        if (npc.GetAmountOfActionResultsQueued() > 0)
        {
            ActionResult actionResult = npc.DequeueActionResult();
            if (actionResult.couldTakeAction)
            {
                return actionResult.energyUsed;
            }
            else
            {
                UnityEngine.Debug.LogWarning("Enemy could not take action " + actionResult.source);
            }
        }
        return ActionType.Wait.baseEnergyCost;
    }

    private void ReachTarget(NPC npc, Entity targetEntity)
    {
        try
        {
            List<Tile> path = null;
            // When already adjacent, path stays null and no step is taken; talents are still tried.
            if (Tile.EightSideDistance(npc.tile, targetEntity.tile) == 1)
            {
            }
            else
            {
                // The search radius is LoS + 5, rounded; LoS 7.6 gives 13. A one-tile path whose
                // tile does not hold the target is retried with the predicate that ignores
                // objects.
                path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS + 5), npc.ConsiderFriend);
                if (path.Count == 1 && path[0].entity != targetEntity)
                {
                    path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS + 5), npc.ConsiderFriendButIgnoreObjects);
                }
            }

            // An empty path ends the turn before any talent is tried, but a null path (the
            // adjacent case) continues.
            if (path != null && path.Count == 0)
            {
                UnityEngine.Debug.LogWarning("Path from " + npc.tile + " to " + targetEntity.tile + " has 0 lenght");
                return;
            }

            // The first path step is the tile to move onto; when adjacent it is null, so no move
            // is made at the end.
            Tile target = path != null ? path[0] : null;

            npc.path = path;

            npc.FaceToward(targetEntity.tile);

            Tile targetUsed = targetEntity.tile;
            if (targetEntity.GetSize() > 1)
            {
                List<Tile> availableBorderTiles = targetEntity.GetNeighbouringTilesUsed();
                if (availableBorderTiles != null && availableBorderTiles.Count > 0)
                {
                    float dist = float.MaxValue;
                    foreach (Tile tileInSpace in availableBorderTiles)
                    {
                        if (Tile.StdDistance(npc.tile, tileInSpace) < dist)
                        {
                            targetUsed = tileInSpace;
                            dist = Tile.StdDistance(npc.tile, tileInSpace);
                        }
                    }
                }
            }

            //look for and use talents
            List<ActiveTalent> activeTalentsAvailable = GetTalentsNotOnCooldown(npc);
            if (activeTalentsAvailable.Count > 0)
            {
                // Only one random talent is tried per turn.
                int maxAmount = 1;
                while (maxAmount-- > 0)
                {
                    ActiveTalent talent = activeTalentsAvailable[UnityEngine.Random.Range(0, activeTalentsAvailable.Count)];

                    npc.currentTarget = targetEntity;

                    int localWaitCount;
                    if (talent.HasAIGuideLines())
                    {
                        if (talent.ExecuteForAIIfPossible(npc, out localWaitCount))
                        {
                            // The cooldown covers the talent's own cooldown plus one, plus the
                            // waits the talent asked for. For example, cooldown 3 with 2 waits
                            // gives 6.
                            talentCooldowns[talent.id] = talent.GetTalentCooldown() + 1 + localWaitCount;
                            return;
                        }
                    }
                    else if (talent.TargetValid(npc, targetEntity.tile))
                    {
                        talent.DoActionAndUpdate(npc);
                        talentCooldowns[talent.id] = talent.GetTalentCooldown() + 1;
                        return;
                    }
                }
            }

            // Reached only when no talent fired this turn.
            if (target != null)
            {
                npc.AttemptMove(target, ActionType.MoveTo);
            }
        }
        catch (Exception e)
        {
            // After an exception, nothing may have been queued, in which case TakeAction falls
            // back to a wait.
            UnityEngine.Debug.LogError("npc = " + npc.GetTranslatedName() + "\nTargetEntity = " + targetEntity.GetTranslatedName() + " Exception was: \n" + e);
        }
    }

    public override AIStartegy Instatiate()
    {
        return new ShadowMassAI();
    }
}
