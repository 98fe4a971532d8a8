/*
 * Runs the default turn of an NPC. TakeAction refreshes line of sight, picks a target, tries
 * anti-stealth talents, and decides whether to engage, taking camouflage and disengage distance
 * into account. It then either hunts the target or wanders, and turns the queued action result
 * into the energy cost. HuntTarget paths toward the target and tries, in order: ranged
 * repositioning, a spell, an active talent, then a staff or ranged attack, or a melee move.
 * Per-instance counters and the talentCooldowns dictionary carry state across turns.
 * TickTalentsCooldows counts the cooldowns down, and Instatiate creates a fresh instance with its
 * own state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class StandardAIStrategy : AIStartegy
{
    /// <summary>
    /// Chance per idle turn to step to a random neighbour tile; merchants use a fifth of it, 0.056.
    /// </summary>
    protected static float MOVE_AROUND_WHEN_IDLE_CHANCE = 0.28f;
    /// <summary>
    /// Eight-side distance at which a target no longer in view is dropped.
    /// </summary>
    protected static int DISANGAGE_DISTANCE = 12;
    /// <summary>
    /// Bosses draw one entry after each spell: a 4 in 5 chance of no delay and a 1 in 5 chance of
    /// one turn.
    /// </summary>
    protected static int[] BOSS_CASTING_WAITS = new int[] { 0, 0, 0, 0, 1 };
    /// <summary>
    /// Shared by all instances and null until StartWatch. StopWatchAndReset therefore needs
    /// StartWatch to have been called first.
    /// </summary>
    public static Stopwatch stopWatch = null;

    private int avoidCastingTime = 0;
    private int avoidExecutingAbilitiesForNTicks = 0;
    /// <summary>
    /// Decremented on every hunting turn that reaches the spell check, so it can go below zero.
    /// Casting is considered whenever it was zero or less before the decrement.
    /// </summary>
    private int timeTillNextSpellCast = 0;
    /// <summary>
    /// Counts flare shots fired since enemies were last in view; AntiStealthCheck resets it when
    /// enemies appear.
    /// </summary>
    private int flareShootCount = 0;
    /// <summary>
    /// Built lazily by CheckTalentCooldowsStructure; each value is the number of turns left before
    /// that talent can be used again.
    /// </summary>
    protected Dictionary<TalentRepository.TalentId, int> talentCooldowns = null;

    public StandardAIStrategy() { 
    }

    public static void StartWatch()
    {
        // Each call replaces any previous watch with a new one.
        stopWatch = new Stopwatch();
        UnityEngine.Debug.Log("+++ Starting AI time count +++");
    }

    public static void StopWatchAndReset()
    {
        stopWatch.Stop();
        UnityEngine.Debug.Log("Time to do AI: " + stopWatch.ElapsedMilliseconds);
        stopWatch.Reset();
    }

    //Returns the amount of energy used
    public override int TakeAction(NPC npc)
    {
        // GreenGoo returns the Wait cost straight away, without updating line of sight or queuing
        // an action.
        if (npc.IsTemplate(NPCTemplate.Id.GreenGoo))
        {
            return ActionType.Wait.baseEnergyCost;
        }

        if (stopWatch != null)
        {
            stopWatch.Start();
        }

        if (npc.tile == null)
        {
            UnityEngine.Debug.LogError("Null tile for npc " + npc);
        }

        //update los to make sure the enemies in view list is up to date
        npc.UpdateLoS();
        Entity targetEntity = ChooseTarget(npc.enemiesInView);

        //Anti stealth check
        if (AntiStealthCheck(npc, targetEntity))
        {
            // When an anti-stealth talent fired, the turn ends here and skips engagement, the
            // stopwatch stop and the queue handling.
            return ActionType.TalentAction.baseEnergyCost;
        }

        //if the npc could engage but with a stealthed enemy we try to uncamouflage
        if (npc.enemiesInView.Count > 0 && targetEntity != null)
        {
            // A camouflaged NPC engages only if its BaseCamouflaged passive talent activates
            // against the target's tile; otherwise it stays hidden and does not engage.
            if (npc.bodyHandler is CamouflagedBodyRenderer && (npc.bodyHandler as CamouflagedBodyRenderer).isCurrentlyCamouflaged)
            {
                BaseCamouflaged camouflage = npc.currentPasiveTalents.Find(x => x is BaseCamouflaged) as BaseCamouflaged;
                if (camouflage != null)
                {
                    npc.engage = camouflage.CheckAndActivateIfPossible(npc, targetEntity.tile);
                }
                else
                {
                    UnityEngine.Debug.LogError("No camouflage talent loaded for entity " + npc.entityName);
                }
            }
            else
            {
                npc.engage = true;
            }

            if (npc.engage)
            {
                npc.currentTarget = targetEntity;
            }
        }
        else
        {
            //could not see any enemies. We dont engage then
            //but if its close we keep searching for it for a little bit
            if (npc.currentTarget == null || npc.currentTarget.IsInvisible() ||
                Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) >= DISANGAGE_DISTANCE)
            {
                // The target is dropped only if none is remembered, it is invisible, or it is 12
                // or more tiles away. A visible-then-lost target 11 tiles away keeps the NPC
                // hunting it.
                npc.engage = false;
                npc.currentTarget = null;
            }
        }

        if (npc.engage)
        {
            HuntTarget(npc, npc.currentTarget);
        }
        else
        {
            //move around 30% of the time
            //Merchants stay put more often than other npcs
            float moveAroundWhenIdleChance = MOVE_AROUND_WHEN_IDLE_CHANCE;
            // Merchants wander at a fifth of the usual chance.
            if (npc.IsMerchant())
            {
                moveAroundWhenIdleChance = MOVE_AROUND_WHEN_IDLE_CHANCE * 0.2f;
            }

            //Static NPCs are now entitled to be, well, static :-)
            if (!npc.GetTemplate().IsStaticTillEngaged() && UnityEngine.Random.value < moveAroundWhenIdleChance)
            {

                // A currently camouflaged NPC never wanders.
                if (!(npc.bodyHandler is CamouflagedBodyRenderer) ||
                    !((npc.bodyHandler as CamouflagedBodyRenderer).isCurrentlyCamouflaged))
                {
                    HashSet<Tile> aroundMe = Tile.GetAround(npc.tile);

                    List<Tile> availableTiles = new List<Tile>();
                    foreach (Tile tile in aroundMe)
                    {
                        if (tile.EntityCanWalkTo(npc))
                        {
                            //If Im a merchant I need to stay inside my room
                            //This happens when the player first discovers the merchant room
                            //but doesnt leave. Then the merchant would wander away from its room
                            //leaving it open. This could be exploited by the player
                            if (npc.IsMerchant() && npc.tile.room != null)
                            {
                                // A merchant standing in a room may only step onto tiles that
                                // belong to some room.
                                if (tile.room != null)
                                {
                                    availableTiles.Add(tile);
                                }
                            }
                            else
                            {
                                availableTiles.Add(tile);
                            }
                        }
                    }

                    if (availableTiles.Count > 0)
                    {
                        // One walkable neighbour is picked uniformly.
                        Tile targetTile = availableTiles[UnityEngine.Random.Range(0, availableTiles.Count)];
                        //random movement = always walk normally
                        npc.AttemptMove(targetTile, ActionType.MovementType);
                    }
                }
            }
        }

        if (stopWatch != null)
        {
            stopWatch.Stop();
        }

        // If this turn queued nothing, a wait is queued. The first queued result then gives the
        // energy cost; a failed result falls back to the Wait cost.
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

    /// <summary>
    /// Returns true only when every path tile holds an entity of Object tier; an empty path also
    /// gives true.
    /// </summary>
    private bool PathContainsOnlyObjects(List<Tile> path, Entity targetEntity)
    {
        int msg = path.Count;
        bool containsOnlyObjects = true;
        for (int i = 0; i < path.Count; i++)
        {
            if (path[i].entity == null || path[i].entity.entityTier.id != EntityTier.Id.Object)
            {
                containsOnlyObjects = false;
            }
        }

        return containsOnlyObjects;
    }

    private void HuntTarget(NPC npc, Entity targetEntity)
    {
        try
        {
            List<Tile> path = null;
            // When adjacent, the path is just the target's own tile, so target below is that tile.
            if (Tile.EightSideDistance(npc.tile, targetEntity.tile) == 1)
            {
                path = new List<Tile>();
                path.Add(targetEntity.tile);
            }
            else
            {
                // The search radius is LoS + 5, rounded. A one-tile path not ending on the target
                // is retried while ignoring objects.
                path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS + 5), npc.ConsiderFriend);

                if (path.Count == 1 && path[0].entity != targetEntity)
                {
                    path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS + 5), npc.ConsiderFriendButIgnoreObjects);
                }
            }

            // With no usable path the turn ends with nothing queued, and TakeAction then queues a
            // wait.
            if (path == null || path.Count == 0)
            {
                UnityEngine.Debug.LogWarning("Path from " + npc.tile + " to " + targetEntity.tile + " has 0 lenght");
                return;
            }

            // The first step along the path, used by the melee move and the ranged repositioning.
            Tile target = path[0];

            npc.path = path;

            npc.FaceToward(targetEntity.tile);

            Tile targetUsed = targetEntity.tile;
            // For targets larger than one tile, the nearest of their neighbouring used tiles by
            // StdDistance replaces the centre tile for the adjacency check below.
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

            // Repositioning is tried only when a ranged NPC is within one tile of the target and
            // its one-step movement cost is below the target's cost at factor 0.9.
            if (npc.IsRanged() && Tile.EightSideDistance(npc.tile, targetUsed) <= 1 &&
                //if we  are moving slower than the player, moving away is useless
                Formulas.GetMovementEnergyCost(npc, 1) < Formulas.GetMovementEnergyCost(targetEntity, 0.9f))
            {
                // True means the movement logic already chose the turn's action.
                if (ProcessSmartRangeMovements(npc, targetEntity, target))
                {
                    return;
                }
            }

            bool randomActiveTalentChoice = false;
            //look for and use talents
            List<ActiveTalent> activeTalentsAvailable = GetTalentsNotOnCooldown(npc);

            float ratioTalentsAvailable = 0;
            if (npc.currentActiveTalents.Count > 0)
            {
                // For example, 2 of 4 talents off cooldown gives 0.5 - 0.15 = 0.35, a 35% chance
                // to skip spells in favour of talents. With none available, the ratio is negative
                // and casting is never skipped.
                ratioTalentsAvailable = (float)activeTalentsAvailable.Count / npc.currentActiveTalents.Count - 0.15f;
            }

            //The more active talents are off cooldown, the more likely the npc skips casting
            //and uses a talent instead
            randomActiveTalentChoice = UnityEngine.Random.value < ratioTalentsAvailable;

            //Cast spell
            if (timeTillNextSpellCast-- <= 0 && npc.knownSpells.Count > 0)
            {
                //Has mana to cast
                if (avoidCastingTime-- <= 0 && npc.GetArcaneThreadsAmount() > 0 && !randomActiveTalentChoice)
                {
                    // Clears the negative value left by the postfix decrement. CastForAIIfPossible
                    // may then raise it to delay casting for that many turns.
                    avoidCastingTime = 0;

                    // Up to five casting attempts per turn, and a random pick may repeat a spell.
                    int maxAmount = 5;
                    while (maxAmount-- > 0)
                    {
                        Spell spell = null;
                        if (AllHaveAIUsageRating(npc.knownSpells))
                        {
                            // The rating-based pick is used only when every known spell has an AI
                            // usage rating; otherwise a spell is drawn uniformly.
                            spell = GetBestCandidate(npc);
                        }
                        else
                        {
                            spell = npc.knownSpells[UnityEngine.Random.Range(0, npc.knownSpells.Count)];
                        }

                        bool performed = false;
                        if (spell.HasEnoughMana(npc))
                        {
                            if (spell.HasAIGuideLines())
                            {
                                performed = spell.CastForAIIfPossible(npc, out avoidCastingTime);
                            }
                            else if (spell.GetTemplate() is OffensiveSpell)
                            {
                                if (spell.TargetValid(npc, targetEntity.tile))
                                {
                                    performed = spell.CastIfPosible(npc, npc, targetEntity.tile);
                                }
                            }
                            else if (spell.GetTemplate() is HealingSpell)
                            {
                                HealingSpell template = spell.GetTemplate() as HealingSpell;
                                int avgHealing = template.GetAvgHealingAmount();                                            
                                // Heals only if missing HP exceeds a random integer from
                                // avgHealing/2 up to avgHealing - 1. With an average of 20, more
                                // than 10 to 19 HP must be missing.
                                if (npc.maxHitPoints - npc.hitPoints > UnityEngine.Random.Range(avgHealing / 2, avgHealing))
                                {
                                    performed = spell.CastIfPosible(npc, npc, npc.tile);
                                }
                            }
                            else if (spell.GetTemplate() is SummonSpell)
                            {
                                performed = spell.CastIfPosible(npc, npc, targetEntity.tile);
                            }
                        }

                        // After a cast, the delay depends on tier: Rare 0–2, Epic 0–1, Boss from
                        // BOSS_CASTING_WAITS, others 0–3 (integer Random.Range excludes its
                        // maximum).
                        if (performed)
                        {
                            if (npc.entityTier == EntityTier.Rare)
                            {
                                timeTillNextSpellCast = UnityEngine.Random.Range(0, 3);
                            }
                            else if (npc.entityTier == EntityTier.Epic)
                            {
                                timeTillNextSpellCast = UnityEngine.Random.Range(0, 2);
                            }
                            else if (npc.entityTier == EntityTier.Boss)
                            {
                                timeTillNextSpellCast = BOSS_CASTING_WAITS[UnityEngine.Random.Range(0, BOSS_CASTING_WAITS.Length)];
                            }
                            else //normal npc
                            {
                                timeTillNextSpellCast = UnityEngine.Random.Range(0, 4);
                            }
                            return;
                        }
                    }
                }
            }

            if (activeTalentsAvailable.Count > 0)
            {
                // One attempt with a single talent available and three with more; random picks may
                // repeat a talent.
                int maxAmount = 1;
                if (activeTalentsAvailable.Count > 1)
                {
                    maxAmount = 3;
                }
                while (maxAmount-- > 0)
                {
                    ActiveTalent talent = activeTalentsAvailable[UnityEngine.Random.Range(0, activeTalentsAvailable.Count)];
                    // The target tile is set before the talent runs.
                    npc.targetedTile = targetEntity.tile;

                    if (talent.HasAIGuideLines())
                    {
                        if (talent.ExecuteForAIIfPossible(npc, out avoidExecutingAbilitiesForNTicks))
                        {
                            // The cooldown is the talent's own cooldown plus one, plus any waits
                            // the talent requested.
                            talentCooldowns[talent.id] = talent.GetTalentCooldown() + 1 + avoidExecutingAbilitiesForNTicks;
                            return;
                        }
                    }
                    else if (talent.TargetValid(npc, targetEntity.tile))
                    {
                        talent.DoActionAndUpdate(npc);
                        talentCooldowns[talent.id] = talent.GetTalentCooldown() + 1; ;
                        return;
                    }
                }
            }
            
            // A staff wielder attacks when a ranged attack is possible. Otherwise it repositions,
            // or waits if repositioning chose nothing.
            if (npc.currentlyEquiped.HasStaffEquiped())
            {
                float distUsed;
                if (npc.RangedAttackPossible(targetEntity.tile, false, false, out distUsed))
                {
                    npc.StaffAttack(targetEntity.tile);
                    return;
                }
                else
                {
                    if(!ProcessSmartRangeMovements(npc, targetEntity, target))
                    {
                        npc.WaitAction();
                    }                    
                }
            }
            else if (npc.currentlyEquiped.HasRangedWeaponsEquiped())
            {
                if (!npc.currentlyEquiped.HasEnoughAmmo())
                {
                    // Missing ammo is created to match the weapon type in the right hand, so the
                    // ranged attack check can pass.
                    npc.CreateAndAddAmmo(((npc.currentlyEquiped.GetEquiped(BodyPart.RightHand) as RangedWeapon).GetWeaponType()));
                }

                float distUsed;
                if (npc.RangedAttackPossible(targetEntity.tile, false, false, out distUsed))
                {
                    npc.RangeAttack(targetEntity.tile);
                    return;
                }
                else
                {
                    if(!ProcessSmartRangeMovements(npc, targetEntity, target))
                    {
                        npc.WaitAction();
                    }                    
                }
            }
            else
            {
                // Melee NPCs step along the path; in the adjacent case, the target's own tile is
                // passed.
                npc.AttemptMove(target, ActionType.MoveTo);
            }
        }
        catch (Exception e)
        {
            // Names which side is null so the log still helps when the description calls would
            // fail; TakeAction then queues a wait.
            if(npc == null)
            {
                UnityEngine.Debug.LogError(" npc == null. Stack: " + e);
            }else if(targetEntity == null)
            {
                UnityEngine.Debug.LogError(" TargetEntity == null. Stack: " + e);
            }
            else
            {
                UnityEngine.Debug.LogError("npc = " + npc.GetTranslatedName() + "\nTargetEntity = " + targetEntity.GetTranslatedName() + " Exception was: \n" + e);
            }
        }
    }

    //Incase the talentCooldowns dictionary was not properly loaded or no longer corresponds to the
    //active talents the npc has
    protected void CheckTalentCooldowsStructure(NPC npc)
    {
        // Built only when null, with every current active talent starting ready at 0. Talents
        // added later are registered by TickTalentsCooldows.
        if (talentCooldowns == null)
        {
            talentCooldowns = new Dictionary<TalentRepository.TalentId, int>(new TalentRepository.TalentIdEnumComparer());
            foreach (ActiveTalent talent in npc.currentActiveTalents.Values)
            {
                talentCooldowns.Add(talent.id, 0);
            }
        }
    }

    public override void TickTalentsCooldows(NPC npc)
    {
        try
        {
            CheckTalentCooldowsStructure(npc);
            foreach (ActiveTalent talent in npc.currentActiveTalents.Values)
            {
                // Counts known cooldowns down to a floor of zero and registers unknown talents as
                // ready.
                if (talentCooldowns.ContainsKey(talent.id))
                {
                    if (talentCooldowns[talent.id] > 0)
                    {
                        talentCooldowns[talent.id]--;
                    }
                }
                else
                {
                    talentCooldowns.Add(talent.id, 0);
                }
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("npc " + (npc == null ? "[null]" : npc.GetTemplate().npcTemplateId.ToString()) + " has problems with its active talents. Trying to recover...\n\n" + e);
        }
    }

    protected List<ActiveTalent> GetTalentsNotOnCooldown(NPC npc)
    {
        List<ActiveTalent> availableActiveTalents = new List<ActiveTalent>();
        Dictionary<TalentRepository.TalentId, Talent> talents = npc.currentActiveTalents;

        CheckTalentCooldowsStructure(npc);

        // Iterates the cooldown keys, so a talent becomes available only once it has an entry, and
        // each entry with zero or less turns left counts as ready.
        foreach (TalentRepository.TalentId talentId in talentCooldowns.Keys)
        {
            if (talentCooldowns[talentId] <= 0)
            {
                availableActiveTalents.Add(talents[talentId] as ActiveTalent);
            }
        }

        return availableActiveTalents;
    }

    protected bool TalentIsOnCooldown(NPC npc, ActiveTalent talent)
    {
        CheckTalentCooldowsStructure(npc);

        return talentCooldowns[talent.id] > 0;
    }

    /// <summary>
    /// An empty spell list counts as all rated.
    /// </summary>
    private bool AllHaveAIUsageRating(List<Spell> spellList)
    {
        bool allHave = true;
        foreach (Spell spell in spellList)
        {
            if (!spell.HasAIUsageRating())
            {
                return false;
            }
        }

        return allHave;
    }

    private Spell GetBestCandidate(NPC npc)
    {
        // With one known spell it is returned directly; HuntTarget only calls this after checking
        // that knownSpells is not empty.
        if (npc.knownSpells.Count <= 1)
        {
            return npc.knownSpells[0];
        }
        List<Spell> rankedSpells = new List<Spell>(npc.knownSpells);
        // Sorts by rating, highest first, then picks between the top two in proportion to rating.
        // Ratings 30 and 10 give the best a 0.75 chance; lower-ranked spells are never chosen. If
        // both ratings are 0, the ratio is NaN, the comparison fails, and the second spell is
        // returned.
        rankedSpells.Sort((s1, s2) => { return s2.GetAIUsageRating(npc) - s1.GetAIUsageRating(npc); });
        float weightA = rankedSpells[0].GetAIUsageRating(npc);
        float weightB = rankedSpells[1].GetAIUsageRating(npc);
        float chanceToCastBest = weightA / (weightA + weightB);

        if (UnityEngine.Random.value < chanceToCastBest)
        {
            return rankedSpells[0];
        }

        return rankedSpells[1];
    }

    private bool AntiStealthCheck(NPC npc, Entity targetEntity)
    {
        bool antiStealthAbilityUsed = false;
        // Only NPCs with a flare shot or the shadow abomination scream take part in this check.
        if (npc.currentActiveTalents.ContainsKey(TalentRepository.TalentId.FLARE_SHOT) || npc.currentActiveTalents.ContainsKey(TalentRepository.TalentId.SHADOW_ABOMINATION_SCREAM))
        {
            if (npc.enemiesInView.Count > 0)
            {
                // Seeing an enemy engages it, resets the flare count and returns false, so
                // TakeAction carries on normally.
                npc.engage = true;
                npc.currentTarget = targetEntity;
                flareShootCount = 0;
            }
            else if (npc.currentTarget == null)
            {
                // With nothing in view and no remembered target, the NPC disengages and fires at
                // the last stealthed tile if one is known.
                npc.engage = false;
                if (npc.lastStealthedTile != null)
                {
                    Tile lastSeenStealthTileTmp = null;
                    // From the second flare onward, lastStealthedTile is cleared while the talents
                    // run and restored afterwards.
                    if (flareShootCount > 0)
                    {
                        lastSeenStealthTileTmp = npc.lastStealthedTile;
                        npc.lastStealthedTile = null;
                    }

                    if (npc.currentActiveTalents.ContainsKey(TalentRepository.TalentId.FLARE_SHOT))
                    {
                        FlareShot talent = npc.currentActiveTalents[TalentRepository.TalentId.FLARE_SHOT] as FlareShot;
                        if (!TalentIsOnCooldown(npc, talent))
                        {
                            flareShootCount++;
                            int localWaitCount;
                            talent.ExecuteForAIIfPossible(npc, out localWaitCount);
                            // This cooldown omits the +1 used elsewhere.
                            talentCooldowns[talent.id] = talent.GetTalentCooldown() + localWaitCount; ;
                            antiStealthAbilityUsed = true;
                        }
                    }

                    if (npc.currentActiveTalents.ContainsKey(TalentRepository.TalentId.SHADOW_ABOMINATION_SCREAM))
                    {
                        DamagingScream talent = npc.currentActiveTalents[TalentRepository.TalentId.SHADOW_ABOMINATION_SCREAM] as DamagingScream;
                        if (!TalentIsOnCooldown(npc, talent))
                        {
                            talent.DoActionAndUpdate(npc);
                            // The scream does not set antiStealthAbilityUsed, so on its own it
                            // does not end the turn early.
                            talentCooldowns[talent.id] = talent.GetTalentCooldown();
                        }
                    }

                    if (lastSeenStealthTileTmp != null)
                    {
                        npc.lastStealthedTile = lastSeenStealthTileTmp;
                    }
                }
            }
        }
        return antiStealthAbilityUsed;
    }
    public override AIStartegy Instatiate()
    {
        return new StandardAIStrategy();
    }
}
