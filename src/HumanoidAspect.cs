/*
 * Reverts an actor from any aspect back to its normal form. It refuses when no in-aspect modifier
 * is present. It restores the default sprite for players and the race, gender or NPC template hit
 * sounds, then rescales health to the fraction the actor had before reverting.
 */
using SmartLocalization;

using UnityEngine;

public class HumanoidAspect : BaseNatureAspect
{
    private static readonly string I18N_NOT_IN_ANY_ASPECT_FORM = "not in.aspect.form";

    public HumanoidAspect(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl, int cooldown, string aspectResourceLocation) : base(id, i18nKey, iconResource, talentLvl, cooldown, aspectResourceLocation)
    {

    }

    protected override ActionResult DoAction(Entity actor)
    {
        // Any modifier of the InAspect type counts, whichever aspect it came from.
        if (actor.GetTemporalModifiers(TemporalModifierType.InAspect).Count == 0)
        {
            actor.uiDynamicWorldTextGroup.InformTalentMissUsed(I18N_NOT_IN_ANY_ASPECT_FORM);
            return new ActionResult(false, 0, actionType);
        }

        float hpRatio = actor.GetHPtoMaxHPRatio();

        DoBeforeExecute(actor);

        if (actor is Player)
        {
            ((actor.bodyHandler as PlayerBodyRenderer)).SwitchRenderer(null, BaseSpecialEffect.Id.HUMANOID_ASPECT, false);
            // Players get their race's hit sounds for their gender.
            actor.SetWasHitSounds(actor.race.GetGotHitSounds((actor as Player).GetGender().id));
        }
        else
        {
            // Every actor that is not a Player is cast to NPC here.
            actor.SetWasHitSounds((actor as NPC).GetTemplate().getsHitSounds);
        }

        // Example: 45 of 90 HP (0.5) with a restored maximum of 60 becomes 30.
        actor.hitPoints = Mathf.RoundToInt(actor.maxHitPoints * hpRatio);

        ActionResult res = new ActionResult(true, Mathf.RoundToInt(100f / actor.GetAtackSpeedModifier()), actionType);
        return res;
    }

    public override string GetTalentTranslatedDescription()
    {
        string str = base.GetTalentTranslatedDescription();
        return str;
    }
}
