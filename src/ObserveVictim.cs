/*
 * An active talent usable only while the actor is invisible. It marks a targeted entity with a
 * timed effect that multiplies damage received of any type. Duration, multiplier, range and
 * cooldown come from WithSpecifics; the constructor starts the cooldown at 10.
 */
using UnityEngine;

public class ObserveVictim : ActiveTalent
{

    protected int ttl;
    protected float damageMultiplicativeMod;

    public ObserveVictim(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.OBSERVE_VICTIM, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10)
    {
        actionNeedsTarget = true;
        IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;
    }



    /// <summary>
    /// ttl is the effect duration, damageMod the damage-received multiplier and maxRange the
    /// targetMaxDistance; cooldown replaces the constructor's 10.
    /// </summary>
    public ObserveVictim WithSpecifics(int ttl, float damageMod, int maxRange, int cooldown){
        damageMultiplicativeMod = damageMod;
        this.ttl = ttl;
        this.cooldown = cooldown;
        this.targetMaxDistance = maxRange;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.targetedTile;
        if(!TargetValid(actor, targetTile))
            return new ActionResult(false, -1, actionType);

        // The stealth check runs after target validation, so an invalid target fails without the
        // stealth message.
        if(!actor.IsInvisible()){
            InformIfPlayer(actor, ActionResult.I18N_ACTION_REQUIRES_TO_BE_STEALTHED);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }

        Entity targetEntity = targetTile.entity;
        //New effect
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.OBSERVE_VICTIM, targetEntity.gameObject);

        ChangeDamageRecievedEffect odamageRecieved = (ChangeDamageRecievedEffect) new ChangeDamageRecievedEffect(ttl, ModifierId.ObserveVictim, damageMultiplicativeMod).SetDamageTypes(new DamageType.Id[] { DamageType.Id.Any })
                                                 .WithSpecialEffectOnTick(BaseSpecialEffect.Id.OBSERVE_VICTIM);

        targetEntity.AddTemporalModifier(odamageRecieved);

        // Costs 40 % of the base energy divided by the attack speed modifier. For example, base
        // 100 and modifier 2 give 100 * 0.4 / 2 = 20.
        ActionResult ar = new ActionResult(true, Mathf.RoundToInt ((actionType.baseEnergyCost * 0.4f) / actor.GetAtackSpeedModifier()), actionType);
        actor.LockSheduling(0.3f);
        ar.source = actionType;
        return ar;

    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks){
        // The AI waits cooldown + 2 ticks and needs a current target within GetMaxRange by
        // eight-side distance. Invisibility is not checked here; DoAction rejects the cast when
        // the NPC is visible.
        avoidCastingForNTicks = cooldown+2;
        if(npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= GetMaxRange(npc)){
            DoActionAndUpdate(npc);
            return true;
        }
        return false;
    }

}
