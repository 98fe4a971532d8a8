/*
 * Places a simple door on an empty target tile. TargetValid first rejects tiles with a door,
 * obstruction, entity or interactable, telling the player the path is blocked. The caster's line
 * of sight is recomputed right after, since the door can change what it sees. Range and mana cost
 * both scale with level.
 */
using UnityEngine;

public class CreateDoorSpell : SpellTemplate {
    public CreateDoorSpell( int baseManaCost, int range ) 
        : base( SpellTemplate.Id.CreateDoor, baseManaCost, 1, range, SpellTemplate.SchoolType.Arcane ) {
        canTargetSelf = false;
        targetTileNeedsToBeFree = true;
        targetsEntitiesOnly = false;
        targetsTiles = true;
    }

    protected override ActionResult DoSpellCast( Entity actor, Tile targetTile, int spellLevel, bool fromItem ) {
        targetTile.CreateSimpleDoor( false );
        GameManager.instance.fxManager.CreateFXAndAttach( BaseSpecialEffect.Id.CREATE_DOOR_SPELL, targetTile.gameObject );
        actor.UpdateLoS();
        return new ActionResult( true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast );
    }

    public override bool TargetValid( Entity actor, Tile targetTile, int spellLevel ) {
        bool targetValid = base.TargetValid( actor, targetTile, spellLevel );
        if ( ! targetValid ) {
            return false;
        }

        if ( targetTile.HasDoor() || targetTile.HasObstruction() || targetTile.HasEntity() || targetTile.HasInteractable() ) {
            InformIfPlayer( actor, ActionResult.I18N_PATH_BLOCKED );
            return false;
        }

        return true;
    }

    public override int GetMaxRange( Entity e, int spellLevel ) {
        if ( baseMaxRange <= 1 ) {
            return baseMaxRange;
        } else {
            // For example, base 3 with spell power modifier 1.0 at level 2 gives round(3 + 2) = 5.
            return Mathf.RoundToInt( baseMaxRange * ( Formulas.GetSpellPowerModifier( e ) ) + spellLevel );
        }
    }

    protected override int GetBaseManaCost( int spellLevel ) {
        // Scales the stored mana cost by a level-based factor from Formulas, rounded.
        return Mathf.RoundToInt( manaCost * Formulas.GetSpellManaCostReducingModifierByLevel( spellLevel ) );
    }

    protected override string DescribeSpellSpecifics( Entity e, int spellLevel ) {
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription );
        return desc;
    }
}
