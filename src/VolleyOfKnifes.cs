/*
 * An active area talent that throws a number of knives at random enemies within range, each knife
 * resolved as a melee attack. DoAction gathers targets, prefers non-object entities when both
 * kinds are present, starts a coroutine and returns the energy cost immediately. The coroutine
 * locks scheduling, ends AssassinsSprint and stealth, and throws until the knives run out or no
 * targets remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class VolleyOfKnifes : ActiveTalent, IAOEAction
{

    private static readonly float TIME_BETWEEN_KNIFES = 0.3f;
    protected float averageMeleeDamageModPerKnive;
    protected int numKnifes;
    protected int maxRange;
    public VolleyOfKnifes(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10)
    {
        actionNeedsTarget = false;
        IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;
    }

    public VolleyOfKnifes WithSpecifics(float averageMeleeDamageModPerKnive, int numKnifes, int maxRange, int cooldown){
        this.averageMeleeDamageModPerKnive = averageMeleeDamageModPerKnive;
        this.numKnifes = numKnifes;
        this.cooldown = cooldown;
        this.maxRange = maxRange;
        return this;
    }
    protected override ActionResult DoAction(Entity actor)
    {
        // Copied into a list so the coroutine can remove dead targets and pick by index.
        List<Entity> aquiredTargets = new List<Entity>(Tile.AdquireTargetsInRange(actor, maxRange, true));

        if(aquiredTargets.Count <= 0){
            InformIfPlayer(actor, ActionResult.I18N_NO_ENEMIES_NEAR);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }

        List<Entity> normalEnemies = new List<Entity>();
        List<Entity> objects = new List<Entity>();
        foreach(Entity e in aquiredTargets){
            if(e.entityTier.id == EntityTier.Id.Object)
                objects.Add(e);
            else
                normalEnemies.Add(e);
        }

        // Objects are targeted only when nothing else is in range. For example, two objects and
        // one creature leave only the creature as a target.
        if(objects.Count > 0 && normalEnemies.Count > 0)
            aquiredTargets = normalEnemies;


        actor.StartCoroutine(DoActionCoroutine(actor, aquiredTargets, GameManager.instance));
        // Charges the full base energy divided by attack speed, not the 40 % used by the melee
        // stealth talents.
        ActionResult ar = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);
        actor.RemoveStealth();
        ar.source = actionType;
        return ar;

    }

    public HashSet<Tile> GetAreaOfEffect(Entity e){

        return Tile.GetAround(e.tile, maxRange, false);
    }

    IEnumerator DoActionCoroutine(Entity actor, List<Entity> targets, GameManager gm){
        gm.entityScheduler.LockShedulling(actor.GetUniqueId());
        int knives = numKnifes;

        actor.RemoveTemporalModifiersByStatusEffect(StatusEffect.Id.AssassinsSprint);
        actor.RemoveStealth();
        // Targets are picked uniformly at random each throw, with repeats allowed. Example: with 5
        // knives and 2 targets, if one dies on the second knife, the last 3 all go to the
        // survivor.
        while( knives > 0 && targets.Count > 0){
            knives--;
            Entity target = targets[Random.Range(0, targets.Count)];
            //Added FX
            if(GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, target == null ? null : target.tile)){
                GameManager.instance.fxManager.CreateBlastFXAt(BaseSpecialEffect.Id.THROWN_KNIVE, actor.tile, target.gameObject);
                yield return new WaitForSeconds(TIME_BETWEEN_KNIFES);
            }
            actor.MeleeAttack(target, averageMeleeDamageModPerKnive, false, true, actor.currentlyEquiped.GetMeleeAttackingItems(), 3f);
            // Dead targets are dropped so later knives skip them; once the list is empty, the
            // knives left over are not thrown.
            if(target.IsDead())
                targets.Remove(target);
        }
        // Released only after every knife, since the lock was taken at the start of the coroutine.
        gm.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }


    public override bool HasAIGuideLines(){
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks){
        avoidCastingForNTicks = 0;
        // Unlike the other AI hooks here, it also checks OnCooldown. After a cast it waits a
        // random 0 to 2 ticks, because the integer Random.Range excludes its upper bound.
        if(npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= maxRange && !OnCooldown()){
            DoActionAndUpdate(npc);
            avoidCastingForNTicks = UnityEngine.Random.Range(0, 3);
            return true;
        }
        return false;
    }

}
