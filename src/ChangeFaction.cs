/*
 * Converts a targeted entity to the actor's side. WithSpecifics configures the talent after
 * construction. DoAction runs a chain of target checks, and the first failing check ends the
 * action with an energy cost of -1. On success it copies the actor's factions onto the target,
 * optionally grants XP, marks the target as summoned by the actor and returns an energy cost
 * scaled by attack speed. ExecuteForAIIfPossible lets an NPC cast it on its current target when
 * that target is within range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChangeFaction : ActiveTalent {

    protected int maxLevelDiff;

    protected float grantXPModifier;

    /// <summary>
    /// Null means every race can be converted, because DoAction skips the race check when this set
    /// is absent.
    /// </summary>
    protected HashSet<Race.Id> racesItApliesToo;
    protected BaseSpecialEffect.Id fx;

    public ChangeFaction(TalentRepository.TalentId talentId, string i18nKey, string iconResource,int talentLvl)
            : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {

        this.actionNeedsTarget = true;
        this.CAN_TARGET_SELF = false;
        this.IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;

    }

    /// <summary>
    /// Builder-style setter that returns this for chaining. The race array is copied into a set,
    /// and a null array leaves the previous set (null by default) in place.
    /// </summary>
    public ChangeFaction WithSpecifics(int maxLevelDiff, float grantXPModifier, int cooldown, int targetMaxDistance, Race.Id[] racesItApliesToo, BaseSpecialEffect.Id fx) {

        this.grantXPModifier = grantXPModifier;
        this.maxLevelDiff = maxLevelDiff;

        this.cooldown = cooldown;
        this.targetMaxDistance = targetMaxDistance;

        this.fx = fx;

        if(racesItApliesToo != null) {
            this.racesItApliesToo = new HashSet<Race.Id>(racesItApliesToo);
        }

        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        Tile targetTile = actor.targetedTile;
        Entity targetEntity = targetTile.entity;

        if (!TargetValid(actor, targetTile)) {
            return new ActionResult(false, -1, this.actionType);

        }

        // Level gate: with actor level 5 and maxLevelDiff 2, targets up to level 7 pass and a
        // level 8 target fails.
        if (targetEntity.level > actor.level + maxLevelDiff) {
            InformIfPlayer(actor, ActionResult.I18N_TARGET_TO_HIGH_LEVEL);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }

        if (targetEntity.entityTier.id == EntityTier.Id.Boss) {
            InformIfPlayer(actor, ActionResult.I18N_INMUNE);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }

        if (this.racesItApliesToo != null && !this.racesItApliesToo.Contains(targetEntity.race.id)) {
            InformIfPlayer(actor, ActionResult.INVALID_ENEMY_TYPE);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }

        // A player actor cannot convert an entity that already carries the Player faction.
        if(actor is Player && targetEntity.factions.Contains(EntityFaction.Player)) {
            InformIfPlayer(actor, ActionResult.I18N_INVALID_TARGET);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }

        if(this.fx != BaseSpecialEffect.Id.NONE) {
            GameManager.instance.fxManager.CreateFXAndAttach(this.fx, targetEntity.gameObject);
        }

        // Change Factions
        targetEntity.SetFactions(actor.factions);

        // Convert Object too
        if (actor.factions.Contains(EntityFaction.Player)) {
            // Player-side converts also get ObjectFriendlyNPCs added after SetFactions.
            targetEntity.factions.Add(EntityFaction.ObjectFriendlyNPCs);
        }

        // Convert NPC too
        if (targetEntity is NPC) {
            (targetEntity as NPC).currentTarget = actor;
        }

        // Grant XP
        if(this.grantXPModifier > 0) {
            // XP is only granted when the modifier is positive. The amount comes from the XP
            // manager for this actor and target pair, scaled by the modifier.
            actor.IncreaseXP(Mathf.RoundToInt(GameManager.instance.xpManager.GetXPValue(actor, targetEntity) * this.grantXPModifier));
        }

        // Now summoned so it doesn't gives inventory items
        targetEntity.SetSummoned(actor.GetUniqueId(), false, false);

        // Dividing by the attack speed modifier makes faster attackers pay less: a base cost of
        // 100 with modifier 1.25 gives 80.
        int actualEnergyCost = Mathf.RoundToInt(this.actionType.baseEnergyCost / actor.GetAtackSpeedModifier());

        ActionResult result = new ActionResult(true, actualEnergyCost, this.actionType);
        // Holds the actor's scheduling briefly so the conversion plays out before the next turn.
        actor.LockSheduling(0.3f);
        result.source = this.actionType;
        actor.RemoveStealth();
        return result;

    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {

        avoidCastingForNTicks = 0;

        // Range uses eight-direction distance against GetMaxRange. On a cast, the cooldown is
        // reported so the AI waits that many ticks.
        if (npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= GetMaxRange(npc)) {
            DoActionAndUpdate(npc);
            avoidCastingForNTicks = this.cooldown;
            return true;
        }
        return false;
    }
}
