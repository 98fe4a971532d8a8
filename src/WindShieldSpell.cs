/*
 * Air-school spell template that puts one WindShieldModifier of type ChangeRangeMissChance on an
 * entity, scaled by the caster's spell power and the spell level. TargetValid restricts casting to
 * occupied tiles whose entity lacks that modifier. DoSpellCast builds the WindShieldEffect from
 * GetMissRatingModifier and GetDuration. The two AI methods look at the caster plus non-enemy,
 * non-Object entities in view that the current ranged physical enemy could shoot and that lack the
 * shield.
 */
using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;
using System.Linq;
using System;

public class WindShieldSpell : SpellTemplate, IUsesSustainedArcaneThreadStrength
{
	/// <summary>
	/// Added to the base modifier per unit of spell power times spell level.
	/// </summary>
	private static readonly float SPELL_LEVEL_MULTIPLIER = 0.015f;

	private float baseMissRatingModifier;
	private Action onHitFX;
	private int itemBaseTTL;

	public WindShieldSpell(
		Id spellId,
		int manaCost,
		int baseMinRange,
		int baseMaxRange,
		float baseMissRatingModifier,
		int itemBaseTTL) : base(
			spellId,
			manaCost,
			baseMinRange,
			baseMaxRange,
			SchoolType.Air)
	{
		this.baseMissRatingModifier = baseMissRatingModifier;
		canTargetSelf = true;
		targetTileNeedsToBeFree = false;
		targetsEntitiesOnly = true;
		targetsTiles = true;
		this.itemBaseTTL = itemBaseTTL;
	}

	public override bool TargetValid(Entity actor, Tile targetTile, int spellLevel)
	{
		// The null check sits before the modifier lookup, so the short-circuit never dereferences
		// an empty tile.
		return base.TargetValid(actor, targetTile, spellLevel)
			&& targetTile.entity != null
			// Only allow 1 missing increment per entity
			&& targetTile.entity.GetTemporalModifier(
				TemporalModifierType.ChangeRangeMissChance,
				ModifierId.WindShieldModifier) == null;
	}

	protected float GetMissRatingModifier(Entity actor, int spellLevel)
	{
		// The result is clamped at 0: with base 0.5, a power times level of about 33.4 or more
		// already gives 0.
		return Mathf.Max(0, 1 - (baseMissRatingModifier + Formulas.GetSpellPowerModifier(actor) * spellLevel * SPELL_LEVEL_MULTIPLIER));
	}

	private int GetDuration(Entity actor, int spellLevel)
	{
		// The duration grows 20% per level above 1: at power 1, levels 1, 2 and 3 give 160, 192
		// and 224.
		return Mathf.RoundToInt(itemBaseTTL * Formulas.GetSpellPowerModifier(actor) * (1f + (spellLevel - 1) * 0.2f)); 
	}

	protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem = false)
	{
		Entity target = targetTile.entity;
		if (target != null)
		{
			BaseTemporalModifier modifier = new WindShieldEffect(
				ModifierId.WindShieldModifier,
				GetMissRatingModifier(actor, spellLevel), target, fromItem, GetDuration(actor, spellLevel));
			// The modifier is tagged with this template's id before it is attached.
			modifier.SetSpellTemplateThatCastedIt(GetId());
			target.AddTemporalModifier(modifier);
		} else
		{
			Debug.LogError("Spell should be configure to avoid null entities at this point");
		}

		// The cost is the SpellCast base energy cost whether or not a target was found.
		return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
	}

	public override bool HasAIGuideLines()
	{
		return true;
	}

	public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel)
    {
		avoidCastingForNTicks = 0;
		// Does nothing unless the current target is a ranged physical attacker.
		if (e.currentTarget != null && e.currentTarget.IsRangedPhysical())
		{
			Entity enemy = e.currentTarget;
			List<Entity> validEntities = new List<Entity>();
			validEntities.Add(e);
			foreach (Entity friend in e.entitiesInView)
			{
				if (!e.IsEnemy(friend) && friend.entityTier.id != EntityTier.Id.Object)
				{
					validEntities.Add(friend);
				}
			}

			validEntities = validEntities.FindAll((Entity friend) =>
			{
				// The out hit-chance value is discarded; only whether a ranged attack is possible
				// matters.
				return enemy.RangedAttackPossible(friend.tile, true, false, out var baseHitChanceMod)
				&& !friend.HasTemporalModifier(ModifierId.WindShieldModifier);
			});

			Entity target = null;

			// Ascending by HP ratio, so index 0 is the lowest-health candidate; ties come out in an
			// arbitrary order.
			validEntities.Sort((e1, e2) => e1.GetHPtoMaxHPRatio().CompareTo(e2.GetHPtoMaxHPRatio()));
			if (validEntities.Count > 0)
			{
				target = validEntities[0];
			}

			if (target != null)
			{
				bool casted = CastIfPosible(e, e, target.tile, spellLevel);
				if (casted)
				{
					// Unity's integer Random.Range excludes its upper bound, so the AI pauses this
					// spell for 1 or 2 ticks.
					avoidCastingForNTicks = UnityEngine.Random.Range(1, 3);
				}
				return casted;
			}
		}
		return false;
	}

	public override bool HasAIUsageRaiting()
	{
		return true;
	}

	/// <summary>
	/// Scores 95 when the caster itself is a candidate, 75 when only allies are, and 0 when there
	/// is no ranged physical enemy or no candidate.
	/// </summary>
	public override int GetAIUsageRaiting(NPC actor, int spellLevel)
	{
		Entity enemy = actor.currentTarget;
		if (enemy != null && enemy.IsRangedPhysical())
		{
			float baseHitChanceMod;

			List<Entity> validEntities = new List<Entity>();
			validEntities.Add(actor);
			foreach (Entity friend in actor.entitiesInView)
			{
				if (!actor.IsEnemy(friend) && friend.entityTier.id != EntityTier.Id.Object)
				{
					validEntities.Add(friend);
				}
			}

			validEntities = validEntities.FindAll((Entity friend) =>
			{
				return enemy.RangedAttackPossible(friend.tile, true, false, out baseHitChanceMod)
				&& !friend.HasTemporalModifier(ModifierId.WindShieldModifier);
			});

			if (validEntities.Count > 0)
			{
				if (validEntities.Contains(actor))
				{
					return 95;
				}
				return 75;
			}
		}
		return 0;
	}

	protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
	{
		string text = LanguageManager.Instance.GetTextValue(i18nSpellDescription);
		// The text shows the reduction, 1 minus the factor: 0.485 is shown as the percentage form
		// of 0.515.
		text += TranslateUtils.FormatAsPercentage(1 - GetMissRatingModifier(e, spellLevel));
		return text;
	}

	public int GetSustainedArcaneThreadStrengthUsed()
	{
		// The value is fixed at 2 regardless of level or caster.
		return 2;
	}
}
