/*
 * Turns an actor into the eagle aspect. It refuses if one is already active. Otherwise it adds the
 * eagle status effect with its speed and dodge settings, swaps the player's sprite and sets the
 * aspect hit sounds. Health is then rescaled to the fraction of maximum the actor had before.
 */
using SmartLocalization;

using UnityEngine;

public class EagleAspect : BaseNatureAspect
{
    private float speedModifier;
    private float dodgeChanceIncrease;

    private static readonly string I18N_ALREADY_IN_EAGLE_ASPECT = "already.in.aspect.eagle";

    public EagleAspect(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl, int cooldown, string aspectResourceLocation) : base(id, i18nKey, iconResource, talentLvl, cooldown, aspectResourceLocation)
    {

    }

    public EagleAspect SetSpecifics(float speedModifier, float dodgeChanceIncrease)
    {
        this.speedModifier = speedModifier;
        this.dodgeChanceIncrease = dodgeChanceIncrease;
        return this;
    }


    protected override ActionResult DoAction(Entity actor)
    {
        if (actor.HasTemporalModifier(TemporalModifierType.EagleAspect, ModifierId.EagleAspect))
        {
            actor.uiDynamicWorldTextGroup.InformTalentMissUsed(I18N_ALREADY_IN_EAGLE_ASPECT);
            // Refusal returns a zero cost and changes nothing else.
            return new ActionResult(false, 0, actionType);
        }

        // The ratio is read before DoBeforeExecute and the new effect can alter maximum hit
        // points.
        float hpRatio = actor.GetHPtoMaxHPRatio();

        DoBeforeExecute(actor);

        EagleAspectEffect temporalEffect =
            new EagleAspectEffect(StatusEffect.Id.EagleAspect, ModifierId.EagleAspect)
                 .SetSpecifics(speedModifier, dodgeChanceIncrease, aspectResourceLocation);
        actor.AddTemporalModifier(temporalEffect);

        if (actor is Player)
        {
            ((actor.bodyHandler as PlayerBodyRenderer)).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.EAGLE_ASPECT, false);
        }

        actor.SetWasHitSounds(GetAspectHitClips());

        // Example: 30 of 60 HP (0.5) with a new maximum of 80 becomes 40.
        actor.hitPoints = Mathf.RoundToInt(actor.maxHitPoints * hpRatio);

        // The energy cost is 100 divided by the attack speed modifier, rounded.
        ActionResult res = new ActionResult(true, Mathf.RoundToInt(100f / actor.GetAtackSpeedModifier()), actionType);
        return res;
    }

    public override string GetTalentTranslatedDescription()
    {
        string str = base.GetTalentTranslatedDescription();
        return str;
    }
}
