/*
 * Drops a boulder on one chosen tile and deals blunt physical damage to any entity standing there.
 * DoSpellCast rolls the critical once, locks the actor in the entity scheduler and hands off to
 * SpellCastCoroutine. The coroutine may first play the charge, shake and collapse animation. It
 * then rolls damage, runs it through the target's block and armor mitigation and finally unlocks
 * the scheduler. The AI members try to cast whenever the current target's tile passes TargetValid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingBoulderSpell : OffensiveSpell {
    public FallingBoulderSpell(int baseManaCost, int maxRange, int baseDamage, Dice[] dmgDices)
        : base(SpellTemplate.Id.FallingBoulder, baseManaCost, 0, maxRange, SpellTemplate.SchoolType.Earth, baseDamage, dmgDices) {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = false;
    }

    /// <summary>
    /// Returns success and the spell-cast energy cost at once. The damage may land later, after the
    /// coroutine's animation waits, so the scheduler lock taken here is only released at the end of
    /// the coroutine.
    /// </summary>
    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        bool wasCritical = Formulas.SpellWasCritical(actor);
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical);
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    private IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel, bool wasCritical) {
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile)) {
            GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.FALLING_BOULDER_CHARGE, targetTile.gameObject);
            SmartCamera.Shake(1f, 0.1f);
            yield return new WaitForSeconds(0.8f);
            GameManager.instance.audioManager.PlayRandomSFXAt(GameManager.instance.audioManager.dungeonCollapsingAudio, GameManager.instance.player.tile, 0.8f);
            targetTile.PlayCollapseAnimation(0);
            yield return new WaitForSeconds(0.6f);
            SmartCamera.Shake(0.2f, 0.25f);
        }

        // Damage is the flat amount plus the dice, scaled by GetDamageModifier and then by the
        // critical rolled at cast time, and rounded only once.
        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        damage *= GetDamageModifier(actor, spellLevel);
        damage = GetCritialEffect(actor, wasCritical, damage);
        int roundedDmg = Mathf.RoundToInt(damage);

        // There is no dodge roll here. An occupant is hit after MitigateWithBlockAndArmor, and the
        // blocked points are passed on to ReduceHitPoints. An empty tile takes nothing.
        if (targetTile.HasEntity()) {
            int blockedAmount;
            HashSet<WeaponType.DamageType> damageTypes = new HashSet<WeaponType.DamageType>();
            damageTypes.Add(WeaponType.DamageType.BLUNT);
            roundedDmg = targetTile.entity.MitigateWithBlockAndArmor(roundedDmg, out blockedAmount, damageTypes, actor, null);
            targetTile.entity.ReduceHitPoints(actor, DamageType.Physical, roundedDmg, blockedAmount, wasCritical, WeaponType.DamageType.BLUNT);
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    /// <summary>
    /// Adds 1.3 times the level multiplier for each level above 1, then multiplies by spell power.
    /// For example, with a multiplier of 0.4 and spell level 3 the factor is 1 + 2 × 0.4 × 1.3 =
    /// 2.04 times spell power.
    /// </summary>
    protected override float GetDamageModifier(Entity actor, int spellLevel) {
        return Formulas.GetSpellPowerModifier(actor) * (1f + (spellLevel - 1f) * GetSpellLevelMultiplier() * 1.3f);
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

    public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel) {
        avoidCastingForNTicks = 0;
        if (e.currentTarget != null && TargetValid(e, e.currentTarget.tile, spellLevel)) {
            bool casted = CastIfPosible(e, e, e.currentTarget.tile, spellLevel);
            if (casted) {
                // Random.Range with integers excludes the upper bound, so the AI waits 2 or 3
                // ticks.
                avoidCastingForNTicks = UnityEngine.Random.Range(2, 4);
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
        if (target != null && TargetValid(actor, target.tile, spellLevel)) {
            raiting = 85;
            return Mathf.Clamp(raiting, 0, 100);
        }
        return 0;
    }
}
