/*
 * Turns an actor into the drake aspect. It refuses if one is already active. Otherwise it adds the
 * drake status effect with its HP, physical damage and food consumption settings, and grants the
 * dragon breath talent. It swaps the player's sprite and changes hit sounds. Health is then
 * rescaled so the actor keeps the same fraction of its maximum that it had before.
 */
using SmartLocalization;

using UnityEngine;

public class DrakeAspect : BaseNatureAspect
{
    private float hpModifier;
    private float physicalDamageModifier;
    private float foodConsumptionChangeMultiplicative;

    private static readonly string I18N_ALREADY_IN_DRAKE_ASPECT = "already.in.aspect.drake";

    public DrakeAspect(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl, int cooldown, string aspectResourceLocation) : base(id, i18nKey, iconResource, talentLvl, cooldown, aspectResourceLocation)
    {

    }

    public DrakeAspect SetSpecifics(float hpModifier, float physicalDamageModifier, float foodConsumptionChangeMultiplicative)
    {
        this.hpModifier = hpModifier;
        this.physicalDamageModifier = physicalDamageModifier;
        this.foodConsumptionChangeMultiplicative = foodConsumptionChangeMultiplicative;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        if (actor.HasTemporalModifier(TemporalModifierType.DrakeAspect, ModifierId.DrakeAspect))
        {
            actor.uiDynamicWorldTextGroup.InformTalentMissUsed(I18N_ALREADY_IN_DRAKE_ASPECT);
            return new ActionResult(false, 0, actionType);
        }

        // The ratio is captured before any change so it can be reapplied to the new maximum at the
        // end.
        float hpRatio = actor.GetHPtoMaxHPRatio();

        DoBeforeExecute(actor);

        DrakeAspectEffect temporalEffect =
            new DrakeAspectEffect(StatusEffect.Id.DrakeAspect, ModifierId.DrakeAspect)
                 .SetSpecifics(hpModifier, physicalDamageModifier, foodConsumptionChangeMultiplicative, aspectResourceLocation);
        actor.AddTemporalModifier(temporalEffect);

        // The breath talent is added only if the actor does not already have it, so repeated
        // transformations do not duplicate it.
        actor.AddActiveTalentIfNotAlreadyThere(TalentRepository.TalentId.DRUID_DRAGON_BREATH, TalentRepository.DrakeAspectBreathI);

        actor.hitPoints = Mathf.Min(actor.maxHitPoints, Mathf.RoundToInt(actor.hitPoints * (1f + hpModifier)));

        if (actor is Player)
        {
            ((actor.bodyHandler as PlayerBodyRenderer)).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.DRAKE_ASPECT, false);
        }

        actor.SetWasHitSounds(GetAspectHitClips());

        // The final health is the pre-transformation ratio times the current maximum. Example: 50%
        // of a maximum that became 120 gives 60.
        actor.hitPoints = Mathf.RoundToInt(actor.maxHitPoints * hpRatio);

        // The cost is inversely proportional to attack speed. Example: a modifier of 2 gives 50.
        ActionResult res = new ActionResult(true, Mathf.RoundToInt(100f / actor.GetAtackSpeedModifier()), actionType);
        return res;
    }

    public override string GetTalentTranslatedDescription()
    {
        string str = base.GetTalentTranslatedDescription();
        return str;
    }
}
