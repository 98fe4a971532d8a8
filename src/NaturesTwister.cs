/*
 * A nature spell that throws a single target around before damaging it. DoSpellCast rolls the
 * dodge first. On a hit it starts CastCoroutine; on a miss or an empty tile it only shows the
 * effect on the tile. The coroutine rolls damage and floods outward from the target within a
 * radius of 1 + spell level. It then drags non-massive targets through up to three random walkable
 * tiles, nearest to the caster first, and applies the damage after a short effect.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using SmartLocalization;
using System.Collections.Generic;


public class NaturesTwister: OffensiveSpell {

    public NaturesTwister(int manaCost, int baseMinRange, int baseMaxRange, 
                int baseFlatDamage, Dice[] baseDiceDamage) :
        base(SpellTemplate.Id.NaturesTwister, manaCost, baseMinRange, baseMaxRange, 
            SpellTemplate.SchoolType.Air, baseFlatDamage, baseDiceDamage) {
        this.canTargetSelf = false;
        this.targetTileNeedsToBeFree = false;
        this.targetsEntitiesOnly = false;
        this.targetsTiles = true;
        // The path from caster to target must not be blocked.
        this.pathCanNotBeBlocked = true;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        Entity target = targetTile.entity;

        // The dodge is settled here, before the coroutine starts. A dodged or empty-tile cast
        // still returns success at full energy cost.
        if (target != null && !Formulas.GetSpellDodgeSuccessfullAndInform(target, actor, spellLevel)) {
            GameManager.instance.StartCoroutine(CastCoroutine(actor, targetTile, spellLevel, fromItem));
        }
        else {
            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.NATURE_TWISTER, targetTile.transform.position);
        }


        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost,  ActionType.SpellCast);
    }

    IEnumerator CastCoroutine(Entity actor, Tile targetTile, int spellLevel, bool fromItem) {
        Entity target = targetTile.entity;

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        // Damage and the critical roll are fixed before any movement, so where the target lands
        // does not change them.
        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        damage *= GetDamageModifier(actor, spellLevel);

        bool wasCritical = Formulas.SpellWasCritical(actor);
        damage = GetCritialEffect(actor, wasCritical, damage);

        int roundedDmg = Mathf.RoundToInt(damage);

        int maxDistanceTraveled = GetMaxDistanceTraveled(spellLevel);

        // The area holds walls and obstacles too; FloodIntoTileAllowed then decides which ones it
        // may pass.
        HashSet<Tile> soroundingTiles = Tile.GetAround(targetTile, maxDistanceTraveled, excludeCenter: true);

        // The flood starts at the target's tile. It spreads through open tiles, tiles whose
        // obstruction lets light through and tiles whose doors are not closed or locked, but never
        // outside soroundingTiles.
        List<Tile> bfsTiles = Tile.BFSFlood(
            targetTile, 
            FloodIntoTileAllowed, 
            maxDistanceTraveled, 
            soroundingTiles
        );

        List<Tile> randomTiles = new List<Tile>(bfsTiles);
        CollectionUtils.Shuffle(randomTiles);

        List<Tile> chosenTilesSortedByDistance = new List<Tile>();

        // Up to three tiles are picked from the shuffled flood result, skipping tiles an entity
        // cannot walk to. Fewer are picked if the flood holds fewer walkable tiles.
        int movementPositions = 3;
        while (movementPositions > 0 && randomTiles.Count > 0) {
            Tile targetTarget = randomTiles[0]; 
            randomTiles.RemoveAt(0);
            if (targetTarget.EntityCanWalkTo()) {
                chosenTilesSortedByDistance.Add(targetTarget); // Needs to get sorted by distance below!
                movementPositions--; // 3 Tiles will be chosen
            }
        }

        // Moving through the picks from nearest to farthest from the caster.
        chosenTilesSortedByDistance.Sort(delegate (Tile x, Tile y) {
            return Tile.EightSideDistance(actor.tile, x) - Tile.EightSideDistance(actor.tile, y);
        });

        // A massive target is not moved, but it is still shown the effect and still takes the
        // damage below.
        if (!target.IsMassive()) {
            foreach(Tile t in chosenTilesSortedByDistance) {
                target.AttemptMove(t, ActionType.TalentAction, true);
            }
        }
        else {
            target.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_TARGET_IS_MASSIVE);
        }

        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.NATURE_TWISTER, target.gameObject);
        // The damage lands 0.3 seconds after the twister effect attaches to the target.
        yield return new WaitForSeconds(0.3f);

        bool died = target.ReduceHitPointsFromMagic(actor, DamageType.Nature, roundedDmg, 0, wasCritical, false);

        // Releases the caster's scheduling lock taken at the start of this coroutine.
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
        yield break;
    }

    private int GetMaxDistanceTraveled(int spellLevel) {
        // Example: spell level 2 gives a radius of 3 tiles.
        return 1 + spellLevel;
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel) {
        string msg = LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");
        msg += TranslateBaseDamage();
        msg += LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");
        msg += GetAverageBaseDamage(e, spellLevel).ToString();
        msg += ".";
        msg += LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");
        msg += GetMaxDistanceTraveled(spellLevel);
        return msg;
    }

    public override bool CastForAIIfPossible(NPC actor, out int avoidCastingForNTicks, int spellLevel) {
        avoidCastingForNTicks = 0;
        Entity target = actor.currentTarget;
        // The AI casts only when its current target is within max range, measured with
        // eight-direction distance.
        if (target != null && Tile.EightSideDistance(target.tile, actor.tile) <= GetMaxRange(actor, spellLevel)) {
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
        int rating = 0;

        if (target == null)
            return 0;

        int distToTarget = Tile.EightSideDistance(target.tile, actor.tile);
        if (target != null && distToTarget <= GetMaxRange(actor, spellLevel)) {
            // Ranged targets get a flat 50. Melee targets rate higher the closer they are: 85
            // adjacent, 70 at distance 2 and 50 further out.
            if (target.IsRanged())
                rating = 50; // We disrupt their attacks so it decreases the threat
            else {
                if (distToTarget <= 1)
                    rating = 85;
                else if (distToTarget <= 2)
                    rating = 70;
                else 
                    rating = 50;
            }
    
            // The random jitter runs from -10 to 9. For example, a melee target at distance 2 ends
            // up between 60 and 79.
            rating += Random.Range(-10, 10);
            return Mathf.Clamp(rating, 0, 100);
        }
        return 0;
    }

    private bool FloodIntoTileAllowed(object validTiles, Tile t) {
        // validTiles arrives as an object and is cast to the HashSet of tiles passed to BFSFlood.
        bool inRange = (validTiles as HashSet<Tile>).Contains(t);
        return (!t.HasObstruction() || t.obstruction.doesNotBlockLight) && (!t.HasDoor() || !t.door.IsClosedOrLocked()) && inRange;
    }
}
