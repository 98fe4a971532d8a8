/*
 * Casts a fire projectile at a tile and damages any occupant that fails a dodge roll. When radius
 * is above zero, it then runs an explosion around the tile with a fraction of the rolled damage.
 * DoSpellCast rolls the critical and locks the scheduler only when there is an actor, then starts
 * SpellCastCoroutine, which waits out the projectile's flight, applies damage and unlocks.
 * WithFXSpecifics swaps the projectile effect, hit effect and per-tile flight time after
 * construction. The AI members use eight-direction distance to the current target, and the rating
 * rises for each enemy next to that target and falls for each other occupant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public class FireBallSpell : OffensiveSpell {
    /// <summary>
    /// Share of the main hit's damage dealt by the explosion; the constructor takes it as
    /// spreadAreaDiceMultiplier.
    /// </summary>
    protected float aroundDmgPercentage;
    /// <summary>
    /// Explosion radius in tiles. A value of 0 turns off the splash and drops its text from the
    /// description.
    /// </summary>
    protected int radius;

    protected BaseSpecialEffect.Id projectileFX;
    /// <summary>
    /// Seconds of flight per tile. The wait is multiplied by StdDistance, so 0.25 over 4 tiles
    /// gives 1 second.
    /// </summary>
    protected float projectileTimeToGoOneTile;
    protected BaseSpecialEffect.Id hitFX;

    public FireBallSpell(int manaCost, int maxRange, int baseDamage, Dice[] dice, int spreadArea, float spreadAreaDiceMultiplier, SpellTemplate.Id spellId)
        : base(spellId, manaCost, 0, maxRange, SpellTemplate.SchoolType.Fire, baseDamage, dice) {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = true;
        this.aroundDmgPercentage = spreadAreaDiceMultiplier;
        this.radius = spreadArea;

        this.projectileFX = BaseSpecialEffect.Id.FIRE_BALL_SPELL;
        this.projectileTimeToGoOneTile = 0.25f;
        this.hitFX = BaseSpecialEffect.Id.NONE;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        bool wasCritical = false;
        if (actor != null) {
            wasCritical = Formulas.SpellWasCritical(actor);
            GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        }
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical);
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    /// <summary>
    /// Returns this so the call can be chained right after the constructor.
    /// </summary>
    public FireBallSpell WithFXSpecifics(BaseSpecialEffect.Id projectileFX, float projectileTimeToGoOneTile, BaseSpecialEffect.Id hitFX) {
        this.projectileFX = projectileFX;
        this.projectileTimeToGoOneTile = projectileTimeToGoOneTile;
        this.hitFX = hitFX;
        return this;
    }

    private IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel, bool wasCritical) {
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile)) {
            GameManager.instance.fxManager.CreateProjectilFXAt(projectileFX, actor.tile, targetTile.HasEntity() ? targetTile.entity.gameObject : targetTile.gameObject);
            yield return new WaitForSeconds(projectileTimeToGoOneTile * Tile.StdDistance(actor.tile, targetTile));
        }

        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        damage *= GetDamageModifier(actor, spellLevel);
        damage = GetCritialEffect(actor, wasCritical, damage);
        int roundedDmg = Mathf.RoundToInt(damage);

        bool dodged = false;
        if (targetTile.HasEntity()) {
            dodged = Formulas.GetSpellDodgeSuccessfullAndInform(targetTile.entity, actor, spellLevel);
            if (!dodged) {
                if (hitFX != BaseSpecialEffect.Id.NONE) {
                    GameManager.instance.fxManager.CreateFXAt(hitFX, targetTile.transform.position);
                }
                targetTile.entity.ReduceHitPointsFromMagic(actor, DamageType.Fire, roundedDmg, 0, wasCritical);
            }
        }

        // The splash runs whether the direct hit was dodged or the tile was empty. It uses the
        // unrounded post-critical damage: 20.4 at 0.5 gives RoundToInt(10.2) = 10.
        if (radius > 0) {
            targetTile.Explotion(actor, radius, Mathf.RoundToInt(damage * aroundDmgPercentage), wasCritical, true);
        }

        if (actor != null) {
            GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        }
    }

    protected override float GetSpellLevelMultiplier() {
        return 0.4f;
    }


    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string text = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        text += TranslateBaseDamage();
        text += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");
        if (radius > 0) {
            text += TranslateUtils.FormatAsPercentage(aroundDmgPercentage);
            text += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");
        }
        text += GetAverageBaseDamage(e, spellLevel).ToString("0.00");
        return text;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool CastForAIIfPossible(NPC actor, out int avoidCastingForNTicks, int spellLevel) {
        avoidCastingForNTicks = 0;
        Entity target = actor.currentTarget;
        // Range by eight-direction distance is the only check made here before CastIfPosible;
        // TargetValid is not consulted.
        if (target != null && Tile.EightSideDistance(target.tile, actor.tile) <= GetMaxRange(actor, spellLevel)) {
            bool casted = CastIfPosible(actor, actor, target.tile, spellLevel);
            return casted;
        }
        return false;
    }

    public override bool HasAIUsageRaiting() {
        return true;
    }

    public override int GetAIUsageRaiting(NPC actor, int spellLevel) {
        Entity target = actor.currentTarget;
        int raiting = 0;
        if (target != null && Tile.EightSideDistance(target.tile, actor.tile) <= GetMaxRange(actor, spellLevel)) {
            raiting = 75;
            // Each occupied tile around the target adds 8 for an enemy and subtracts 8 for
            // anything else. Two enemies and one ally give 75 + 16 − 8 = 83, and the result is
            // clamped to 0..100.
            foreach (Tile neighboor in Tile.GetAround(target.tile, 1, true)) {
                if (neighboor.HasEntity()) {
                    if (actor.IsEnemy(neighboor.entity)) {
                        raiting += 8;
                    } else {
                        raiting -= 8;
                    }
                }
            }
            return Mathf.Clamp(raiting, 0, 100);
        }
        return 0;
    }
}
