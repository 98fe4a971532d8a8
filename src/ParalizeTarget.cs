/*
 * Talent that drains the targeted entity's energy and applies a ParalizeEffect for turnsParalized
 * turns, with toxin FX and a floating notice. The AI hook casts only when the current target is
 * within targetMaxDistance, and then reports the cooldown as the ticks to wait.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

public class ParalizeTarget : ActiveTalent {
    protected int turnsParalized;

    public ParalizeTarget(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {
        actionNeedsTarget = true;
        targetMaxDistance = 1;
        turnsParalized = 1;
    }

    public ParalizeTarget WithSpecifics(int turnsParalized, int cooldown) {
        this.turnsParalized = turnsParalized;
        this.cooldown = cooldown;
        return this;
    }

    override protected ActionResult DoAction(Entity actor) {
        Tile targetTile = actor.targetedTile;
        // Entities of the Object tier are refused even when the target is otherwise valid.
        if(!TargetValid(actor, targetTile) || targetTile.entity.entityTier.id == EntityTier.Id.Object) {
            return new ActionResult(false, -1, actionType);
        }
        Entity e = targetTile.entity;
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.PARALIZING_TOXIN, e.gameObject);

        // Subtracts the target's current energy plus one, e.g. 30 energy gives a change of -31.
        e.ChangeEnergyBy(-e.energy - 1);
        ParalizeEffect paralize = new ParalizeEffect(StatusEffect.Id.Paralized, turnsParalized, 1, ModifierId.ScorpionToxinParalization).WithSpecialEffectOnTick(BaseSpecialEffect.Id.PARALIZING_TOXIN) as ParalizeEffect;
        e.AddTemporalModifier(paralize);

        e.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_PARALIZED, ColorUtils.ParalizedYellow);
        

        ActionResult result = new ActionResult(true, Mathf.RoundToInt((actionType.baseEnergyCost * 0.4f) / actor.GetAtackSpeedModifier()), actionType);
        actor.RemoveStealth();
        // Breaks the actor's stealth, then locks its scheduling with a span of 1.
        actor.LockSheduling(1);
        result.source = actionType;
        return result;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {
        avoidCastingForNTicks = 0;
        if(npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= targetMaxDistance) {
            avoidCastingForNTicks = cooldown;
            DoActionAndUpdate(npc);
            return true;
        }
        return false;
    }
}
