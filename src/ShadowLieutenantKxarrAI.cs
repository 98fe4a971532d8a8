/*
 * Runs one turn for a single boss NPC. TakeAction refreshes line of sight, picks or keeps a
 * target, then either hunts it or, when idle, may wander. It finally turns the first queued action
 * result into an energy cost. HuntTarget tries, in order, a randomly drawn spell, the scream,
 * shadow strike and charged hit talents chosen by distance, a ranged attack or repositioning, and
 * finally one step along the A* path; it stops at the first of these that acts. Two instance
 * counters carry cooldown-like state between turns, and an optional static stopwatch totals the
 * time spent inside TakeAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowLieutenantKxarrAI : AIStartegy {
	/// <summary>
	/// Shared by every instance and null until StartWatch runs, so TakeAction skips timing by
	/// default; StopWatchAndReset dereferences it and so needs StartWatch to have been called
	/// first.
	/// </summary>
	public static System.Diagnostics.Stopwatch stopWatch;
	/// <summary>
	/// Random.value never falls below 0, so at this value the idle-wandering branch in TakeAction
	/// never runs.
	/// </summary>
	protected static float MOVE_AROUND_WHEN_IDLE_CHANCE = 0f; // IDLE STRATEGY - staying at place
	
	
	/// <summary>
	/// Number of hunt turns to skip spell casting. Each check decrements it, and it is overwritten
	/// only through the out argument of CastForAIIfPossible.
	/// </summary>
	private int avoidCastingTime = 0;
	/// <summary>
	/// Set to 2 after a charged hit; each later hunt turn decrements it instead of using talents,
	/// so the two turns that follow use no talent.
	/// </summary>
	private int avoidAnyTalentUse = 0;

	/// AI PROCCESSING THINGS BELOW
	/// 
	public static void StartWatch() {
		stopWatch = new System.Diagnostics.Stopwatch();
		Debug.Log("+++ Starting AI time count +++");
	}

	public static void StopWatchAndReset() {
		stopWatch.Stop();
		Debug.Log("Time to do AI: " + stopWatch.ElapsedMilliseconds);
		// Reset zeroes the elapsed time; until then, each TakeAction Start/Stop pair adds to the
		// same running total.
		stopWatch.Reset();
	}

	public override int TakeAction(NPC npc) {
		
		if (stopWatch != null) {
			stopWatch.Start();
		}
		if (npc.tile == null) { // Used for testing (VERY SOMETIMES ERROR!!!)
			Debug.LogError("Null tile for npc " + npc);
		}
		npc.UpdateLoS();
		// The target is chosen before the visibility check, so with no enemies in view
		// currentTarget keeps its old value and the NPC keeps hunting its last target.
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
		else if (UnityEngine.Random.value < MOVE_AROUND_WHEN_IDLE_CHANCE) {
			if (npc.bodyHandler is CamouflagedBodyRenderer && (npc.bodyHandler as CamouflagedBodyRenderer).isCurrentlyCamouflaged == true) {
				//DO nothing, because we are camouflaged
			} else {
				HashSet<Tile> tilesAround = Tile.GetAround(npc.tile, 1, true);
				List<Tile> npcWalkableTiles = new List<Tile>();
				foreach (Tile t in tilesAround) {
					if (t.EntityCanWalkTo()) {
						if (npc.IsMerchant() && npc.tile.room != null) {
							if (t.room != null) {
								npcWalkableTiles.Add(t);
							}
						}
						else {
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
	/// "if target is far away then we move closer to him, If we see the target then lets do action on our turn
	/// i.e. combat"
	/// </summary>
	/// <param name="npc"></param>
	/// <param name="targetEntity"></param>
	private void HuntTarget(NPC npc, Entity targetEntity) {
		try {
			// The search limit is the rounded line of sight plus 5 tiles; path[0] is the next step
			// toward the target.
			List<Tile> path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS) + 5, npc.ConsiderFriend);
			// An empty path ends the turn with nothing queued, so TakeAction returns the Wait
			// cost.
			if (path.Count == 0) {
				Debug.LogWarning("Path from " + npc.tile + " to " + targetEntity.tile + " has 0 lenght");
				return;
			}
			Tile moveIntoThisTile = path[0];
			npc.path = path;
			npc.FaceToward(targetEntity.tile);
			/// TALENTS ///
			/// CASTING
			 if(npc.knownSpells.Count > 0) { // For now these npc's main attack is magical
				// This is a post-decrement, so the old value is compared: from 2 the checks run 2
				// (skip), 1 (skip), 0 (cast). The value then goes to -1 and is reset to 0 here.
				if (avoidCastingTime-- <= 0) {
					avoidCastingTime = 0;
					int tryCount = 3; // Try to find spell to cast 3 times
					while (tryCount-- > 0) {
						Spell chooseSpell = npc.knownSpells[Random.Range(0, npc.knownSpells.Count)];
						bool hasCastSpell = false;
						if (chooseSpell.HasEnoughMana(npc)) {
							if (chooseSpell.GetTemplate() is OffensiveSpell) {
								if (chooseSpell.TargetValid(npc, targetEntity.tile)) {
									hasCastSpell = chooseSpell.CastIfPosible(npc, npc, targetEntity.tile);
								}
							}
							else if (chooseSpell.GetTemplate() is HealingSpell) {
								HealingSpell healingSpell = chooseSpell.GetTemplate() as HealingSpell;
								int spellHealAmount = healingSpell.GetAvgHealingAmount();
								// Heals only when missing HP exceeds a roll between half and the
								// full average heal. For example, with an average of 20 and 15 HP
								// missing, the integer Random.Range(10, 20) gives 10 to 19, and
								// the spell is cast when the roll is below 15.
								if (npc.maxHitPoints - npc.hitPoints > Random.Range(spellHealAmount / 2, spellHealAmount)) {
									hasCastSpell = chooseSpell.CastIfPosible(npc, npc, npc.tile);
								}
							}
							else if (chooseSpell.GetTemplate() is SummonSpell) {
								hasCastSpell = chooseSpell.CastIfPosible(npc, npc, targetEntity.tile);
							}
							else if (chooseSpell.GetTemplate().HasAIGuideLines()) {
								// The out argument overwrites avoidCastingTime even when nothing
								// is cast.
								hasCastSpell = chooseSpell.GetTemplate().CastForAIIfPossible(npc, out avoidCastingTime, 1);
							}
						}
						if (hasCastSpell) {
							return;
						}

					}
				}
			}
			
			/// NON SPELL TALENTS
			if (avoidAnyTalentUse <= 0) {
				if (npc.currentActiveTalents.Count > 0) {
					// The distance from EightSideDistance decides which talent fits this turn.
					int indistanceInTiles = Tile.EightSideDistance(npc.tile, targetEntity.tile);
					npc.targetedTile = targetEntity.tile;
					ActiveTalent scream = npc.currentActiveTalents[TalentRepository.TalentId.SHADOW_LIEUTENANT_KXARR_SCREAM] as ActiveTalent;
					// The scream has first priority whenever it is off cooldown and the target is
					// within its range.
					if (!scream.OnCooldown() && indistanceInTiles <= scream.GetMaxRange(npc)) {
						scream.DoActionAndUpdate(npc);
						return;
					}
					// Shadow strike is tried only when the target is not adjacent.
					if (indistanceInTiles > 1) {
						ActiveTalent shackows = npc.currentActiveTalents[TalentRepository.TalentId.SHADOW_STRIKE] as ActiveTalent;
						if (!shackows.OnCooldown() && indistanceInTiles <= shackows.GetMaxRange(npc)) {
							shackows.DoActionAndUpdate(npc);
							return;
						}
					}
					if (indistanceInTiles == 1) { // strikes
						ActiveTalent strike = npc.currentActiveTalents[TalentRepository.TalentId.CHARGED_HIT] as ActiveTalent;
						if (!strike.OnCooldown() && indistanceInTiles <= 1) {
							strike.DoActionAndUpdate(npc);
							// This makes the next two hunt turns skip every talent, including the
							// scream.
							avoidAnyTalentUse +=2;
							return;
						}
					}
				}
			} else {
				// Talents were not considered this turn, so only the skip counter moves.
				avoidAnyTalentUse--;
			}

			/// RANGED ATTACKS
			if (npc.currentlyEquiped.HasRangedWeaponsEquiped()) {
				// The NPC makes new ammo for its right-hand weapon's type whenever it runs low.
				if (!npc.currentlyEquiped.HasEnoughAmmo()) {
					RangedWeapon gunGun = npc.currentlyEquiped.GetEquiped(BodyPart.RightHand) as RangedWeapon;
					npc.CreateAndAddAmmo(gunGun.GetWeaponType());
				}
				float distance;
				if (npc.RangedAttackPossible(targetEntity.tile, false, true, out distance)) {
					npc.RangeAttack(targetEntity.tile, 1f);
					return;
				}
				else { // SMART RANGE
					// Goes through the walkable neighbours other than the target's tile and keeps
					// the one from which a ranged attack is possible and whose pathFromTile count
					// is largest; the comparison is strict, so on a tie the first candidate found
					// wins.
					HashSet<Tile> tilesAround = Tile.GetAround(npc.tile, 1, true);
					int biggestPathSoFar = -1;
					Tile bestTile = null;
					foreach (Tile t in tilesAround) {
						if (t != targetEntity.tile && t.EntityCanWalkTo()) { // not center tile
							List<Tile> pathFromTile = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS) + 5, npc.ConsiderFriend);
							int pathLenght = pathFromTile.Count;
							if (npc.RangedAttackPossible(t, targetEntity.tile, true, out distance) && pathLenght > biggestPathSoFar) {
								biggestPathSoFar = pathLenght;
								bestTile = t;
							}
						}
					}
					if (bestTile != null) {
						// The stored path is cleared because this move leaves it.
						npc.path = null;
						npc.AttemptMove(bestTile, ActionType.MoveTo);
						return;
					}
				}
				//RANGED ATTACKS // probably not the best plaace to put it
				// discuss: https://forum.unity3d.com/threads/how-do-i-make-artificial-intelligence-which-uses-tile-based-movement.100362/
			}
			/// Normal AI below
			npc.AttemptMove(moveIntoThisTile, ActionType.MoveTo);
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
	public override void TickTalentsCooldows(NPC npc) {
		
	}

	/// <summary>
	/// Each call returns a new instance with its own counters.
	/// </summary>
	public override AIStartegy Instatiate() {
		return new ShadowLieutenantKxarrAI();
	}
}
