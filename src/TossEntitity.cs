/*
 * Talent that throws a target (adjacent by default) to the reachable tile furthest from the actor
 * and damages it in proportion to its weight and the distance thrown. DoAction checks the target,
 * looks for a landing tile and starts the coroutine. Under the actor's scheduling lock, the
 * coroutine moves the target, waits when the animation is shown and then applies the damage. The
 * AI path runs the same landing search before it casts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TossEntitity : ActiveTalent
{
    /// <summary>
    /// Search radius for the landing tile around the actor, separate from the targeting distances.
    /// </summary>
    private int range;
    private int energyCost;
    private float percentageOfWeightDamage;
    private BaseSpecialEffect.Id tossFX;

    public TossEntitity(TalentRepository.TalentId talentId,
        string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 99)
    {
        this.PATH_CAN_NOT_BE_BLOCKED = true;
        this.actionNeedsTarget = true;
        this.tossFX = BaseSpecialEffect.Id.NONE;
        this.energyCost = 1000;
        this.targetMinDistance = 1;
        this.targetMaxDistance = 1;
    }

    public TossEntitity WithSpecifics(int cooldown, int range, int energyCost, BaseSpecialEffect.Id tossFX,
        int targetMinDistance, int targetMaxDistance, float percentageOfWeightDamage)
    {
        this.cooldown = cooldown;
        this.range = range;
        this.tossFX = tossFX;
        this.energyCost = energyCost;
        this.targetMinDistance = targetMinDistance;
        this.targetMaxDistance = targetMaxDistance;
        this.percentageOfWeightDamage = percentageOfWeightDamage;

        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile target = actor.targetedTile;

        if (this.TargetValid(actor, target) == false)
        {
            return new ActionResult(false, -1, this.actionType);
        }

        Tile tossFinalLocation = this.GetTossingFinalLocation(actor);

        if (tossFinalLocation != null)
        {
            GameManager.instance.StartCoroutine(this.TossCoroutine(actor, target.entity, tossFinalLocation));
        }
        else
        {
            return new ActionResult(false, -1, this.actionType);
        }

        // Energy is energyCost divided by the attack speed modifier and rounded: 1000 at 1.25 uses
        // 800.
        return new ActionResult(true, actionType.baseEnergyCost, actionType)
        {
            energyUsed = Mathf.RoundToInt(this.energyCost / actor.GetAtackSpeedModifier()),
            source = actionType
        };
    }

    /// <summary>
    /// Among walkable tiles within range of the actor, keeps the one with the longest clear path
    /// from the actor. Ties keep the first tile found, and null means no tile qualified.
    /// </summary>
    private Tile GetTossingFinalLocation(Entity actor)
    {
        HashSet<Tile> aroundTarget = Tile.GetAround(actor.tile, this.range, true);
        int maxDistance = 0;
        Tile target = null;

        foreach (var item in aroundTarget)
        {
            if (item.EntityCanWalkTo())
            {
                List<Tile> path = Tile.GetFromToPath(actor.tile, item);

                if (Tile.IsPathBetweenClear(path, false))
                {
                    if (path.Count > maxDistance)
                    {
                        maxDistance = path.Count;
                        target = item;
                    }
                }
            }
        }

        return target;
    }

    private IEnumerator TossCoroutine(Entity actor, Entity target, Tile tossFinalLocation)
    {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        // Only the FX and the wait hang on the animation being shown; the target is moved and
        // damaged either way.
        bool animated = GraphicsManager.ShouldDisplayAnimationAndWait(target.tile, tossFinalLocation);
        if (animated && this.tossFX != BaseSpecialEffect.Id.NONE)
        {
            GameManager.instance.fxManager.CreateFXAndAttach(this.tossFX, target.gameObject);
        }

        target.ChangePositionTo(tossFinalLocation, ignoreObstacles: false, animated ? 0.5f : 0f);

        if (animated)
        {
            yield return new WaitForSeconds(0.5f);
        }

        // Damage is weight × percentage × straight-line distance from the actor to the landing
        // tile: a weight of 80, a percentage of 0.05 and a distance of 3 give 12.
        target.ReduceHitPoints(actor, DamageType.Physical,
            Mathf.RoundToInt(target.GetCurrentWeight() * this.percentageOfWeightDamage * Tile.StdDistance(actor.tile, tossFinalLocation)),
            0, false, WeaponType.DamageType.NOT_PHYSICAL);

        target.UpdateLoS();

        // Pairs with the lock taken at the top of the coroutine, and is reached whether or not the
        // wait happened.
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;

        // The landing search runs here as well, so the NPC does not cast when DoAction would find
        // no landing tile.
        if (actor.currentTarget != null &&
            this.TargetValid(actor, actor.currentTarget.tile) &&
            this.GetTossingFinalLocation(actor) != null)
        {
            this.DoActionAndUpdate(actor);

            return true;
        }

        return false;
    }
}
