/*
 * Talent that, with no target, adds energy to the actor in proportion to its speed, attaches a
 * visual effect and shows the talent's name above the actor. The amount is computed and applied
 * first, and then shown as floating text only if InformsChange was called. NPCs fire it through
 * ExecuteForAIIfPossible only when they have a current target on a valid tile and the talent is
 * off cooldown.
 */
using UnityEngine;

public class BaseFirstCharge : ActiveTalent
{
    protected float speedToEnergyInc;
    protected BaseSpecialEffect.Id specialEffect;
    protected bool informsChange;

    /// <summary>
    /// Shared by every instance and passed to the base constructor as the cooldown; no builder in
    /// this class replaces it.
    /// </summary>
    protected static int COOLDOWN = 20;

    public BaseFirstCharge(TalentRepository.TalentId talentId, string i18nKey, string iconResource,
        ActionType actionType, float speedToEnergyInc, int talentLvl, BaseSpecialEffect.Id specialEffect,
        int minDistanceToTarget = 0): 
        base(talentId, i18nKey, iconResource, actionType, talentLvl, COOLDOWN)
    {
        this.speedToEnergyInc = speedToEnergyInc;
        this.actionNeedsTarget = false;
        this.specialEffect = specialEffect;
        this.informsChange = false;
        this.targetMinDistance = minDistanceToTarget;
    }

    /// <summary>
    /// Fluent option that enables the floating energy-change text in DoAction, which still appears
    /// only while the actor's tile is visible.
    /// </summary>
    public BaseFirstCharge InformsChange()
    {
        this.informsChange = true;

        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        // Rounded up, so any positive product gives at least one point: 0.5 times a speed of 15 is
        // 7.5, which becomes 8.
        int energyToChange = Mathf.CeilToInt(this.speedToEnergyInc * actor.GetSpeed());

        // Always first change the energy, that way the animation time is already considered on the change
        // the AI/player decided
        actor.ChangeEnergyBy(energyToChange);

        GameManager.instance.fxManager.CreateFXAndAttach(specialEffect, actor.gameObject);

        actor.uiDynamicWorldTextGroup.GenericInform(Talent.I18N_TALENT_PREFIX + i18nKey + ActiveTalent.I18N_USING_SUFIX);

        if (this.informsChange && actor.tile.IsVisible())
        {
            actor.uiDynamicWorldTextGroup.InformEnergyChange(energyToChange);
        }

        ActionResult actionResult = new ActionResult(true, actionType.baseEnergyCost, actionType);

        return actionResult;
    }
    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;

        if (actor.currentTarget == null)
        {
            return false;
        }

        if (!this.TargetValid(actor, actor.currentTarget.tile))
        {
            return false;
        }

        if (this.OnCooldown())
        {
            return false;
        }

        this.DoActionAndUpdate(actor);

        return true;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }
}
