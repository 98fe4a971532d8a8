/*
 * Sends a water blast along the line from caster to target and damages each entity on that line. A
 * closed door stops the blast and takes damage. An obstruction that blocks ranged attacks stops
 * the blast and pushes the caster back one tile. Afterwards the survivors are knocked away along
 * the blast's direction. A coroutine plays the blast effect with the caster's scheduling locked,
 * then resolves the path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterSplashSpell : OffensiveSpell
{
    private static readonly float SPELL_LEVEL_DOOR_BREAKING_INFLUENCE = 0.15f;

    /// <summary>
    /// Maximum number of tiles each surviving entity is pushed.
    /// </summary>
    protected int distancePushed;

    public WaterSplashSpell( Id id, int manaCost, int baseMinRange, int baseMaxRange, int baseFlatDamage, Dice[] baseDiceDamage, int distancePushed )
        : base(id, manaCost, baseMinRange, baseMaxRange, SchoolType.Water, baseFlatDamage, baseDiceDamage)
    {
        this.distancePushed = distancePushed;
        canTargetSelf = false;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = false;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    private IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel)
    {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

         if (GraphicsManager.ShouldDisplayAnimationAndWait( actor == null ? null : actor.tile, targetTile))
         {
             GameManager.instance.fxManager.CreateBlastFXAt( BaseSpecialEffect.Id.WATER_SPLASH_FX, actor.tile, targetTile.gameObject );
             yield return new WaitForSeconds(0.3f);
         }

        // Scheduling is unlocked as soon as the effect ends, before damage and pushes are
        // resolved.
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());

        List<Tile> path = Tile.GetFromToPathSourceExcluded(actor.tile, targetTile);
        List<Entity> entitiesHit = new List<Entity>();

        foreach (Tile t in path)
        {
            // targetTile ends as the last path tile free of obstructions and closed doors. It sets
            // the push direction, not the damage area.
            if (!t.HasObstruction())
            {
                if (!t.HasDoor() || !t.door.IsClosedOrLocked())
                {
                    targetTile = t;
                }
            }

            if (t.HasEntity())
            {
                Entity entity = t.entity;
                // Dodge, damage and critical are rolled separately for each entity on the path,
                // and only survivors are collected for the push.
                bool dodged = Formulas.GetSpellDodgeSuccessfullAndInform(entity, actor, spellLevel);

                if (!dodged)
                {
                    float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);

                    damage *= GetDamageModifier(actor, spellLevel);

                    bool wasCritical = Formulas.SpellWasCritical(actor);

                    damage = GetCritialEffect( actor, wasCritical, damage );

                    int roundedDmg = Mathf.RoundToInt(damage);

                    bool dead = entity.ReduceHitPointsFromMagic(actor, DamageType.Nature, roundedDmg, 0, wasCritical, false);

                    if (!dead)
                    {
                        entitiesHit.Add(t.entity);
                    }
                }
            }

            if (t.HasDoor() && t.door.IsClosedOrLocked())
            {
                // Door damage grows with level; level 2 gives 1 + 2 × 0.15 = 1.3. The blast stops
                // at the door.
                t.door.DamageWithSpellDoor(actor, 1 + spellLevel * SPELL_LEVEL_DOOR_BREAKING_INFLUENCE);

                break;
            }

            // An obstruction that ranged attacks cannot pass stops the blast and moves the caster
            // one tile away from it.
            if (t.HasObstruction() && !t.obstruction.RangedCanPassThrough())
            {
                TryToMoveBack(actor, t);
                break;
            }
        }

        // The farthest entities move first, so a nearer entity is not stopped by a farther one
        // still in its way.
        entitiesHit.Reverse();

        foreach (Entity e in entitiesHit)
        {
            MoveAway(actor, targetTile, e, spellLevel );
        }
    }

    private void TryToMoveBack(Entity actor, Tile targetTile)
    {
        Level level = GameManager.instance.GetCurrentLevel();
        
        // The direction points from the obstruction to the caster. Each axis is its share of the
        // Manhattan distance times 1.15, rounded, which gives a single straight or diagonal step.
        int offsetX = Mathf.RoundToInt(1.15f * ((actor.tile.x - targetTile.x) / (float)(Mathf.Abs(actor.tile.x - targetTile.x) + Mathf.Abs(actor.tile.y - targetTile.y))));
        int offsetY = Mathf.RoundToInt(1.15f * ((actor.tile.y - targetTile.y) / (float)(Mathf.Abs(actor.tile.x - targetTile.x) + Mathf.Abs(actor.tile.y - targetTile.y))));

        int moves = 1;

        // Takes one step only, and stops at the level edge or at a tile an entity cannot walk to.
        while (moves-- > 0)
        {
            if (level.IsInside(actor.tile.x + offsetX, actor.tile.y + offsetY))
            {
                Tile target = level.tiles[actor.tile.x + offsetX][actor.tile.y + offsetY];

                if (target.EntityCanWalkTo())
                {
                     actor.ChangePositionTo(target);
                } else
                {
                    break;
                }
            } else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Walks along the given shift for up to distancePushed tiles and returns the last walkable
    /// one. It returns null when the first step is outside the grid or blocked.
    /// </summary>
    private Tile GetFurthestAwayTile( Entity e, int xShift, int yShift )
    {
        int index = 0;
        Tile target = null;

        while (index < distancePushed)
        {
            Tile[][] allTiles = GameManager.instance.GetCurrentLevel().tiles;

            // Bounds use the outer array's length for x and the first column's length for y.
            if ( e.tile.x + xShift * (index + 1) < 0 || e.tile.x + xShift * (index + 1) >= allTiles.Length
                || e.tile.y + yShift * (index + 1) < 0 || e.tile.y + yShift * (index + 1) >= allTiles[0].Length )
            {
                return target;
            }

            Tile t = GameManager.instance.GetCurrentLevel().tiles[e.tile.x + xShift * (index + 1)][e.tile.y + yShift * (index + 1)];

            if (t.EntityCanWalkTo())
            {
                index++;
                target = t;
            } else
            {
                return target;
            }
        }

        return target;
    }

    private void MoveAway(Entity actor, Tile targetTile, Entity e, int spellLevel )
    {
        Level level = GameManager.instance.GetCurrentLevel();

        // The direction comes from the caster-to-target vector, not the entity's position, so all
        // survivors move the same way. For example, dx 3, dy 1 gives round(0.86) = 1 and
        // round(0.29) = 0, a step of (1, 0); dx 2, dy 2 gives 0.575 on both axes, a diagonal (1,
        // 1).
        int offsetX = Mathf.RoundToInt(1.15f* ((-actor.tile.x + targetTile.x) / (float) ( Mathf.Abs(-actor.tile.x + targetTile.x) + Mathf.Abs(-actor.tile.y + targetTile.y) )));
        int offsetY = Mathf.RoundToInt(1.15f* ((-actor.tile.y + targetTile.y) / (float) ( Mathf.Abs(-actor.tile.x + targetTile.x) + Mathf.Abs(-actor.tile.y + targetTile.y) )));

        // Push length is the configured distancePushed, as shown in the spell description.
        int moves = distancePushed;

        // Each step needs a walkable tile inside the level. The first failure ends the push, so a
        // blocked entity moves fewer tiles.
        while (moves-- > 0)
        {
            if (level.IsInside( e.tile.x + offsetX, e.tile.y + offsetY ))
            {
                Tile target = level.tiles[e.tile.x + offsetX][e.tile.y + offsetY];

                if (target.EntityCanWalkTo())
                {
                    e.ChangePositionTo(target);
                }
                else
                {
                    break;
                }
            }
            else
            {
                break;
            }
        }
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string string1 = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");

        string1 += distancePushed.ToString();

        string1 += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");

        string1 += TranslateBaseDamage();

        string1 += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");

        string1 += GetAverageBaseDamage(e, spellLevel).ToString("0.00");

        return string1;
    }
}
