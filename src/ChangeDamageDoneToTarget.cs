/*
 * Talent that puts a timed modifier on a targeted entity, scaling the damage of any type that the
 * entity receives by a multiplier, with an optional effect shown on cast and on each tick.
 * Builders set duration, multiplier, range, energy and cooldown after construction. DoAction
 * checks the targeted tile, attaches the modifier and briefly pauses the actor's scheduling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeDamageDoneToTarget : ActiveTalent
{
    protected int ttl;
    protected float damageMultiplicativeMod;
    protected int energyUse;
    protected BaseSpecialEffect.Id fx;
    protected ModifierId modifierId;

    public ChangeDamageDoneToTarget(TalentRepository.TalentId talentId, string i18nKey, string iconResource,
        int talentLvl, ModifierId modifierId) : base(talentId, i18nKey, iconResource,
            ActionType.TalentAction, talentLvl, 10)
    {
        this.actionNeedsTarget = true;
        this.IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;
        this.fx = BaseSpecialEffect.Id.NONE;
        this.modifierId = modifierId;
    }

    /// <summary>
    /// Replaces the cooldown of 10 given to the base constructor; maxRange becomes the targeting
    /// limit.
    /// </summary>
    public ChangeDamageDoneToTarget WithSpecifics(int ttl, float damageMod, int maxRange, int energyUse, int cooldown)
    {
        this.damageMultiplicativeMod = damageMod;
        this.ttl = ttl;
        this.cooldown = cooldown;
        this.targetMaxDistance = maxRange;
        this.energyUse = energyUse;

        return this;
    }

    public ChangeDamageDoneToTarget WithFX(BaseSpecialEffect.Id fx)
    {
        this.fx = fx;

        return this;
    }

    protected override ActionResult DoAction(
        Entity actor)
    {
        Tile target = actor.targetedTile;

        if (TargetValid(actor, target) == false)
        {
            return new ActionResult(false, -1, this.actionType);
        }

        Entity targetEntity = target.entity;

        // Without a WithFX call this passes NONE, the default set in the constructor.
        GameManager.instance.fxManager.CreateFXAndAttach(this.fx, targetEntity.gameObject);

        ChangeDamageRecievedEffect effect = new ChangeDamageRecievedEffect(this.ttl, this.modifierId, this.damageMultiplicativeMod)
            .SetDamageTypes(new DamageType.Id[] { DamageType.Id.Any })
            .WithSpecialEffectOnTick(this.fx) as ChangeDamageRecievedEffect;

        targetEntity.AddTemporalModifier(effect);

        // The energy charged is the builder's energyUse, not the action type's base cost.
        ActionResult actionResult = new ActionResult(true, this.energyUse, this.actionType);
        // Small pause for effect, doesnt feel good on animations with surrounding dudes
        actor.LockSheduling(0.3f);

        actionResult.source = actionType;

        return actionResult;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        avoidCastingForNTicks = 0;

        // The check made here is only that a current target exists within GetMaxRange by
        // eight-side distance.
        if (npc.currentTarget != null &&
            Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= this.GetMaxRange(npc))
        {
            this.DoActionAndUpdate(npc);

            return true;
        }

        return false;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }
}
