/*
 * Fires a dark ray at one tile and damages whatever entity stands there when the projectile
 * arrives. DoSpellCast rolls the critical hit up front and then hands SpellCastCoroutine to the
 * GameManager. The coroutine plays the projectile, then rolls damage and dodge against the tile's
 * current occupant. Every step allows for a null actor: the scheduler lock is skipped and the
 * projectile starts at the target tile.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

public class ShadowRaySpell : OffensiveSpell {

    public ShadowRaySpell(int baseManaCost, int maxRange,
            int baseDamage, Dice[] dmgDices) :

        base(SpellTemplate.Id.ShadowRay, baseManaCost, 0, maxRange, SpellTemplate.SchoolType.Dark, baseDamage, dmgDices) {
        this.canTargetSelf = true;
        this.targetTileNeedsToBeFree = false;
        this.targetsEntitiesOnly = true;
        this.targetsTiles = true;
        this.pathCanNotBeBlocked = true;
    
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        // The critical hit is decided before the coroutine starts and passed into it.
        bool wasCritical = Formulas.SpellWasCritical(actor);

        if (actor != null) {
            GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        }
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost,  ActionType.SpellCast);
    }

    IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel, bool wasCritical) {

        // Without an actor the ray starts from the target tile itself.
        Tile fromTile = actor == null ? targetTile : actor.tile; 


        if (actor != null) {
            GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        }

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile)) {
            GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.SHADOW_RAY, 
                        fromTile, targetTile.entity.gameObject);
            yield return new WaitForSeconds(.8f);
        }

        if (actor != null) {
            GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        }

        // Damage is rolled only after the animation wait.
        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        damage *= GetDamageModifier(actor, spellLevel);
        if (wasCritical) {
            // A critical hit applies a fixed 1.8 multiplier instead of going through
            // GetCritialEffect.
            damage *= 1.8f;
        }

        int roundedDmg = Mathf.RoundToInt(damage);

        bool dodged = false;
        // The tile is checked again after the wait. If the entity has left or died, no dodge is
        // rolled and no damage is dealt.
        if (targetTile.HasEntity()) {
            dodged = Formulas.GetSpellDodgeSuccessfullAndInform(targetTile.entity, actor, spellLevel);
        }

        if (!dodged && targetTile.HasEntity()) {
            targetTile.entity.ReduceHitPointsFromMagic(actor, DamageType.Arcane, roundedDmg, 0, wasCritical, false);
        }

        if (actor != null) {
            GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        }
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string msg = LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        msg += TranslateBaseDamage();

        msg += LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");
        msg += GetAverageBaseDamage(e, spellLevel).ToString("0.00");
        msg += LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");
        return msg;
    }
}
