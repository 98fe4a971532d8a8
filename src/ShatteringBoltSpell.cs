/*
 * Fires an arcane bolt whose damage is multiplied when it hits a frozen entity, which is then
 * unfrozen. The cast rolls the critical up front and locks the caster's scheduling. It then hands
 * the rest to a coroutine that plays the projectile, rolls damage, applies dodge and the shatter
 * bonus, and unlocks scheduling on its last line. The multiplier grows with spell level from a
 * base set through a chained setter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShatteringBoltSpell : OffensiveSpell
{
    private int baseShatteringMultiplier = 1;

    public ShatteringBoltSpell( int manaCost, int maxRange, int baseDamage, Dice[] dice ) : base( SpellTemplate.Id.ShatteringBolt, manaCost, 0, maxRange, SchoolType.Arcane, baseDamage, dice )
    {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = true;
    }

    /// <summary>
    /// Returns this so the call can be chained onto the constructor when the spell is configured.
    /// </summary>
    public ShatteringBoltSpell SetShatteringMultiplier( int baseShatteringMultiplier )
    {
        this.baseShatteringMultiplier = baseShatteringMultiplier;

        return this;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem )
    {
        bool wasCritical = Formulas.SpellWasCritical(actor); 
        
        // Scheduling stays locked until the coroutine's last line, so the caster takes no further
        // turn while the bolt is in flight.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    public int GetShatterModifierMultiplier(int spellLevel)
    {
        // Base 1 at spell level 3 gives 3, so a frozen target takes triple damage; at level 1 the
        // base is returned unchanged.
        return baseShatteringMultiplier + spellLevel - 1;
    }

    private IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel, bool wasCritical)
    {
        if ( GraphicsManager.ShouldDisplayAnimationAndWait( actor == null ? null : actor.tile, targetTile ) )
        {
            GameManager.instance.fxManager.CreateProjectilFXAt( BaseSpecialEffect.Id.SHATTERING_BOLT, actor.tile, targetTile.HasEntity() ? targetTile.entity.gameObject : targetTile.gameObject );
            // The wait scales with distance, at 0.03 seconds per tile of standard distance.
            yield return new WaitForSeconds(0.03f * Tile.StdDistance( actor.tile, targetTile ) );
        }

        // Damage is flat plus dice, times the caster's level modifier, then adjusted for the
        // critical rolled at cast time. An empty target tile takes no damage.
        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        
        damage *= GetDamageModifier(actor, spellLevel);

        damage = GetCritialEffect( actor, wasCritical, damage );

        bool dodged = false;

        if (targetTile.HasEntity())
        {
            dodged = Formulas.GetSpellDodgeSuccessfullAndInform(targetTile.entity, actor, spellLevel);

            if (!dodged)
            {
                // Frozen state is read before any damage, so the achievement check below still
                // knows the target was frozen after UnFreeze has run.
                bool wasFreezed = targetTile.entity.HasTemporalModifier(TemporalModifierType.Freezed, ModifierId.FreezedModifier);

                if (wasFreezed)
                {
                    // do the increased damage here 
                    damage *= GetShatterModifierMultiplier(spellLevel);

                    FreezeEffect effect = targetTile.entity.GetTemporalModifier(TemporalModifierType.Freezed, ModifierId.FreezedModifier) as FreezeEffect;
                    effect.UnFreeze(targetTile.entity);

                    GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.SHATTERING, targetTile.gameObject);
                }

                int roundedDmg = Mathf.RoundToInt(damage);
                bool dead = targetTile.entity.ReduceHitPointsFromMagic(actor, DamageType.Arcane, roundedDmg, 0, wasCritical);

                // The achievement fires only when a player kills a target that was frozen at
                // impact.
                if (dead && wasFreezed && actor != null && actor is Player )
                {
                    AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.ICE_PICKER);
                }
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string string1 = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");

        string1 += TranslateBaseDamage();

        string1 += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2"); 

        string1 += GetAverageBaseDamage(e, spellLevel).ToString("0.00");

        string1 += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");

        string1 += GetShatterModifierMultiplier(spellLevel);

        return string1;
    }
}
