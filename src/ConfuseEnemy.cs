/*
 * Active talent that confuses a target, or in AOE mode the target tile plus any enemies on its
 * neighbouring tiles, and can also deal dice damage based on the caster's level. DoAction checks
 * the target and the stealth requirement, starts the DoConfuse coroutine on the actor, and returns
 * the energy cost at once. The coroutine locks the caster's scheduling while the effects play out.
 * Each victim rolls against a tier-based chance, and on success receives a ConfuseEffect of random
 * length. ExecuteForAIIfPossible lets an NPC cast the talent when its target is in range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfuseEnemy : ActiveTalent
{
    protected int minConfusionDuration;
    protected int maxConfusionDuration;
    protected bool requieresInvisibility;
    protected bool isAOE;
    protected Dice[] damagePerLevel;

    /// <summary>
    /// The base cooldown of 10 is replaced whenever WithSpecifics is called.
    /// </summary>
    public ConfuseEnemy(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.CONFUSE_ENEMY, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10)
    {
        this.actionNeedsTarget = true;
        IGONORE_OBSTACLES_THAT_ALLOW_PASS_BY = true;
        // There is no damage by default; DoConfuse deals damage only when damagePerLevel is set.
        damagePerLevel = null;
        isAOE = false;
    }

    /// <summary>
    /// Both duration bounds are inclusive: min 2 and max 4 give 2, 3 or 4. maxRange becomes
    /// targetMaxDistance, which TargetValid checks against.
    /// </summary>
    public ConfuseEnemy WithSpecifics(int minConfusionDuration, int maxConfusionDuration, int maxRange, int cooldown, bool requieresInvisibility,bool isAOE,Dice[] damagePerLevel = null)
    {
        this.minConfusionDuration = minConfusionDuration;
        this.maxConfusionDuration = maxConfusionDuration;
        this.cooldown = cooldown;
        this.targetMaxDistance = maxRange;
        this.requieresInvisibility = requieresInvisibility;
        this.isAOE = isAOE;
        this.damagePerLevel = damagePerLevel;
        return this;
    }



    protected override ActionResult DoAction(Entity actor)
    {
        Tile chosenTarget = actor.targetedTile;
        // targetsEntities is reset on each cast, before TargetValid runs, to match isAOE: false
        // for AOE and true for a single target.
        if (isAOE)
        {
            targetsEntities = false;
        }
        else {
            targetsEntities = true;
        }
        if (!TargetValid(actor, chosenTarget))
        {
            return new ActionResult(false, -1, actionType);
        }

        // This is checked after the target, so an invalid target fails without showing the stealth
        // message.
        if (requieresInvisibility&&!actor.IsInvisible()) {
            InformIfPlayer(actor, ActionResult.I18N_ACTION_REQUIRES_TO_BE_STEALTHED);
            return new ActionResult(false, -1, ActionType.TalentAction);
        }

        // The coroutine runs over later frames, so the result returned here does not wait for the
        // confusion rolls.
        actor.StartCoroutine(DoConfuse(actor, chosenTarget));
        // The energy cost is the action's base cost divided by the attack speed modifier. A base
        // of 100 with a modifier of 1.25 gives 80.
        ActionResult actionResult = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);
        actionResult.source = this.actionType;
        // Stealth is removed on every successful cast, whether or not anything ends up confused.
        actor.RemoveStealth();
        return actionResult;
    }

    public IEnumerator DoConfuse(Entity actor, Tile targetTile)
    {
        // Locks the caster's scheduling until the unlock at the end of this coroutine, so turns do
        // not move on while the effects play.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        List<Entity> targets = new List<Entity>();
        // The caster is never added as a target. The entity on the centre tile is added whether it
        // is friend or foe.
        if (targetTile.entity != null && targetTile.entity != actor)
        {
            targets.Add(targetTile.entity);
        }
        if (isAOE) {
            foreach (Tile t in targetTile.GetNeighbors()) {
                if (t.HasEntity()&&t.entity.IsEnemy(actor)) {
                    targets.Add(t.entity);
                }
            }
            GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.AOE_CONFUSE, targetTile.transform.position);
            // The half-second pause lets the area effect show before the rolls are made.
            yield return new WaitForSeconds(0.5f);
        }


        foreach (Entity t in targets)
        {
            if (t != null)
            {
                // Object-tier entities skip the confusion roll but can still take the damage
                // below.
                if (t.entityTier.id != EntityTier.Id.Object)
                {
                    // Chances by target: players 0.8, champion NPCs 0.5, bosses 0.25, and other
                    // NPCs 1. The boss check comes after the champion check, so a champion boss
                    // gets 0.25.
                    float confusionChance = 1f;
                    if (t is Player)
                    {
                        confusionChance = 0.8f;
                    }
                    else
                    {
                        if ((t as NPC).IsChampion())
                        {
                            confusionChance = 0.5f;
                        }
                        if (t.entityTier.id == EntityTier.Id.Boss)
                        {
                            confusionChance = 0.25f;
                        }
                    }
                    // Random.value lies in [0,1], so a roll at or below the chance confuses the
                    // target. A chance of 1 always succeeds.
                    if (UnityEngine.Random.value <= confusionChance)
                    {
                        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.CONFUSE, t.gameObject);
                        // The integer overload of Random.Range excludes its upper bound, so the +1
                        // makes maxConfusionDuration reachable.
                        int confusionDuration = UnityEngine.Random.Range(minConfusionDuration, maxConfusionDuration + 1);
                        ConfuseEffect targetConfuseEffect = new ConfuseEffect(confusionDuration, ModifierId.Confused).WithSpecialEffectOnTick(BaseSpecialEffect.Id.CONFUSE) as ConfuseEffect;
                        t.AddTemporalModifier(targetConfuseEffect);
                        if (t is Player)
                        {
                            t.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_CONFUSED, Color.magenta);
                        }
                    }
                    else
                    {
                        t.uiDynamicWorldTextGroup.GenericInform(I18N_CONFUSE_RESISTED);
                    }
                }

                if (damagePerLevel != null) {
                    // Damage is rolled from damagePerLevel with the caster's level and applied as
                    // physical piercing damage, whether or not the confusion was resisted.
                    t.ReduceHitPoints(actor, DamageType.Physical, Dice.RollSeveral(damagePerLevel, actor.level), 0, false, global::WeaponType.DamageType.PIERCING);
                }
            }
        }
        // This short pause before unlocking lets the last effect show before the caster's next
        // turn.
        yield return new WaitForSeconds(0.3f);
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        // Stays 0 when nothing is cast. After a cast the NPC waits a full cooldown.
        avoidCastingForNTicks = 0;
        if (npc.currentTarget != null) {
            // Range is GetMaxRange for the NPC, measured by eight-side distance.
            if (Tile.EightSideDistance(npc.currentTarget.tile,npc.tile) <= GetMaxRange(npc))
            {
                DoActionAndUpdate(npc);
                avoidCastingForNTicks = cooldown;
                return true;
            }
        }
        return false;
    }

    private static readonly string I18N_CONFUSE_RESISTED = "confuse.resisted";

}
