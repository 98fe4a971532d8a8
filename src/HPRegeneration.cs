/*
 * Implements a nature heal-over-time spell. The cast rolls an amount from flat and dice healing,
 * scales it by the healing modifier and the critical result, and attaches it to the target as a
 * ChangeHealthOverTimeEffect. The duration grows with spell level. On construction, the class
 * registers a per-tick visual for its modifier id. The AI routine tries to heal wounded allies,
 * most hurt first, and then backs off for a few ticks after a successful cast.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HPRegeneration : HealingSpell
{

    /// <summary>
    /// Base duration in turns before the level bonus; 5 unless set through WithSpecificTTL.
    /// </summary>
    private int ttl;
    /// <summary>
    /// Stack limit handed to the effect; defaults to 1.
    /// </summary>
    private int maxNumStacks;
    private ModifierId modifierUniqueId;

    public HPRegeneration(SpellTemplate.Id spellId, int manaCost, int baseMinRange, int baseMaxRange, int baseFlatHealing, Dice[] dice) :
        base(spellId, manaCost, baseMinRange, baseMaxRange, SchoolType.Earth, baseFlatHealing, dice)
    {
        ttl = 5;
        maxNumStacks = 1;
        modifierUniqueId = ModifierId.NatureRegenerationSpell;
        // Registers the tick visual with the id held at construction time, which is the default
        // NatureRegenerationSpell id.
        ModifierUniqueIds.AddAfterTickFXbyId(modifierUniqueId, DoOnTickFX);
    }

    private void DoOnTickFX(Entity entity)
    {
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.NATURE_REGENERATION_SPELL, entity.gameObject);
    }

    public HPRegeneration WithSpecificTTL(int ttl)
    {
        this.ttl = ttl;

        return this;
    }

    public HPRegeneration WithSpecificMaxNumStacks(int maxNumStacks)
    {
        this.maxNumStacks = maxNumStacks;

        return this;
    }

    public HPRegeneration WithSpecificModifierUniqueId(ModifierId modifierUniqueId)
    {
        this.modifierUniqueId = modifierUniqueId;

        return this;
    }

    /// <summary>
    /// Adds two turns per level: with the default ttl 5, level 3 gives 5 + 6 = 11 turns.
    /// </summary>
    public int GetTTL(int spellLevel)
    {
        return ttl + (spellLevel * 2);
    }

    protected override ActionResult DoSpellCast(Entity actor, Tile targetTile, int spellLevel, bool fromItem)
    {
        List<Tile> path = Tile.GetFromToPath(actor.tile, targetTile);

        // Casting on one's own tile skips the line-of-fire check. Any other tile needs a clear
        // path, or the cast fails with no energy cost and a message to the player.
        if (targetTile != actor.tile && !Tile.IsPathBetweenClear(path, true))
        {
            InformIfPlayer(actor, I18N_TARGET_BLOCKED);
            return new ActionResult(false, -1, ActionType.SpellCast);
        }

        Entity target = targetTile.entity;
        // The amount is rolled once at cast time and then fixed inside the effect; it is not
        // re-rolled per turn.
        float healing = baseFlatHealing + Dice.RollSeveral(baseDiceHealing);
        healing *= GetHealingModifier(actor, spellLevel);

        bool wasCritical = Formulas.SpellWasCritical(actor);
        healing = GetCritialEffect(actor, wasCritical, healing);
        int roundedHealing = Mathf.RoundToInt(healing);
        BaseTemporalModifier effect = new ChangeHealthOverTimeEffect(StatusEffect.Id.NatureRegenerationSpell, 
                DamageType.Nature, roundedHealing, GetTTL(spellLevel), maxNumStacks, modifierUniqueId, actor.GetUniqueId()).
                WithSpecialEffectOnTick(BaseSpecialEffect.Id.NATURE_REGENERATION_SPELL);

        target.AddTemporalModifier(effect);

        GameManager.instance.audioManager.PlayRandomSFXAt(GetInitialCastingSounds(), targetTile, 0.8f);
        GameManager.instance.fxManager.FlashEntity(target, 0.2f, ColorUtils.HealingGreen);

        return new ActionResult(true, ActionType.SpellCast.baseEnergyCost, ActionType.SpellCast);
    }

    protected override string DescribeSpellSpecifics(Entity e, int spellLevel)
    {
        string message = SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".1");

        message += TranslateBaseHealing();

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".2");

        message += GetAverageBaseHealing(e, spellLevel).ToString("0.00");

        message += SmartLocalization.LanguageManager.Instance.GetTextValue(i18nSpellDescription + ".3");

        message += TranslateUtils.TurnsTranslation(GetTTL(spellLevel));

        return message;
    }

    public override bool HasAIGuideLines()
    {
        return true;
    }

    /// <summary>
    /// Candidates are the caster and its visible non-enemy, non-Object entities that are valid
    /// targets and below 80% HP. They are tried in ascending HP-ratio order until one cast
    /// succeeds. A success sets a 3-tick cooldown; if no cast succeeds, the cooldown stays 0.
    /// </summary>
    public override bool CastForAIIfPossible(NPC e, out int avoidCastingForNTicks, int spellLevel)
    {
        avoidCastingForNTicks = 0;

        List<Entity> sortedFriends = new List<Entity>();
        sortedFriends.Add(e);

        foreach (Entity viewEntity in e.entitiesInView)
        {
            if (!e.IsEnemy(viewEntity) && viewEntity.entityTier.id != EntityTier.Id.Object)
            {
                sortedFriends.Add(viewEntity);
            }
        }

        sortedFriends = sortedFriends.FindAll(friend => TargetValid(e, friend.tile, spellLevel) &&
            friend.GetHPtoMaxHPRatio() < 0.8f);
        sortedFriends.Sort((e1, e2) => e1.GetHPtoMaxHPRatio().CompareTo(e2.GetHPtoMaxHPRatio()));

        foreach (Entity target in sortedFriends)
        {
            bool casted = CastIfPosible(e, e, target.tile, spellLevel);

            if (casted)
            {
                avoidCastingForNTicks = 3;
                return casted;
            }
        }

        return false;
    }
}
