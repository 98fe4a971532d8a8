/*
 * Teleports the caster to a walkable tile far from the chosen tile, within a radius scaled by
 * spell power, spell level and a critical roll. When the level forbids teleportation, the cast
 * fails with an energy cost of -1. Otherwise a coroutine plays the move and then changes position
 * and updates line of sight. NPCs use the spell when their current target is at most two tiles
 * away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportAwaySpell : SpellTemplate
{
	private static readonly string I18N_TELEPORT_FAILED = "spell.teleport.failed";
	private static readonly string I18N_LEVE_DOES_NOT_ALLOW_TELEPORTATION = "spell.teleport.not.allowed";

	/// <summary>
	/// Base teleport radius, before the spell power, level and critical adjustments.
	/// </summary>
	protected int teleportMaxRange;

    public TeleportAwaySpell( Id id, int manaCost, int baseMinRange, int baseMaxRange, int teleportMaxRange )
        : base( id, manaCost, baseMinRange, baseMaxRange, SchoolType.Arcane )
    {
        this.teleportMaxRange = teleportMaxRange;
		canTargetSelf = false;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
		targetsTiles = true;
		pathCanNotBeBlocked = false;
	}

	public float GetActualMaxDistance(Entity actor, int spellLevel)
    {
        float influence = Formulas.GetSpellPowerInfluence(actor);

        // For example, range 5 with influence 1 at level 2 gives 5 × 1.2 + 1 = 7.
        return (teleportMaxRange * (1 + influence * 0.2f) + (spellLevel - 1));
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        float maxDistance = GetActualMaxDistance(actor, spellLevel);

        bool wasCritical = Formulas.SpellWasCritical(actor);

        if (wasCritical)
        {
            // A critical stretches the distance by 20%; 7 becomes 8.4, which rounds to a disk
            // radius of 8 below.
            maxDistance *= 1.2f;
        }

        Level level = GameManager.instance.GetCurrentLevel();
        if (level.GetCorrespondingLevelMetaInfo().AllowsTeleportation())
        {
            Tile actorTile = actor.tile;

            HashSet<Tile> diskAroundActor = Tile.GetAround(actorTile, Mathf.RoundToInt(maxDistance), true);

            Tile bestFarTo = null;
            float bestFarToDistance = -1.0f;

            foreach (Tile t in diskAroundActor)
            {
                if (t.EntityCanWalkTo())
                {
                    // Keeps the walkable tile farthest from the target tile. The ±0.3 jitter
                    // varies the pick among tiles at nearly equal distance.
                    float dist = Tile.StdDistance(targetTile, t) + Random.Range(-0.3f, +0.3f);

                    if (bestFarTo == null)
                    {
                        bestFarTo = t;
                        bestFarToDistance = dist;
                    }
                    else if (dist > bestFarToDistance)
                    {
                        bestFarTo = t;
                        bestFarToDistance = dist;
                    }
                }
            }

            // If no walkable tile is found, the caster is informed, but the cast still reports
            // success and spends energy.
            if (bestFarTo != null)
            {
                // Any queued movement is cleared so it does not run after the teleport.
                actor.ClearMovementQueue(actor.GetUniqueId());
                GameManager.instance.StartCoroutine(ChangePositionSubrutine(actor, bestFarTo, 0.5f));

                GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.BLINK_AWAY, actor.gameObject);
            }
            else if (actor != null) {
                actor.uiDynamicWorldTextGroup.GenericInform(I18N_TELEPORT_FAILED);
            }
        } else
        {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_LEVE_DOES_NOT_ALLOW_TELEPORTATION);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
	}

	private IEnumerator ChangePositionSubrutine( Entity target, Tile location, float time )
    {
		// The movement animation is marked started before the wait and finished after it. Position
		// and line of sight change only after that.
		GameManager.instance.StartingMovementAnimation(target.GetUniqueId());

		if (GraphicsManager.ShouldDisplayAnimationAndWait(target == null ? null : target.tile, location))
        {
			yield return new WaitForSeconds( time );
		}

		GameManager.instance.MovementAnimationFinished(target.GetUniqueId());

		target.ChangePositionTo( location );
		target.UpdateLoS();
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string string1 = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");

		string1 += GetActualMaxDistance(e, spellLevel).ToString();

        string1 += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");

        return string1;
    }

	#region AI INTERACTION

	public override bool HasAIGuideLines()
    {
		return true;
	}


	public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel)
    {
		avoidCastingForNTicks = 0;
		// Casts only when the current target is a valid target and within two tiles. A success
		// blocks this spell for 2 to 5 ticks, since integer Random.Range excludes its maximum.
		if (e.currentTarget != null && this.TargetValid( e, e.currentTarget.tile, spellLevel ) && Tile.EightSideDistance( e.tile, e.currentTarget.tile ) <= 2)
        {
			bool success = CastIfPosible( e, e, e.currentTarget.tile, spellLevel);
			if (success)
            {
				avoidCastingForNTicks = Random.Range(2, 6);
            }              
			return success;
		}

		return false;
	}

    public override bool HasAIUsageRaiting()
    {
        return true;
    }

    public override int GetAIUsageRaiting(NPC actor, int spellLevel)
    {
        Entity target = actor.currentTarget;

        if (target != null && TargetValid(actor, target.tile, spellLevel))
        {
            // The rating falls with distance: 100 at one tile or less, 65 at two tiles, and 0
            // beyond.
            int dist = Tile.EightSideDistance(actor.tile, target.tile);

            if (dist > 2)
            {
                return 0;
            }
            if (dist == 2)
            {
                return 65;
            }
            else
            {
                return 100;
            }
        }

        return 0;
    }

    #endregion
}
