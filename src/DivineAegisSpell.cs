/*
 * Puts a hit-deflecting aegis on an entity, with the number of deflected hits scaled by level and
 * spell power influence. TargetValid requires an entity on the tile that doesn't already carry
 * this aegis. DoSpellCast then attaches a new effect that records the target and this spell's id.
 * The AI only ever casts it on itself, and the spell reports a sustained arcane thread strength of
 * 2.
 */
using UnityEngine;

public class DivineAegisSpell : SpellTemplate, IUsesSustainedArcaneThreadStrength {
    public DivineAegisSpell( SpellTemplate.Id spellId, int manaCost, int baseMinRange, int baseMaxRange, int numHitsDeflected ) 
        : base( spellId, manaCost, baseMinRange, baseMaxRange, SpellTemplate.SchoolType.Divine ) {
        numBaseHitsDeflected = numHitsDeflected;
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = true;
        targetsTiles = true;
    }

    private int numBaseHitsDeflected;
    private System.Action onHitFX;

    public override bool TargetValid( Entity actor, Tile targetTile, int spellLevel ) {
        // The aegis is found by type and id, so a target that already has it can't receive a
        // second one.
        return base.TargetValid( actor, targetTile, spellLevel ) && targetTile.entity != null && targetTile.entity.GetTemporalModifier( TemporalModifierType.ChangeDamageRecieved, ModifierId.DivineAegis ) == null;
    }

    private int GetNumHitsReflected( Entity actor, int spellLevel ) {
        // For example, base 2 at level 2 with influence 1 gives round(3 * 1.2) = round(3.6) = 4.
        return Mathf.RoundToInt( ( numBaseHitsDeflected + spellLevel * 0.5f ) * ( 1f + Formulas.GetSpellPowerInfluence( actor ) * 0.2f ) );
    }

    protected override ActionResult DoSpellCast( Entity actor, Tile targetTile, int spellLevel, bool fromItem ) {
        Entity target = targetTile.entity;
        if ( target != null ) {
            BaseTemporalModifier aegisEffect = new DivineAegisEffect( ModifierId.DivineAegis, GetNumHitsReflected( actor, spellLevel ), target );
            aegisEffect.SetSpellTemplateThatCastedIt( GetId() );
            target.AddTemporalModifier( aegisEffect );
        } else {
            Debug.LogError( "Spell should be configure to avoid null entities at this point" );
        }

        return new ActionResult( true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast );
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool CastForAIIfPossible( NPC e, out int avoidCastingForNTicks, int spellLevel ) {
        avoidCastingForNTicks = 0;
        if ( TargetValid( e, e.tile, spellLevel ) ) {
            bool castedSpell = CastIfPosible( e, e, e.tile, spellLevel );

            if ( castedSpell ) {
                // Integer Random.Range excludes 7, so the pause is 3 to 6 ticks.
                avoidCastingForNTicks = UnityEngine.Random.Range( 3, 7 );
            }

            return castedSpell;
        } else {
            return false;
        }
    }
    

    protected override string DescribeSpellSpecifics( Entity e, int spellLevel ) {
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription );
        // The hit count is appended straight after the localized text.
        desc += GetNumHitsReflected( e, spellLevel ).ToString();
        return desc;
    }

    public int GetSustainedArcaneThreadStrengthUsed() {
        return 2;
    }
}
