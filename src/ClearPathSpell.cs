/*
 * Sends a clearing effect along the path from the caster to a target tile, removing obstructions
 * one tile at a time until one can't be removed. DoSpellCast locks the caster's scheduling and
 * starts the coroutine. The coroutine walks the path, applies tearing when the walk ends and then
 * unlocks scheduling. Range scales with spell power and level once the base is above 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClearPathSpell : SpellTemplate {
    protected int baseTurnsFreezed;

    public ClearPathSpell( int baseManaCost, int maxRange ) 
    : base( SpellTemplate.Id.ClearPath, baseManaCost, 1, maxRange, SpellTemplate.SchoolType.Arcane ) {
        canTargetSelf = false;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = false;
        ignoreLineOfSight = true;
    }

    protected override ActionResult DoSpellCast( Entity actor, Tile targetTile, int spellLevel, bool fromItem ) {
        if ( actor != null ) {
            GameManager.instance.entityScheduler.LockShedulling( actor.GetUniqueId() );
        }
        GameManager.instance.StartCoroutine( SpellCastCoroutine( actor, targetTile, spellLevel, false, fromItem ) );
        return new ActionResult( true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    public override int GetMaxRange( Entity e, int spellLevel ) {
        if ( baseMaxRange <= 1 ) {
            return baseMaxRange;
        } else {
            // For example, base 4 with spell power modifier 1.25 at level 2 gives round(5 + 2) =
            // 7.
            return Mathf.RoundToInt( baseMaxRange * Formulas.GetSpellPowerModifier( e ) + spellLevel );
        }
    }

    private IEnumerator SpellCastCoroutine( Entity actor, Tile targetTile, int spellLevel, bool wasCritical, bool fromItem ) {
        List<Tile> path = null;
        if ( actor == null ) {
            //Shortcut for the manual activation
            path = new List<Tile>();
            path.Add( targetTile );
        } else {
            // The caster's own tile is left out, so the walk starts at the first tile beyond it.
            path = Tile.GetFromToPathSourceExcluded( actor.tile, targetTile );
        }

        foreach ( Tile t in path ) {
            GameManager.instance.fxManager.CreateFXAndAttach( BaseSpecialEffect.Id.CLEAR_PATH_SPELL, t.gameObject );
            // The obstruction is noted before the removal attempt, since afterwards the tile may
            // no longer show it.
            bool hasObstruction = t.HasObstruction();
            bool couldRemove = t.RemoveObstructionByCharacter( actor );
            yield return new WaitForSeconds( 0.5f );
            // The blocking tile still gets its effect and wait, but tiles past it are left
            // untouched.
            if ( ! couldRemove && hasObstruction ) {
                break;
            }
        }

        SpellTemplate.DoTearingIfNeeded( actor, fromItem, tearingAmount );

        if ( actor != null ) {
            GameManager.instance.entityScheduler.UnlockShedulling( actor.GetUniqueId() );
        }
    }

    protected override string DescribeSpellSpecifics( Entity e, int spellLevel ) {
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription );
        return desc;
    }
}
