/*
 * Repeatable melee talent where each use adds a Retarget count effect to the target. Each stack
 * raises the next hit's multiplier by perCountDamageMult and the chance of being countered by the
 * weapon's miss percentage. A counter clears the target's stacks and still costs energy.
 * informationalRetargetTimes follows the chain length and is saved and restored through
 * RetargetJson. For a Player actor, FocusingBlow is added on each success and removed when the
 * chain is countered or the target dies.
 */
using UnityEngine;

public class BaseRetarget : ActiveTalent
{
    private static readonly string I18N_ENEMY_COUNTERED_RECOUNT = "abilities.retarget.countered";
    protected static readonly int COOLDOWN = 1;

    protected float DAMAGE_MULT;

    protected int retargetCounterDuration;
    protected float missPercentageOneHanded;
    protected float missPercentageTwoHanded;
    protected float baseDamageMult;
    protected float perCountDamageMult;

    public int informationalRetargetTimes;

    public BaseRetarget(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ActionType actionType, int talentLvl) : base(talentId, i18nKey, iconResource, actionType, talentLvl, COOLDOWN)
    {
        targetMinDistance = 1;
        targetMaxDistance = 1;
        ACTION_NEEDS_MELEE_WEAPON = true;
    }

    /// <summary>
    /// Until this runs all five values are 0, which gives a 0 miss chance and a 0 damage
    /// multiplier.
    /// </summary>
    public BaseRetarget WithRetargetConfig(int retargetCounterDuration, float missPercentageOneHanded, float missPercentageTwoHanded, float baseDamageMult, float perCountDamageMult) {
        this.retargetCounterDuration = retargetCounterDuration;
        this.missPercentageOneHanded = missPercentageOneHanded;
        this.missPercentageTwoHanded = missPercentageTwoHanded;
        this.baseDamageMult = baseDamageMult;
        this.perCountDamageMult = perCountDamageMult;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetedTile = actor.targetedTile;
        if (!TargetValid(actor, targetedTile))
        {
            return new ActionResult(false, -1, actionType);
        }
        Entity target = targetedTile.entity;
        // Energy is charged on both outcomes, including a countered attempt that makes no attack.
        ActionResult actionResult = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);


        ITemporalModifier tempRetarget = target.GetTemporalModifier(TemporalModifierType.CountEffect, ModifierId.Retarget);
        // Stacks are read from the target, so each target keeps its own chain. With no effect the
        // count is 0, and the first use can never be countered.
        int count = tempRetarget != null ? tempRetarget.GetAmountOfStacks() : 0;

        actionResult.source = actionType;

        float missChance = GetMissChance(actor, count);
        // For example, 3 stacks at 0.1 each with a one-handed weapon give a 0.3 chance.
        if (UnityEngine.Random.value < missChance)
        {
            // Countering removes all Retarget stacks from the target, so the next hit restarts at
            // baseDamageMult.
            informationalRetargetTimes = 0;
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_ENEMY_COUNTERED_RECOUNT);
            target.RemoveTemporalModifiers(TemporalModifierType.CountEffect, ModifierId.Retarget);

            //Removes the "Counter"-Buff
            if (actor is Player)
            {
                informationalRetargetTimes = 0;
                actor.RemoveStatusEffect(StatusEffect.Id.FocusingBlow);
            }
            return actionResult;
        }

        // The count after this hit's stack is added.
        informationalRetargetTimes = count + 1;
        if (actor is Player)
        {
            actor.AddStatusEffect(StatusEffect.Id.FocusingBlow);
        }

        CountEffect retargetCounter = new CountEffect(StatusEffect.Id.Retarget, retargetCounterDuration, 1000, ModifierId.Retarget);

        if (actor is Player)
        {
            // A death callback on the target removes FocusingBlow even if the target later dies
            // from something else.
            target.TriggerOnEntityDeath(RemoveStatusEffectOnPlayer);
        }
        target.AddTemporalModifier(retargetCounter);

        // Uses the count before this hit, matching GetDamageModifier(count). For example, base 1.0
        // plus 0.25 per stack with 2 stacks gives 1.5.
        if (actor.MeleeAttack(target, baseDamageMult + perCountDamageMult * count, true, true, actor.currentlyEquiped.GetMeleeAttackingItems(), 10))
        {
            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.RETARGET, targetedTile.transform.position);
        }
        if (target.IsDead())
        {
            //Removes "RetargetingCounter"
            informationalRetargetTimes = 0;
            if (actor is Player)
            {
                RemoveStatusEffectOnPlayer();
            }
        }
        return actionResult;
    }

    /// <summary>
    /// Acts on GameManager's player, not on the actor, so it is only registered or called when the
    /// actor is a Player.
    /// </summary>
    private void RemoveStatusEffectOnPlayer() {
        GameManager.instance.player.RemoveStatusEffect(StatusEffect.Id.FocusingBlow);
    }
    
    /// <summary>
    /// Grows linearly with stacks and has no cap. The actor's current weapon picks the one- or
    /// two-handed rate.
    /// </summary>
    public float GetMissChance(Entity actor, int stacks) {
        return stacks * (actor.IsUsingOneHandedWeapon() ? missPercentageOneHanded : missPercentageTwoHanded);
    }

    public float GetDamageModifier(int stacks)
    {
        return baseDamageMult + perCountDamageMult * stacks;
    }

    /// <summary>
    /// Reads the count only from a RetargetJson; any other JSON type resets it to 0.
    /// </summary>
    public override void FillFromJson(JsonActiveTalent json)
    {
        base.FillFromJson(json);
        if (json is RetargetJson)
        {
            this.informationalRetargetTimes = (json as RetargetJson).informationalRetargetTimes;
        } else
        {
            this.informationalRetargetTimes = 0;
        }
    }
    public override JsonActiveTalent GetJson()
    {
        RetargetJson json = new RetargetJson();
        FillActiveTalentJson(this, json);
        json.informationalRetargetTimes = informationalRetargetTimes;
        return json;
    }

    /// <summary>
    /// Adds the count to the fields FillActiveTalentJson writes, so the chain survives a save and
    /// load.
    /// </summary>
    private class RetargetJson : JsonActiveTalent
    {
        public int informationalRetargetTimes;
    }
}
