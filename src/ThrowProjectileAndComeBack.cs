/*
 * Talent that throws a projectile along the tile path from the actor to the target tile and brings
 * it back, damaging enemy occupants on the way out and on the way back. DoAction validates the
 * target and path, then starts ThrowCoroutine on the GameManager, which locks the actor's
 * scheduling for the flight. With animation shown, hits are spread over timed steps; without it,
 * all damage is applied at once. Damage per hit comes from the GetDamageDone delegate, the actor's
 * level by default, and can be critical when canCrit is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ThrowProjectileAndComeBack : ActiveTalent { 
    private static readonly string I18N_INVALID_PATH = "invalid.path";
    
    private int energyCost;
    private BaseSpecialEffect.Id toFXID;
    private BaseSpecialEffect.Id fromFXID;
    private float timeByDistance;
    private DamageType damageType;
    /// <summary>
    /// Delegate giving the base damage of one hit for an actor; defaults to BaseGetDamageDone and
    /// is replaced through WithSpecifics.
    /// </summary>
    private Func<Entity, int> GetDamageDone;
    private bool canCrit;
    private WeaponType.DamageType physicalDamageType;

    public ThrowProjectileAndComeBack(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 99) {
        this.PATH_CAN_NOT_BE_BLOCKED = true;
        this.IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;
        this.actionNeedsTarget = true;
        toFXID = BaseSpecialEffect.Id.NONE;
        fromFXID = BaseSpecialEffect.Id.NONE;
        timeByDistance = 0.0f;
        energyCost = 1000;
        GetDamageDone = BaseGetDamageDone;
        targetsEntities = false;
        damageType = DamageType.Physical;
        canCrit = false;
        physicalDamageType = WeaponType.DamageType.NOT_PHYSICAL;
    }

    public ThrowProjectileAndComeBack WithSpecifics(int cooldown, int range, int energyCost, BaseSpecialEffect.Id toFXID, BaseSpecialEffect.Id fromFXID, float timeByDistance, DamageType damageType, bool canCrit, Func<Entity, int> GetDamageDone, WeaponType.DamageType physicalDamageType) {
        this.cooldown = cooldown;
        this.targetMaxDistance = range;
        this.toFXID = toFXID;
        this.fromFXID = fromFXID;
        this.energyCost = energyCost;
        this.timeByDistance = timeByDistance;
        this.damageType = damageType;
        this.GetDamageDone = GetDamageDone;
        this.canCrit = canCrit;
        this.physicalDamageType = physicalDamageType;
        return this;
    }

    override protected ActionResult DoAction(Entity actor) {
        Tile targetTile = actor.targetedTile;
        if(!TargetValid(actor, targetTile)) {
            return new ActionResult(false, -1, actionType);
        }

        Tile fromTile = actor.tile;
        List<Tile> path = GetPath(actor, targetTile);
        if(path == null) {
            InformIfPlayer(actor, I18N_INVALID_PATH);
            return new ActionResult(false, -1, actionType);
        }

        GameManager.instance.StartCoroutine(ThrowCoroutine(actor.GetUniqueId(), actor, path));

        return new ActionResult(true,actionType.baseEnergyCost, actionType) { energyUsed = Mathf.RoundToInt(energyCost / actor.GetAtackSpeedModifier()), source = actionType};
    }

    private IEnumerator ThrowCoroutine(int actorUniqueId, Entity actor, List<Tile> path) {
        GameManager.instance.entityScheduler.LockShedulling(actorUniqueId);
        int lenght = path.Count;
        Tile start = path[0];
        Tile end = path[path.Count - 1];
        float critMultiplier = 1.0f;
        if(GraphicsManager.ShouldDisplayAnimationAndWait(start, end)) {
            BaseSpecialEffect throwFX = null;
            if(toFXID != BaseSpecialEffect.Id.NONE) {
                throwFX = GameManager.instance.fxManager.CreateProjectilFXAt(toFXID, start, end.gameObject).GetComponent<BaseSpecialEffect>();
            }

            // The outward pass covers only the tiles between start and end, each reached after one
            // timeByDistance wait; the end tile is hit on the return pass instead.
            for(int i = 1;i < path.Count - 1;i++) {
                Tile t = path[i];
                yield return new WaitForSeconds(timeByDistance);
                // Occupants are damaged when the actor treats them as enemies. Each hit rolls its
                // own critical chance, and a multiplier above 1.01 is reported as a critical.
                if(t.HasEntity() && (actor == null || actor.IsEnemy(t.entity))) {
                    if(canCrit && Formulas.WasPhysicalCritical(actor, null, null, 1.0f)) {
                        critMultiplier = actor.GetBasePhysicalCriticalModifier();
                    }
                    else {
                        critMultiplier = 1.0f;
                    }
                    t.entity.ReduceHitPoints(actor, damageType, Mathf.RoundToInt(GetDamageDone(actor) * critMultiplier), 0, critMultiplier > 1.01f, physicalDamageType);
                }
            }
            // One more wait covers the last step onto the end tile before the outgoing FX is
            // hidden; the return FX starts 0.1 seconds later.
            yield return new WaitForSeconds(timeByDistance);
            if(throwFX != null) {
                throwFX.HideInmediate();
            }
            yield return new WaitForSeconds(0.1f);

            if(fromFXID != BaseSpecialEffect.Id.NONE) {
                GameManager.instance.fxManager.CreateProjectilFXAt(fromFXID, end, start.gameObject);
            }

            // The return pass walks from the end tile back to index 1, so intermediate tiles are
            // hit a second time and the end tile once; the start tile at index 0 is never hit. For
            // a path of 4 tiles the whole animated flight takes 6 timeByDistance waits plus 0.1
            // seconds.
            for(int i = path.Count - 1;i > 0;i--) {
                Tile t = path[i];
                if(t.HasEntity() && (actor == null || actor.IsEnemy(t.entity))) {
                    if(canCrit && Formulas.WasPhysicalCritical(actor, null, null, 1.0f)) {
                        critMultiplier = actor.GetBasePhysicalCriticalModifier();
                    }
                    else {
                        critMultiplier = 1.0f;
                    }
                    t.entity.ReduceHitPoints(actor, damageType, Mathf.RoundToInt(GetDamageDone(actor) * critMultiplier), 0, critMultiplier > 1.01f, physicalDamageType);
                }
                yield return new WaitForSeconds(timeByDistance);
            }
        }
        else {
            // Without animation every tile from index 1 onward is resolved at once with no waits.
            for(int i = 1;i < path.Count;i++) {
                Tile t = path[i];
                if(t.HasEntity() && (actor == null || actor.IsEnemy(t.entity))) {
                    if(canCrit && Formulas.WasPhysicalCritical(actor, null, null, 1.0f)) {
                        critMultiplier = actor.GetBasePhysicalCriticalModifier();
                    }
                    else {
                        critMultiplier = 1.0f;
                    }
                    // Tiles between get two calls to GetDamageDone: by default actor level 7 deals
                    // 14, 28 on a 2.0 critical. The end tile gets one call.
                    t.entity.ReduceHitPoints(actor, damageType, Mathf.RoundToInt((i == path.Count - 1 ? GetDamageDone(actor) : GetDamageDone(actor) + GetDamageDone(actor)) * critMultiplier), 0, critMultiplier > 1.01f, physicalDamageType);
                }
            }
        }
        // Line of sight is refreshed and scheduling released only after both passes finish.
        actor.UpdateLoS();
        GameManager.instance.entityScheduler.UnlockShedulling(actorUniqueId);
    }

    private int BaseGetDamageDone(Entity actor) {
        return actor.level;
    }

    private List<Tile> GetPath(Entity from, Tile targetTile) {
        List<Tile> fromTargetPath = Tile.GetFromToPath(from.tile, targetTile);
        // A missing path or one with a single tile is rejected before range is checked.
        if(fromTargetPath == null || fromTargetPath.Count <= 1) {
            return null;
        }

        // Count - 1 is the number of steps: a target three tiles away gives Count 4, allowed when
        // GetMaxRange is at least 3 and the path is clear.
        if(fromTargetPath.Count - 1 > GetMaxRange(from) ||
            !Tile.IsPathBetweenClear(fromTargetPath, true)) {
            return null;
        }

        return fromTargetPath;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks) {
        avoidExecutingForNTicks = 0;
        // The path is checked from the current target back to the NPC, the reverse of the one
        // DoAction builds. Requiring more than two tiles keeps the AI from throwing at an adjacent
        // target.
        if(actor.currentTarget != null && TargetValid(actor, actor.currentTarget.tile) && GetPath(actor.currentTarget, actor.tile) != null && Tile.GetFromToPath(actor.tile, actor.currentTarget.tile).Count > 2) {
            avoidExecutingForNTicks = cooldown;
            DoActionAndUpdate(actor);
            return true;
        }
        return false;
    }
}
