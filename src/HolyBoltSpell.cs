/*
 * Defines a divine projectile spell. Its damage is multiplied further against undead targets. The
 * critical roll happens at cast time, and the caster's scheduling stays locked until the coroutine
 * finishes the projectile delay, the dodge check and the damage.
 */
using System.Collections.Generic;
using UnityEngine;

public class HolyBoltSpell : OffensiveSpell
{

    /// <summary>
    /// Extra damage factor for undead targets at level 1; it grows with spell level in
    /// GetUndeadModifierMultiplier.
    /// </summary>
    private float baseUndeadMultiplier;

    public HolyBoltSpell(int manaCost, int maxRange, int baseDamage, Dice[] dice) :
        base(SpellTemplate.Id.HolyBolt, manaCost, 0, maxRange, SpellTemplate.SchoolType.Divine, baseDamage, dice)
    {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = true;
    }

    /// <summary>
    /// Fluent setter; the integer argument is stored as the float base multiplier.
    /// </summary>
    public HolyBoltSpell SetUndeadMultiplier(int baseUndeadMultiplier)
    {
        this.baseUndeadMultiplier = baseUndeadMultiplier;
        return this;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        bool wasCritical = Formulas.SpellWasCritical(actor);

        // Locks the caster so it takes no further turn before the coroutine resolves the hit;
        // SpellCastCoroutine releases this lock at its end.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical);
        
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    /// <summary>
    /// Computes base + (level - 1) / 0.5, which adds 2 per level above 1. Example: base 2, level 3
    /// gives 2 + 4 = 6.
    /// </summary>
    public float GetUndeadModifierMultiplier(int spellLevel)
    {
        return baseUndeadMultiplier + ((spellLevel-1) / 0.5f);
    }

    private System.Collections.IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel, bool wasCritical)
    {
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile))
        {
            GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.DIVINE_BOLT, 
                actor.tile, targetTile.HasEntity() ? targetTile.entity.gameObject : targetTile.gameObject);
            // Flight time scales with distance at 0.08 seconds per tile; 5 tiles wait 0.4 seconds.
            yield return new WaitForSeconds(0.08f * Tile.StdDistance(actor.tile, targetTile));
        }
        // Damage is rolled even when the tile is empty; it is only applied when an entity is
        // present and fails to dodge.
        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        damage *= GetDamageModifier(actor, spellLevel);
        damage = GetCritialEffect(actor, wasCritical, damage);

        bool dodged = false;

        if (targetTile.HasEntity())
        {
            dodged = Formulas.GetSpellDodgeSuccessfullAndInform(targetTile.entity, actor, spellLevel);

            if (!dodged)
            {
                // Undead get the extra multiplier on top of the critical-adjusted damage, plus an
                // extra 0.3-second effect when visible.
                if (targetTile.entity.race.id == Race.Id.Undead)
                {
                    damage *= GetUndeadModifierMultiplier(spellLevel);
                    if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile))
                    {
                        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.TURN_UNDEAD, targetTile.gameObject);
                        yield return new WaitForSeconds(0.3f);
                    }
                }

                int roundedDmg = Mathf.RoundToInt(damage);
                // The hit is dealt as Arcane damage with 0 as the fourth argument, using the
                // critical flag rolled in DoSpellCast.
                targetTile.entity.ReduceHitPointsFromMagic(actor, DamageType.Arcane, roundedDmg, 0, wasCritical);
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");

        message += TranslateBaseDamage();

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");

        message += GetAverageBaseDamage(e, spellLevel).ToString("0.00");

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");

        // Appends the raw float multiplier for this level without number formatting.
        message += GetUndeadModifierMultiplier(spellLevel);

        return message;
    }
}
