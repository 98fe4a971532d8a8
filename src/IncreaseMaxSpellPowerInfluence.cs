/*
 * Casts a self-buff that multiplies the actor's maximum spell power influence for a duration of 1
 * under the given modifier id, with an optional visual that can be mirrored to the actor's facing.
 * DoAction refuses while such a modifier is active, and a successful cast costs no energy.
 */
using UnityEngine;

public class IncreaseMaxSpellPowerInfluence : ActiveTalent {

    protected float spMaxInfluenceMultiplier;
    protected ModifierId modifierId;
    protected BaseSpecialEffect.Id fx;
    protected bool mirrorFXPosition;

    public IncreaseMaxSpellPowerInfluence(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl, ModifierId modifierId)
        : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 8640) {
        actionNeedsTarget = false;
        fx = BaseSpecialEffect.Id.NONE;
        spMaxInfluenceMultiplier = 1f;
        this.modifierId = modifierId;
    }

    public IncreaseMaxSpellPowerInfluence WithSpecifics(float spMaxInfluenceMultiplier, int cooldown, BaseSpecialEffect.Id fx, bool mirrorFXPosition) {
        this.spMaxInfluenceMultiplier = spMaxInfluenceMultiplier;
        this.fx = fx;
        this.cooldown = cooldown;
        this.mirrorFXPosition = mirrorFXPosition;
        return this;
    }

    protected override ActionResult DoAction(Entity actor) {
        // Matching both the modifier type and the id prevents the buff from stacking.
        if (actor.HasTemporalModifier(TemporalModifierType.ChangeMaxSpellPowerInfluenceCapMultiplicative, modifierId)) {
            return new ActionResult(false, -1, actionType);
        }

        if (fx != BaseSpecialEffect.Id.NONE) {
            // When mirroring, whether the body faces right is passed along to the effect creation.
            if (mirrorFXPosition) {
                GameManager.instance.fxManager.CreateFXAndAttach(fx, actor.gameObject, null, false, actor.bodyHandler.FacesRight());
            } else {
                GameManager.instance.fxManager.CreateFXAndAttach(fx, actor.gameObject);
            }
        }

        ChangeMaxSpellPowerInfluenceMultiplicativeEffect changeMaxReligionInfluenceModifier = new ChangeMaxSpellPowerInfluenceMultiplicativeEffect(1, spMaxInfluenceMultiplier, modifierId);
        actor.AddTemporalModifier(changeMaxReligionInfluenceModifier);

        ActionResult result = new ActionResult(true, 0, actionType);

        return result;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {
        avoidCastingForNTicks = 0;
        // Casts only on a valid target and off cooldown, when the enemy knows spells, has over
        // half its mana and at least one arcane thread.
        if (TargetValid(npc, npc.targetedTile) && !OnCooldown() &&
            (npc.knownSpells.Count > 0 && npc.mana > (npc.maxMana / 2f) && (npc.GetArcaneThreadsAmount() >= 1))) {
            // The out value stays 0 here; the OnCooldown test above is what stops early recasts.
            DoActionAndUpdate(npc);
            return true;
        }

        return false;
    }
}
