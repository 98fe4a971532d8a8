/*
 * Turns an actor into the bear aspect. It refuses if a bear aspect is already active. Otherwise it
 * adds the bear status effect carrying its HP and damage-shrugging settings, and raises current
 * hit points by the HP modifier up to the maximum. For a player it also swaps the body sprite, and
 * it changes the hit sounds for any actor.
 */
using SmartLocalization;

using UnityEngine;

public class BearAspect : BaseNatureAspect
{
    private float hpModifier;
    private int damageShruggedPerLevel;
    private int levelsToShruggedIncrease;

    private static readonly string I18N_ALREADY_IN_BEAR_ASPECT = "already.in.aspect.bear";

    public BearAspect(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl, int cooldown, string aspectResourceLocation) : base(id, i18nKey, iconResource, talentLvl, cooldown, aspectResourceLocation)
    {

    }

    /// <summary>
    /// These values are only passed on to the BearAspectEffect built in DoAction.
    /// </summary>
    public BearAspect SetSpecifics(float hpModifier, int damageShruggedPerLevel, int levelsToShruggedIncrease)
    {
        this.hpModifier = hpModifier;
        this.damageShruggedPerLevel = damageShruggedPerLevel;
        this.levelsToShruggedIncrease = levelsToShruggedIncrease;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        if (actor.HasTemporalModifier(TemporalModifierType.BearAspect, ModifierId.BearAspect))
        {
            actor.uiDynamicWorldTextGroup.InformTalentMissUsed(I18N_ALREADY_IN_BEAR_ASPECT);
            // Refusal costs no energy.
            return new ActionResult(false, 0, actionType);
        }

        // The shared pre-transformation step of the base aspect class runs only after the
        // duplicate check passes.
        DoBeforeExecute(actor);

        BearAspectEffect temporalEffect =
            new BearAspectEffect(StatusEffect.Id.BearAspect, ModifierId.BearAspect).SetSpecifics(hpModifier, damageShruggedPerLevel, levelsToShruggedIncrease, aspectResourceLocation);
        actor.AddTemporalModifier(temporalEffect);

        // Example: 40 HP with a modifier of 0.5 becomes 60, capped at maxHitPoints.
        actor.hitPoints = Mathf.Min(actor.maxHitPoints, Mathf.RoundToInt(actor.hitPoints * (1f + hpModifier)));

        if (actor is Player)
        {
            ((actor.bodyHandler as PlayerBodyRenderer)).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.BEAR_ASPECT, false);
        }

        actor.SetWasHitSounds(GetAspectHitClips());

        // The cost shrinks as attack speed rises. Example: a modifier of 1.25 costs 80.
        ActionResult res = new ActionResult(true, Mathf.RoundToInt(100f / actor.GetAtackSpeedModifier()), actionType);
        return res;
    }

    public override string GetTalentTranslatedDescription()
    {
        string str = base.GetTalentTranslatedDescription();
        return str;
    }


}
