/*
 * Performs a talent that tries to paralyze an adjacent entity. Its success chance falls with the
 * level gap and shrinks further for non-NPCs, champions and bosses. On success, the target's
 * energy is drained and a paralyze modifier is applied; on failure, a message floats over the
 * target. The actor pays the talent action's base energy either way.
 */
using UnityEngine;

public class Intimidate : ActiveTalent {

    protected int turnsParalized;
    protected float chanceDropPerLevel;
    protected static readonly string I18N_FAILED_TO_INTIMIDATE = "abilities.intimidate.failed";

    public Intimidate(TalentRepository.TalentId talentId, string i18nKey, string iconResource, int talentLvl)
        : base(talentId, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 10) {
        actionNeedsTarget = true;
        targetMaxDistance = 1;
        targetMinDistance = 1;
        turnsParalized = 1;
        CAN_TARGET_SELF = false;
    }

    public Intimidate SetSpecifics(int turnsParalized, float chanceDropPerLevel, int cooldown) {
        this.turnsParalized = turnsParalized;
        this.cooldown = cooldown;
        this.chanceDropPerLevel = chanceDropPerLevel;
        return this;
    }

    /// <summary>
    /// The range reported here follows the main-hand weapon, while the AI check below compares
    /// against targetMaxDistance.
    /// </summary>
    public override int GetMaxRange(Entity actor) {
        return actor.GetEquipedMainHandWeapon().GetRange(actor);
    }

    protected override ActionResult DoAction(Entity actor) {

        Tile targetedTile = actor.targetedTile;
        if (!TargetValid(actor, targetedTile) || targetedTile.entity.entityTier.id == EntityTier.Id.Object) {
            return new ActionResult(false, -1, actionType);
        }

        Entity targetedEntity = targetedTile.entity;

        float probabilityIntimidate = 1f;

        // For example, target level 8, actor level 5 and a drop of 0.1 give 1 - 0.3 = 0.7.
        // Lower-level targets push the chance above 1, which is a sure success.
        probabilityIntimidate -= (targetedEntity.level - actor.level) * chanceDropPerLevel;

        if (!(targetedEntity is NPC) || (targetedEntity as NPC).IsChampion()) {
            probabilityIntimidate *= 0.5f;
        }

        // The multipliers stack: a champion that is also a boss ends at 0.7 × 0.5 × 0.2 = 0.07.
        if (targetedEntity.entityTier.id == EntityTier.Id.Boss) {
            probabilityIntimidate *= 0.2f;
        }

        if (Random.value < probabilityIntimidate) {
            GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.INTIMIDATE, targetedEntity.gameObject);
            // Sets the target's energy to exactly -1, whatever it was before.
            targetedEntity.ChangeEnergyBy(-targetedEntity.energy - 1);
            ParalizeEffect paralizeModifier = new ParalizeEffect(StatusEffect.Id.Intimidated, turnsParalized, 1, ModifierId.Intimidated).WithSpecialEffectOnTick(BaseSpecialEffect.Id.INTIMIDATE) as ParalizeEffect;
            targetedEntity.AddTemporalModifier(paralizeModifier);
        } else {
            targetedEntity.uiDynamicWorldTextGroup.GenericInform(I18N_FAILED_TO_INTIMIDATE);
        }

        // Success is reported even when the intimidation roll failed, so energy is spent
        // regardless.
        ActionResult result = new ActionResult(true, ActionType.TalentAction.baseEnergyCost, actionType);
        actor.RemoveStealth();
        actor.LockSheduling(1f);
        result.source = actionType;

        return result;
    }

    public override bool HasAIGuideLines() {
        return true;
    }

    public override bool ExecuteForAIIfPossible(NPC npc, out int avoidCastingForNTicks) {
        avoidCastingForNTicks = 0;
        if ((npc.currentTarget != null) && (Tile.EightSideDistance(npc.currentTarget.tile, npc.tile) <= targetMaxDistance)) {
            avoidCastingForNTicks = cooldown;
            DoActionAndUpdate(npc);
            return true;
        }
        return false;

    }

}
