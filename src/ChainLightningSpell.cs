/*
 * Casts a lightning bolt that jumps from the first target through nearby entities, damaging and
 * stunning each one, with damage shrinking at every jump. GetTilesJumpedToo builds the chain
 * through the recursive FillTilesJumped, whose jump count and reach grow with spell level and
 * range. DoSpellCast rolls the critical and locks the caster's scheduling. SpellCastCoroutine then
 * plays one projectile per link, applies damage and stun to every tile in the chain and unlocks
 * scheduling last. The AI rating walks the same chain, rewarding enemies and penalising others,
 * with the most weight near its start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChainLightningSpell : OffensiveSpell {
    public ChainLightningSpell( int baseManaCost, int maxRange, int baseDamage, Dice[] dmgDices ) 
    : base( SpellTemplate.Id.ChainLightning, baseManaCost, 0, maxRange, SpellTemplate.SchoolType.Air, baseDamage, dmgDices ) {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = true;
        targetsTiles = true;
        pathCanNotBeBlocked = true;
        // These defaults give no extra stun, jumps or reach until SetBaseStun and SetChainConfig
        // are chained on.
        baseStun = 0;
        stunDices = Dice.d1.X( 1 );
        baseNumJumps = 0;
        baseJumpDistance = 0;
    }

    /// <summary>
    /// Seconds waited after each projectile, so a chain of N tiles animates for N times this long.
    /// </summary>
    private static readonly float JUMP_TIME = 0.2f;

    protected int baseStun;
    protected Dice[] stunDices;
    protected int baseNumJumps;
    protected int baseJumpDistance;

    public ChainLightningSpell SetBaseStun( int baseStun, Dice[] stunDices ) {
        this.baseStun = baseStun;
        this.stunDices = stunDices;
        return this;
    }

    public ChainLightningSpell SetChainConfig( int baseNumJumps, int baseJumpDistance ) {
        this.baseNumJumps = baseNumJumps;
        this.baseJumpDistance = baseJumpDistance;
        return this;
    }

    protected override ActionResult DoSpellCast( Entity actor, Tile targetTile, int spellLevel, bool fromItem ) {
        bool wasCritical = Formulas.SpellWasCritical( actor );
        GameManager.instance.entityScheduler.LockShedulling( actor.GetUniqueId() );
        GameManager.instance.DoSpellCastCoroutine( SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical );
        return new ActionResult( true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast );
    }

    private int GetJumpDistance( Entity actor, int spellLevel ) {
        // Reach is the base plus half the max range, rounded; base 1 with range 6 gives 1 + 3 = 4.
        int jumpDistance = baseJumpDistance + Mathf.RoundToInt( GetMaxRange( actor, spellLevel ) / 2f );
        return jumpDistance;
    }

    private int GetNumJumps( int spellLevel ) {
        // Mathf.RoundToInt rounds halves to even, so level 1 adds 0, level 2 adds 1, level 3 adds
        // 2 and level 5 also adds 2.
        return baseNumJumps + Mathf.RoundToInt( spellLevel / 2f );
    }

    private float GetJumpModifier( int spellLevel ) {
        // Level 1 gives 1/2.15 ≈ 0.47 and level 2 gives 2/3.3 ≈ 0.61; for positive levels it stays
        // below 1/1.15, and at level 0 it is 0.
        return spellLevel / ( 1f + spellLevel * 1.15f );
    }

    private float GetDamageModifier( Entity actor, int spellLevel, int jumpNumber ) {
        // The jump factor is applied once per jump: the first target (jump 0) takes the full
        // modifier, and at level 1 the third target (jump 2) takes about 0.47² ≈ 0.22 of it.
        return GetDamageModifier( actor, spellLevel ) * Mathf.Pow( GetJumpModifier( spellLevel ), jumpNumber );
    }

    protected override float GetSpellLevelMultiplier() {
        return 0.45f;
    }
    
    public void FillTilesJumped( Entity actor, int spellLevel, List<Tile> tileList, Tile newTile, int currentTileNum ) {
        // The count leaves out the first target, so the list holds it and at most GetNumJumps
        // jumps; at 0 it holds the first target alone.
        if ( currentTileNum <= GetNumJumps( spellLevel ) ) {
            currentTileNum ++;
            tileList.Add( newTile );
            Tile targetAddJump = null;
            // The first tile in the returned order that holds any entity other than the caster
            // becomes the next link, friend or foe.
            var around = Tile.GetAround( newTile, GetJumpDistance( actor, spellLevel ), true );
            foreach ( Tile t in around ) {
                if ( t.HasEntity() && ( t.entity != actor ) ) {
                    targetAddJump = t;
                    break;
                }
            }
            if ( targetAddJump != null ) {
                FillTilesJumped( actor, spellLevel, tileList, targetAddJump, currentTileNum );
            }
        }
    }

    private List<Tile> GetTilesJumpedToo( Entity actor, Tile targetTile, int spellLevel ) {
        List<Tile> tilesJumped = new List<Tile>();
        FillTilesJumped( actor, spellLevel, tilesJumped, targetTile, 0 );
        return tilesJumped;
    }

    private IEnumerator SpellCastCoroutine( Entity actor, Tile targetTile, int spellLevel, bool wasCritical ) {
        var tilesJumped = GetTilesJumpedToo( actor, targetTile, spellLevel );
        // The first projectile flies from the caster to the first target, which the list always
        // holds.
        GameManager.instance.fxManager.CreateProjectilFXAt( BaseSpecialEffect.Id.LIGHTNING_BOLT, actor.tile, targetTile.gameObject );
        yield return new WaitForSeconds( JUMP_TIME );
        //Jump
        for ( int t = 0; t < tilesJumped.Count - 1; t ++ ) {
            GameManager.instance.fxManager.CreateProjectilFXAt( BaseSpecialEffect.Id.LIGHTNING_BOLT, tilesJumped[ t ], tilesJumped[ t + 1 ].gameObject );
            yield return new WaitForSeconds( JUMP_TIME );
        }
        //Damage
        for ( int t = 0; t < tilesJumped.Count; t++ ) {
            float damage = baseFlatDamage + Dice.RollSeveral( baseDiceDamage );
            damage *= GetDamageModifier( actor, spellLevel, t );
            int energyConsumedStun = GetStunAmount( actor, spellLevel );

            damage = GetCritialEffect( actor, wasCritical, damage );
            // The stun gains a critical-adjusted 30% of itself, rounded.
            energyConsumedStun += Mathf.RoundToInt( GetCritialEffect( actor, wasCritical, energyConsumedStun * 0.3f ) );

            int roundedDmg = Mathf.RoundToInt( damage );
            bool dodged = false;
            if (tilesJumped[ t ].HasEntity() ) {
                dodged = Formulas.GetSpellDodgeSuccessfullAndInform( tilesJumped[ t ].entity, actor, spellLevel );
            }
            if ( ! dodged ) {
                tilesJumped[ t ].ApplyLightningShock( actor, energyConsumedStun, roundedDmg, wasCritical );
            }
        }
        GameManager.instance.entityScheduler.UnlockShedulling( actor.GetUniqueId() );
    }

    protected float GetEnergyConsumptionModifier( Entity actor, int spellLevel ) {
        float spellPower = Formulas.GetSpellPowerModifier( actor );
        // With level 3 and spell power 1.0 this gives 0.666 + 1 + 0.4 = 2.066.
        return 0.666f + spellLevel / 3f + spellPower / 2.5f;
    }

    protected int GetStunAmount( Entity actor, int spellLevel ) {
        int stunAmount = Dice.RollSeveral( stunDices );
        return Mathf.RoundToInt( stunAmount * GetEnergyConsumptionModifier( actor, spellLevel ) );
    }

    protected override string DescribeSpellSpecifics( Entity e, int spellLevel ) {
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".1" );
        desc += TranslateBaseDamage();
        desc += SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".2" );
        desc += GetAverageBaseDamage( e, spellLevel ).ToString( "0.00" );
        desc += SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".3" );
        // This rolls the stun dice, so the shown value can change from one call to the next.
        desc += GetStunAmount( e, spellLevel );
        desc += SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".4" );
        desc += GetNumJumps( spellLevel );
        return desc;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool CastForAIIfPossible( NPC actor, out int avoidCastingForNTicks, int spellLevel ) {
        avoidCastingForNTicks = 0;
        Entity target = actor.currentTarget;
        // Unlike the rating, this checks only the eight-direction distance to the current target
        // before trying the cast.
        if ( target != null && Tile.EightSideDistance( target.tile, actor.tile ) <= GetMaxRange( actor, spellLevel ) ) {
            bool castedSpell = CastIfPosible( actor, actor, target.tile, spellLevel );
            return castedSpell;
        } else {
            return false;
        }
    }

    public override bool HasAIUsageRaiting() {
        return true;
    }

    public override int GetAIUsageRaiting( NPC actor, int spellLevel ) {
        Entity target = actor.currentTarget;
        int result = 0;
        if ( target != null && TargetValid( actor, target.tile, spellLevel ) ) {
            result = 40;
            var jumpedTilesTo = GetTilesJumpedToo(actor, target.tile, spellLevel);
            for (int t = 0; t < jumpedTilesTo.Count; t++) {
                if ( jumpedTilesTo[ t ].HasEntity() ) {
                    if ( actor.IsEnemy( jumpedTilesTo[ t ].entity ) ) {
                        // Weight falls with chain position: 32, 16, 11 and 8 for the first four
                        // links. An enemy target with an ally as the second link rates 40 + 32 -
                        // 16 = 56.
                        result += Mathf.RoundToInt( 32 / ( 1f + t ) );
                    } else {
                        result -= Mathf.RoundToInt( 32 / ( 1f + t ) );
                    }
                }
            }

            return Mathf.Clamp( result, 0, 100 );
        } else {
            return 0;
        }
    }
}
