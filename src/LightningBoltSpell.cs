/*
 * Defines an air bolt spell that deals damage and stun to whatever is on the target tile. The
 * critical roll and the scheduling lock happen at cast time. The coroutine waits for the
 * projectile, rolls damage and stun, and applies both through Tile.ApplyLightningShock unless the
 * entity dodges. AI support casts at the current target when it is within range and rates the
 * spell at a fixed 85 whenever that target is valid.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightningBoltSpell : OffensiveSpell
{
    protected int baseStun;
    /// <summary>
    /// Dice rolled for the stun amount; set through SetBaseStun. baseStun is stored there too but
    /// is not read in this class.
    /// </summary>
    protected Dice[] stunDices;

    public LightningBoltSpell(int manaCost, int maxRange, int baseDamage, Dice[] dice) :
        base(SpellTemplate.Id.LightningBolt, manaCost, 0, maxRange, SpellTemplate.SchoolType.Air, baseDamage, dice)
    {
        canTargetSelf = true;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        pathCanNotBeBlocked = true;
    }

    public LightningBoltSpell SetBaseStun(int baseStun, Dice[] stunDices)
    {
        this.baseStun = baseStun;
        this.stunDices = stunDices;

        return this;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        bool wasCritical = Formulas.SpellWasCritical(actor);

        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel, wasCritical);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    /// <summary>
    /// Returns a fixed 0.4 regardless of caster or level.
    /// </summary>
    protected override float GetSpellLevelMultiplier()
    {
        return 0.4f;
    }

    private System.Collections.IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel, bool wasCritical)
    {
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile))
        {
            GameManager.instance.fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.LIGHTNING_BOLT, 
                actor.tile, targetTile.HasEntity() ? targetTile.entity.gameObject : targetTile.gameObject);
            yield return new WaitForSeconds(0.5f);
        }
        float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
        damage *= GetDamageModifier(actor, spellLevel);
        int stunAmount = GetStunAmount(actor, spellLevel);
        damage = GetCritialEffect(actor, wasCritical, damage);
        // Stun gains a bonus from 30% of its own value, passed through the same critical
        // adjustment as the damage. For example, a stun of 12 sends 3.6 in and adds its rounded
        // result.
        stunAmount += Mathf.RoundToInt(GetCritialEffect(actor, wasCritical, stunAmount * 0.3f));

        int roundedDmg = Mathf.RoundToInt(damage);

        bool dodged = false;

        if (targetTile.HasEntity())
        {
            dodged = Formulas.GetSpellDodgeSuccessfullAndInform(targetTile.entity, actor, spellLevel);
        }

        // With no entity on the tile, dodged stays false, so the shock is still applied to the
        // tile itself.
        if (!dodged)
        {
            targetTile.ApplyLightningShock(actor, stunAmount, roundedDmg, wasCritical);
        }
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    protected float GetEnergyConsumptionModifier(Entity actor, int spellLevel)
    {
        float powerModifier = Formulas.GetSpellPowerModifier(actor);
        // Computes 0.666 + level / 3 + power / 2.5. Example: level 3, power 1.0 gives 0.666 + 1 +
        // 0.4 = 2.066.
        return 0.666f + (spellLevel / 3f) + (powerModifier / 2.5f);
    }

    /// <summary>
    /// Rolls the stun dice and scales the roll: a roll of 6 at the example modifier 2.066 gives
    /// round(12.4) = 12.
    /// </summary>
    protected int GetStunAmount(Entity actor, int spellLevel)
    {
        int rolledValue = Dice.RollSeveral(stunDices);
        return Mathf.RoundToInt(rolledValue * GetEnergyConsumptionModifier(actor, spellLevel));
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");

        message += TranslateBaseDamage();

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");

        message += GetAverageBaseDamage(e, spellLevel).ToString("0.00");

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");

        // GetStunAmount rolls fresh dice, so the stun shown in the description changes from call
        // to call.
        message += GetStunAmount(e, spellLevel);

        return message;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    public override bool CastForAIIfPossible(NPC actor, out int avoidCastingForNTicks, int spellLevel)
    {
        avoidCastingForNTicks = 0;

        Entity target = actor.currentTarget;

        // Uses eight-direction tile distance against the current max range before attempting;
        // CastIfPosible still runs the full checks.
        if (target != null && Tile.EightSideDistance(target.tile, actor.tile) <= GetMaxRange(actor, spellLevel))
        {
            bool casted = CastIfPosible(actor, actor, target.tile, spellLevel);

            return casted;
        }

        return false;
    }

    public override bool HasAIUsageRaiting()
    {
        return true;
    }

    public override int GetAIUsageRaiting(NPC actor, int spellLevel)
    {
        Entity enemy = actor.currentTarget;
        int raiting = 0;

        // The rating depends only on having a valid current target; any other case rates 0.
        if (enemy != null && TargetValid(actor, enemy.tile, spellLevel))
        {
            raiting = 85;

            return Mathf.Clamp(raiting, 0, 100);
        }
        else
        {
            return 0;
        }
    }
}
