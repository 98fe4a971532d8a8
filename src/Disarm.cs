/*
 * Attempts to make an adjacent target drop its weapon for a number of turns. TargetValid adds a
 * rule on top of the base check, rejecting targets that already carry an InAspect modifier.
 * DoAction rolls against disarmChance scaled by the target's main-hand weapon type. On success it
 * adds a DisarmedEffect with a per-tick effect and floating text; otherwise it shows a failure
 * text. Both outcomes cost reduced energy. GetStatusEffectDescription builds the localized status
 * line from the remaining turns.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
public class Disarm : ActiveTalent {

    protected int turnsDisarmed;
    protected float disarmChance;

    #region Private Static

    private static readonly string I18N_DISARMED_PREFIX = "status.effect.disarmed";

    #endregion

    public Disarm(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl)
            : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {

        actionNeedsTarget = true;
        this.targetMaxDistance = 1;

        // Defaults of one turn and 50% chance hold until WithSpecifics overrides them.
        this.turnsDisarmed = 1;
        this.disarmChance = 0.5f;

    }

    public Disarm WithSpecifics(int turnsDisarmed, int cooldown, float disarmChance) {
        this.turnsDisarmed = turnsDisarmed;
        this.cooldown = cooldown;
        this.disarmChance = disarmChance;

        return this;

    }

    public override bool TargetValid(Entity actor, Tile targetTile) {

        bool startValidation = base.TargetValid(actor, targetTile);
        if (!startValidation) {
            return startValidation;
        }

        // No blinking multiple times or strange disarm duplications
        HashSet<IModifier> inAspectEffects =  targetTile.entity.GetTemporalModifiers(TemporalModifierType.InAspect);
        return inAspectEffects.Count <= 0;

    }

    protected override ActionResult DoAction(Entity actor) {

        Tile targetTile = actor.targetedTile;

        if (!TargetValid(actor, targetTile)) {
            return new ActionResult(false, -1, this.actionType);
        }

        Entity targetEntity = targetTile.entity;

        // The weapon type scales the chance: disarmChance 0.5 with a modifier of 0.8 succeeds when
        // the roll is below 0.4.
        if (UnityEngine.Random.value < this.disarmChance * targetEntity.GetEquipedMainHandWeapon().GetWeaponType().DisarmModifier()) {

            GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.DISARM, targetEntity.gameObject);
            DisarmedEffect disarmedEffect = new DisarmedEffect(turnsDisarmed, ModifierId.Disarmed).WithSpecialEffectOnTick(BaseSpecialEffect.Id.DISARM) as DisarmedEffect;
            targetEntity.AddTemporalModifier(disarmedEffect);
            string disarmedInformText = LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_DISARMED) + "\n" + TranslateUtils.TurnsTranslation(this.turnsDisarmed) + "!";
            targetEntity.uiDynamicWorldTextGroup.GenericInformValue(disarmedInformText);

        }else {

            targetEntity.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_DISARMED_FAILED);

        }

        // Costs 40% of base energy, divided by attack speed: a base of 100 with modifier 1 gives
        // 40.
        int actualEnergyCost = Mathf.RoundToInt(this.actionType.baseEnergyCost * .4f / actor.GetAtackSpeedModifier());

        ActionResult result = new ActionResult(true, actualEnergyCost, this.actionType);
        actor.RemoveStealth();
        result.source = this.actionType;
        return result;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {

        avoidCastingForNTicks = 0;

        if (npc.currentTarget != null && Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= this.targetMaxDistance) {
            DoActionAndUpdate(npc);
            avoidCastingForNTicks = this.cooldown;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Without a Disarmed modifier the turn count used is 0.
    /// </summary>
    public static string GetStatusEffectDescription(Entity e) {

        int ttl = 0;
        ITemporalModifier modifier = e.GetTemporalModifier(TemporalModifierType.Disarmed, ModifierId.Disarmed);
        if (modifier != null) {
            ttl = (modifier as DisarmedEffect).GetTimeToLive();
        }

        return LanguageManager.Instance.GetTextValue(I18N_DISARMED_PREFIX) + TranslateUtils.TurnsTranslation(ttl);
    }

}
