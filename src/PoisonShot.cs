/*
 * Ranged talent that shoots the chosen tile and, on a hit, poisons the target with a
 * damage-over-time effect. The total poison damage is a fraction of the shooter's average ranged
 * damage, spread evenly over ttl ticks. DoAction runs the same target and ammo checks as the other
 * shot talents. ExecuteForAIIfPossible lets an NPC use the talent and creates ammo for it when it
 * is short.
 */
using UnityEngine;

public class PoisonShot : RangedBasedActiveAbility
{
    /// <summary>
    /// The fraction of average ranged damage dealt as poison over the whole effect; for example,
    /// 0.5 deals half.
    /// </summary>
    protected float poinsonDamagePercentage;
    protected int ttl;

    public PoisonShot(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.POISON_SHOT, i18nKey, iconResource, ActionType.TalentAction, talentLvl,1)
    {
        this.targetMinDistance = 1;
        NEEDS_RANGED_EQUIPED = true;
        poinsonDamagePercentage = 0;
        // Defaults to 1 tick.
        ttl = 1;
    }

    public PoisonShot WithSpecifics(float poinsonDamagePercentage, int ttl, int cooldown) {
        this.poinsonDamagePercentage = poinsonDamagePercentage;
        this.ttl = ttl;
        this.cooldown = cooldown;
        return this;
    }


    protected override ActionResult DoAction(Entity actor)
    {
        Tile chosenTarget = actor.targetedTile;
        if (!TargetValid(actor, chosenTarget))
        {
            return new ActionResult(false, -1, actionType);
        }
        if (actor.currentlyEquiped.GetAmmo() == null || actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1 || actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id)
        {
            InformIfPlayer(actor,RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            if (actor is Player)
            {
                (actor as Player).CheckForMoreAmmo();
            }
            return new ActionResult(false, -1, actionType);
        }
        // The cost is worked out before the attack and is returned even when the shot misses.
        ActionResult actionResult = new ActionResult(true, Mathf.RoundToInt(actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), actionType);
        // Read before the attack, so the poison goes to the entity standing on the tile when the
        // shot is fired.
        Entity target = chosenTarget.entity;
        bool hit = actor.RangeAttack(chosenTarget,1,true,false,BaseSpecialEffect.Id.POISON_FX);
        if (hit) {
            // Per-tick damage is computed here. An average damage of 20, a percentage of 0.6 and a
            // ttl of 4 give 20*0.6/4 = 3 per tick, 12 in total.
            float dps = Formulas.GetCurrentRangedAverageDamge(actor)*poinsonDamagePercentage/ttl;
            // Passed as a negative health change so that it deals damage. The shooter's unique id
            // is attached to the effect.
            ChangeHealthOverTimeEffect changeHealthOverTimeEffect = new ChangeHealthOverTimeEffect(StatusEffect.Id.Poisoned, DamageType.Poison, -dps, ttl, 1, ModifierId.PoisonShot, actor.GetUniqueId()).WithSpecialEffectOnTick( BaseSpecialEffect.Id.POISON_FX) as ChangeHealthOverTimeEffect;
            // The return value reports whether a new modifier was added. The flash effect below
            // plays either way.
            bool newModifierApplied = target.AddTemporalModifier(changeHealthOverTimeEffect);
            DoAfflictedEffect(target);
            if (newModifierApplied) {
                // The stack count shown is read back from the target after the add, and falls back
                // to 0 if no PoisonShot modifier is found.
                var pstack = target.GetTemporalModifier(ModifierId.PoisonShot);
                int stacks = 0;
                if (pstack != null) {
                    stacks = pstack.GetAmountOfStacks();
                }
                target.uiDynamicWorldTextGroup.InformPoisoned(actor,stacks);
            }

        }
        // A short scheduling lock lets the shot effect play before the next turn.
        actor.LockSheduling(0.2f);
        actionResult.source = this.actionType;

        return actionResult;
    }

    private void DoAfflictedEffect(Entity entity) {
        GameManager.instance.fxManager.FlashEntity(entity, 0.1f, ColorUtils.PoisonBrown);
        entity.InformEffectTickedForFX(StatusEffect.Id.Poisoned);
    }

    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        // Set up front, so the NPC waits cooldown+1 ticks whether or not it fires.
        avoidExecutingForNTicks = cooldown+1;
        if (actor.currentTarget != null) {
            float chance;
            if (actor.RangedAttackPossible(actor.currentTarget.tile, true, false, out chance)) {
                // Ammo is created for the NPC when it is short, so the ammo check in DoAction
                // passes.
                if (!actor.currentlyEquiped.HasEnoughAmmo()) {
                    actor.CreateAndAddAmmo(actor.currentlyEquiped.GetRangedWeapon().GetWeaponType());
                }
                DoActionAndUpdate(actor);
                return true;
            }
        }
        return false;
    }

}
