/*
 * Two NPC-only support talents. CallFriends hands the caster's current target to each visible ally
 * that is not the caster's enemy, is hostile to the caster's target and is chasing something else,
 * and sets that ally to engage. The same Conditional test decides both whether the AI casts and
 * whom the cast affects. CallGuard spawns a random number of entities from a template on walkable
 * tiles near the caster or its target, gives them the caster's factions and marks them as called
 * or summoned by the caster.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CallFriends : ActiveTalent
{
    protected BaseSpecialEffect.Id specialEffectId;

    public CallFriends(TalentRepository.TalentId talentId,
        string i18nKey, string iconResource, ActionType actionType, int talentLvl, int cooldown) : base(talentId, i18nKey, iconResource, 
            actionType, talentLvl, cooldown)
    {
        this.actionNeedsTarget = false;
        this.specialEffectId = BaseSpecialEffect.Id.NONE;
    }

    public CallFriends WithSpecificFX(BaseSpecialEffect.Id fxId)
    {
        this.specialEffectId = fxId;

        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        // Player casters are rejected with an error, because the rest of the method treats the
        // actor as an NPC.
        if (actor is Player)
        {
            Debug.LogError("This ability is not intended for players");

            return new ActionResult(false, -1, this.actionType);
        }

        if (this.specialEffectId != BaseSpecialEffect.Id.NONE)
        {
            GameManager.instance.fxManager.CreateFXAndAttach(this.specialEffectId, actor.gameObject);
        }
        foreach (var item in actor.entitiesInView)
        {
            if (CallFriends.Conditional(actor, item))
            {
                (item as NPC).currentTarget = (actor as NPC).currentTarget;
                (item as NPC).engage = true;
            }
        }

        // The energy charged is the generic talent action cost, whatever actionType was given.
        ActionResult actionResult = new ActionResult(true, ActionType.TalentAction.baseEnergyCost, this.actionType);

        return actionResult;
    }

    /// <summary>
    /// True for a non-null, non-object, non-player entity that is not the actor's enemy, whose
    /// current target differs from the actor's, and which the actor's target counts as an enemy.
    /// </summary>
    private static bool Conditional(Entity actor, Entity e)
    {
        return e != null && e.entityTier.id != EntityTier.Id.Object && !e.IsEnemy(actor) && !(e is Player) &&
            ((e as NPC).currentTarget != (actor as NPC).currentTarget &&
            (actor as NPC).currentTarget.IsEnemy(e));
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC e, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;

        if (e.currentTarget != null &&
            this.TargetValid(e, e.currentTarget.tile) &&
            e.currentTarget != null)
        {
            // The AI casts only when at least one visible entity passes Conditional, so the talent
            // is not spent when no ally would be redirected.
            bool needsToCast = false;

            foreach (var item in e.entitiesInView)
            {
                if (CallFriends.Conditional(e, item))
                {
                    needsToCast = true;
                }
            }

            if (needsToCast)
            {
                this.DoActionAndUpdate(e);

                return true;
            }
        }

        return false;
    }
}

public class CallGuard : ActiveTalent
{
    protected int minCalled;
    protected int maxCalled;
    /// <summary>
    /// When set, spawn tiles furthest from the caster are tried first; otherwise the nearest are
    /// tried first.
    /// </summary>
    protected bool atMaxDistance;
    /// <summary>
    /// Radius of the spawn area, separate from targetMaxDistance, which limits where the target may
    /// be.
    /// </summary>
    protected int maxDistance;
    protected NPCTemplate.Id template;
    protected bool workAsSummon;
    /// <summary>
    /// Multiplies both ends of the level range of called entities.
    /// </summary>
    protected float castedLevelMod;

    public CallGuard(TalentRepository.TalentId talentId,
        string i18nKey, string iconResource, int talentLvl, int cooldown, NPCTemplate.Id template) : base(talentId, i18nKey, iconResource,
            ActionType.TalentAction, talentLvl, cooldown)
    {
        this.actionNeedsTarget = false;
        this.atMaxDistance = false;
        this.maxDistance = 2;
        this.template = template;
        this.workAsSummon = false;
        this.castedLevelMod = 1f;
        this.targetMaxDistance = 1;
    }

    public CallGuard WithSpecifics(int minCalled, int maxCalled, bool atMaxDistance, int maxDistance, 
        bool needsTarget, bool targetTileNeedsToBeFree, bool targetsEntities = true, int maxSummonDistance = 1)
    {
        this.minCalled = minCalled;
        this.maxCalled = maxCalled;
        this.atMaxDistance = atMaxDistance;
        this.maxDistance = maxDistance;
        this.actionNeedsTarget = needsTarget;
        this.targetTileNeedsToBeFree = targetTileNeedsToBeFree;
        this.targetsEntities = targetsEntities;
        this.targetMaxDistance = maxSummonDistance;

        return this;
    }

    public CallGuard ModifyCastedLevels(float castedLevelMod)
    {
        this.castedLevelMod = castedLevelMod;
        return this;
    }

    public CallGuard WorkAsSummon()
    {
        this.workAsSummon = true;

        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        // Random.Range on ints excludes its upper bound, hence the + 1: minCalled 1 and maxCalled
        // 3 call 1 to 3 entities.
        int calledEntities = UnityEngine.Random.Range(this.minCalled, this.maxCalled + 1);
        Tile targetTile = actor.targetedTile;

        if (this.TargetValid(actor, targetTile) == false)
        {
            return new ActionResult(false, -1, this.actionType);
        }

        // The spawn area is centred on the targeted tile when a target is needed, otherwise on the
        // caster's own tile.
        HashSet<Tile> aroundEntity = Tile.GetAround(this.actionNeedsTarget ? actor.targetedTile : actor.tile,
            this.maxDistance, this.actionNeedsTarget ? false : true);
        List<Tile> shuffledList = new List<Tile>(aroundEntity);

        // Shuffling before the sort leaves tiles at equal distance in random order.
        CollectionUtils.Shuffle(shuffledList);

        if (this.atMaxDistance)
        {
            // Sorted by descending distance from the caster when atMaxDistance is set, ascending
            // otherwise.
            shuffledList.Sort((t1, t2) => Tile.EightSideDistance(actor.tile, t2) - Tile.EightSideDistance(actor.tile, t1));
        }
        else
        {
            shuffledList.Sort((t1, t2) => Tile.EightSideDistance(actor.tile, t1) - Tile.EightSideDistance(actor.tile, t2));
        }

        foreach (var item in shuffledList)
        {
            if (item.EntityCanWalkTo())
            {
                // Level is drawn between 40% and 65% of the caster's level times castedLevelMod: a
                // level 10 caster with a mod of 1 gives 4 to 6.5 before rounding, and at least 1
                // after the Max below.
                int level = Mathf.RoundToInt(UnityEngine.Random.Range(actor.level * 0.4f * this.castedLevelMod, actor.level * 0.65f * this.castedLevelMod));
                Entity called = GameManager.instance.eg.CreateEntity(
                        NPCTemplate.GetNPCTemplateById(this.template), 
                        Mathf.Max(1, level));

                item.AddEntity(called);

                (called as NPC).CallOutFriendlyPhrase();

                called.SetFactions(actor.factions);

                // only the enemies would have this, so we add the friendly faction as well to avoid being aggro'ed by
                // placed "friendly" npcs
                if (called.factions.Contains(EntityFaction.Player))
                {
                    called.AddFaction(EntityFaction.ObjectFriendlyNPCs);
                }

                if (workAsSummon)
                {
                    called.SetSummoned(actor.GetUniqueId(), true, false);
                } else
                {
                    called.SetSummoned(actor.GetUniqueId(), false, false);
                }

                GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.SUMMON_MONSTER, called.gameObject);

                // Only spawned entities count, so with too few walkable tiles fewer are called
                // than were rolled.
                calledEntities--;
                if (calledEntities <= 0)
                {
                    break;
                }
            }
        }

        ActionResult actionResult = new ActionResult(true, ActionType.TalentAction.baseEnergyCost,
            ActionType.TalentAction);

        // Refreshes the player's line of sight after the new entities are placed.
        if (GameManager.instance.player != null)
        {
            GameManager.instance.player.UpdateLoS();
        }

        return actionResult;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        // The 3-tick hold is reported whether or not the cast happens.
        avoidCastingForNTicks = 3;

        if (!this.OnCooldown())
        {
            this.DoActionAndUpdate(npc);

            return true;
        }

        return false;
    }
}
