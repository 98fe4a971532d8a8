/*
 * An active talent that, from stealth and with two melee weapons of dagger or short sword type,
 * strikes an adjacent target several times. Afterwards it strips arcane threads from the target
 * and ends the actor's AssassinsSprint and stealth. DoAction validates and starts a coroutine,
 * returning the energy cost at once. The coroutine holds the actor's scheduling lock until its
 * final pause.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RapidCuts : ActiveTalent
{
    private static readonly float TIME_BETWEEN_ATTACKS = 0.15f;
    protected float meleeDamageMod;
    protected int numAttacks, numArcaneThreadsRemoved;

    /// <summary>
    /// Static, yet every constructor replaces it with a new set holding DAGGER and SHORT_SWORD.
    /// </summary>
    private static HashSet<WeaponType> appliesToWeaponTypes;
    public RapidCuts(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.RAPID_CUTS, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10)
    {
        actionNeedsTarget = true;
        targetMaxDistance = 1;
        numAttacks = 1;
        meleeDamageMod = 0f;
        numArcaneThreadsRemoved = 0;
        appliesToWeaponTypes = new HashSet<WeaponType>();
        appliesToWeaponTypes.Add(WeaponType.DAGGER);
        appliesToWeaponTypes.Add(WeaponType.SHORT_SWORD);
    }



    public RapidCuts WithSpecifics(float meleeDamageMod, int numAttacks, int numArcaneThreadsRemoved, int cooldown){
        this.meleeDamageMod = meleeDamageMod;
        this.numAttacks = numAttacks;
        this.cooldown = cooldown;
        this.numArcaneThreadsRemoved = numArcaneThreadsRemoved;
        return this;
    }



    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.targetedTile;
        if(!TargetValid(actor, targetTile))
            return new ActionResult(false, -1, actionType);

        if(!actor.IsInvisible()){
            InformIfPlayer(actor, ActionResult.I18N_ACTION_REQUIRES_TO_BE_STEALTHED);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }

        List<Weapon> weapons = actor.currentlyEquiped.GetMeleeAttackingItems();

        // Short-circuit order checks null and count before indexing, and only the first two melee
        // items are tested.
        if(weapons == null || weapons.Count < 2 || !appliesToWeaponTypes.Contains(weapons[0].GetWeaponType()) || !appliesToWeaponTypes.Contains(weapons[1].GetWeaponType())){
            InformIfPlayer(actor, ActionResult.I18N_ACTION_REQUIRES_TWO_SHORT_WEAPONS_EQUIPED);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }



        // The coroutine runs on the actor's own component, so the hits land over later frames
        // after this method has already returned.
        actor.StartCoroutine(DoActionCoroutine(actor, targetTile.entity, GameManager.instance));
        // Costs 40 % of the base energy divided by the attack speed modifier.
        ActionResult ar = new ActionResult(true, Mathf.RoundToInt((actionType.baseEnergyCost * 0.4f) / actor.GetAtackSpeedModifier()), actionType);
        ar.source = actionType;
        return ar;

    }

    IEnumerator DoActionCoroutine(Entity actor, Entity target, GameManager gm){
        // The lock for the actor's id is released only at the end, after the last hit and one more
        // pause, so it spans all attacks.
        gm.entityScheduler.LockShedulling(actor.GetUniqueId());
        //New effect
        gm.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.RAPID_CUTS, target.gameObject);
        for(int i = 0; i < numAttacks;i ++){
            // Equipped melee items are read again on each hit. With TIME_BETWEEN_ATTACKS at 0.15,
            // three attacks take 0.45 s plus the final 0.15 s pause.
            actor.MeleeAttack(target, meleeDamageMod, true, true, actor.currentlyEquiped.GetMeleeAttackingItems(), 3f);
            yield return new WaitForSeconds(TIME_BETWEEN_ATTACKS);
        }

        target.UseArcaneThreads(numArcaneThreadsRemoved);
        actor.RemoveTemporalModifiersByStatusEffect(StatusEffect.Id.AssassinsSprint);
        actor.RemoveStealth();
        yield return new WaitForSeconds(TIME_BETWEEN_ATTACKS);
        gm.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks){
        avoidCastingForNTicks = cooldown+2;
        // Range is the fixed targetMaxDistance of 1 rather than GetMaxRange.
        if(npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= targetMaxDistance){
            DoActionAndUpdate(npc);
            return true;
        }
        return false;
    }

}
