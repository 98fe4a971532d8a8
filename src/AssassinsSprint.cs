/*
 * Grants the caster a timed sprint buff. DoAction attaches an AssassinsSprintEffect built from the
 * values set through SetSpecifics, and ExecuteForAIIfPossible lets an NPC trigger the buff when
 * its target is close enough. Both paths first check for an existing AssassinsSprint temporal
 * modifier, so an actor holds at most one sprint at a time.
 */
using UnityEngine;

public class AssassinsSprint : ActiveTalent
{
    protected float movingCostModifier;
    protected int baseEnergyReductionOnHit;
    protected int ttl;
    protected bool doesAnotherAttackFromBehind;
    
    public AssassinsSprint(string i18nKey, string iconResource, int talentLvl,int cooldown) : base(TalentRepository.TalentId.ASSASSINS_SPRINT, i18nKey, iconResource, ActionType.TalentAction, talentLvl,cooldown)
    {
        actionNeedsTarget = false;
        movingCostModifier = 1;
        ttl = 0;
        baseEnergyReductionOnHit = 0;
        doesAnotherAttackFromBehind = false;
    }

    /// <summary>
    /// Returns this so the call can be chained after the constructor. The values are copied into
    /// each new effect at cast time, so a later call does not change a sprint that is already
    /// running.
    /// </summary>
    public AssassinsSprint SetSpecifics(float movingCostModifier, int baseEnergyReductionOnHit, bool doesAnotherAttackFromBehind,int ttl) {
        this.movingCostModifier = movingCostModifier;
        this.baseEnergyReductionOnHit = baseEnergyReductionOnHit;
        this.doesAnotherAttackFromBehind = doesAnotherAttackFromBehind;
        this.ttl = ttl;
        return this;
    }


    protected override ActionResult DoAction(Entity actor)
    {
        // A second cast while the buff is active fails with energy -1. It neither stacks nor
        // refreshes the buff.
        if (actor.HasTemporalModifier(TemporalModifierType.AssassinsSprint,ModifierId.AssassinsSprint)) {
            return new ActionResult(false, -1, actionType);
        }
        AssassinsSprintEffect effect = new AssassinsSprintEffect(ModifierId.AssassinsSprint, ttl,actor).SetSpecifics(movingCostModifier,baseEnergyReductionOnHit, doesAnotherAttackFromBehind);
        actor.AddTemporalModifier(effect);
        // A successful cast reports an energy cost of 0.
        ActionResult actionResult = new ActionResult(true, 0, actionType);
        return actionResult;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        // This is set before any check, so the NPC waits ttl+2 ticks even when nothing is cast.
        // With ttl 3 it waits 5 ticks.
        avoidCastingForNTicks = ttl+2;

        if (!npc.HasTemporalModifier(TemporalModifierType.AssassinsSprint, ModifierId.AssassinsSprint)) {
            // Casts only when the target is within ttl tiles by eight-side distance. For example,
            // a target 4 tiles away with ttl 3 gives no cast.
            if (Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= ttl) {
                DoActionAndUpdate(npc);
                return true;
            }
        }
        return false;
    }

}
