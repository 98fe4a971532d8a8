/*
 * Shoots a frost projectile at a tile, then applies freeze turns and rolled damage to that tile
 * unless an occupant dodges. DoSpellCast rolls the critical and locks the scheduler when there is
 * an actor. SpellCastCoroutine waits out the projectile's flight, computes damage and freeze
 * length, calls ApplyFreeze and unlocks after a short pause. GetFreezeAmount grows with spell
 * power and level and is used by both the cast and the description. The AI holds off for several
 * ticks when the caster knows at most one spell, and it gives a zero rating to a target that is
 * already frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrostBoltSpell : OffensiveSpell {
    protected int baseTurnsFreezed;

    public FrostBoltSpell(int manaCost, int maxRange, int baseTurnsFreezed, int baseDamage, Dice[] dice)
        : base(SpellTemplate.Id.FrostBolt, manaCost, 0, maxRange, SpellTemplate.SchoolType.Water, baseDamage, dice) {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = true;
        this.baseTurnsFreezed = baseTurnsFreezed;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        bool wasCritical = Formulas.SpellWasCritical(actor);
        if (actor != null) {
            GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        }
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical);
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    private IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel, bool wasCritical) {
        // With no actor, the effect starts and ends on the target tile.
        Tile fromTile = (actor == null) ? targetTile : actor.tile;

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile)) {
            GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.FROST_BOLT, fromTile, targetTile.HasEntity() ? targetTile.entity.gameObject : targetTile.gameObject);
            yield return new WaitForSeconds(0.2f * Tile.StdDistance(fromTile, targetTile));
        }
        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        damage *= GetDamageModifier(actor, spellLevel);
        damage = GetCritialEffect(actor, wasCritical, damage);
        int roundedDmg = Mathf.RoundToInt(damage);

        int freezeAmount = GetFreezeAmount(actor, spellLevel);
        bool dodged = false;
        // dodged stays false for an empty tile, so ApplyFreeze still runs on a tile with no
        // occupant.
        if (targetTile.HasEntity()) {
            dodged = Formulas.GetSpellDodgeSuccessfullAndInform(targetTile.entity, actor, spellLevel);
        }

        if (!dodged) {
            targetTile.ApplyFreeze(actor, freezeAmount, roundedDmg, wasCritical);
        }

        // The extra 0.1 s keeps the scheduler locked briefly after the freeze is applied.
        yield return new WaitForSeconds(0.1f);

        if (actor != null) {
            GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        }
    }

    /// <summary>
    /// Adds a quarter of (spell power plus levels above 1) to the base turns and rounds. Base 2,
    /// power 1.0 and level 3 give 2 + 3/4 = 2.75, rounded to 3; at level 1 they give 2.25, rounded
    /// to 2.
    /// </summary>
    protected int GetFreezeAmount(Entity actor, int spellLevel) {
        float spellPower = Formulas.GetSpellPowerModifier(actor);
        return Mathf.RoundToInt(baseTurnsFreezed + (spellPower + spellLevel - 1f) / 4f);
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string text = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        text += TranslateBaseDamage();
        text += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");
        text += GetAverageBaseDamage(e, spellLevel).ToString("0.00");
        text += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");
        text += TranslateUtils.TurnsTranslation(GetFreezeAmount(e, spellLevel));
        return text;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool CastForAIIfPossible(NPC actor, out int avoidCastingForNTicks, int spellLevel) {
        avoidCastingForNTicks = 0;
        Entity target = actor.currentTarget;
        if (target != null && Tile.EightSideDistance(target.tile, actor.tile) <= GetMaxRange(actor, spellLevel)) {
            bool casted = CastIfPosible(actor, actor, target.tile, spellLevel);
            // A caster with a non-null spell list of at most one spell waits 7 ticks after a
            // successful cast; any other caster gets no pause.
            if (casted && actor.knownSpells != null && actor.knownSpells.Count <= 1) {
                avoidCastingForNTicks = 7;
            }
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
            if (!target.IsRanged()) {
                raiting = 90;
            } else {
                raiting = 65;
            }
            // Subtracting 100 from at most 90 always clamps to 0, so a frozen target is never
            // rated.
            if (target.IsFrozen()) {
                raiting -= 100;
            }
            return Mathf.Clamp(raiting, 0, 100);
        }
        return 0;
    }
}
