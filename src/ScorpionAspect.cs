/*
 * Turns an actor into the scorpion aspect. It refuses if one is already active. Otherwise it adds
 * the scorpion status effect with its poison chance, total damage and duration, swaps the player's
 * sprite and sets aspect hit sounds. Health is then rescaled to the fraction of maximum the actor
 * had before.
 */
using SmartLocalization;

using UnityEngine;

public class ScorpionAspect : BaseNatureAspect
{
    private float poisonChance;
    private float poisonTotalDmg;
    private int poisonTTL;

    private static readonly string I18N_ALREADY_IN_TIGER_ASPECT = "already.in.aspect.scorpion";

    public ScorpionAspect(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl, int cooldown, string aspectResourceLocation) : base(id, i18nKey, iconResource, talentLvl, cooldown, aspectResourceLocation)
    {

    }

    /// <summary>
    /// These values are only passed on to the ScorpionAspectEffect built in DoAction.
    /// </summary>
    public ScorpionAspect SetSpecifics(float poisonChance, float poisonTotalDmg, int poisonTTL)
    {
        this.poisonChance = poisonChance;
        this.poisonTotalDmg = poisonTotalDmg;
        this.poisonTTL = poisonTTL;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        if (actor.HasTemporalModifier(TemporalModifierType.ScorpionAspect, ModifierId.ScorpionAspect))
        {
            actor.uiDynamicWorldTextGroup.InformTalentMissUsed(I18N_ALREADY_IN_TIGER_ASPECT);
            // Refusal returns a zero cost and does not touch health or visuals.
            return new ActionResult(false, 0, actionType);
        }

        // The ratio is captured before the transformation steps that can change maximum hit
        // points.
        float hpRatio = actor.GetHPtoMaxHPRatio();

        DoBeforeExecute(actor);

        ScorpionAspectEffect temporalEffect =
            new ScorpionAspectEffect(StatusEffect.Id.ScorpionAspect, ModifierId.ScorpionAspect)
                 .SetSpecifics(poisonChance, poisonTotalDmg, poisonTTL, aspectResourceLocation);
        actor.AddTemporalModifier(temporalEffect);

        if (actor is Player)
        {
            ((actor.bodyHandler as PlayerBodyRenderer)).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.SCORPION_ASPECT, false);
        }

        actor.SetWasHitSounds(GetAspectHitClips());

        // Example: 20 of 80 HP (0.25) with a new maximum of 100 becomes 25.
        actor.hitPoints = Mathf.RoundToInt(actor.maxHitPoints * hpRatio);

        // The energy cost is 100 divided by the attack speed modifier, rounded. Example: a
        // modifier of 0.8 gives 125.
        ActionResult res = new ActionResult(true, Mathf.RoundToInt(100f / actor.GetAtackSpeedModifier()), actionType);
        return res;
    }

    public override string GetTalentTranslatedDescription()
    {
        string str = base.GetTalentTranslatedDescription();
        return str;
    }
}
