/*
 * Fires an acid projectile at a tile and, after a delay scaled by distance, applies acid damage
 * plus an armor reduction to it. DoSpellCast rolls the critical, locks the caster's scheduling and
 * hands off to SpellCastCoroutine. The coroutine rolls damage, checks the target's dodge, applies
 * acid to the tile and unlocks scheduling at its end. SetAcidSpecifics is meant to be chained
 * after construction, since armor reduction, acid lifetime and stack cap stay 0 until it runs. The
 * AI methods rate the spell by the target's fighting style and its existing acid stacks.
 */
using UnityEngine;
using System.Collections;

public class AcidBoltSpell : OffensiveSpell {
    public AcidBoltSpell( int manaCost, int maxRange, int baseDamage, Dice[] dice ) 
    : base( SpellTemplate.Id.AcidBolt, manaCost, 0, maxRange, SpellTemplate.SchoolType.Water, baseDamage, dice ) {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = true;
    }

    protected int baseArmorReduction;
    protected int acidTTL;
    protected int acidMaxStacks;
    /// <summary>
    /// Returns the same instance so it can be chained onto the constructor call when the spell is
    /// set up.
    /// </summary>
    public AcidBoltSpell SetAcidSpecifics( int baseArmorReduction, int acidTTL, int acidMaxStacks ) {
        this.baseArmorReduction = baseArmorReduction;
        this.acidTTL = acidTTL;
        this.acidMaxStacks = acidMaxStacks;
        return this;
    }

    protected override ActionResult DoSpellCast( Entity actor, Tile targetTile, int spellLevel, bool fromItem ) {
        // The critical is rolled once at cast time and passed into the coroutine, so one roll
        // drives both the damage and the acid effect.
        bool wasCritical = Formulas.SpellWasCritical( actor );
        if ( actor != null ) {
            GameManager.instance.entityScheduler.LockShedulling( actor.GetUniqueId() );
        }
        GameManager.instance.DoSpellCastCoroutine( SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical );
        // The action reports success and its energy cost at once, while the damage lands later
        // when the coroutine reaches it.
        return new ActionResult( true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast );
    }

    private IEnumerator SpellCastCoroutine( Entity actor, Tile targetTile, int spellLevel, bool wasCritical ) {
        // With no caster the projectile starts at the target tile itself, so the effect still has
        // an origin.
        Tile fromTile = ( actor == null )? targetTile : actor.tile;

        if ( GraphicsManager.ShouldDisplayAnimationAndWait( actor == null? null : actor.tile, targetTile ) ) {
            //Apply projectil animations
            GameManager.instance.fxManager.CreateProjectilFXAt( BaseSpecialEffect.Id.ACID_BOLT, fromTile, ( targetTile.HasEntity() ) ? targetTile.entity.gameObject : targetTile.gameObject );
            //Wait before finishing the spell
            yield return new WaitForSeconds( 0.2f * Tile.StdDistance( fromTile, targetTile ) );
        }

        // Damage is flat plus dice, scaled by the caster and level, then passed through the
        // critical effect before rounding.
        float damage = baseFlatDamage + Dice.RollSeveral( baseDiceDamage );
        damage *= GetDamageModifier( actor, spellLevel );
        damage = GetCritialEffect( actor, wasCritical, damage );

        int roundedDmg = Mathf.RoundToInt( damage );

        int armorReduction = GetArmorReductionAmount( actor, spellLevel );
        bool dodged = false;
        // An empty tile skips the dodge roll and still receives the acid.
        if (targetTile.HasEntity() ) {
            dodged = Formulas.GetSpellDodgeSuccessfullAndInform( targetTile.entity, actor, spellLevel );
        }
        if ( ! dodged )
            targetTile.ApplyAcid( actor, armorReduction, roundedDmg, wasCritical, acidTTL, acidMaxStacks );

        if ( actor != null ) {
            GameManager.instance.entityScheduler.UnlockShedulling( actor.GetUniqueId() );
        }
    }

    protected int GetArmorReductionAmount( Entity actor, int spellLevel ) {
        float spellPowerModif = Formulas.GetSpellPowerModifier( actor );
        // For example, base 2 with spell power modifier 1.0 at level 3 gives round(2 * (1 + 1)) =
        // 4.
        return Mathf.RoundToInt( baseArmorReduction * ( spellPowerModif + ( spellLevel / 3f ) ) );
    }

    protected override string DescribeSpellSpecifics( Entity e, int spellLevel ) {
        string desc = SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".1" );
        desc += TranslateBaseDamage();
        desc += SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".2" );
        desc += GetAverageBaseDamage( e, spellLevel ).ToString( "0.00" );
        desc += SmartLocalization.LanguageManager.Instance.GetTextValue( i18nSpellDescription + ".3" );
        // This passes the acid lifetime into the turns formatter.
        desc += TranslateUtils.TurnsTranslation( acidTTL );
        return desc;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool CastForAIIfPossible( NPC actor, out int avoidCastingForNTicks, int spellLevel ) {
        avoidCastingForNTicks = 0;
        Entity target = actor.currentTarget;
        if ( target != null && TargetValid( actor, target.tile, spellLevel ) ) {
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
            // Melee targets rate higher than ranged ones, 90 against 80.
            if ( ! target.IsRanged() ) {
                result = 90;
            } else {
                result = 80;
            }
            ITemporalModifier mod = target.GetTemporalModifier( ModifierId.AcidArmorReduction );
            if ( mod != null ) {
                //This spell is useful if the target has acid applied but it has already no armor.
                //The more acid applied the less usefull this spell becomes
                int amountOfStacks  = mod.GetAmountOfStacks();
                // Each stack costs 12 points: a ranged target with 3 stacks rates 80 - 36 = 44,
                // and a melee target with 8 stacks drops to -6, clamped to 0.
                result -= amountOfStacks * 12;
            }

            return Mathf.Clamp( result, 0, 100 );
        } else {
            return 0;
        }
    }
}
