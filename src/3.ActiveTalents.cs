/*
 * Three active talents that each turn an actor's action into either delayed, coroutine-driven
 * effects or a pair of temporal modifiers. Shadow nets and the dungeon tremor lock the entity
 * scheduler under the actor's unique id before their coroutine starts, and unlock it as the
 * coroutine's last step, so turns stay paused while animations and waits play out. DoAction hands
 * back the energy cost at once, while the coroutine finishes later. Each class is built with
 * defaults by its constructor, which a fluent WithSpecifics or SetSpecifics call then overwrites.
 * The two AI entry points decide whether to fire and how many ticks to wait before the next try.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Concepts that are unique to one talent go here.
/// </summary>
public class ThrowShadowNets : ActiveTalent
{
    /// <summary>
    /// Inclusive bounds for the random net count; both stay 0 until WithSpecifics is called, and
    /// then Random.Range(0, 1) yields 0, so no nets are thrown.
    /// </summary>
    int minNets;
    int maxNets;

    public ThrowShadowNets(string i18nKey, int talentLvl, int cooldown) : base(TalentRepository.TalentId.THROW_SHADOW_NETS, i18nKey, null, ActionType.TalentAction, talentLvl, cooldown)
    {
        ACTION_NEEDS_MELEE_WEAPON = false;
        targetMaxDistance = 8;
        IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;
    }

    public ThrowShadowNets WithSpecifics(int minNets, int maxNets)
    {
        this.minNets = minNets;
        this.maxNets = maxNets;
        return this;
    }


    protected override ActionResult DoAction(Entity actor)
    {
        Tile target = actor.targetedTile;
        Tile self = actor.tile;

        List<Tile> pathToTarget = Tile.GetFromToPath(self, target);
        int totalDist = pathToTarget.Count;

        // With two or fewer path tiles no nets are thrown; the result is the same as when no free
        // tile is found below.
        if(totalDist <= 2)
        {
            return new ActionResult(true, -1, actionType);
        }

        // Nets are centred on the middle of the path, floored by the int cast: 7 tiles give index
        // 3, and 6 tiles give index 3 too. A path of exactly 3 tiles uses a ring of radius 1;
        // longer paths use radius 2.
        int midPoint = (int)(pathToTarget.Count / 2f);
        Tile intendedCenter = pathToTarget[midPoint];

        List<Tile> possibleNetTilesAround = null;
        if (totalDist < 4)
        {
            possibleNetTilesAround = Tile.GetAroundAtDistance(intendedCenter, 1);
        } else
        {
            possibleNetTilesAround = Tile.GetAroundAtDistance(intendedCenter, 2);
        }
        // Only tiles with no obstruction and no trap can take a net. Shuffling them lets
        // ApplyEffects take the first amountOfNets entries as a random pick.
        List<Tile> possibleNetTilesAroundList = new List<Tile>();

        foreach (Tile tile in possibleNetTilesAround)
        {
            if(!tile.HasObstruction() && !tile.HasTrap())
            {
                possibleNetTilesAroundList.Add(tile);
            }
        }

        CollectionUtils.Shuffle(possibleNetTilesAroundList);

        // Random.Range on ints excludes its upper bound, so maxNets + 1 makes maxNets reachable.
        // The roll is then capped by the free tiles: rolling 4 with 3 free tiles gives 3.
        int amountOfNets = Mathf.Min(Random.Range(minNets, maxNets + 1), possibleNetTilesAroundList.Count);

        if(amountOfNets <= 0)
        {
            return new ActionResult(true, -1, actionType);
        }

        // This lock is released only at the end of ApplyEffects, so that coroutine must run to
        // completion for turns to resume.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        actor.StartCoroutine(ApplyEffects(actor, possibleNetTilesAroundList, amountOfNets));
        
           // The energy cost shrinks as the attack speed modifier grows: a base cost of 1000 with
           // modifier 1.25 costs 800.
           ActionResult result = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);
        actor.RemoveStealth();
        result.source = actionType;

        return result;
    }

    /// <summary>
    /// Places nets one by one on the shuffled tiles. When the throw is shown, it waits 0.25 s per
    /// tile of distance before the trap appears (4 tiles wait 1 s). The actor's id set goes with
    /// every new floor trap.
    /// </summary>
    IEnumerator ApplyEffects(Entity actor, List<Tile> posibleLocations, int amountOfNets)
    {

        Trap shadowNetTemplate = GameManager.instance.trapsManager.GetSpecialTrapTemplateById(Trap.Id.ShadowNet);

        HashSet<int> actorUniqueIdSet = new HashSet<int>();
        actorUniqueIdSet.Add(actor.GetUniqueId());
        
        for (int i = 0; i < amountOfNets; i++)
        {
            Tile netLocation = posibleLocations[i];
            if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, netLocation))
            {
                GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.SHADOW_NET_THROW, actor.tile, netLocation.gameObject);
                yield return new WaitForSeconds(0.25f * Tile.StdDistance(actor.tile, netLocation));
            }
            GameManager.instance.trapsManager.CreateNewFloorTrap(netLocation, shadowNetTemplate, actorUniqueIdSet, true);
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        // The retry delay of cooldown + 1 ticks is set even when the talent declines. It fires
        // only while a current target stands more than 2 tiles away by eight-side distance.
        avoidExecutingForNTicks = cooldown + 1;
        if (actor.currentTarget != null && Tile.EightSideDistance(actor.currentTarget.tile, actor.tile) > 2)
        {
            DoActionAndUpdate(actor);
            return true;
        }
        return false;
    }
}

/// <summary>
/// Concepts that are unique to one talent go here.
/// </summary>
public class TrembleDungeon : ActiveTalent
{
    protected BaseSpecialEffect.Id specialEffectId;
    /// <summary>
    /// The constructor defaults give 0 base damage plus one d1, a 10% target share of tiles and no
    /// actor effect; WithSpecifics replaces all five settings.
    /// </summary>
    int baseDamage;
    Dice[] diceDamage;
    float tilePercentageAffected;
    BaseSpecialEffect.Id actorFX;
    float actorFXDuration;

    public TrembleDungeon(TalentRepository.TalentId talentId, string i18nKey,string iconResource, int talentLvl, int cooldown) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, cooldown)
    {
        actionNeedsTarget = false;
        this.baseDamage = 0;
        this.diceDamage = new Dice[] { Dice.d1 };
        this.tilePercentageAffected = 0.1f;
        this.actorFX = BaseSpecialEffect.Id.NONE;
        this.actorFXDuration = 0;
    }

    public TrembleDungeon WithSpecifics(int baseDamage, Dice[] diceDamage, float tilePercentageAffected, BaseSpecialEffect.Id actorFX, float actorFXDuration)
    {
        this.baseDamage = baseDamage;
        this.diceDamage = diceDamage;
        this.tilePercentageAffected = tilePercentageAffected;
        this.actorFX = actorFX;
        this.actorFXDuration = actorFXDuration;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        // The coroutine runs on the GameManager rather than the actor, and the base energy cost is
        // returned before any tile collapses.
        GameManager.instance.StartCoroutine(DoActionCoroutine(actor));
        ActionResult aR = new ActionResult(true, actionType.baseEnergyCost, actionType);
        return aR;
    }

    IEnumerator DoActionCoroutine(Entity actor)
    {
        // The lock spans both waits and all damage, and is released as the final step.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        //Event FX
        if(actorFX != BaseSpecialEffect.Id.NONE)
        {
            GameManager.instance.fxManager.CreateFXAndAttach(actorFX, actor.gameObject);
        }
        yield return new WaitForSeconds(actorFXDuration);
        Level level = GameManager.instance.GetCurrentLevel();
        

        GameManager.instance.audioManager.PlayRandomSFXAt(GameManager.instance.audioManager.dungeonCollapsingAudio, GameManager.instance.player.tile, 0.6f);
        SmartCamera.Shake(1.5f, 0.2f);
        yield return new WaitForSeconds(1.2f);
        int amountOfFreeTiles = level.GetWallFreeTiles().Count;

        // The collapsing share of wall-free tiles is drawn from a normal distribution around
        // tilePercentageAffected with deviation 0.1, then clamped to 0.28–0.5. With the default
        // mean of 0.1, most draws land on the 0.28 floor. For 200 free tiles, a draw of 0.35
        // collapses 70.
        float percentageCollapsing = Mathf.Min(0.5f, Mathf.Max(0.28f, RandomFromDistribution.RandomNormalDistribution(tilePercentageAffected, 0.1f))); 
        int amountCollapsing = Mathf.RoundToInt(amountOfFreeTiles * percentageCollapsing);

        List<Tile> tilesCollapsing = level.GetRandomFreeTilesWithoutWalls(amountCollapsing);

        foreach(Tile tileCollapsing in tilesCollapsing)
        {
            tileCollapsing.PlayCollapseAnimation(Random.Range(0, 0.8f));
            if (tileCollapsing.HasEntity())
            {
                int finalDamage = 0;
                int rawDamage = baseDamage + Dice.RollSeveral(diceDamage);
                // MitigateWithBlockAndArmor also writes finalDamage through its out parameter, but
                // its return value is then assigned over it, so the returned amount is what is
                // dealt. Damage is rolled separately for each occupied tile.
                finalDamage = tileCollapsing.entity.MitigateWithBlockAndArmor(rawDamage, out finalDamage, CollapsingDungeonDangerLevel.BOULDER_DAMAGE_TYPE, actor, null);
                tileCollapsing.entity.ReduceHitPoints(null, DamageType.Physical, finalDamage, 0, false, WeaponType.DamageType.BLUNT);
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());

    }

    public override bool HasAIGuideLines()
    {
        return true;
    }


    public override bool ExecuteForAIIfPossible(NPC e, out int avoidExecutingForNTicks)
    {
        // Declining leaves a delay of 0. Firing sets 0, 1 or 2 ticks, because the int Random.Range
        // excludes 3. Firing needs a current target that passes TargetValid, and the talent must
        // be off cooldown.
        avoidExecutingForNTicks = 0;
        if (e.currentTarget != null && TargetValid(e, e.currentTarget.tile) && e.currentTarget !=null && !this.OnCooldown())
        {
            avoidExecutingForNTicks = Random.Range(0, 3);
            DoActionAndUpdate(e);
            return true;
        }
        return false;
    }

}

/// <summary>
/// This could eventually morph to a "TemporalModifierActivation",
/// but for now we are using as ActiveTalent to have a "cooldown" action
/// For performance, when talents are designed, we could at least 
/// check to change to this version, the ActiveTalent abstraction,
/// if the temporal talent includes an ActivateOnTick modifierType.
/// </summary>
public class WalkersOfFortune : ActiveTalent
{
    //What do the modifiers do?
    protected float increaseDodgeChance;
    /// <summary>
    /// Not set by the constructor, so it stays 0 until SetSpecifics.
    /// </summary>
    protected float changeMovementSpeed;
    protected int energyUsage;
    //Duration of the temporalModifier (self cast)
    protected int ttl;
    protected BaseSpecialEffect.Id specialFX;

    //Let subclasses of this talent select the unique ids!
    protected ModifierId modifierId;
    protected StatusEffect.Id statusEffect;

    /// <summary>
    /// Passes a cooldown of 1000 to the base and spends 1000 energy until SetSpecifics overwrites
    /// both.
    /// </summary>
    public WalkersOfFortune(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, ModifierId modifierId, StatusEffect.Id statusEffect) : base(talentId, i18nKey, iconResource,ActionType.TalentAction, talentLvl, 1000)
    {
        actionNeedsTarget = false;
        this.increaseDodgeChance = 0;
        this.ttl = 1;
        this.specialFX = BaseSpecialEffect.Id.NONE;
        this.energyUsage = 1000;

        this.modifierId = modifierId;
        this.statusEffect = statusEffect;
    }

    public WalkersOfFortune SetSpecifics(float increaseDodgeChance, float changeMovementSpeed, int energyUsage, int ttl, int cooldown, BaseSpecialEffect.Id specialFX)
    {
        this.increaseDodgeChance = increaseDodgeChance;
        this.changeMovementSpeed = changeMovementSpeed;
        this.cooldown = cooldown;
        this.ttl = ttl;
        this.specialFX = specialFX;
        this.energyUsage = energyUsage;

        return this;
    }

    /// <summary>
    /// Adds a flat dodge change and a movement speed change that share the same ttl, modifierId and
    /// statusEffect. A set effect is attached once at cast and also given to the dodge modifier for
    /// its ticks. The cost is energyUsage, not the action type's base cost.
    /// </summary>
    protected override ActionResult DoAction(Entity actor)
    {
        if(specialFX != BaseSpecialEffect.Id.NONE)
        {
            GameManager.instance.fxManager.CreateFXAndAttach(specialFX, actor.gameObject);
        }
        FlatDodgeModifierEffect fDME = new FlatDodgeModifierEffect(ttl, increaseDodgeChance, modifierId, statusEffect);
        if (specialFX != BaseSpecialEffect.Id.NONE)
        {
            fDME.WithSpecialEffectOnTick(specialFX);
        }
        actor.AddTemporalModifier(fDME);

        ChangeMovementSpeedEffect cMSE = new ChangeMovementSpeedEffect(statusEffect, modifierId, ttl, changeMovementSpeed);
        actor.AddTemporalModifier(cMSE);

        ActionResult aR = new ActionResult(true, energyUsage, actionType);
        return aR;
    }


}
