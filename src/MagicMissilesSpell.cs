/*
 * Fires a burst of arcane missiles at randomly chosen targets around the caster. DoSpellCast fails
 * early when nothing is in range; otherwise it hands SpellCastCoroutine to the GameManager. The
 * coroutine gathers the targets again and spends missiles one at a time, rolling dodge, damage and
 * critical hits for each. It holds the caster's scheduling lock until the volley ends.
 * GetAreaOfEffect provides the range-based tile area, which both AI methods use to decide whether
 * and how eagerly to cast.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using SmartLocalization;
using System.Collections.Generic;

public class MagicMissilesSpell: OffensiveSpell, IAOEAction {

    protected int baseAvgNumMissiles;

	public MagicMissilesSpell(SpellTemplate.Id spellId, int manaCost, int baseMinRange, int baseMaxRange, int baseAvgNumMissiles, int baseMissileFlatDamage, Dice[] baseMissileDiceDamage) :
        base(spellId, manaCost, baseMinRange, baseMaxRange, SpellTemplate.SchoolType.Arcane, baseMissileFlatDamage, baseMissileDiceDamage) {
        this.baseAvgNumMissiles = baseAvgNumMissiles;
        this.canTargetSelf = true;
        this.targetTileNeedsToBeFree = false;
        this.targetsEntitiesOnly = false;
        this.targetsTiles = false;
	}

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        // The area is the caster's position and max range; the clicked targetTile does not limit
        // which entities are hit.
        HashSet<Entity> entitiesInAOE = Tile.AdquireTargetsInRange(actor, GetMaxRange(actor, spellLevel));
        if (entitiesInAOE.Count <= 0) {
            InformIfPlayer(actor, ActionResult.I18N_NO_ENEMIES_NEAR);
            // With nobody in range the player is informed and the cast fails with an energy cost
            // of -1.
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel);
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost,  ActionType.SpellCast);
    }

    protected int GetActualAmountOfMissiles(Entity actor, int spellLevel) {
        float spellPower = Formulas.GetSpellPowerModifier(actor);
        // Example: base 3, spell power modifier 2 and level 2 give round(3 + 1 + 1.6) = 6
        // missiles.
        return Mathf.RoundToInt(baseAvgNumMissiles + (spellPower * 0.5f) + (spellLevel *.8f));
    }

    protected override float GetSpellLevelMultiplier() {
        // Level scaling for the missile damage is one third of the base class multiplier.
        return base.GetSpellLevelMultiplier() * 0.33f;
    }

    protected override float GetDamageModifier(Entity actor, int spellLevel) {
        // Example: influence 1 and level 3 give 1.6 * (1 + 2 * a third of the base multiplier).
        return (1 + Formulas.GetSpellPowerInfluence(actor) * 0.6f) *
                (1f + ((spellLevel - 1) * GetSpellLevelMultiplier()));
    }

    IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel) {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        int numMissiles = GetActualAmountOfMissiles(actor, spellLevel);
        // The targets are gathered again inside the coroutine, so the list reflects the moment the
        // volley starts rather than the earlier check in DoSpellCast.
        List<Entity> targets = new List<Entity>(Tile.AdquireTargetsInRange(actor, GetMaxRange(actor, spellLevel)));

        // A missile is used up even when its pick is null or already dead. Only targets killed by
        // this volley are taken out of the list, so missiles keep going to the survivors.
        while (numMissiles > 0 && targets.Count > 0) {
            numMissiles--;

            // Each missile picks a target uniformly at random, so one entity can be hit several
            // times.
            Entity target = targets[Random.Range(0, targets.Count)];
            if (target != null && !target.IsDead()) {
                if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile)) {
                    GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.MAGIC_MISIL_PROJECTIL, 
                                actor.tile, target.gameObject);
                    if (numMissiles == 0) // Last missile .. a bit extra delay for dramatic purposes
                        yield return new WaitForSeconds(1f);
                    else
                        yield return new WaitForSeconds(.2f);
                }

                // Dodge, damage and critical hit are rolled separately for every missile.
                bool dodged = Formulas.GetSpellDodgeSuccessfullAndInform(target, actor, spellLevel);

                if (!dodged) {
                    float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
                    damage *= GetDamageModifier(actor, spellLevel);

                    bool wasCritical = Formulas.SpellWasCritical(actor);
                    damage = GetCritialEffect(actor, wasCritical, damage);

                    int roundedDmg = Mathf.RoundToInt(damage);

                    bool died = target.ReduceHitPointsFromMagic(actor, DamageType.Arcane, roundedDmg, 0, wasCritical, false);

                    if (died)
                        targets.Remove(target);
                }
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());

        yield break;
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string msg = LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        msg += TranslateBaseDamage();
        msg += LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");
        msg += GetAverageBaseDamage(e, spellLevel).ToString("0.00");
        msg += LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");
        msg += GetActualAmountOfMissiles(e, spellLevel).ToString();
        return msg;
    }

    public HashSet<Tile> GetAreaOfEffect(Entity e) {
        // The spell level comes from the entity itself, so the area follows its current level.
        // Because the centre is not excluded, the area includes the caster's own tile.
        int spellLevel = e.GetSpellLevelFor(this.id);
        int range = GetMaxRange(e, spellLevel);

        return Tile.GetAround(e.tile, range, false);
    }

    public override bool CastForAIIfPossible(NPC actor, out int avoidCastingForNTicks, int spellLevel) {
        avoidCastingForNTicks = 0;
        Entity target = actor.currentTarget;

        // The AI casts only when its current target stands inside the area of effect.
        if (actor.currentTarget != null && GetAreaOfEffect(actor).Contains(target.tile)) {
            bool cast = CastIfPosible(actor, actor, target.tile, spellLevel);
            return cast;
        }

        return false;
    }

    public override bool HasAIUsageRaiting() {
        return true;
    }

    public override int GetAIUsageRaiting(NPC actor, int spellLevel) {
        Entity target = actor.currentTarget;
        HashSet<Tile> aoe = GetAreaOfEffect(actor);
        if (actor.currentTarget == null || !aoe.Contains(target.tile))
            return 0;
    
        int rating = 0;
        int numEntities = 0;
        foreach(Tile t in aoe) {
            if (t.HasEntity()) {
                numEntities++;
                if (actor.IsEnemy(t.entity))
                    rating += 40 / numEntities; // First is worth more
            }
        }
        return Mathf.Clamp(rating, 0, 100);
    }
}
