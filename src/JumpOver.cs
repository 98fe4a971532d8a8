/*
 * Performs a movement talent that leaps the actor over an adjacent entity to the tile beyond it.
 * DoAction validates the target and checks the landing tile, then starts ChangePositionSubrutine
 * on the GameManager. That coroutine locks the actor's scheduling, moves the actor first onto the
 * target's tile and then to the landing tile, commits the position and refreshes line of sight for
 * both entities. It finally turns the actor toward the tile it jumped over. The AI repeats the
 * same adjacency and landing checks so that its cast does not fail at landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JumpOver : ActiveTalent {

    private static readonly string I18N_JUMP_END_LOCATION_OCUPIED = "jumpOver.no.where.to.land";

    protected int energyCost;

    public JumpOver(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ActionType actionType, int talentLvl)
       : base(talentId, i18nKey, iconResource, actionType, talentLvl, 10) {
        ACTION_NEEDS_MELEE_WEAPON = false;
        targetMinDistance = 1;
        targetMaxDistance = 1;
        canNotBeExecutedWhenInmobilized = true;
    }

    public JumpOver SetSpecifics(int energyCost, int cooldown) {
        this.energyCost = energyCost;
        this.cooldown = cooldown;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        Tile targetTile = actor.targetedTile;
        if (!TargetValid(actor, targetTile)) {
            return new ActionResult(false, -1, actionType);
        }

        Entity targetEntity = targetTile.entity;

        // The landing tile comes from GetTileBehind at distance 1. If that tile is null or cannot
        // be walked to, the jump is refused with a message and -1 energy.
        Tile jumpOverTile = JumpEndLocation(actor, targetTile);
        if (jumpOverTile == null || !jumpOverTile.EntityCanWalkTo()) {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_JUMP_END_LOCATION_OCUPIED);
            return new ActionResult(false, -1, actionType);
        }

        GameManager.instance.StartCoroutine(ChangePositionSubrutine(actor, targetEntity, jumpOverTile, 0.1f, 0.3f));

        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.JUMP_OVER, actor.gameObject);

        // The object initializer runs after the constructor, so energyUsed ends up as the
        // configured energyCost.
        return new ActionResult(true, actionType.baseEnergyCost, actionType) { energyUsed = energyCost, source = actionType };
    }

    private Tile JumpEndLocation(Entity actor, Tile targetTile) {
        return Tile.GetTileBehind(actor.tile, targetTile, 1);
    }

    private IEnumerator ChangePositionSubrutine(Entity actor, Entity target, Tile appearanceTile, float timeToTarget, float timeToLastPosition) {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        actor.Move(target.tile, true);
        // Saved here so the final facing points at the tile that was jumped over.
        Tile targetTile = target.tile;

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, target == null ? null : target.tile)) {
            yield return new WaitForSeconds(timeToTarget);
        }

        // Marks the landing tile as holding the actor before moving onto it, so the tile is
        // occupied during the waits that follow.
        appearanceTile.entity = actor;
        actor.Move(appearanceTile, true);

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, target == null ? null : target.tile)) {
            yield return new WaitForSeconds(timeToLastPosition);
        }

        if (actor is NPC) {
            (actor as NPC).currentTarget = null;
        }

        actor.ChangePositionTo(appearanceTile);
        actor.UpdateLoS();
        target.UpdateLoS();

        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, target == null ? null : target.tile)) {
            yield return new WaitForSeconds(0.1f);
        }

        actor.FaceToward(targetTile);

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks) {
        avoidExecutingForNTicks = 0;
        if ((actor.currentTarget == null)) {
            return false;
        }
        if (!TargetValid(actor, actor.currentTarget.tile)) {
            return false;
        }
        // The target must be exactly one tile away, matching the constructor's minimum and maximum
        // distance of 1.
        if (Tile.EightSideDistance(actor.tile, actor.currentTarget.tile) != 1) {
            return false;
        }
        Tile jumpOverTarget = Tile.GetTileBehind(actor.tile, actor.currentTarget.tile, 1);

        if (jumpOverTarget == null || !jumpOverTarget.EntityCanWalkTo()) {
            return false;
        }

        avoidExecutingForNTicks = 0;
        DoActionAndUpdate(actor);
        return true;
    }
}
