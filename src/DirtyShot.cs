/*
 * Ranged talent that fires one shot with a zero damage modifier and, on a hit, impairs the
 * target's vision for a number of turns. DoAction checks the target and the ammo, attacks, then
 * attaches a ChangedVisionEffect with a lasting effect, a flash and floating text to the entity
 * that was hit. NPCs use it through ExecuteForAIIfPossible when a ranged attack on their target is
 * possible.
 */
using UnityEngine;
using SmartLocalization;

public class DirtyShot : RangedBasedActiveAbility
{
    /// <summary>
    /// Added to the target's miss chance. fovReduction is passed negated to the vision effect, and
    /// ttl sets how long the effect lasts.
    /// </summary>
    protected float flatMissChanceIncrease;
    protected int fovReduction;
    protected int ttl;

    public DirtyShot(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.DIRTY_SHOT, i18nKey, iconResource, ActionType.TalentAction, talentLvl, 1)
    {
        this.targetMinDistance = 1;
        this.NEEDS_RANGED_EQUIPED = true;
        this.flatMissChanceIncrease = 0;
        this.ttl = 1;
    }

    public DirtyShot WithSpecifics(float flatMissChanceIncrease, int fovReduction, int ttl, int cooldown)
    {
        this.flatMissChanceIncrease = flatMissChanceIncrease;
        this.ttl = ttl;
        this.cooldown = cooldown;
        this.fovReduction = fovReduction;
        return this;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    protected override ActionResult DoAction(Entity actor)
    {
        Tile targetTile = actor.targetedTile;
        if (!this.TargetValid(actor, targetTile))
        {
            return new ActionResult(false, -1, this.actionType);
        }

        // Needs at least one round of ammo matching the equipped weapon's type; if that is
        // lacking, the player is prompted to look for more.
        if (actor.currentlyEquiped.GetAmmo() == null || 
            actor.currentlyEquiped.GetAmmo().GetAmmoAmount() < 1 ||
            actor.currentlyEquiped.GetAmmo().GetWeaponTypeItsUsed().id != actor.currentlyEquiped.GetRangedWeapon().GetWeaponType().id)
        {
            this.InformIfPlayer(actor, RangedWeapon.I18N_NOT_ENOUGH_AMMO);
            if (actor is Player)
            {
                (actor as Player).CheckForMoreAmmo();
            }
            return new ActionResult(false, -1, this.actionType);
        }

        ActionResult ar = new ActionResult(true, Mathf.RoundToInt(this.actionType.baseEnergyCost / actor.GetAtackSpeedModifier()), this.actionType);
        // The occupant is read before the attack, and that entity receives the effect.
        Entity ent = targetTile.entity;
        // RangeAttack gets a damage modifier of 0, so the outcome depends only on whether the shot
        // hits.
        bool hit = actor.RangeAttack(targetTile, 0f, true, false, BaseSpecialEffect.Id.DIRTY_SHOT_FX);
        if (hit)
        {
            // For example, a fovReduction of 2 is passed as -2, together with the added miss
            // chance and ttl.
            var impairVisionEffect = new ChangedVisionEffect(this.flatMissChanceIncrease,
                                                            -this.fovReduction,
                                                            this.ttl, StatusEffect.Id.HinderedVision, ModifierId.HinderedVision);
            impairVisionEffect.WithFXDuringDuration(BaseSpecialEffect.Id.DIRTY_SHOT_PERPETUAL_FX, 0.2f, ent);
            ent.AddTemporalModifier(impairVisionEffect);
            this.DoAfflictedEffect(ent);
            ent.uiDynamicWorldTextGroup.TimedGenericInformValue(LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_IMPAIRED_VISION), 0.2f);
        }
        // A fixed 0.2-second lock, applied whether the shot hit or not.
        actor.LockSheduling(0.2f);
        ar.source = this.actionType;

        return ar;
    }

    private void DoAfflictedEffect(Entity entity)
    {
        GameManager.instance.fxManager.FlashEntity(entity, 0.1f, ColorUtils.PoisonBrown);
    }

    /// <summary>
    /// Acts only when RangedAttackPossible confirms a shot at the current target. Missing ammo is
    /// created first, and the AI delay is set to the cooldown after acting.
    /// </summary>
    public override bool ExecuteForAIIfPossible(NPC actor, out int avoidExecutingForNTicks)
    {
        avoidExecutingForNTicks = 0;
        float hitChance;
        if (actor.currentTarget != null && actor.RangedAttackPossible(actor.currentTarget.tile, true, false, out hitChance))
        {
            if (!actor.currentlyEquiped.HasEnoughAmmo())
            {
                actor.CreateAndAddAmmo(actor.currentlyEquiped.GetRangedWeapon().GetWeaponType());
            }
            this.DoActionAndUpdate(actor);
            avoidExecutingForNTicks = this.cooldown;
            return true;
        }
        return false;
    }
}
