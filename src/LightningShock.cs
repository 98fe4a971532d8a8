/*
 * Defines an air spell that sends a shock along a line from the caster to the target tile. Every
 * entity on the path is hit, each with its own damage, stun and critical rolls and its own dodge
 * check. The coroutine locks the caster's scheduling, plays a blast effect, walks the path
 * excluding the caster's tile, and then unlocks. The description reports an averaged stun value
 * instead of a rolled one.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LightningShock : OffensiveSpell
{
    /// <summary>
    /// Dice used for the stun amount, despite the field's name; also shown in the description.
    /// </summary>
    protected Dice[] energyConsumption;

    public LightningShock(SpellTemplate.Id id, int manaCost, int baseMinRange, int baseMaxRange, int baseFlatDamage, 
        Dice[] baseDiceDamage, Dice[] energyConsumption) :base(id, manaCost,
        baseMinRange, baseMaxRange, SpellTemplate.SchoolType.Air, baseFlatDamage, baseDiceDamage)
    {
        this.energyConsumption = energyConsumption;
        canTargetSelf = false;
        targetTileNeedsToBeFree = false;
        targetsEntitiesOnly = false;
        targetsTiles = true;
        // The path may be blocked, because the spell is meant to hit everything standing along it.
        pathCanNotBeBlocked = false;
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {

        // No critical roll or lock happens here; both are handled inside the coroutine, the lock
        // on its first step.
        GameManager.instance.DoSpellCastCoroutine(SpellCastCoroutine, actor, targetTile, spellLevel);
        
        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    private System.Collections.IEnumerator SpellCastCoroutine(Entity actor, Tile targetTile, int spellLevel)
    {
        GameManager.instance.entityScheduler.LockShedulling(actor.GetUniqueId());

        // FX before casting
        if (GraphicsManager.ShouldDisplayAnimationAndWait(actor == null ? null : actor.tile, targetTile))
        {
            GameManager.instance.fxManager.CreateBlastFXAt(BaseSpecialEffect.Id.LIGHTNING_SHOCK_I, actor.tile, targetTile.gameObject);
            yield return new WaitForSeconds(0.8f);
        }

        // Excluding the source tile keeps the caster out of its own shock; the target tile itself
        // is included.
        List<Tile> path = Tile.GetFromToPathSourceExcluded(actor.tile, targetTile);

        foreach (Tile tile in path)
        {
            if (tile.HasEntity())
            {
                Entity target = tile.entity;
                bool dodged = false;

                float damage = baseFlatDamage + Dice.RollSeveral(baseDiceDamage);
                damage *= GetDamageModifier(actor, spellLevel);
                int stunAmount = GetStunAmount(actor, spellLevel);
                // Critical is rolled separately for each entity hit, so one cast can crit some
                // targets and not others.
                bool wasCritical = Formulas.SpellWasCritical(actor);
                damage = GetCritialEffect(actor, wasCritical, damage);
                stunAmount += Mathf.RoundToInt(GetCritialEffect(actor, wasCritical, stunAmount * 0.3f));

                int roundedDmg = Mathf.RoundToInt(damage);

                if (target != null)
                {
                    dodged = Formulas.GetSpellDodgeSuccessfullAndInform(target, actor, spellLevel);
                }

                if (!dodged)
                {
                    tile.ApplyLightningShock(actor, stunAmount, roundedDmg, wasCritical);
                }
            }
        }
        GameManager.instance.entityScheduler.UnlockShedulling(actor.GetUniqueId());
    }

    protected float GetEnergyConsumptionModifier(Entity actor, int spellLevel)
    {
        float powerModifier = Formulas.GetSpellPowerModifier(actor);
        // Same scaling as the bolt's stun: 0.666 + level / 3 + power / 2.5, e.g. 2.066 at level 3
        // with power 1.0.
        return 0.666f + (spellLevel / 3f) + (powerModifier / 2.5f);
    }

    protected int GetStunAmount(Entity actor, int spellLevel)
    {
        int rolledValue = Dice.RollSeveral(energyConsumption);
        return Mathf.RoundToInt(rolledValue * GetEnergyConsumptionModifier(actor, spellLevel));
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");

        message += TranslateBaseDamage();

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");

        message += TranslateUtils.TranslateFlatAndDices(0, energyConsumption);

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");

        message += GetAverageBaseDamage(e, spellLevel).ToString("0.00") + "\n";

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".4");

        // Uses the dice average, not a roll, so the shown stun is stable: an average of 5 at
        // modifier 2.066 shows round(10.33) = 10.
        message += Mathf.RoundToInt(Dice.GetAverage(energyConsumption) * GetEnergyConsumptionModifier(e, spellLevel)).ToString();

        return message;
    }
}
