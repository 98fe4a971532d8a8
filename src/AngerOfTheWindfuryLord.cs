/*
 * Calls a storm of lightning onto an area around a targeted tile. DoAction validates the target
 * and starts a coroutine. The coroutine holds the scheduler lock for the actor, plays the storm
 * effect, then strikes random tiles in the radius. Each strike damages any entity standing on that
 * tile. It then casts the twister spell on every living entity in the area and releases the lock
 * at the end.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AngerOfTheWindfuryLord : ActiveTalent
{
    protected int radius;
    protected int baseNumLightnings;
    protected float lightningsPerLevel;
    protected Dice lightningDamagePerLevel;

    /// <summary>
    /// The defaults give a one-tile range and radius, one strike, and d1 damage per level.
    /// WithSpecifics overrides them.
    /// </summary>
    public AngerOfTheWindfuryLord(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, int cooldown) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, cooldown)
    {
        actionNeedsTarget = true;
        targetsEntities = false;
        CAN_TARGET_SELF = true;
        targetMaxDistance = 1;
        targetMinDistance = 0;
        radius = 1;
        baseNumLightnings = 1;
        lightningsPerLevel = 0;
        lightningDamagePerLevel = Dice.d1;
    }

    /// <summary>
    /// Returns the same instance so it can be chained after the constructor.
    /// </summary>
    public AngerOfTheWindfuryLord WithSpecifics(int range, int radius, int baseNumLightnings, float lightningsPerLevel, Dice lightningDamagePerLevel)
    {
        targetMaxDistance = range;
        this.radius = radius;
        this.baseNumLightnings = baseNumLightnings;
        this.lightningsPerLevel = lightningsPerLevel;
        this.lightningDamagePerLevel = lightningDamagePerLevel;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        if (!TargetValid(actor, actor.targetedTile))
        {
            return new ActionResult(false, -1, actionType);
        }
        // The effects play out over several seconds in the coroutine, but this method returns its
        // result at once.
        actor.StartCoroutine(DoActionCoroutine(actor));
        ActionResult actionResult = new ActionResult(true, ActionType.TalentAction.baseEnergyCost, ActionType.TalentAction);
        if (GameManager.instance.player != null)
        {
            GameManager.instance.player.UpdateLoS();
        }
        return actionResult;
    }

    private IEnumerator DoActionCoroutine(Entity actor)
    {
        // The target is read once at the start, so later changes to actor.targetedTile do not move
        // the storm.
        Tile targetTile = actor.targetedTile;

        // Scheduling stays locked for this actor until the final unlock at the end of the
        // coroutine.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        HashSet<Tile> stormLocation = Tile.GetAround(targetTile, radius, true);

        List<Tile> posibleSpawnLocationsByDistance = new List<Tile>(stormLocation);

        List<Tile> hittedTiles = new List<Tile>();

        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.ANGER_OF_THE_WINDFURY_LORD, targetTile.transform.position);

        yield return new WaitForSeconds(2.5f);

        // Worked example: base 1, 0.4 per level, actor level 5 gives 1 + 2 = 3 strikes.
        int numLightnings = Mathf.RoundToInt(baseNumLightnings + lightningsPerLevel * actor.level);
        for (int i = 0; i < numLightnings; i++)
        {
            // Tiles are drawn with replacement, so one tile can be struck several times.
            hittedTiles.Add(posibleSpawnLocationsByDistance[UnityEngine.Random.Range(0, posibleSpawnLocationsByDistance.Count)]);
        }

        foreach (Tile t in hittedTiles)
        {
            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.LIGHNING_HIT, t.transform.position);
            // Each pause is scaled by 1/numLightnings, so the strikes take roughly 2.3 to 4
            // seconds in total whatever their count.
            yield return new WaitForSeconds(UnityEngine.Random.Range(2.3f / numLightnings, 4f / numLightnings));

            if (t.HasEntity())
            {
                // The damage dice are scaled by the actor's level through X, then rolled.
                t.entity.ReduceHitPoints(actor, DamageType.Electrical, Dice.RollSeveral(lightningDamagePerLevel.X(actor.level)), 0, true, true, true, WeaponType.DamageType.NOT_PHYSICAL);
            }
        }

        foreach (Tile t in stormLocation)
        {
            // Entities killed by the strikes are skipped by the twister pass.
            if (t.HasEntity() && !t.entity.IsDead())
            {
                SpellRepository.NaturesTwister.DoSpellCastAsIf(actor, t, 1, false);
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }
}
