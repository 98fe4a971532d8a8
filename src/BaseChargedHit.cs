/*
 * Lets an actor charge its next hits. It attaches an effect, adds a temporary damage multiplier
 * and pushes its energy negative so it waits before acting again. ExecuteForAIIfPossible triggers
 * the charge for NPCs when an enemy is adjacent.
 */
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;

public class BaseChargedHit : ActiveTalent
{
    protected BaseSpecialEffect.Id specialEffect;
    protected float multDamageValue;
    protected int effectTimeToLive;

    /// <summary>
    /// All charged hits share this five-turn cooldown, which is passed to the base constructor.
    /// </summary>
    protected static int COOLDOWN = 5;

    private static readonly string I18N_CHARGING = "ability.charging.desc";

    public BaseChargedHit(TalentRepository.TalentId talentId, string i18nKey, string iconResource, ActionType actionType, int talentLvl, BaseSpecialEffect.Id specialEffect, int effectTimeToLive, float multDamageValue) : base(talentId, i18nKey, iconResource, actionType, talentLvl, COOLDOWN)
    {
        actionNeedsTarget = false;
        CAN_TARGET_SELF = true;
        this.specialEffect = specialEffect;
        this.multDamageValue = multDamageValue;
        this.effectTimeToLive = effectTimeToLive;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        GameManager.instance.fxManager.CreateFXAndAttach(specialEffect, actor.gameObject);
        actor.uiDynamicWorldTextGroup.GenericInform(I18N_CHARGING);
        // The lifetime gets one extra tick on top of the configured value.
        ChangeDamageEffect temporalEffect = new ChangeDamageEffect(effectTimeToLive + 1, multDamageValue, ModifierId.ChargedHitModifier);
        actor.AddTemporalModifier(temporalEffect);
        // Energy is set directly instead of charged through the result. Example: speed 1000 sets
        // energy to -500.
        actor.ChangeEnergyTo(-(actor.GetSpeed() - 500));
        actor.FlagToContinuePreparedBonus();
        // The cost is 0 because the energy was already changed above.
        ActionResult actionResult = new ActionResult(true, 0, actionType);
        return actionResult;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks)
    {
        avoidCastingForNTicks = 0;
        // Only tiles within one step, including the NPC's own tile, are checked for enemies.
        HashSet<Tile> around = Tile.GetAround(npc.tile, 1, true);
        foreach (Tile t in around)
        {
            if (t.HasEntity() && npc.IsEnemy(t.entity) && TargetValid(npc, npc.tile) && !OnCooldown())
            {
                // The integer Range excludes its maximum, so the NPC waits between cooldown and
                // 2*cooldown-1 ticks before trying again.
                avoidCastingForNTicks = UnityEngine.Random.Range(cooldown, cooldown * 2);
                DoActionAndUpdate(npc);
                return true;
            }
        }
        return false;
    }
}
