/*
 * Releases a freezing burst centered on the caster, not on the chosen tile, and freezes and
 * damages the tiles around the caster within a radius that grows with spell power and level.
 * DoSpellCast locks the scheduler, collects the tiles and rolls one critical for the whole burst.
 * It starts a FreezeCoroutine for each tile, delayed by the tile's distance from the caster when
 * animations play, and then schedules a timed unlock. GetAreaOfEffect gives the AI the same
 * radius; the AI casts only when the target is inside it and scores by weighing enemies against
 * other occupants in the area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrostNovaSpell : OffensiveSpell, IAOEAction {
    protected int baseTurnsFreezed;

    public FrostNovaSpell(int manaCost, int baseDistance, int baseTurnsFreezed, int baseDamage, Dice[] dice)
        : base(SpellTemplate.Id.FrostNova, manaCost, 0, baseDistance, SpellTemplate.SchoolType.Water, baseDamage, dice) {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = false;
        this.baseTurnsFreezed = baseTurnsFreezed;
    }

    protected int GetNovaDistance(Entity actor, int spellLevel) {
        float spellPower = Formulas.GetSpellPowerModifier(actor);
        // Example: base range 2, spell power 1.5 and level 2 give 3 + 0.5 = 3.5. Mathf.RoundToInt
        // rounds halves to even, so the result is 4.
        return Mathf.RoundToInt(baseMaxRange * spellPower + spellLevel / 4f);
    }

    protected int GetNovaFreezeAmount(Entity actor, int spellLevel) {
        float spellPower = Formulas.GetSpellPowerModifier(actor);
        return Mathf.RoundToInt(baseTurnsFreezed + (spellPower + spellLevel - 1f) / 4f);
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        int novaDistance = GetNovaDistance(actor, spellLevel);
        HashSet<Tile> tilesToApplyTo = Tile.GetAround(actor.tile, novaDistance, true);
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.FROST_NOVA, actor.tile.gameObject);
        bool wasCritical = Formulas.SpellWasCritical(actor);
        foreach (Tile tile in tilesToApplyTo) {
            // Each tile gets its own coroutine and therefore its own damage roll, while the
            // critical is shared.
            GameManager.instance.DoSpellCastCoroutine(FreezeCoroutine, actor, tile, spellLevel, wasCritical);
        }
        // The unlock delay is 0.5 s plus the same 0.3 s per tile step used by the per-tile waits,
        // so a radius of 3 unlocks after 1.4 s.
        GameManager.instance.UnlockShedullingAfter(actor.GetUniqueId(), 0.5f + novaDistance * 0.3f);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }


    private IEnumerator FreezeCoroutine(Entity actor, Tile targetTile, int spellLevel, bool wasCritical) {
        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        damage *= GetDamageModifier(actor, spellLevel);
        damage = GetCritialEffect(actor, wasCritical, damage);
        int roundedDmg = Mathf.RoundToInt(damage);

        int freezeAmount = GetNovaFreezeAmount(actor, spellLevel);

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile)) {
            yield return new WaitForSeconds(0.3f * Tile.StdDistance(actor.tile, targetTile));
        }
        targetTile.ApplyFreeze(actor, freezeAmount, roundedDmg, wasCritical);

    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string text = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        text += TranslateBaseDamage();
        text += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");
        text += GetAverageBaseDamage(e, spellLevel).ToString("0.00");
        text += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");
        text += TranslateUtils.TurnsTranslation(GetNovaFreezeAmount(e, spellLevel));
        return text;
    }

    public HashSet<Tile> GetAreaOfEffect(Entity e) {
        // Reads the entity's own level for this spell, so the AI check ignores the spellLevel
        // passed to its callers.
        int spellLevel = e.GetSpellLevelFor(id);
        int distance = GetNovaDistance(e, spellLevel);
        return Tile.GetAround(e.tile, distance, false);
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool CastForAIIfPossible(NPC actor, out int avoidCastingForNTicks, int spellLevel) {
        avoidCastingForNTicks = 0;
        Entity target = actor.currentTarget;
        // The target tile only serves as the cast target; the burst is still centered on the
        // caster.
        if (actor.currentTarget != null && GetAreaOfEffect(actor).Contains(target.tile)) {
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
        HashSet<Tile> tiles = GetAreaOfEffect(actor);
        if (actor.currentTarget == null || !tiles.Contains(target.tile)) {
            return 0;
        }
        int raiting = 0;

        // Enemies add 35 and every other occupant subtracts 25, so two enemies and one ally score
        // 70 − 25 = 45.
        foreach (Tile tile in tiles) {
            if (tile.HasEntity()) {
                if (actor.IsEnemy(tile.entity)) {
                    raiting += 35;
                } else {
                    raiting -= 25;
                }
            }
        }

        return Mathf.Clamp(raiting, 0, 100);
    }
}
