/*
 * Melee talent that moves the actor in a straight line to a free tile, or keeps it in place when
 * it targets its own tile. Every enemy near any tile of that path takes one delayed melee hit.
 * DoAction validates the tile, collects the targets and times each hit along ANIMATION_LENGHT. It
 * also changes the shared movement animation speed to fit the distance; OnFXDestroyAction restores
 * the old speed when the attached effect ends. The AI picks reachable tiles that hit the most
 * enemies, then the farthest or nearest one depending on its target's weapon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AbstractWhirlwindAttack : ActiveTalent
{
    private static readonly float ANIMATION_LENGHT = 1.3f;

    protected float damageModifier;
    private float configuratedMovementSpeed;

    protected AbstractWhirlwindAttack(string i18nKey, String iconResource, ActionType actionType, int talentLvl, int cooldown) : base(TalentRepository.TalentId.WHIRLWIND_ATTACK, i18nKey, iconResource, actionType, talentLvl, cooldown)
    {
        ACTION_NEEDS_MELEE_WEAPON = true;
        targetsEntities = false;
        CAN_TARGET_SELF = true;
        damageModifier = 1.0f;
    }

    /// <summary>
    /// Uses Tile.GetAround with radius 1 for each path tile, and the HashSet keeps an enemy near
    /// several path tiles to a single entry. The path begins at the actor's tile, so enemies beside
    /// the start count as well.
    /// </summary>
    private HashSet<Entity> GetEntitiesHitByWhirlwindAttack(Entity actor, List<Tile> path)
    {
        HashSet<Entity> entities = new HashSet<Entity>();
        foreach (Tile t in path)
        {
            HashSet<Tile> around = Tile.GetAround(t, 1, false);
            foreach (Tile t2 in around)
            {
                if (t2.HasEntity() && t2.entity.IsEnemy(actor))
                {
                    entities.Add(t2.entity);
                }
            }
        }
        return entities;
    }
    
    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetedTile = actor.targetedTile;
        if (!TargetValid(actor, targetedTile))
        {
            return new ActionResult(false, -1, actionType);
        }

        // The destination must be walkable unless it is the actor's own tile, which gives the spin
        // in place.
        if (!targetedTile.EntityCanWalkTo() && !actor.tile.Equals(targetedTile))
        {
            InformIfPlayer(actor, ActionResult.I18N_TILE_NEEDS_TO_BE_FREE);
            return new ActionResult(false, -1, actionType);
        }

        // Immobilizing effects block only the moving version; spinning in place is still allowed.
        if (actor.HasMovingImpedimentEffect() && !(actor.tile.Equals(targetedTile)))
        {
            InformIfPlayer(actor, ActionResult.I18N_NO_IMMOBILIZED);
            return new ActionResult(false, -1, actionType);
        }

        List<Tile> path = Tile.GetFromToPath(actor.tile, targetedTile);
        // Skips the first path entry, the actor's own tile, and checks only the tiles ahead.
        if (!Tile.IsPathClear(path.GetRange(1, path.Count - 1)))
        {
            actor.uiDynamicWorldTextGroup.InformTalentMissUsed(ActionResult.I18N_PATH_BLOCKED);
            return new ActionResult(false, -1, actionType);
        }

        HashSet<Entity> entities = GetEntitiesHitByWhirlwindAttack(actor, path);

        ActionResult actionResult = new ActionResult(true, actionType.baseEnergyCost, actionType);

        // Straight-line length of the move, 0 for a spin in place, which is why that branch below
        // uses a fixed 0.3 delay.
        float distanceMoved = Tile.StdDistance(actor.tile, path[path.Count -1]);
        foreach (Entity e in entities)
        {
            if (actor.tile.Equals(targetedTile))
            {
                actor.DelayedMeleeAttack(e, damageModifier, false, true, 0.3f, actor.currentlyEquiped.GetMeleeAttackingItems());
            }
            else
            {
                // Delay grows with the enemy's distance from the start. With a 3-tile move, an
                // enemy 3 away gets (1 - 0.6) * 1.3 = 0.52, and one 1 away gets max(0, negative) =
                // 0.
                actor.DelayedMeleeAttack(e, damageModifier, false, true, Mathf.Max(0, (Tile.StdDistance(e.tile, path[0]) / distanceMoved - 0.6f) * ANIMATION_LENGHT), actor.currentlyEquiped.GetMeleeAttackingItems());
            }
        }

        // Read before the change so OnFXDestroyAction can put it back.
        // ChangeMovementAnimationSpeed is static, and the new speed is 1.3 / distance, about 0.43
        // for 3 tiles.
        configuratedMovementSpeed = MovingObject.GetMovementAnimationSpeed();
        actor.LockSheduling(ANIMATION_LENGHT + 0.2f);
        MovingObject.ChangeMovementAnimationSpeed(ANIMATION_LENGHT / distanceMoved);
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.WHIRLWIND_ATTACK, actor.gameObject, OnFXDestroyAction);
        actor.AttemptMove(path[path.Count - 1], ActionType.TalentAction, true);

        actionResult.energyUsed = Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier());
        actionResult.source = actionType;
        return actionResult;
    }
    
    public void OnFXDestroyAction(GameObject fxGameObject)
    {
        MovingObject.ChangeMovementAnimationSpeed(configuratedMovementSpeed);
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        avoidCastingForNTicks = 0;

        if (npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= targetMaxDistance + 2)
        {
            List<Tile> posibleLocations = GetPosibleLocationsToWW(npc, npc.currentTarget.tile);

            if (posibleLocations != null && posibleLocations.Count > 0)
            {
                // This is the target's weapon, not the NPC's. A one- or two-handed weapon makes
                // the NPC land farthest from the target; anything else, including null, makes it
                // land nearest.
                Weapon equipedWeapon = npc.currentTarget.GetEquipedMainHandWeapon();
                posibleLocations = GetMaximizedAmountOfTargetsLocations(npc, posibleLocations);

                if (posibleLocations != null && posibleLocations.Count > 0)
                {
                    if (equipedWeapon is TwoHandedWeapon || equipedWeapon is OneHandedWeapon)
                    {
                        npc.targetedTile = Tile.GetFurthest(npc.currentTarget.tile, posibleLocations);
                    }
                    else
                    {
                        npc.targetedTile = Tile.GetNearest(npc.currentTarget.tile, posibleLocations);
                    }
                    DoActionAndUpdate(npc);
                    avoidCastingForNTicks = cooldown - 1;
                    return true;

                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps every tile tied for the most enemies hit and never keeps a tile that hits none. For
    /// example, counts 2, 3, 1, 3 keep the second and fourth tiles.
    /// </summary>
    private List<Tile> GetMaximizedAmountOfTargetsLocations(NPC actor, List<Tile> locations)
    {
        List<Tile> maximizedLocations = new List<Tile>();
        int max = 0;
        foreach (Tile t in locations)
        {
            List<Tile> path = Tile.GetFromToPath(actor.tile, t);
            HashSet<Entity> targets = GetEntitiesHitByWhirlwindAttack(actor, path);
            int amountHit = targets.Count;
            if (amountHit > max)
            {
                maximizedLocations.Clear();
                max = amountHit;
            }
            if (amountHit == max && amountHit > 0)
            {
                maximizedLocations.Add(t);
            }
        }
        return maximizedLocations;
    }

    private List<Tile> GetPosibleLocationsToWW(NPC actor, Tile targetLocation)
    {
        Tile sourceTile = actor.tile;
        
        List<Tile> posibleLocationsToExecuteWW = new List<Tile>();
        HashSet<Tile> around = Tile.GetTilesDistanceAway(sourceTile, targetMaxDistance);

        foreach (Tile t in around)
        {
            // A null canView counts as seeing everything; otherwise the tile must be in the NPC's
            // view set.
            if (t.EntityCanWalkTo() && (actor.canView == null || actor.canView.Contains(t)))
            {
                List<Tile> path = Tile.GetFromToPath(sourceTile, t);
                if (Tile.IsPathClear(path.GetRange(1, path.Count - 1)))
                {
                    posibleLocationsToExecuteWW.Add(t);
                }

            }
        }
        return posibleLocationsToExecuteWW;
    }

}
