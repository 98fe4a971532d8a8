/*
 * Drives a boss that alternates between a humanoid form and an eagle form. TakeAction builds a
 * spell-by-id cache, updates the target as the other AIs do, and sends the turn to the eagle or
 * humanoid handler according to the ShapeShiftingBodyRenderer's current form. Each form counts its
 * own ticks and shapeshifts once that count passes a tolerance drawn from a normal distribution
 * around an average and floored at a minimum. The humanoid handler asks ChooseSpellCast, which
 * scores each castable spell, stores the scores in a dictionary keyed by score, and returns the
 * highest positive one. When not engaged, the NPC takes no action and the turn costs a Wait.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;


public class TheAncientEagleDruidTharandumAI : AIStartegy {
	// THIS AI is able to sense heavy wounds or low mana
	// Start in his human form first, than he will use his eagle form
	private static readonly float AVG_TICKS_IN_EAGLE_FORM = 12;
	private static readonly int MIN_EAGLE_FORM_TIME = 6;
	
	private static readonly float AVG_TICKS_IN_HUMANOID_FORM = 20;
	private static readonly int MIN_HUMANOID_FORM_TIME = 8;

	private int ticksInEagleForm;
	private int currentEagleFormTolerance;

	private int ticksInHumanoidForm;
	private int currentHumanoidFormTolerance;
	private int initialTimeInHumanoidForm;

	/// <summary>
	/// Built once, on the first TakeAction, from knownSpells. Dictionary.Add throws if two known
	/// spells share a template id.
	/// </summary>
	private Dictionary<SpellTemplate.Id,Spell> spellsById;
	/// <summary>
	/// Keyed by score, so when two spells score the same, the first one added keeps the slot and
	/// the later one is dropped.
	/// </summary>
	private Dictionary<int, SpellTemplate.Id> spellCastingDecisionWeight;
	/// <summary>
	/// Added to every score that gets the ±5 random jitter.
	/// </summary>
	private static readonly int spellCastingCounterWeight = -10;

	private int ticksSinceLastSummon;
	private int ticksSinceLastTwister;


	public TheAncientEagleDruidTharandumAI() {
		currentEagleFormTolerance = Mathf.Max(MIN_EAGLE_FORM_TIME, Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(AVG_TICKS_IN_EAGLE_FORM, 1)));
		currentHumanoidFormTolerance = Mathf.Max(MIN_HUMANOID_FORM_TIME, Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(AVG_TICKS_IN_HUMANOID_FORM, 1)));
		// Delays the first switch to eagle form: the countdown runs once per humanoid turn that
		// reaches the shapeshift check.
		initialTimeInHumanoidForm = 10;
		ticksInHumanoidForm = 0;
		ticksInEagleForm = 0;
		spellCastingDecisionWeight = new Dictionary<int, SpellTemplate.Id>();
		// Starting below zero holds back the first summon. The first ChooseSpellCast raises this
		// to -10, giving a summon term of min(35, -50) = -50.
		ticksSinceLastSummon = -11;
		// The first ChooseSpellCast raises this to -4, so the twister score carries a -20 penalty
		// that shrinks as the counter climbs toward 0.
		ticksSinceLastTwister = -5;
	}

	/// <summary>
	/// Fills the cache only on its first call, when spellsById is still null.
	/// </summary>
	private void CheckSpells(NPC npc) {
		if (spellsById == null) {
			spellsById = new Dictionary<SpellTemplate.Id, Spell>();
			if (npc.knownSpells.Count > 0) {
				foreach (Spell spell in npc.knownSpells) {
					spellsById.Add(spell.GetTemplate().GetId(), spell);
				}
			}
		}
	}

	public override int TakeAction(NPC npc) {
		CheckSpells(npc);
		npc.UpdateLoS();
		Entity bestTarget = this.ChooseTarget(npc.enemiesInView);

		if (npc.enemiesInView.Count > 0) { // current target maybe should be updated all the time
			npc.engage = true;
			npc.currentTarget = bestTarget;
		}
		else if (npc.currentTarget == null) {
			npc.engage = false;
		}

		// Assumes the body handler is a ShapeShiftingBodyRenderer; the cast yields null for any
		// other handler type.
		if (npc.engage) {
			// Change forms
			if ((npc.bodyHandler as ShapeShiftingBodyRenderer).currentBodyForm == ShapeShiftingBodyRenderer.BodyForm.TheAncientEagleDruidTharandumEagleForm) {
				//IN EAGLE FORM
				HuntTargetAsEagle(npc, npc.currentTarget);
			}
			else {
				//IN HUMANOID FORM
				HuntTargetAsHumanoid(npc, npc.currentTarget);
			}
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
	private void HuntTargetAsEagle(NPC npc, Entity targetEntity) {
		try {
			ticksInEagleForm++;
			List<Tile> path = AStarPathfinding.GetPathTo(npc.tile, targetEntity.tile, Mathf.RoundToInt(npc.LoS) + 5, npc.ConsiderFriend);
			// An empty path makes path[0] throw, which the catch below logs, and the turn passes
			// with no action.
			Tile moveIntoThisTile = path[0];
			npc.path = path;
			npc.FaceToward(targetEntity.tile);
			///TALENTS
			/// SWITCH TO HUMANOID
			if (npc.currentActiveTalents.Count > 0) {
				ActiveTalent shapeShift = npc.currentActiveTalents[TalentRepository.TalentId.THARANDUM_SHAPESHIFT_TO_HUMANOID] as ActiveTalent;
				if (!shapeShift.OnCooldown() && shapeShift is TheAncientEagleDruidTharandumShapeShift) {
					float healthScale = ((float)npc.hitPoints) / npc.maxHitPoints;
					// Below 25% health the NPC switches at once. In the second clause
					// ticksInEagleForm is at least 1, so 0.73 plus it is higher than any health
					// ratio up to 1, and the clause reduces to ticksInEagleForm >
					// currentEagleFormTolerance. For example, with a tolerance of 12 the switch
					// comes on the 13th eagle turn.
					if (healthScale < 0.25f || // switch immediatly
						(healthScale <0.85 - (AVG_TICKS_IN_EAGLE_FORM / 100) + ticksInEagleForm && // before it has long time to wait while cooldowns are ticking (tolerance per cooldown tick)
						ticksInEagleForm > currentEagleFormTolerance)) { // switch only if he spends a lot of time in beast form (stay minimal time)
						shapeShift.DoActionAndUpdate(npc);
						ticksInEagleForm = 0;
						// A fresh tolerance is drawn so that each eagle phase lasts a different
						// length.
						currentEagleFormTolerance = Mathf.Max(MIN_EAGLE_FORM_TIME, Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(AVG_TICKS_IN_EAGLE_FORM, 1)));
						return;
					}	
				}
			}

			// When no switch happens, the NPC takes one step along the path.
			npc.AttemptMove(moveIntoThisTile, ActionType.MoveTo);
		}
		catch {
			Debug.LogError("npc = " + npc);
			Debug.LogError("targetEntity = " + targetEntity);
		}
	}
	private void HuntTargetAsHumanoid(NPC npc, Entity target) {
		try {
			ticksInHumanoidForm++;
			List<Tile> path = AStarPathfinding.GetPathTo(npc.tile, target.tile, Mathf.RoundToInt(npc.LoS + 5), npc.ConsiderFriend);
			Tile moveIntoThisTile = path[0];
			npc.path = path;
			npc.FaceToward(target.tile);

			// Under 15% of max mana the humanoid form's tolerance shrinks each turn.
			if ((float)npc.mana / npc.maxMana < 0.15f) {
				// The tolerance is restored only when the NPC switches, so a long spell of low
				// mana brings the next eagle phase sooner.
				currentHumanoidFormTolerance--;
			}
			///TALENTS
			// Shift forms
			if (npc.currentActiveTalents.Count > 0) {
				ActiveTalent shapeShift = npc.currentActiveTalents[TalentRepository.TalentId.THARANDUM_SHAPESHIFT_TO_EAGLE] as ActiveTalent;
				if (!shapeShift.OnCooldown() && shapeShift is TheAncientEagleDruidTharandumShapeShift) {
					float healthScale = ((float)npc.hitPoints) / npc.maxHitPoints;
					// Because of the post-decrement starting at 10, the first switch needs 11
					// checks. It also needs at least 22% health and more humanoid ticks than the
					// tolerance.
					if ((initialTimeInHumanoidForm-- <= 0 && healthScale >= 0.22f && ticksInHumanoidForm > currentHumanoidFormTolerance)) {// switch only if he spends a lot of time in humanoid form (stay minimal time);
						shapeShift.DoActionAndUpdate(npc);
						ticksInHumanoidForm = 0;
						currentHumanoidFormTolerance = Mathf.Max(MIN_HUMANOID_FORM_TIME, Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(AVG_TICKS_IN_HUMANOID_FORM, 1)));
						// Cleared so that later humanoid phases are limited only by their
						// tolerance.
						initialTimeInHumanoidForm = 0;
						return;
					}
				}
			}

			// Cast spell
			if (npc.knownSpells.Count > 0 && npc.GetArcaneThreadsAmount() > 0) {
				SpellTemplate.Id chosenSpell = ChooseSpellCast(npc, target);
				// The cast result is ignored, so a chosen spell ends the turn even if it fails;
				// None matches no case and falls through to the move.
				switch (chosenSpell) {
					case SpellTemplate.Id.NatureRegeneration:
						spellsById[chosenSpell].CastIfPosible(npc, npc, npc.tile);
						return;
					case SpellTemplate.Id.NaturesTwister:
						spellsById[chosenSpell].CastIfPosible(npc, npc, target.tile);
						return;
					case SpellTemplate.Id.SummonCraws:
						spellsById[chosenSpell].CastIfPosible(npc, npc, target.tile);
						return;
					case SpellTemplate.Id.SunBolt:
						spellsById[chosenSpell].CastIfPosible(npc, npc, target.tile);
						return;
				}
			}
			//MOVE CLOSER
			npc.AttemptMove(moveIntoThisTile, ActionType.MoveTo);
		}
		catch (Exception e) {
			Debug.LogWarning("---- AI ERROR -----");
			Debug.LogWarning("npc = " + npc);
			Debug.LogWarning("targetEntity = " + target);
			Debug.LogWarning("Exception catched: " + e);
			Debug.LogWarning("---- AI ERROR -----");

		}
	}

	// Returns chosen spell for casting, decision is manahged by pseudo-random mechanism
	private SpellTemplate.Id ChooseSpellCast(NPC npc, Entity target) {
		// These counters advance only on humanoid turns that reach spell choice, not on every AI
		// tick.
		ticksSinceLastSummon++;
		ticksSinceLastTwister++;
		spellCastingDecisionWeight.Clear(); // Cleanup
		int maxWeightValue = 0;
		/// Nature Regeneration Spell (Healing 1) -------------
		Spell spell = spellsById[SpellTemplate.Id.NatureRegeneration];
		ITemporalModifier tm = npc.GetTemporalModifier(TemporalModifierType.ChangeHealthEffect, ModifierId.NatureRegenerationSpell);
		// Skips regeneration while its effect is still active on the NPC.
		bool isHealingAlready = tm != null && tm.IsAlive();
		if (spell.HasEnoughMana(npc) && !isHealingAlready) {
			// The score is the percentage of health missing. At 30% health it is 70 and is used as
			// is; at 80% health it is 20, jittered to 15 to 24, then lowered by 10 to 5 to 14.
			int valueWeight = Mathf.RoundToInt((1-(((float)npc.hitPoints) / npc.maxHitPoints)) *100); // casting probability depends on missing health
			if (valueWeight < 50) {
				valueWeight = UnityEngine.Random.Range(valueWeight - 5, valueWeight + 5) + spellCastingCounterWeight;
			}
			if (!spellCastingDecisionWeight.ContainsKey(valueWeight)) {
				spellCastingDecisionWeight.Add(valueWeight, SpellTemplate.Id.NatureRegeneration);
				maxWeightValue = Mathf.Max(maxWeightValue, valueWeight);
			}
		}
		
		/// For nature tornado spell (DOT damage)
		List<Tile> path = AStarPathfinding.GetPathTo(npc.tile, target.tile, 200,
			TileIsMaxHeuristicValue); // We want to know distance to target, presented as short path
		/// Nature Tornado Spell (AoE slow DOT)  ---------------
		spell = spellsById[SpellTemplate.Id.NaturesTwister];
		if (spell.HasEnoughMana(npc) && spell.TargetValid(npc, target.tile)) {
			if (path == null || path.Count <= 0) { // Not enough information to take decision, or distance is 0
				if (!spellCastingDecisionWeight.ContainsKey(0)) {
					spellCastingDecisionWeight.Add(0, SpellTemplate.Id.NaturesTwister);
				}
			}
			else {
				// The score falls by 25 per path step. For example, with 2 steps and the counter
				// at 3 it is 35, jittered to 30 to 39, then 20 to 29; with 1 step it is 60 before
				// jitter.
				int valueWeight = 85 - (path.Count) * 25 + Mathf.Min(0, ticksSinceLastTwister * 5);
				if (valueWeight > 20) {
					valueWeight = UnityEngine.Random.Range(valueWeight - 5, valueWeight + 5) + spellCastingCounterWeight;
				}
					
				if (!spellCastingDecisionWeight.ContainsKey(valueWeight)) {
					spellCastingDecisionWeight.Add(valueWeight, SpellTemplate.Id.NaturesTwister);
					maxWeightValue = Mathf.Max(maxWeightValue, valueWeight);
				}
			}
			
		}	

		/// Summon Crow Spell (ally) ----------------
		spell = spellsById[SpellTemplate.Id.SummonCraws];
		if (spell.HasEnoughMana(npc) && spell.TargetValid(npc, target.tile)) {
			if (path == null || path.Count <= 0) { // Not enough information to take decision, or distance is 0
				if (!spellCastingDecisionWeight.ContainsKey(0)) {
					spellCastingDecisionWeight.Add(0, SpellTemplate.Id.NaturesTwister);
				}
			}
			else {
				// Both terms are capped, and the score is always jittered. For example, with 4
				// steps and the counter at 10 it is 28 + 35 = 63, then 48 to 57.
				int valueWeight = Mathf.Min(40, (path.Count) * 7) + Mathf.Min(35, ticksSinceLastSummon * 5);
				valueWeight = UnityEngine.Random.Range(valueWeight - 5, valueWeight + 5) + spellCastingCounterWeight;
				if (!spellCastingDecisionWeight.ContainsKey(valueWeight)) {
					spellCastingDecisionWeight.Add(valueWeight, SpellTemplate.Id.SummonCraws);
					maxWeightValue = Mathf.Max(maxWeightValue, valueWeight);
				}
			}			
		}

		/// SunBolt Spell (Damaging) ----------------
		spell = spellsById[SpellTemplate.Id.SunBolt];
		if (spell.HasEnoughMana(npc) && spell.TargetValid(npc, target.tile) && path != null && path.Count > 0) {
			// Favours distant targets: 1 step scores -8, 2 steps 14, and 3 steps 36, which becomes
			// 21 to 30 after jitter.
			int valueWeight = Mathf.Min(50, (path.Count) * 22-30);
			if (valueWeight >25) {
				valueWeight = UnityEngine.Random.Range(valueWeight - 5, valueWeight + 5) + spellCastingCounterWeight;
			}
			if (!spellCastingDecisionWeight.ContainsKey(valueWeight)) {
				spellCastingDecisionWeight.Add(valueWeight, SpellTemplate.Id.SunBolt);
				maxWeightValue = Mathf.Max(maxWeightValue, valueWeight);
			}
		}

		// maxWeightValue starts at 0, so an entry scoring 0 or below never wins.
		if (maxWeightValue <= 0) {
			return SpellTemplate.Id.None;
		}
		else {
			// maxWeightValue rises only right after a key is added, so a positive maximum is
			// always present as a key.
			SpellTemplate.Id idToReturn = spellCastingDecisionWeight[maxWeightValue];
			if (idToReturn.Equals(SpellTemplate.Id.SummonCraws)) {
				// The negative resets push back the next summon and twister in the same way the
				// constructor's starting values do.
				ticksSinceLastSummon = -9;
			}
			else if (idToReturn.Equals(SpellTemplate.Id.NaturesTwister)) {
				ticksSinceLastTwister = -6;
			}
			return idToReturn;
		}
	}
	
    /// <summary>
    /// Returns false for every tile.
    /// </summary>
    public bool TileIsMaxHeuristicValue(Tile t)
    {
	    return false;
    }

    /// <summary>
    /// Left empty, so this AI advances no talent cooldowns here.
    /// </summary>
    public override void TickTalentsCooldows(NPC npc){}

    /// <summary>
    /// Each call returns a new instance whose tolerances are freshly drawn.
    /// </summary>
    public override AIStartegy Instatiate() {
		return new TheAncientEagleDruidTharandumAI();
	}
}
