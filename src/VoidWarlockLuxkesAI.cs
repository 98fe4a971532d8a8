/*
 * Runs one turn for a spell-casting boss NPC, using the same target and result handling as the
 * other AIs, along with the optional static stopwatch. Each hunt turn lowers summonCounter, then
 * makes up to three random spell draws, each with its own condition. If no spell is cast, the NPC
 * attacks with its staff, moves with ProcessSmartRangeMovements, or waits. With a bow it tops up
 * arrows and shoots or repositions; otherwise it steps along the path. After a cast, the NPC may
 * skip casting on its next turn, with a chance that is higher at lower health.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


public class VoidWarlockLuxkesAI : AIStartegy {
	/// <summary>
	/// Shared by every instance and null until StartWatch runs, so TakeAction skips timing by
	/// default.
	/// </summary>
	public static System.Diagnostics.Stopwatch stopWatch;
	/// <summary>
	/// Random.value never falls below 0, so idle wandering never happens at this value.
	/// </summary>
	protected static float MOVE_AROUND_WHEN_IDLE_CHANCE = 0f; // IDLE STRATEGY - always staying at place when idle

	private Entity friendlyNearBy;
	/// <summary>
	/// Right after a summon the counter is 45, and the next hunt turn lowers it to 44, giving a
	/// summon chance of 0.9/44, about 2%.
	/// </summary>
	private static readonly float SUMMON_COUNTER_START = 45;
	private float summonCounter; // set after a summon, goes down towards 0 by 1 per AI tick
	private int avoidCastingTime; // will be decreased near 0 by 1, after that spell casting can or need to be used

	/// AI PROCCESSING THINGS BELOW
	/// 
	public static void StartWatch() {
		stopWatch = new System.Diagnostics.Stopwatch();
		Debug.Log("+++ Starting AI time count +++");
	}

	public static void StopWatchAndReset() {
		stopWatch.Stop();
		Debug.Log("Time to do AI: " + stopWatch.ElapsedMilliseconds);
		stopWatch.Reset();
	}

	public override int TakeAction(NPC npc) {
		if (stopWatch != null) {
			stopWatch.Start();
		}
		if (npc.tile == null) { // Used for testing (VERY SOMETIMES ERROR!!!)
			Debug.LogError("Null tile for npc "+npc);
		}
		npc.UpdateLoS();
		Entity bestTarget = this.ChooseTarget(npc.enemiesInView);

		if (npc.enemiesInView.Count > 0) { // current target maybe should be updated all the time
			npc.engage = true;
			npc.currentTarget = bestTarget;
		}
		else if (npc.currentTarget == null) {
			npc.engage = false;
		}

		if (npc.engage) {
			this.HuntTarget(npc, npc.currentTarget);
		}
		else if(UnityEngine.Random.value < MOVE_AROUND_WHEN_IDLE_CHANCE) {
			if (npc.bodyHandler is CamouflagedBodyRenderer && (npc.bodyHandler as CamouflagedBodyRenderer).isCurrentlyCamouflaged == true) {
				//DO nothing, because we are camouflaged
			}
			else {
				HashSet<Tile> tilesAround = Tile.GetAround(npc.tile, 1, true);
				List<Tile> npcWalkableTiles = new List<Tile>();
				foreach (Tile t in tilesAround) {
					if (t.EntityCanWalkTo()) {
						if (npc.tile.room != null) {
							if (t.room != null) {
								npcWalkableTiles.Add(t);
							}
						} else {
							npcWalkableTiles.Add(t);
						}
					}
				}
				if (npcWalkableTiles.Count > 0) {
					Tile moveToThere = npcWalkableTiles[Random.Range(0, npcWalkableTiles.Count)];
					npc.AttemptMove(moveToThere, ActionType.MovementType);
				}
			}
		}
		// Stops the clock before result handling, so only the decision work is timed.
		if (stopWatch != null) {
			stopWatch.Stop();
		}
		// Only one queued result is consumed per call; a failed action or an empty queue costs the
		// base energy of a Wait.
		if (npc.GetAmountOfActionResultsQueued() > 0) {
			ActionResult res = npc.DequeueActionResult();
			if (res.couldTakeAction) {
				return res.energyUsed;
			}
			else {
				Debug.LogWarning("Enemy could not take action " + res.source);
				return ActionType.Wait.baseEnergyCost;
			}
		}
		else {
			return ActionType.Wait.baseEnergyCost;
		}
	}

	/// <summary>
	///  Very simple AI, Go towards player and attack him
	/// </summary>
	/// <param name="npc"></param>
	/// <param name="targetEntity"></param>
	private void HuntTarget(NPC npc, Entity targetEntity) {
		try {
			List<Tile> path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS) + 5, npc.ConsiderFriend);
			// An empty path ends the turn with nothing queued, and summonCounter is not lowered.
			if (path.Count == 0) {
				Debug.LogWarning("Path from " + npc.tile + " to " + targetEntity.tile + " has 0 lenght");
				return;
			}

			// Clamped so the counter never drops below 0.
			summonCounter = Mathf.Max(0, summonCounter-1);

			Tile moveIntoThisTile = path[0];
			npc.path = path;
			npc.FaceToward(targetEntity.tile);
			/// TALENTS ///
			/// CASTING
			if (npc.knownSpells.Count > 0) { // For now these npc's main attack is magical
				// Both tests must pass: the post-decremented counter must be at 0 or below, and an
				// 85% roll must succeed. The counter is still decremented when the roll then
				// fails.
				if (avoidCastingTime-- <= 0 && UnityEngine.Random.value < 0.85f) {
					avoidCastingTime = 0;
					int tryCount = 3; // Try to find spell to cast 3 times
					while (tryCount-- > 0) {
						Spell chooseSpell = npc.knownSpells[Random.Range(0, npc.knownSpells.Count)];
						bool hasCastSpell = false;
						if (chooseSpell.HasEnoughMana(npc)) {
							if (chooseSpell.GetTemplate() is OffensiveSpell) {
								if (chooseSpell.TargetValid(npc, targetEntity.tile)) {
									// Among offensive spells, ShadowRay is cast only when the
									// target is not adjacent, and CreateBlackHole gets no target
									// tile; any other offensive spell drawn casts nothing.
									if (chooseSpell.GetTemplate().GetId() == SpellTemplate.Id.ShadowRay && Tile.EightSideDistance(targetEntity.tile, npc.tile) > 1) {
										hasCastSpell = chooseSpell.CastIfPosible(npc, npc, targetEntity.tile);
									}
									else if (chooseSpell.GetTemplate().GetId() == SpellTemplate.Id.CreateBlackHole) {
										hasCastSpell = chooseSpell.CastIfPosible(npc, npc, null);
									}
								}
							}
							else if (chooseSpell.GetTemplate().GetId() == SpellTemplate.Id.SummonSmallShadowFiends && UnityEngine.Random.value < 0.9f / summonCounter) {
								if (chooseSpell.TargetValid(npc, targetEntity.tile)) {
									hasCastSpell = chooseSpell.CastIfPosible(npc, npc, targetEntity.tile);
									if (hasCastSpell) {
										summonCounter = SUMMON_COUNTER_START;
									}
								}
							}
							else if(chooseSpell.GetTemplate().GetId() == SpellTemplate.Id.MagicDeflectionShield && !npc.HasTemporalModifier(TemporalModifierType.ImmuneToDamageType,ModifierId.MagicDeflectionShield)) {
								hasCastSpell = chooseSpell.CastIfPosible(npc, npc, npc.tile);
							}
							else if (chooseSpell.GetTemplate().GetId() == SpellTemplate.Id.PhysicalDeflectionShield && !npc.HasTemporalModifier(TemporalModifierType.ImmuneToDamageType, ModifierId.PhysicalDeflectionShield)) {
								hasCastSpell = chooseSpell.CastIfPosible(npc, npc, npc.tile);
							}
						}
						if (hasCastSpell) {
							// Sets avoidCastingTime to 1, which skips casting on the next hunt
							// turn. This happens when the HP ratio minus 0.2 is below the roll; at
							// 50% health the chance is 70%, and at full health 20%.
							if (npc.GetHPtoMaxHPRatio() - 0.2f < UnityEngine.Random.value) {
								avoidCastingTime++;
							}
							return;
						}

					}
				}
			}

			//RANGED ATTACKS
			if (npc.currentlyEquiped.HasStaffEquiped()) {
				float distance;
				if (npc.RangedAttackPossible(targetEntity.tile, false, false, out distance)) {
					npc.StaffAttack(targetEntity.tile, 1f, true);
					return;
				}
				else {
					// If ProcessSmartRangeMovements returns false, the NPC spends the turn
					// waiting.
					if (!ProcessSmartRangeMovements(npc, targetEntity, moveIntoThisTile)) {
						npc.WaitAction();
					}
				}
			}
			else if (npc.currentlyEquiped.HasRangedWeaponsEquiped()) {
				if (!npc.currentlyEquiped.HasEnoughAmmo()) {
					// Adds 20 wooden arrows whenever ammo runs low, so the bow never runs dry.
					npc.CreateAndAddAmmo(ItemRepository.ArrowsWood, 20);
				}
				float distance;
				if (npc.RangedAttackPossible(targetEntity.tile, false, true, out distance)) {
					npc.RangeAttack(targetEntity.tile, 1f);
					return;
				}
				else { // SMART RANGE
					// Keeps the walkable neighbour, other than the target's tile, that allows a
					// ranged attack and has the largest pathFromTile count; the comparison is
					// strict, so on a tie the first candidate found wins.
					HashSet<Tile> tilesAround = Tile.GetAround(npc.tile, 1, true); 
					int biggestPathSoFar = -1;
					Tile bestTile = null;
					foreach(Tile t in tilesAround) {
						if(t != targetEntity.tile && t.EntityCanWalkTo()) { // not center tile
							List<Tile> pathFromTile = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS) + 5, npc.ConsiderFriend);
							int pathLenght = pathFromTile.Count;
							if (npc.RangedAttackPossible(t, targetEntity.tile, true, out distance) && pathLenght > biggestPathSoFar) {
								biggestPathSoFar = pathLenght;
								bestTile = t;
							}
						}
					}
					if (bestTile != null) {
						npc.path = null;
						npc.AttemptMove(bestTile, ActionType.MoveTo);
					}
					else {
						// If no neighbour allows a shot, the NPC takes one step along the path
						// toward the target.
						npc.AttemptMove(moveIntoThisTile, ActionType.MoveTo);
					}
				}
				//RANGED ATTACKS // probably not the best plaace to put it
				// discuss: https://forum.unity3d.com/threads/how-do-i-make-artificial-intelligence-which-uses-tile-based-movement.100362/
			}
			/// Normal AI below
			else {
				npc.AttemptMove(moveIntoThisTile, ActionType.MoveTo);
			}
		}
		catch {
			// Any exception during the hunt is logged and swallowed; the turn ends with whatever
			// was already queued.
			Debug.LogError("npc = " + npc);
			Debug.LogError("targetEntity = " + targetEntity);
		}
	}

	/// <summary>
	/// Left empty, so this AI advances no talent cooldowns here.
	/// </summary>
	public override void TickTalentsCooldows(NPC npc){}

	/// <summary>
	/// Each call returns a new instance with its own counters.
	/// </summary>
	public override AIStartegy Instatiate() {
		return new VoidWarlockLuxkesAI();
	}
}
