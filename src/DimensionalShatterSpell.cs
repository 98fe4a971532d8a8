/*
 * Tears at a summoned creature on the target tile with arcane damage and hits its summoner with a
 * share of the damage the summon could actually take. DoSpellCast rolls the critical, locks the
 * caster's scheduling and runs the coroutine. The coroutine resolves all damage before the
 * optional animation and unlocks scheduling last. A target that is not a summon takes nothing and
 * the caster is told there is no effect, while an empty tile does nothing at all. The AI picks the
 * healthiest enemy summon in view.
 */
using System.Collections;
using UnityEngine;

public class DimensionalShatterSpell : OffensiveSpell {
    public DimensionalShatterSpell( int manaCost, int maxRange, int baseDamage, Dice[] dice ) 
    : base( SpellTemplate.Id.DimensionalShatter, manaCost, 0, maxRange, SpellTemplate.SchoolType.Arcane, baseDamage, dice ) {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = true;
    }

    private float feedbackHealthDamagePercentage;

    public DimensionalShatterSpell SetFeedbackHealthDamagePercentage( float feedbackHealthDamagePercentage ) {
        this.feedbackHealthDamagePercentage = feedbackHealthDamagePercentage;
        return this;
    }

    protected override ActionResult DoSpellCast( Entity actor, Tile targetTile, int spellLevel, bool fromItem ) {
        bool wasCritical = Formulas.SpellWasCritical( actor );
        GameManager.instance.entityScheduler.LockShedulling( actor.GetUniqueId() );
        GameManager.instance.DoSpellCastCoroutine( SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical );
        return new ActionResult( true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast );
    }

    public float GetFeedbackHealthDamagePercentage( int spellLevel ) {
        // The share rises 5 points per level above 1: base 0.3 at level 3 gives 0.4.
        return feedbackHealthDamagePercentage + ( spellLevel - 1 ) * 0.05f; 
    }

    private IEnumerator SpellCastCoroutine( Entity actor, Tile targetTile, int spellLevel, bool wasCritical ) {
        float damage = baseFlatDamage + Dice.RollSeveral( baseDiceDamage );
        damage *= GetDamageModifier( actor, spellLevel );
        damage = GetCritialEffect( actor, wasCritical, damage );

        if ( targetTile.HasEntity() ) {
            if ( targetTile.entity.IsSummon() ) {
                Entity summoner = targetTile.entity.GetSummoner();
                int roundedDmg = Mathf.RoundToInt( damage );
                // The feedback is capped at the summon's hit points before it is damaged: rolling
                // 50 against a summon with 20 HP at 0.4 gives round(20 * 0.4) = 8 to the summoner.
                int summonerDamage = Mathf.RoundToInt( Mathf.Min( roundedDmg, targetTile.entity.GetHitPoints() ) * GetFeedbackHealthDamagePercentage( spellLevel ) );
                targetTile.entity.ReduceHitPointsFromMagic( actor, DamageType.Arcane, roundedDmg, 0, wasCritical );
                // The summoner takes its feedback whether or not the animation is shown.
                if ( summoner != null && ! summoner.IsDead() ) {
                    //Damage the caster aswell
                    summoner.ReduceHitPointsFromMagic( actor, DamageType.Arcane, summonerDamage, 0, wasCritical );
                }
                if ( GraphicsManager.ShouldDisplayAnimationAndWait( actor == null? null : actor.tile, targetTile ) ) {
                    //Apply projectil FX
                    GameManager.instance.fxManager.CreateFXAndAttach( BaseSpecialEffect.Id.INTERDIMENTIONAL_TEAR, targetTile.gameObject );
                    // This is checked again, since the summoner's feedback damage above can kill
                    // it.
                    if ( summoner != null && ! summoner.IsDead() ) {
                        GameManager.instance.fxManager.CreateFXAndAttach( BaseSpecialEffect.Id.INTERDIMENTIONAL_TEAR, summoner.tile.gameObject );
                    }
                    //Give some time to see the animation before moving on
                    yield return new WaitForSeconds( 0.9f );
                }
            } else {
                actor.uiDynamicWorldTextGroup.GenericInform( TranslateUtils.I18N_NO_EFFECT );
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling( actor.GetUniqueId() );
    }

    protected override string DescribeSpellSpecifics( Entity e, int spellLevel ) {
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".1" );
        desc += TranslateBaseDamage();
        desc += SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".2" );
        desc += GetAverageBaseDamage( e, spellLevel ).ToString( "0.00" );
        desc += SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".3" );
        // The share is appended as the raw fraction, such as 0.4.
        desc += GetFeedbackHealthDamagePercentage( spellLevel );
        return desc;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool CastForAIIfPossible( NPC e, out int avoidCastingForNTicks, int spellLevel ) {
        avoidCastingForNTicks = 0;
        var allSummons = new System.Collections.Generic.List<Entity>();
        foreach ( Entity ent in e.entitiesInView ) {
            // Only summons the NPC counts as enemies are candidates.
            if ( e.IsEnemy( ent ) && ent.IsSummon() ) {
                allSummons.Add( ent );
            }
        }
        if ( allSummons.Count > 0 ) {
            allSummons.Sort( delegate( Entity e1, Entity e2 ) {
                // Sorting puts the highest HP ratio first, so the AI targets the healthiest enemy
                // summon.
                return e2.GetHPtoMaxHPRatio().CompareTo( e1.GetHPtoMaxHPRatio() );
            } );
            var castedSpell = CastIfPosible( e, e, allSummons[ 0 ].tile, spellLevel );
            if ( castedSpell ) {
                // A successful cast holds the spell back for 3 ticks.
                avoidCastingForNTicks = 3;
            }
            return castedSpell;
        } else {
            return false;
        }
    }
    
}
