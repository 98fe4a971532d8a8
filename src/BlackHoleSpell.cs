/*
 * Shields a single entity with a temporary magic deflection effect. TargetValid accepts only tiles
 * that hold an entity not already carrying this shield. DoSpellCast attaches a
 * MagicDeflectionShieldEffect that lasts a number of turns worked out by GetTTL. The AI only ever
 * casts it on itself. While the shield is sustained it uses one unit of arcane thread strength.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using SmartLocalization;

public class BlackHoleSpell : OffensiveSpell {

    /// <summary>
    /// Per-tick HP fraction at spell level 1. GetActualHPPercentageRemovedPerTick scales it with
    /// level and spell power and caps it at 0.9.
    /// </summary>
    protected float baseHPPrecentageRemovalPerTick;
    /// <summary>
    /// Lifetime of the black hole at spell level 1. GetActualBlackHoleTTL adds the level and spell
    /// power bonus.
    /// </summary>
    protected int baseBlackHoleTTL;

    public BlackHoleSpell(int manaCost, int minRange, int baseMaxRange, float baseHPPrecentageRemovalPerTick, int baseBlackHoleTTL) :
        base(SpellTemplate.Id.CreateBlackHole, manaCost, minRange, baseMaxRange, SpellTemplate.SchoolType.Arcane, 0, null) {
        this.baseHPPrecentageRemovalPerTick = baseHPPrecentageRemovalPerTick;
        // Casting this spell costs two arcane threads, on top of its mana cost.
        this.arcaneThreadsCost = 2;
        this.baseBlackHoleTTL = baseBlackHoleTTL;

        this.targetsEntitiesOnly = false;
        this.targetsTiles = false;
        this.targetTileNeedsToBeFree = false;
    }

    /// <summary>
    /// Each level above 1 adds 0.005 times the spell power modifier, and the result is capped at
    /// 0.9. For example, base 0.05, level 3 and modifier 2 give 0.05 + 2 * 0.005 * 2 = 0.07.
    /// </summary>
    protected float GetActualHPPercentageRemovedPerTick(Entity actor, int spellLevel) {
        return Mathf.Min(0.9f, this.baseHPPrecentageRemovalPerTick + (spellLevel-1)  * .005f * Formulas.GetSpellPowerModifier(actor));
    }

    /// <summary>
    /// Each level above 1 adds half the spell power modifier, rounded. For example, base 5, level 3
    /// and modifier 2 give 5 + round(2 * 0.5 * 2) = 7 ticks.
    /// </summary>
    protected int GetActualBlackHoleTTL(Entity actor, int spellLevel) {
        return this.baseBlackHoleTTL + Mathf.RoundToInt((spellLevel - 1) * .5f * Formulas.GetSpellPowerModifier(actor));
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        float blackHoleHPRemovedOnTick = GetActualHPPercentageRemovedPerTick(actor, spellLevel);
        int blackHoleTTL = GetActualBlackHoleTTL(actor, spellLevel);

        // Find a free location around
        List<Tile> venue = new List<Tile>();
        // The chosen targetTile is ignored. Candidates are the tiles the caster can see that have
        // no obstruction and no entity, within the base min and max range (not the level-adjusted
        // range).
        foreach(Tile t in actor.canView) { 
            if (!t.HasObstruction() && !t.HasEntity()) {
                int distance = Tile.EightSideDistance(actor.tile, t);
                if (distance >= baseMinRange && distance <= baseMaxRange) {
                    venue.Add(t);
                }
            }
        }

        // With no candidate tile the cast fails and costs no energy.
        if (venue.Count <= 0) {
            return new ActionResult(false, 0, ActionType.SpellCast);
        }

        // The spot is picked at random among the candidates. Any trap already there is removed
        // before the black hole trap is created on that tile.
        Tile blackHoleLocation = venue[Random.Range(0, venue.Count)];
        if (blackHoleLocation.HasTrap()) {
            blackHoleLocation.RemoveTrap();
        }

        // The caster's scheduling lock is taken here and released only at the end of
        // CreateBlackHole, so it stays held through the flash animation waits.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        actor.StartCoroutine(CreateBlackHole(actor, blackHoleLocation, blackHoleTTL, blackHoleHPRemovedOnTick));

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost,  ActionType.SpellCast);
    }

    IEnumerator CreateBlackHole(Entity actor, Tile blackHoleLocation, int blackHoleTTL, float blackHoleHPRemovedOnTick) {
        Trap blackHoleTemplate = GameManager.instance.trapsManager.GetSpecialTrapTemplateById(Trap.Id.BackHole);
        // The trap is created with a set holding only the caster's unique id.
        HashSet<int> actorUniqueIdSet = new HashSet<int>();
        actorUniqueIdSet.Add(actor.GetUniqueId());

        // It certainly has to cast a trap!
        BlackHole bh = GameManager.instance.trapsManager.CreateNewFloorTrap(blackHoleLocation, blackHoleTemplate, 
                        actorUniqueIdSet, true) as BlackHole;
        bh.SetUpBlackHole(blackHoleTTL, blackHoleHPRemovedOnTick);

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, blackHoleLocation)) {
            GameManager.instance.fxManager.FlashEntity(actor, .1f, ColorUtils.Purple);
            yield return new WaitForSeconds(.1f);
            GameManager.instance.fxManager.FlashEntity(actor, .1f, ColorUtils.Purple);
            yield return new WaitForSeconds(.1f);
            GameManager.instance.fxManager.FlashEntity(actor, .1f, ColorUtils.Purple);
            yield return new WaitForSeconds(.3f);
        }

        // Releases the lock taken in DoSpellCast. This runs whether or not the animation was
        // shown.
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        yield break;
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string msg = LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        return msg;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    // CreateBlackHole
    public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel) {
        avoidCastingForNTicks = 0;
        // The AI aims at its targetedTile; where the hole actually opens is still decided at
        // random in DoSpellCast. Only non-boss casters get a cooldown after a successful cast.
        if (this.TargetValid(e, e.targetedTile, spellLevel)) {
            bool cast = CastIfPosible(e, e, e.targetedTile, spellLevel);
            if (cast && e.entityTier.id != EntityTier.Id.Boss) {
                avoidCastingForNTicks = Random.Range(1, 2);
            }
            return cast;
        }
        return false;
    }

    public override bool HasAIUsageRaiting() {
        return true;
    }

    // CreateBlackHole
    public override int GetAIUsageRaiting(NPC actor, int spellLevel) {
        Entity target = actor.currentTarget;

        // A valid target yields an integer rating from 40 to 84. Unity's integer Random.Range
        // excludes the upper bound.
        if (this.TargetValid(actor, target.tile, spellLevel)) {
            return Mathf.Clamp(Random.Range(40, 85), 0, 100);

        }

        return 0;
    }    
}
