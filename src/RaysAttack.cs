/*
 * Implements a talent that fires a configured number of damage rays at random entities within
 * range. DoAction collects the targets and aborts if there are none. Otherwise it removes the
 * actor's stealth, starts the FireRays coroutine and reports success straight away, so the damage
 * lands after the action has returned. FireRays locks the entity scheduler for the actor for the
 * whole volley and unlocks it only after a final wait. WithSpecifics tunes the defaults set in the
 * constructor, and ExecuteForAIIfPossible decides when an NPC fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaysAttack : ActiveTalent
{

    protected int baseRayDamage;
    protected Dice[] rayDiceDamage;
    protected int numRays;
    protected DamageType rayDamageType;
    protected BaseSpecialEffect.Id[] fxPerRayId;

    protected float timeBetweenRay;
    protected bool attacksFromMelee;

    /// <summary>
    /// The defaults are one ray dealing 1 plus a d2 roll of Shadow damage, aimed at an entity
    /// target up to distance 1, with one placeholder effect id and no delay between rays.
    /// </summary>
    public RaysAttack(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10)
    {
        actionNeedsTarget = true;
        targetMaxDistance = 1;
        targetsEntities = true;
        PATH_CAN_NOT_BE_BLOCKED = false;

        baseRayDamage = 1;
        rayDiceDamage = new Dice[] { Dice.d2 };
        numRays = 1;
        timeBetweenRay = 0;
        fxPerRayId = new BaseSpecialEffect.Id[]{ BaseSpecialEffect.Id.NONE };//DEFAULT
        rayDamageType = DamageType.Shadow;
        attacksFromMelee = false;
    }

    /// <summary>
    /// Overwrites every tunable field, including the inherited cooldown and targetMaxDistance, and
    /// returns this for chaining. fxPerRayId needs at least one entry, because FireRays picks each
    /// ray's effect by taking the ray index modulo its length.
    /// </summary>
    public RaysAttack WithSpecifics(int baseRayDamage, Dice[] rayDiceDamage, int numRays, DamageType rayDamageType, int targetMaxDistance, BaseSpecialEffect.Id[] fxPerRayId, float timeBetweenRay, bool attacksFromMelee, int cooldown)
    {
        this.baseRayDamage = baseRayDamage;
        this.rayDiceDamage = rayDiceDamage;
        this.numRays = numRays;
        this.rayDamageType = rayDamageType;
        this.fxPerRayId = fxPerRayId;
        this.timeBetweenRay = timeBetweenRay;
        this.cooldown = cooldown;
        this.targetMaxDistance = targetMaxDistance;
        this.attacksFromMelee = attacksFromMelee;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        // Success only means the rays were started: the coroutine deals the damage later, across
        // several frames when animations are shown.
        HashSet<Entity> possibleTargets = Tile.AdquireTargetsInRange(actor, targetMaxDistance);
        if (possibleTargets.Count <= 0)
        {
            InformIfPlayer(actor, ActionResult.I18N_NO_ENEMIES_NEAR);
            //Abort talent activation!!
            return new ActionResult(false, -1, ActionType.TalentAction);
        }
        actor.RemoveStealth();
        // The set is copied into a list so that a target can be picked by random index and killed
        // targets can be removed between rays.
        actor.StartCoroutine(FireRays(actor, new List<Entity>(possibleTargets)));
        return new ActionResult(true, ActionType.TalentAction.baseEnergyCost, ActionType.TalentAction);
    }

    IEnumerator FireRays(Entity actor, List<Entity> targets)
    {
        // Holding this lock keeps the scheduler from advancing while rays are still in flight; the
        // unlock at the end of the coroutine releases it.
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        for (int i = 0; i < numRays; i++)
        {
            // Ends the volley early once every target has been killed, so no ray is wasted on an
            // empty list.
            if (targets.Count == 0)
            {
                break;
            }
            // The same target can be picked again: three rays against two targets may strike one
            // of them three times.
            Entity target = targets[UnityEngine.Random.Range(0, targets.Count)];//Will hit random targets. To change that just sort array of possible here.
            if (target != null)
            {
                if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, null))
                {
                    // Effects cycle through the array: with two ids and three rays, the rays use
                    // ids 0, 1 and 0.
                    GameManager.instance.fxManager.CreateProjectilFXAt(fxPerRayId[i % fxPerRayId.Length], actor.tile, target.gameObject);
                    yield return new WaitForSeconds(timeBetweenRay);
                }


                bool dodged = Formulas.GetDodgeSuccessfullAndInform(target, actor);
                if (!dodged)
                {
                    // With the defaults, 1 plus the d2 result gives 2 or 3 damage; a d20 roll of
                    // 20 doubles this to 4 or 6.
                    float damage = baseRayDamage + Dice.RollSeveral(rayDiceDamage);
                    bool isCritical = Dice.d20.Roll() == 20;
                    if (isCritical)
                    {
                        damage *= 2f;
                    }
                    int indDamage = Mathf.RoundToInt(damage);
                    bool killed = target.ReduceHitPointsFromMagic(actor, rayDamageType, indDamage, 0, isCritical, false);//No negated so flat amount of damage
                    if (killed)
                    {
                        // A killed target is dropped from the list so later rays choose only among
                        // survivors.
                        targets.Remove(target);
                    }
                }
            }
        }
        // The trailing wait lets the last projectile play before other entities may act.
        yield return new WaitForSeconds(timeBetweenRay);
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    /// <summary>
    /// NPCs cast only when they have a current target and at least one entity is within
    /// targetMaxDistance. The range check does not require that entity to be the current target. A
    /// non-melee ray user holds off while its target is within melee weapon range. The out value is
    /// always 0.
    /// </summary>
    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        avoidCastingForNTicks = 0;

        //Wont execute if target is null or not in range.
        Entity target = npc.currentTarget;
        if (target != null && Tile.AdquireTargetsInRange(npc, targetMaxDistance).Count > 0)
        {
            //Will wait if it does not attack from melee and is in melee range.
            if (attacksFromMelee || npc.WithinMeleeWeaponRange(npc.tile, target.tile) == false)
            {
                DoActionAndUpdate(npc);
                return true;
            }
        }
        return false;
    }
}
