/*
 * Talent that switches the actor's shape-shifting body to a fixed form, with a cooldown that is
 * re-rolled around an average each time GetTalentCooldown is read.
 */
using UnityEngine;

public class BaseShapeshift : ActiveTalent
{
    private static readonly int DEFAULT_AVG_COOLDOWN = 10;

    protected int avgCooldown;
    protected ShapeShiftingBodyRenderer.BodyForm bodyFormToChangeTo;

    public BaseShapeshift(
        TalentRepository.TalentId talentId, string i18nKey, string iconResource,
        ActionType actionType, int talentLvl, ShapeShiftingBodyRenderer.BodyForm bodyFormToChangeTo) :
            base(talentId, i18nKey, iconResource, actionType,
                talentLvl, GetCooldownVariation(DEFAULT_AVG_COOLDOWN))
    {
        this.actionNeedsTarget = false;
        this.avgCooldown = DEFAULT_AVG_COOLDOWN;
        this.bodyFormToChangeTo = bodyFormToChangeTo;
    }

    public override int GetTalentCooldown()
    {
        return GetCooldownVariation(this.avgCooldown);
    }

    /// <summary>
    /// Random.Range on ints excludes its upper bound, so an average of 10 yields 8 to 11, and an
    /// average of 2 yields 0 to 3, lifted to 1 to 3 by the floor of 1.
    /// </summary>
    private static int GetCooldownVariation(int avgCooldown)
    {
        return Mathf.Max(1, UnityEngine.Random.Range(avgCooldown - 2, avgCooldown + 2));
    }

    /// <summary>
    /// Sets the average for later rolls and re-rolls the stored cooldown at once.
    /// </summary>
    public BaseShapeshift WithSpecificAvgCooldown(int avgCooldown)
    {
        this.avgCooldown = avgCooldown;
        this.cooldown = BaseShapeshift.GetCooldownVariation(avgCooldown);

        return this;
    }

    /// <summary>
    /// The actor's body handler must be a ShapeShiftingBodyRenderer for the form change to apply.
    /// </summary>
    protected override ActionResult DoAction(Entity actor)
    {
        (actor.bodyHandler as ShapeShiftingBodyRenderer).ChangeForm(this.bodyFormToChangeTo, 0.1f);

        ActionResult actionResult = new ActionResult(true, actionType.baseEnergyCost, actionType);

        return actionResult;
    }
}
