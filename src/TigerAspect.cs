/*
 * Turns an actor into the tiger aspect. It refuses if one is already active. Otherwise it adds the
 * tiger status effect with its speed and physical damage settings, swaps the player's sprite and
 * sets aspect hit sounds. Health is then rescaled to the fraction of maximum the actor had before.
 */
using SmartLocalization;

using UnityEngine;

public class TigerAspect : BaseNatureAspect
{
    private float speedModifier;
    private float physicalDamageModifier;

    private static readonly string I18N_ALREADY_IN_TIGER_ASPECT = "already.in.aspect.tiger";

    public TigerAspect(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl, int cooldown, string aspectResourceLocation) : base(id, i18nKey, iconResource, talentLvl, cooldown, aspectResourceLocation)
    {

    }

    /// <summary>
    /// Returns the same instance so it can be chained after construction. The values are only used
    /// when building the effect in DoAction.
    /// </summary>
    public TigerAspect SetSpecifics(float speedModifier, float physicalDamageModifier)
    {
        this.speedModifier = speedModifier;
        this.physicalDamageModifier = physicalDamageModifier;
        return this;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        if (actor.HasTemporalModifier(TemporalModifierType.TigerAspect, ModifierId.TigerAspect))
        {
            actor.uiDynamicWorldTextGroup.InformTalentMissUsed(I18N_ALREADY_IN_TIGER_ASPECT);
            // Refusal costs no energy and applies nothing.
            return new ActionResult(false, 0, actionType);
        }

        // Read before DoBeforeExecute and the new effect so it reflects the pre-transformation
        // state.
        float hpRatio = actor.GetHPtoMaxHPRatio();

        DoBeforeExecute(actor);

        TigerAspectEffect temporalEffect =
            new TigerAspectEffect(StatusEffect.Id.TigerAspect, ModifierId.TigerAspect)
                 .SetSpecifics(speedModifier, physicalDamageModifier, aspectResourceLocation);
        actor.AddTemporalModifier(temporalEffect);

        if (actor is Player)
        {
            ((actor.bodyHandler as PlayerBodyRenderer)).SwitchRenderer(GetAspectSprite(), BaseSpecialEffect.Id.TIGER_ASPECT, false);
        }

        actor.SetWasHitSounds(GetAspectHitClips());

        // Example: 70 of 100 HP (0.7) with a new maximum of 90 becomes 63.
        actor.hitPoints = Mathf.RoundToInt(actor.maxHitPoints * hpRatio);

        // The cost is 100 divided by the attack speed modifier, rounded. Example: a modifier of
        // 1.5 gives 67.
        ActionResult res = new ActionResult(true, Mathf.RoundToInt(100f / actor.GetAtackSpeedModifier()), actionType);
        return res;
    }

    public override string GetTalentTranslatedDescription()
    {
        string str = base.GetTalentTranslatedDescription();
        return str;
    }
}
