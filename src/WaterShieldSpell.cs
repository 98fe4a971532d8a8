/*
 * Places a water shield modifier on an entity, sized by the caster's spell power and spell level,
 * and refuses targets that already carry one. The AI picks the least healthy unshielded ally in
 * view, the caster included. It rates the spell highest when the caster itself can still be
 * shielded and is hurt. The spell reports a sustained arcane thread strength of 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterShieldSpell : SpellTemplate, IUsesSustainedArcaneThreadStrength
{
    private static readonly float SPELL_LEVEL_MULTIPLIER = 0.1f;

    /// <summary>
    /// Base shielding value, multiplied by the caster's spell power modifier.
    /// </summary>
    private float baseHPShieldedPerManaPoint;
    private System.Action onHitFX;

    public WaterShieldSpell( Id spellId, int manaCost, int baseMinRange, int baseMaxRange, float baseHPShieldedPerManaPoint ) 
        : base( spellId, manaCost, baseMinRange, baseMaxRange, SchoolType.Water )
    {
        this.baseHPShieldedPerManaPoint = baseHPShieldedPerManaPoint;

        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = true;
        targetsTiles = true;
    }

    /// <summary>
    /// Adds two checks to the base ones: an entity must stand on the tile, and it must have no
    /// water shield yet. So this spell cannot stack shields on one entity.
    /// </summary>
    public override bool TargetValid(Entity actor, Tile targetTile, int spellLevel)
    {
        return base.TargetValid( actor, targetTile, spellLevel ) 
            && targetTile.entity != null 
            && targetTile.entity.GetTemporalModifier( TemporalModifierType.ChangeDamageRecieved, ModifierId.WaterShieldModifier ) == null;
    }

    protected float GetShieldingAmount( Entity actor, int spellLevel )
    {
        // For example, base 2 with a power modifier of 1 at level 3 gives 2 + 2 × 0.1 = 2.2.
        return (float) (this.baseHPShieldedPerManaPoint * Formulas.GetSpellPowerModifier( actor ) + (spellLevel - 1) * SPELL_LEVEL_MULTIPLIER);
    }

    protected override ActionResult DoSpellCast( Entity actor, Tile targetTile, int spellLevel, bool fromItem )
    {
        Entity target = targetTile.entity;

        if (target != null )
        {
            BaseTemporalModifier modifier = new WaterShieldEffect( ModifierId.WaterShieldModifier, GetShieldingAmount( actor, spellLevel ), target );

            modifier.SetSpellTemplateThatCastedIt( GetId() );

            target.AddTemporalModifier( modifier );
        } 
        else
        {
            // An empty tile only logs an error, and the cast is still reported as successful.
            Debug.LogError( "Spell should be configure to avoid null entities at this point" );
        }

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    #region AI INTERACTION

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel)
    {
        Entity target = null;

        // The caster is always added as a candidate.
        List<Entity> friendlies = new List<Entity>();

        friendlies.Add(e);

        avoidCastingForNTicks = 0;

        foreach (Entity visible in e.entitiesInView)
        {
            if (!e.IsEnemy(visible) && visible.entityTier.id != EntityTier.Id.Object )
            {
                friendlies.Add(visible);
            }
        }

        // Sorting by health ratio ascending puts the most hurt friendly first. The filter below
        // keeps that order, so index 0 is the most hurt unshielded candidate.
        friendlies.Sort((Entity e1, Entity e2) =>
        {
            return e1.GetHPtoMaxHPRatio().CompareTo(e2.GetHPtoMaxHPRatio());
        });

        friendlies = friendlies.FindAll((friendly) =>
        {
            return friendly.GetTemporalModifier( TemporalModifierType.ChangeDamageRecieved, ModifierId.WaterShieldModifier ) == null;
        });

        if (friendlies.Count > 0)
        {
            target = friendlies[0];
        }

        if (target != null)
        {
            // Casts at the chosen friendly's tile. A success blocks this spell for 1 or 2 ticks.
            bool success = CastIfPosible(e, e, target.tile, spellLevel);

            if (success)
            {
                avoidCastingForNTicks = Random.Range(1, 3);
            }
            
            return success;
        }

        return false;
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string string1 = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription);

        string1 += GetShieldingAmount(e, spellLevel).ToString("0.00");

        return string1;
    }

    public int GetSustainedArcaneThreadStrengthUsed()
    {
        return 2;
    }

    public override bool HasAIUsageRaiting()
    {
        return true;
    }

    public override int GetAIUsageRaiting(NPC actor, int spellLevel)
    {
        // There is no rating without a current target, even when allies could be shielded.
        Entity target = actor.currentTarget;

        if (target != null)
        {
            List<Entity> friendlies = new List<Entity>();

            friendlies.Add(actor);

            foreach (Entity visible in actor.entitiesInView)
            {
                if (!actor.IsEnemy(visible) && visible.entityTier.id != EntityTier.Id.Object)
                {
                    friendlies.Add(visible);
                }
            }

            friendlies = friendlies.FindAll((friendly) =>
            {
                // This filter checks the modifier id alone, while the cast path also passes the
                // modifier type.
                return !friendly.HasTemporalModifier( ModifierId.WaterShieldModifier );
            });

            if (friendlies.Count > 0)
            {
                if (friendlies.Contains( actor ))
                {
                    // An unshielded caster gives 105 minus round(health ratio × 25), so full
                    // health gives 80 and 20% health gives 100. When only allies are unshielded,
                    // the rating is 75.
                    return 105 - Mathf.RoundToInt(actor.GetHPtoMaxHPRatio() * 25.0f);
                }
                else
                {
                    return 75;
                }
            }

            return 0;
        }

        return 0;
    }

#endregion
}
