/*
 * An abstract base for active aspect talents that can change the actor's weapon damage types and
 * carry a balance change value. Subclasses call DoBeforeExecute first: it recomputes the cooldown
 * from FastShapeshift modifiers and druid balance, ends and removes every InAspect temporal
 * modifier, then lets BalancedShapeshifting modifiers update balance. The aspect sprite is cached
 * after its first load, while hit clips are loaded again on each request. The AI casts the aspect
 * whenever the NPC is not stealthed.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseNatureAspect : ActiveTalent, IChangesDamageType
{

    protected string aspectResourceLocation;
    protected float balanceChange;
    protected WeaponType.DamageType mainWeaponDamageType;
    protected WeaponType.DamageType[] newWeaponDamageTypes;
    private Sprite newBodySprite;
    /// <summary>
    /// Keeps the constructor cooldown so each recomputation starts from it, because the inherited
    /// cooldown field is overwritten in DoBeforeExecute.
    /// </summary>
    private int baseCooldown;

    public BaseNatureAspect(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl, int cooldown, string aspectResourceLocation) : base(id, i18nKey, iconResource, ActionType.TalentAction, talentLvl, cooldown)
    {
        baseCooldown = cooldown;
        actionNeedsTarget = false;
        this.aspectResourceLocation = aspectResourceLocation;
        // Until SetNewWeaponDamageType is called, the aspect reports a single NOT_DEFINED damage
        // type and a NOT_DEFINED main type.
        this.newWeaponDamageTypes = new WeaponType.DamageType[]{WeaponType.DamageType.NOT_DEFINED, };
        this.mainWeaponDamageType = WeaponType.DamageType.NOT_DEFINED;
    }

    public BaseNatureAspect SetBalanceChange(float balanceChange){
        this.balanceChange = balanceChange;
        return this;
    }

    public BaseNatureAspect SetNewWeaponDamageType(WeaponType.DamageType mainWeaponDamageType, WeaponType.DamageType[] newWeaponDamageTypes){
        this.mainWeaponDamageType = mainWeaponDamageType;
        this.newWeaponDamageTypes = newWeaponDamageTypes;
        return this;
    }

    public WeaponType.DamageType GetNewDamageType()
    {
    	return mainWeaponDamageType;
    }

    public HashSet<WeaponType.DamageType> GetDamageTypes()
    {
    	// Builds a new set on every call, so callers can change it without touching the stored
    	// array; duplicates in the array collapse into one entry.
    	return new HashSet<WeaponType.DamageType>(newWeaponDamageTypes);
    }

    private static readonly TalentRepository.TalentId[] talentsAssociatedToAspects = new TalentRepository.TalentId[]{
        TalentRepository.TalentId.DRAGON_BREATH
    };

    /// <summary>
    /// For each listed talent id (here only DRAGON_BREATH) the talent is removed from the actor's
    /// active talents. For the player it is first unmapped from the active action bar, so no slot
    /// keeps pointing at a removed talent.
    /// </summary>
    private static void ClearAspectTalents(Entity actor){

        foreach(TalentRepository.TalentId id in talentsAssociatedToAspects){
            if(actor.currentActiveTalents.ContainsKey(id)){
                if(actor is Player)
                    GameManager.instance.GetCurrentlyActiveActionBar().UnMap((IUsable) actor.currentActiveTalents[id], false);
                actor.currentActiveTalents.Remove(id);
            }
        }

    }

    public int GetCurrentShapeshiftCooldown(Entity actor){
        // The cooldown is replaced by a FastShapeshift newCooldown when present, then scaled by 1
        // plus the balance-based modifier and rounded. Example: base 20, newCooldown 15, modifier
        // 0.2 gives 15 * 1.2 = 18.
        float cooldown = baseCooldown;
        //Check modifiedCooldown for shapeshift
        if(actor.HasFixedModifiers(FixedModifierType.FastShapeshift)){
            HashSet<IModifier> hm = actor.GetFixedModifiers(FixedModifierType.FastShapeshift);
            // The foreach casts each IModifier to FastShapeshift. With several modifiers the last
            // one enumerated wins, and the extra count is only logged.
            foreach(FastShapeshift fss in hm){
                cooldown = fss.newCooldown;
            }
            if(hm.Count > 1)
                UnityEngine.Debug.LogError("THe amount of modifiers should be 1");
        }

        float balance = Druid.GetBalance(actor);
        cooldown = cooldown*(1+Druid.GetShapeshiftCooldownModifier(balance));

        return Mathf.RoundToInt(cooldown);
    }

    protected void DoBeforeExecute(Entity actor){
        //Check if it has shapeshift modifier to check if there is any case
        cooldown = GetCurrentShapeshiftCooldown(actor);

        //Update timers
        HashSet<IModifier> hm = actor.GetTemporalModifiers(TemporalModifierType.InAspect);

        Dictionary<ModifierId, HashSet<ModifierType>> mrmd = new Dictionary<ModifierId, HashSet<ModifierType>>();

        //We need to delete the modifers here or RemoveAllTemporalModifiers will not remove them
        foreach( ITemporalModifier itm in hm){
            itm.End(actor);
            // Ids and their modifier types are gathered while End runs on each modifier, and the
            // removals happen in a second loop once the set has been fully walked.
            if(!mrmd.ContainsKey(itm.GetModifierId()))
                mrmd.Add(itm.GetModifierId(), new HashSet<ModifierType>(itm.GetModifierTypes()));
        }

        foreach(ModifierId mi in mrmd.Keys) {
            foreach(ModifierType mt in mrmd[mi]){
                actor.RemoveTemporalModifiers(mt, mi);
            }
        }

        // Balance is updated only after the old aspect modifiers are gone, and the foreach casts
        // every BalanceRecovery modifier to BalancedShapeshifting.
        HashSet<IModifier> brFM = actor.GetFixedModifiers(FixedModifierType.BalanceRecovery);
        foreach(BalancedShapeshifting i in brFM)
            i.UpdateBalance(actor);
    }


    public override bool HasAIGuideLines(){
        return true;
    }



    protected Sprite GetAspectSprite(){
        if(newBodySprite == null)
            newBodySprite = Resources.Load<Sprite>(aspectResourceLocation + "/AspectBodySprite");

        return newBodySprite;
    }

    protected AudioClip[] GetAspectHitClips(){
        // No caching here: every call loads all clips under the WasHit folder again.
        return Resources.LoadAll<AudioClip>(aspectResourceLocation + "/WasHit");
    }

    public override string GetTalentTranslatedDescription()
    {
        string translated = base.GetTalentTranslatedDescription();

        return translated;
    }

    public float GetAspectBalanceChange(){
        return balanceChange;
    }



    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks){
        // Asks the AI to wait 3 ticks whether or not it casts.
        avoidCastingForNTicks = 3;
        if(!npc.HasTemporalModifier(TemporalModifierType.Stealth, ModifierId.Stealth)){
            DoActionAndUpdate(npc);
            return true;
        }
        return false;
    }

    public override int GetCooldownForPlayer()
    {
        // Uses the same computation as execution but for the current player, so the displayed
        // cooldown follows the player's modifiers and balance.
        return GetCurrentShapeshiftCooldown(GameManager.instance.player);
    }
}
