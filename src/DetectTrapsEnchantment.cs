/*
 * Enchants the caster with a trap-detecting effect for a duration scaled by spell power and level.
 * TargetValid refuses the cast while the caster already has that effect, telling a player so.
 * ApplyModifierAndFX attaches the new effect, tagged with this spell's id and whether it came from
 * an item. The enchantment reports a sustained arcane thread strength of 3.
 */
using UnityEngine;

public class DetectTrapsEnchantment : BaseEnchantment, IUsesSustainedArcaneThreadStrength {
    public DetectTrapsEnchantment( int manaCost, int baseMinRange, int baseMaxRange ) 
    : base( SpellTemplate.Id.DetectTrapsEnchantment, manaCost, baseMinRange, baseMaxRange, SpellTemplate.SchoolType.Arcane ) {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = false;
    }

    private int GetDuration( Entity actor, int spellLevel ) {
        // For example, ttl 100 with spell power modifier 1.0 at level 3 gives round(100 * 1.7) =
        // 170.
        return Mathf.RoundToInt( ttl * Formulas.GetSpellPowerModifier( actor ) * ( 1f + ( spellLevel - 1 ) * 0.35f ) );
    }

    public override bool TargetValid( Entity actor, Tile targetTile, int spellLevel ) {
        if ( base.TargetValid( actor, targetTile, spellLevel ) ) {
            // The effect is looked up by type and id together, and any existing one makes the
            // target invalid.
            bool result = ( actor.GetTemporalModifier( TemporalModifierType.DetectsTraps, ModifierId.DetectTrapsModifier ) != null );
            if ( result && actor is Player ) {
                actor.uiDynamicWorldTextGroup.GenericInform( I18N_ALREADY_ENCHANTED );
            }
            return ! result;
        } else {
            return false;
        }
    }

    protected override void ApplyModifierAndFX( Entity actor, Tile targetTile, int spellLevel, bool fromItem ) {
        if ( actor != null ) {
            BaseTemporalModifier modifier = new DetectTrapsEffect( GetDuration( actor, spellLevel ), ModifierId.DetectTrapsModifier, fromItem );
            modifier.SetSpellTemplateThatCastedIt( GetId() );
            actor.AddTemporalModifier( modifier );
            GameManager.instance.fxManager.CreateFXAndAttach( BaseSpecialEffect.Id.DETECT_TRAPS_ENCHANTMENT, actor.gameObject );
        } else {
            Debug.LogError( "Spell should be configure to avoid null entities at this point" );
        }
    }

    protected override string DescribeSpellSpecifics( Entity e, int spellLevel ) {
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".1" );
        return desc;
    }

    public int GetSustainedArcaneThreadStrengthUsed() {
        return 3;
    }
}
