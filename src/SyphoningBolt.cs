/*
 * Deals shadow damage to the entity on the target tile and heals the caster by a share of that
 * damage that grows with spell level. The cast starts a coroutine. On a dodge nothing else
 * happens; otherwise damage, the return projectile and the healing all run with the caster's
 * scheduling locked. NPCs cast it at their current target when it is in range, and rate it higher
 * the more hurt they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SyphoningBolt : OffensiveSpell
{
    private static readonly float BASE_HEALING_MODIFIER = 0.6f;
    private static readonly float MAX_LEVEL_HEALING_ADDITION = 0.4f;
    private static readonly float LEVEL_HEALING_ADDITION_MULTIPLIER = 7f;

    public SyphoningBolt( int manaCost, int baseMinRange, int baseMaxRange, int baseFlatDamage, Dice[] baseDiceDamage )
        : base(Id.SyphoningBold, manaCost, baseMinRange, baseMaxRange, SchoolType.Dark, baseFlatDamage, baseDiceDamage)
    {
        
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    protected override float GetSpellLevelMultiplier()
    {
        return 0.55f;
    }

    private IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel)
    {
        // The target is read straight from the tile, so the cast relies on an entity standing
        // there.
        Entity target = targetTile.entity;

        bool dodged = Formulas.GetSpellDodgeSuccessfullAndInform(target, actor, spellLevel);

        if (!dodged)
        {
            // Locking happens only after a successful hit, so a dodge leaves scheduling untouched.
            GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

            float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);

            damage *= GetDamageModifier(actor, spellLevel);

            bool wasCritical = Formulas.SpellWasCritical(actor);

            damage = GetCritialEffect( actor, wasCritical, damage );

            int roundedDmg = Mathf.RoundToInt(damage);

            // Damage is applied before the projectile plays, and the projectile runs from the
            // target back to the caster.
            target.ReduceHitPoints(actor, DamageType.Shadow, roundedDmg, 0, wasCritical, false, WeaponType.DamageType.NOT_PHYSICAL);

            if (GraphicsManager.ShouldDisplayAnimationAndWait( actor == null ? null : actor.tile, targetTile))
            {
                GameManager.instance.fxManager.CreateProjectilFXAt( BaseSpecialEffect.Id.SYPHONING_BOLT, target.tile, actor.gameObject );

                yield return new WaitForSeconds(0.4f);
            }

            // The heal is the rounded damage dealt times the level-based share. For example, 20
            // damage at level 1 heals round(20 × 0.475) = 10.
            actor.RecoverHitPoints(Mathf.RoundToInt(roundedDmg * GetHealthModifier(spellLevel)));

            if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile))
            {
                yield return new WaitForSeconds(0.1f);
            }

            GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        }
    }

    /// <summary>
    /// The share rises from 0.4 at level 0 toward 1.0 as level grows, as 1.0 − 7/(level+7) × 0.6.
    /// Level 1 gives 0.475 and level 7 gives 0.7.
    /// </summary>
    public float GetHealthModifier(float spellLevel)
    {
        return BASE_HEALING_MODIFIER + MAX_LEVEL_HEALING_ADDITION - LEVEL_HEALING_ADDITION_MULTIPLIER / (spellLevel + LEVEL_HEALING_ADDITION_MULTIPLIER) * BASE_HEALING_MODIFIER;
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string string1 = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");

        string1 += TranslateBaseDamage();

        string1 += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");

        // The description shows the base 60% first and then the actual share for this spell level.
        string1 += TranslateUtils.FormatAsPercentage(BASE_HEALING_MODIFIER);

        string1 += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");

        string1 += GetAverageBaseDamage(e, spellLevel).ToString("0.00");

        string1 += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".4");

        string1 += TranslateUtils.FormatAsPercentage(GetHealthModifier(spellLevel));

        return string1;
    }

    #region AI INTERACTION

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool CastForAIIfPossible(NPC actor, out int avoidCastingForNTicks, int spellLevel)
    {
        avoidCastingForNTicks = 0;

        Entity target = actor.currentTarget;

        // Casts only when a current target exists within the spell's maximum range by
        // eight-direction distance. It never sets a cooldown.
        if (target != null && Tile.EightSideDistance(target.tile, actor.tile) <= GetMaxRange(actor, spellLevel))
        {
            bool success = CastIfPosible(actor, actor, target.tile, spellLevel);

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
        int rating = 0;

        if (target != null && Tile.EightSideDistance(target.tile, actor.tile) <= GetMaxRange(actor, spellLevel))
        {
            // Lower health gives a higher rating. At 30% health the base is 75; integer
            // Random.Range(-10, 10) adds −10 to 9, giving 65 to 84 before clamping to 0–100.
            float hpRatio = actor.GetHPtoMaxHPRatio();

            if (hpRatio < 0.25f)
            {
                rating = 90;
            }
            else if (hpRatio < 0.50f)
            {
                rating = 75;
            }
            else if (hpRatio < 0.75f)
            {
                rating = 50;
            }
            else
            {
                rating = 25;
            }

            rating += Random.Range(-10, 10);

            return Mathf.Clamp(rating, 0, 100);
        }

        return 0;
    }

    #endregion
}
