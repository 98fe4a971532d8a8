/*
 * An active talent that makes its actor stealthed unless an enemy in view notices the attempt.
 * Each visible non-object enemy rolls a discover chance, and any success aborts with a failure
 * message while still charging energy. Otherwise those enemies lose sight of the actor, NPCs drop
 * it as target and remember its tile, and a StealthEffect carrying the regen and discover
 * modifiers is applied. Using the talent while stealthed removes stealth instead.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public class Stealth : ActiveTalent
{

    protected static readonly string I18N_STEALTH_FAILED = "talent.stealth.failed";
    protected static readonly string I18N_ALREADY_STEALTHED = "talent.stealth.already.stealthed";
    public static readonly string I18N_STEALTH_REMOVED = "talent.stealth.removed";

    private static readonly string I18N_CHANCE_TO_DISCOVER_BY_DISTANCE = "stealth.discover.chance";

    protected float healthRegenModifier, discoverChanceReductionModifier;

    public Stealth(string i18nKey, string iconResource, int talentLvl, int cooldown) : base(TalentRepository.TalentId.STEALTH, i18nKey, iconResource, ActionType.TalentAction, talentLvl, cooldown)
    {
        actionNeedsTarget = false;
        healthRegenModifier = 0f;
        // Defaults of 0 and 1 stay in effect until SetSpecifics is called.
        discoverChanceReductionModifier = 1f;
    }

    public Stealth SetSpecifics(float healthRegenModifier, float discoverChanceReductionModifier){
        this.healthRegenModifier = healthRegenModifier;
        this.discoverChanceReductionModifier = discoverChanceReductionModifier;
        return this;
    }


    protected override void DoWhenOnCoolDownForPLayer()
    {
        // Pressing the talent while on cooldown and stealthed cancels stealth instead of giving
        // the usual cooldown feedback.
        if(GameManager.instance.player.HasTemporalModifier(TemporalModifierType.Stealth, ModifierId.Stealth)){
            GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_STEALTH_REMOVED);
            GameManager.instance.player.RemoveTemporalModifiersByStatusEffect(StatusEffect.Id.Stealthed);
        } else
            base.DoWhenOnCoolDownForPLayer();

    }

    protected override ActionResult DoAction(Entity actor)
    {

        // The toggle-off path is taken only while the scheduler is not locked. It returns a failed
        // result with cost -1.
        if(actor.HasTemporalModifier(TemporalModifierType.Stealth, ModifierId.Stealth) &&  !GameManager.instance.entityScheduler.IsLocked() ) {
            actor.uiDynamicWorldTextGroup.GenericInform(I18N_STEALTH_REMOVED);
            GameManager.instance.player.RemoveTemporalModifiersByStatusEffect(StatusEffect.Id.Stealthed);
            return new ActionResult(false, -1, actionType);
        }
        

        HashSet<Entity> enemiesStealthedFrom = new HashSet<Entity>();

        foreach(Tile t in actor.canView) {
            if(t.HasEntity() && t.entity.IsEnemy(actor) &&  t.entity.entityTier != EntityTier.Object){
                // The first detection returns at once. Its cost is 400 divided by the attack speed
                // modifier, e.g. 400 / 1.25 = 320.
                if(Random.value < Formulas.GetStealthDiscoverChance(actor, t.entity, discoverChanceReductionModifier)){
                    actor.uiDynamicWorldTextGroup.InformTalentMissUsed(I18N_STEALTH_FAILED);
                    return new ActionResult(true, Mathf.RoundToInt(400f/actor.GetAtackSpeedModifier()), actionType);
                }
                // Enemies are only collected here and are changed after the loop, so a detection
                // by a later enemy leaves earlier ones untouched.
                enemiesStealthedFrom.Add(t.entity);
            }
        }




        foreach(Entity e  in enemiesStealthedFrom){
            e.enemiesInView.Remove(actor);
            if(e is NPC){
                // The target is cleared only if this NPC was targeting the actor, but
                // lastStealthedTile is set for every NPC in the set.
                if(((NPC) e).currentTarget == actor)
                    ((NPC) e).currentTarget = null;
                ((NPC) e).lastStealthedTile = actor.tile;

            }


        }
        //New effect
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.START_STEALTH, actor.gameObject);




        StealthEffect se = new StealthEffect(StatusEffect.Id.Stealthed, ModifierId.Stealth).SetSpecifics(healthRegenModifier, discoverChanceReductionModifier);
        actor.AddTemporalModifier(se);
        if(actor is Player)
            ((Player) actor).CheckArmorMitigationStatusEffects();
        ActionResult ar = new ActionResult(true, Mathf.RoundToInt(400f / actor.GetAtackSpeedModifier()), actionType);
        return ar;

    }

    public override bool HasAIGuideLines(){
        return true;
    }

    public override string GetTalentTranslatedDescription()
    {
        string translated = base.GetTalentTranslatedDescription();
        translated += LanguageManager.Instance.GetTextValue(I18N_CHANCE_TO_DISCOVER_BY_DISTANCE);

        Player p = GameManager.instance.player;

        // Chances for distances 1 to 3 use the player's averaged perception and agility and a
        // third of fate. They are appended as "[ (D:1, x), (D:2, y), (D:3, z)]".
        float discoverChance = Formulas.GetStealthDiscoverChance(p, 1f, (p.GetCurrentAttributes().perception + p.GetCurrentAttributes().agility)/2, p.GetCurrentAttributes().fate/3, discoverChanceReductionModifier);
        float discoverChance2 = Formulas.GetStealthDiscoverChance(p, 2f, (p.GetCurrentAttributes().perception + p.GetCurrentAttributes().agility)/2, p.GetCurrentAttributes().fate/3, discoverChanceReductionModifier);
        float discoverChance3 = Formulas.GetStealthDiscoverChance(p, 3f, (p.GetCurrentAttributes().perception + p.GetCurrentAttributes().agility)/2, p.GetCurrentAttributes().fate/3, discoverChanceReductionModifier);

        translated += "[ (D:1, " + TranslateUtils.FormatAsPercentage(discoverChance) + "), (D:2, " + TranslateUtils.FormatAsPercentage(discoverChance2)+"), (D:3, " +TranslateUtils.FormatAsPercentage(discoverChance3)+ ")]";
        return translated;
    }



    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks){
        // The AI casts whenever not already stealthed, then waits 3 ticks.
        avoidCastingForNTicks = 3;
        if(!npc.HasTemporalModifier(TemporalModifierType.Stealth, ModifierId.Stealth)){
            DoActionAndUpdate(npc);
            return true;
        }
        return false;
    }



}
