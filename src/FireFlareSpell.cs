/*
 * Fires a line of flame from the caster to a tile and burns each entity along the path that fails
 * its own dodge roll. SpellCastCoroutine takes the scheduler lock itself and plays the blast
 * effect. It then walks the path tiles and rolls separate damage and a separate critical for each
 * occupant before unlocking. DoSpellCast only starts the coroutine and reports the energy cost.
 * The AI casts when the target is within eight-direction range and rates ranged targets above
 * melee ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireFlareSpell : OffensiveSpell {
    public FireFlareSpell(SpellTemplate.Id id, int manaCost, int baseMinRange, int baseMaxRange, int baseFlatDamage, Dice[] baseDiceDamage)
        : base(id, manaCost, baseMinRange, baseMaxRange, SpellTemplate.SchoolType.Fire, baseFlatDamage, baseDiceDamage) {
        canTargetSelf = false;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = false;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        // No critical is rolled before the coroutine starts; it is rolled per entity on the path
        // instead.
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel);
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    private IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel) {
        // The lock is taken here rather than in DoSpellCast. It is held across the 0.8 s blast
        // wait until every path tile has been handled.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile)) {
            GameManager.instance.fxManager.CreateBlastFXAt(BaseSpecialEffect.Id.FIRE_FLARE, actor.tile, targetTile.gameObject);
            yield return new WaitForSeconds(0.8f);
        }

        // The source tile is excluded, so the caster standing on it is not burned; canTargetSelf
        // is false as well.
        List<Tile> path = Tile.GetFromToPathSourceExcluded(actor.tile, targetTile);
        foreach (Tile tile in path) {
            if (tile.HasEntity()) {
                Entity entity = tile.entity;
                bool dodged = Formulas.GetSpellDodgeSuccessfullAndInform(entity, actor, spellLevel);
                if (!dodged) {
                    // Damage and critical are rolled per entity, so two occupants on the path can
                    // take different amounts and only one of them may crit.
                    float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
                    damage *= GetDamageModifier(actor, spellLevel);
                    bool wasCritical = Formulas.SpellWasCritical(actor);
                    damage = GetCritialEffect(actor, wasCritical, damage);
                    int roundedDmg = Mathf.RoundToInt(damage);

                    entity.ReduceHitPointsFromMagic(actor, DamageType.Fire, roundedDmg, 0, wasCritical, false);
                }
            }
        }
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string text = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        text += TranslateBaseDamage();
        text += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");
        text += GetAverageBaseDamage(e, spellLevel).ToString("0.00");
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
            // Ranged targets score 70 and melee ones 60, both inside the 0..100 clamp.
            if (target.IsRanged()) {
                raiting = 70;
            } else {
                raiting = 60;
            }
            return Mathf.Clamp(raiting, 0, 100);
        }
        return 0;
    }
}
