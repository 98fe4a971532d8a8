/*
 * Fires a breath talent: when cast it rolls fire damage once, then a coroutine applies that damage
 * to each entity on the tile path from the actor to the targeted tile. DoAction validates the
 * target, sizes the dice pool from the actor's level and returns the energy cost at once.
 * FireBreath plays the flare, walks the path and rolls dodge and critical separately for each
 * entity. The actor's scheduling stays locked until the coroutine ends, so other turns wait for
 * the breath to resolve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonBreath : ActiveTalent
{

    protected Dice[] dmgDices;
    protected float dicesPerLvlMultiplier;

    public DragonBreath(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl)
       : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {
        actionNeedsTarget = true;
        targetMaxDistance = 1;
        targetsEntities = true;
        PATH_CAN_NOT_BE_BLOCKED = false;
    }

    /// <summary>
    /// Fluent setup after construction. It replaces the one-tile reach set in the constructor and
    /// keeps only the single die given.
    /// </summary>
    public DragonBreath WithSpecifics(int maxRange, Dice dmgDice, float dicesPerLvlMultiplier, int cooldown) {

        this.targetMaxDistance = maxRange;
        this.dmgDices = new Dice[] { dmgDice };
        this.dicesPerLvlMultiplier = dicesPerLvlMultiplier;
        this.cooldown = cooldown;

        return this;
    }

    protected override ActionResult DoAction(Entity actor) {

        Tile targetedTile = actor.targetedTile;
        if (!TargetValid(actor, targetedTile)) {
            return new ActionResult(false, -1, actionType);
        }
        // Extra dice from level are truncated. A multiplier of 0.5 at level 7 gives (int)3.5 = 3,
        // so 1 + 3 = 4 dice are rolled for the whole breath.
        int breathDamage = (int)(dicesPerLvlMultiplier * actor.level);
        actor.StartCoroutine(FireBreath(actor, targetedTile, Dice.RollSeveral(dmgDices, 1 + breathDamage)));
        // Energy cost shrinks with attack speed. For example, a base cost of 100 with a modifier
        // of 1.25 costs 80.
        ActionResult result = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);
        actor.RemoveStealth();
        result.source = actionType;
        return result;
    }

    private IEnumerator FireBreath(Entity actor, Tile targetTile, int breathDamage) {

        actor.FaceToward(targetTile);
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile)) {
            GameManager.instance.fxManager.CreateBlastFXAt(BaseSpecialEffect.Id.FIRE_FLARE, actor.tile, targetTile.gameObject, null, new Vector3(0.68f, 0.18f, 0f));
            yield return new WaitForSeconds(0.8f);
        }

        List<Tile> path = Tile.GetFromToPathSourceExcluded(actor.tile, targetTile);
        foreach (Tile tile in path) {

            if (tile.HasEntity()) {
                Entity affectedEntity = tile.entity;
                bool missed = Formulas.GetDodgeSuccessfullAndInform(affectedEntity, actor);
                if (!missed) {

                    bool critical = Formulas.SpellWasCritical(actor);
                    int totalDamageReceived = Mathf.RoundToInt(breathDamage);
                    // A critical doubles only this entity's share; the next tile on the path still
                    // starts from the same rolled total.
                    if (critical) {
                        totalDamageReceived *= 2;
                    }

                    affectedEntity.ReduceHitPointsFromMagic(actor, DamageType.Fire, totalDamageReceived, 0, critical, true);
                }
            }
        }

        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {
        avoidCastingForNTicks = 0;
        if ((npc.currentTarget != null) && (Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= targetMaxDistance)) {
            DoActionAndUpdate(npc);
            avoidCastingForNTicks = cooldown;
            return true;
        }
        return false;

    }
}
