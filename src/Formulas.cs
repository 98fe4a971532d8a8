/*
 * Collects the game's numeric rules as static methods: chances, ratings, regeneration, speed,
 * damage and level-up gains, each computed from an entity's current attributes and its fixed,
 * temporary and item modifiers. Most follow one pattern: a stat is multiplied by
 * GetFateRateInfluence, then passed through rating / (rating + factor) * cap, so a non-negative
 * rating approaches the cap without reaching it, and modifiers adjust the result. Some methods
 * roll UnityEngine.Random themselves and return a bool or an already rounded int, and a few also
 * show UI text or play sounds, so two calls can give two outcomes. The tuning fields at the end
 * supply most factors and caps. Apart from them the class keeps no state and reads the level,
 * player and managers through GameManager.instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Formulas
{
    #region item_modifiers_and_levels
    /// <summary>
    /// Chance that a generated item carries modifiers: a base of 0.15 plus 0.015 per danger level,
    /// times 1 plus the player's GetFateInfluence share. At danger 10 and fate 0 that is 0.30, and
    /// at fate 200 the share is 0.5, giving 0.45. The value is not clamped, so high danger and fate
    /// can take it past 1.
    /// </summary>
    public static float ItemHasModifierChance(int dangerLevel)
    {
        if (GameManager.instance != null && GameManager.instance.player != null)
        {
            return (BASE_CHANCE_FOR_ITEM_TO_HAVE_MODIFIER + dangerLevel * DANGER_LEVEL_ITEM_ENCHANT_MODIFIER) * (GetFateInfluence(GameManager.instance.player) + 1f);
        }
        else
        {
            // Without a player the fate factor is fixed at 1.2, as if the share were 0.2, so
            // danger 10 gives 0.36.
            Debug.LogError("Ignore if in editor. Could not find player for proper item modifiers.");
            return (BASE_CHANCE_FOR_ITEM_TO_HAVE_MODIFIER + dangerLevel * DANGER_LEVEL_ITEM_ENCHANT_MODIFIER) * 1.2f;
        }
    }

    /// <summary>
    /// Rolls a modifier level starting at 1. Each pass of the loop raises it by one while a fresh
    /// UnityEngine.Random.value falls under a fixed per-step chance, up to ITEM_MODIFIER_MAX_LEVEL.
    /// The count is therefore geometric, and deeper dungeons and higher fate raise the per-step
    /// chance.
    /// </summary>
    public static int GetItemModifierLevel(int dungeonLevel)
    {
        int returnval = 1;
        Player player = GameManager.instance.player;
        // The multiplier stays 1 when there is no player. Otherwise fate scales it linearly
        // through GetFateRateInfluence.
        float fateInfluence = 1;
        if (player != null)
        {
            fateInfluence = GetFateRateInfluence(player.GetCurrentAttributes().fate);
        }
        float dangerRateInfluence = dungeonLevel * Formulas.ITEM_MODIFIER_RAITING_FACTOR * fateInfluence;
        // The per-step chance runs from 0.25 at dungeon level 0 toward 0.25 + 0.85. At level 10
        // with fate 0 the rating is 10 * 0.5 * 1 = 5 and the chance is 0.25 + 5 / 35 * 0.85 ≈
        // 0.371, so level 2 or higher comes out about 37% of the time. From a rating of 225
        // (dungeon level 450 at fate 0) the chance reaches 1, and every item climbs to the cap.
        float calculatedChanceOfIncreasingModifiers = Formulas.ITEM_MODIFIER_MIN_CHANCE + (dangerRateInfluence / (Formulas.ITEM_MODIFIER_LEVEL_FACTOR + dangerRateInfluence)) * Formulas.ITEM_MODIFIER_LEVEL_CAP;
        while (UnityEngine.Random.value < calculatedChanceOfIncreasingModifiers && returnval < Formulas.ITEM_MODIFIER_MAX_LEVEL)
        {
            returnval++;
            continue;
        }
        return returnval;
    }

    #endregion

    #region Special Effects


    #region Fire

    /// <summary>
    /// Chance to ignite: 0.35 scaled by what fire resistance leaves. Resistance 0.4 gives 0.21 and
    /// resistance 1 gives 0. GetDamageTypeResistance has no lower bound, so a negative resistance
    /// pushes the chance above 0.35.
    /// </summary>
    public static float CatchOnFireChance(Entity e)
    {
        return Formulas.FIRE_CATCH_FIRE_CHANCE_BASE * (1 - Formulas.GetDamageTypeResistance(e, DamageType.Fire));
    }

    #endregion

    /// <summary>
    /// A flat 15% roll per call. The entity's stats do not enter it.
    /// </summary>
    public static bool LostTrackOfSensedEntity(Entity e)
    {
        return UnityEngine.Random.value < LOST_TRACK_OF_CREATURE_CHANCE;
    }

    #region Weight

    /// <summary>
    /// Rewrites attributes.agility in place from the load ratio against the carrying cap computed
    /// from these same attributes. A load at or below 20% multiplies agility by 1.3 and rounds. A
    /// load at or above 100% scales agility by 2 minus the ratio, so 1.5 halves agility 20 to 10,
    /// and a ratio of 2 or more floors it at 0. Loads in between leave agility unchanged.
    /// </summary>
    public static void WeightEffectOnAttributes(float cWeight, Entity e, Attributes attributes)
    {
        float weightToCarryCapPercent = cWeight / GetMaxWeight(e, attributes);
        if (weightToCarryCapPercent <= LIGHT_WEIGHTED_RATIO)
        {
            attributes.agility = Mathf.RoundToInt(attributes.agility * LIGHT_FOOTED_AGILITY_MODIFIER);
        }
        else if (weightToCarryCapPercent >= 1)
        {
            attributes.agility = Mathf.Max(0, Mathf.RoundToInt(attributes.agility * (2 - weightToCarryCapPercent)));
        }
    }

    /// <summary>
    /// Maps the load ratio to a weight status, using the same 0.2 and 1.0 thresholds as
    /// WeightEffectOnAttributes. NPCs get WeightNormal whatever they carry.
    /// </summary>
    public static StatusEffect.Id GetStatusForWeight(Entity e)
    {
        if (e is NPC)
        {
            return StatusEffect.Id.WeightNormal;
        }
        float cWeight = e.GetCurrentWeight();
        float maxWeight = e.GetMaxWeight();
        float weightToCarryCapPercent = cWeight / maxWeight;
        if (weightToCarryCapPercent <= LIGHT_WEIGHTED_RATIO)
        {
            return StatusEffect.Id.Lightweighted;
        }
        else if (weightToCarryCapPercent >= 1)
        {
            return StatusEffect.Id.Encumbered;
        }
        return StatusEffect.Id.WeightNormal;
    }

    /// <summary>
    /// Speed multiplier from load. The light-load bonus of 1.15 applies only to Player entities,
    /// and a lightly loaded NPC falls through to 1. From full load upward the factor is 2 minus the
    /// ratio, with a floor of 0.01: ratio 1.5 gives 0.5 and ratio 3 gives 0.01.
    /// </summary>
    public static float WeightEffectOnSpeedModifier(Entity e)
    {
        float weightToCarryCapPercent = e.GetCurrentWeight() / e.GetMaxWeight();
        if (weightToCarryCapPercent <= LIGHT_WEIGHTED_RATIO && e is Player)
        {
            return LIGHT_WEIGHTED_SPEED_MODIFIER;
        }
        else if (weightToCarryCapPercent >= 1)
        {
            float sr = Mathf.Max(FORMULAS_MINIMUM_WEIGHT_INFLUENCE_RESULT, (2 - weightToCarryCapPercent));
            return sr;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Carrying cap: 130, plus 2.5 per strength point and 1.2 per constitution point away from 10,
    /// rounded, then scaled by the entity's multiplicative carrying-capacity modifiers. Strength 14
    /// and constitution 12 give round(10 + 2.4) = 12, so 142 before modifiers. Stats below 10 lower
    /// the cap.
    /// </summary>
    public static float GetMaxWeight(Entity e, Attributes attr)
    {
        int constitution = attr.constitution;
        int strength = attr.strength;
        HashSet<IModifier> changeMaxWeighCapacityModifiers = e.GetFixedModifiers(FixedModifierType.ChangeMaxCarringCapacityMultiplicative);
        int basemaxWeight = BASE_MAX_WEIGHT + Mathf.RoundToInt((strength - WEIGHT_STAT_BASELINE) * 2.5f + (constitution - WEIGHT_STAT_BASELINE) * 1.2f);

        return basemaxWeight * ModifiersUtils.GetValueToMultiply(e, changeMaxWeighCapacityModifiers);
    }
    #endregion

    #region Health_and_Hit_Points

    /// <summary>
    /// Unrounded HP regeneration before the HP-ratio, fate, healthiness and boss adjustments that
    /// GetHPRegen applies. The multiplier starts from the fixed multiplicative modifiers and adds
    /// every item's ChangeHPRegen values. An active stealth modifier then multiplies the total.
    /// </summary>
    public static float GetRawHPRegen(Entity e)
    {
        try
        {

            int constitution = e.GetCurrentAttributes().constitution;
            float multiplyer = ModifiersUtils.GetValueToMultiply(e, e.GetFixedModifiers(FixedModifierType.ChangeHPRegenerationMultiplicative));
            foreach (Dictionary<ModifierType, HashSet<IModifier>> itemModifier in e.itemModifiersByItemUniqueIdAndType.Values)
            {
                if (itemModifier.ContainsKey(TemporalModifierType.ChangeHPRegen))
                {
                    multiplyer += ModifiersUtils.GetValueToAddForFloats(e, itemModifier[TemporalModifierType.ChangeHPRegen]);
                }
            }

            if (e.HasTemporalModifier(TemporalModifierType.Stealth, ModifierId.Stealth))
            {
                multiplyer *= ((IValueModifier<float>)e.GetTemporalModifier(TemporalModifierType.Stealth, ModifierId.Stealth)).GetModifierValue(e);
            }

            // Constitution enters twice: linearly and through a (1 + 0.006 * con)^1.2 growth term.
            // Constitution 20 with multiplier 1 gives 20 * 0.0055 = 0.11, times 1.12^1.2 ≈ 1.146,
            // about 0.126. A negative result is raised to 0.
            float result = constitution * HP_REGEN_FACTOR * multiplyer * Mathf.Pow(1f + constitution * HP_REGEN_EXPONENTIAL_FACTOR, HP_REGEN_EXPONENTIAL_POWER);
            return Mathf.Max(0, result); 
        }
        catch (Exception ex)
        {
            // Any exception thrown while reading attributes or modifiers is logged here and yields
            // zero regeneration instead of reaching the caller.
            Debug.LogError(ex.Message);
            return 0;
        }
    }


    /// <summary>
    /// Turns the raw rate into a whole number of HP for this tick. It uses two random rolls, so two
    /// calls with the same state can differ.
    /// </summary>
    public static int GetHPRegen(Entity e)
    {
        HealthinessLevel.Id healthinessLevel = HealthinessLevel.GetCurrentHealthinessLevel(e.GetCurrentHealthinessAmount());
        float result = GetRawHPRegen(e);
        // Regeneration rises as health falls. The factor is 1 + 2 * (1 - HP/maxHP): 1 at full
        // health, 2 at half and 3 at zero.
        result = result * (1 + (1 - e.GetHPtoMaxHPRatio()) * HP_REGEN_RATIO_MODIFIER);
        int fate = e.GetCurrentAttributes().fate;
        // The chance to double is fate / (fate + 200), computed in float: fate 50 gives 0.2, and
        // fate 0 gives 0, so no doubling.
        float fateDoublingChance = (fate / (fate + HP_DBL_REGEN_FACTOR));
        if (UnityEngine.Random.value < fateDoublingChance)
        {
            result *= 2;
        }
        result *= HealthinessLevelRegenModifier(healthinessLevel);

        if (e.entityTier.id == EntityTier.Id.Boss)
        {
            // Bosses keep 30% of the rate, applied after the doubling and healthiness steps.
            result = result * SLOW_BOSS_HP_REGEN_DOWN_BELOW_MINIMUM_AMOUNT;
        }
        //rounding and random affinity to round somewhat differently
        float currentHPREgenAmount = Mathf.Floor(result);
        float currentHpRegenDecimalPoint = result - currentHPREgenAmount;
        if (UnityEngine.Random.value < currentHpRegenDecimalPoint)
        {
            currentHpRegenDecimalPoint = 1f;
        }
        else
        {
            currentHpRegenDecimalPoint = 0f;
        }
        int hpRegenerated = Mathf.RoundToInt(currentHpRegenDecimalPoint + currentHPREgenAmount);
        return hpRegenerated;
    }

    /// <summary>
    /// Wrapper over HealthinessLevel.GetRegenMultiplicativeModifier, shared by the HP and mana
    /// regeneration paths.
    /// </summary>
    private static float HealthinessLevelRegenModifier(HealthinessLevel.Id healthinessLevel)
    {
        return HealthinessLevel.GetRegenMultiplicativeModifier(healthinessLevel);
    }

    /// <summary>
    /// Ranged damage multiplier. The rating is agility (negative agility counts as 0) times the
    /// fate rate. The result is 1 + r / (r + 90) * 3.5 - 0.4, with a floor of 0.6: r = 0 gives 0.6,
    /// r = 90 gives 2.35, and large ratings approach 4.1.
    /// </summary>
    public static float GetRangeDamageModifier(Entity entity)
    {
        float rating = Mathf.Max(0, entity.GetCurrentAttributes().agility);
        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);
        float rangeRating = fateInfluence * rating;

        return Mathf.Max(0.6f, 1 + (rangeRating / (rangeRating + RANGE_AGL_DMG_INFLUENCE_FACTOR)) * RANGE_AGL_DMG_INFLUENCE_CAP - RANGE_AGL_DMG_BASE_REDUCTION);
    }

    /// <summary>
    /// Staff counterpart of GetRangeDamageModifier, driven by spell power, with cap 3 and base
    /// reduction 0.42. Rating 0 gives 0.58, which is raised to the 0.6 floor. Rating 90 gives 1 +
    /// 1.5 - 0.42 = 2.08, and the limit is 3.58.
    /// </summary>
    public static float GetStaffDamageModifier(Entity entity)
    {
        float rating = Mathf.Max(0, entity.GetCurrentAttributes().spellPower);
        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);
        float rangeRating = fateInfluence * rating;


        return Mathf.Max(0.6f, 1 + (rangeRating / (rangeRating + RANGE_SP_DMG_INFLUENCE_FACTOR)) * RANGE_SP_DMG_INFLUENCE_CAP - RANGE_SP_DMG_BASE_REDUCTION);
    }

    /// <summary>
    /// Expected melee damage, summed over every equipped melee attacking item. It is 0 whenever a
    /// ranged weapon is equipped. Each item's average is scaled by the multi-weapon modifier for
    /// its position in the list and by the strength-based GetMeleeDamageModifier.
    /// </summary>
    public static float GetCurrentMeleeAverageDamge(Entity e)
    {

        if (e.currentlyEquiped.HasRangedWeaponsEquiped())
        {
            return 0;
        }
        float result = 0;
        List<Weapon> meleeAttackingItems = e.currentlyEquiped.GetMeleeAttackingItems();
        for (int i = 0; i < meleeAttackingItems.Count; i++)
        {
            float dualWieldDmgMOd = e.GetMultipleWeaponsDmgModifier(i, meleeAttackingItems);
            result += meleeAttackingItems[i].GetAvgDamage(e, e.GetFixedModifiers(FixedModifierType.MeleeDamageModifier)) * dualWieldDmgMOd * GetMeleeDamageModifier(e);
        }


        if (e.HasTemporalModifier(TemporalModifierType.ChangeDamageDealt))
        {
            Dictionary<ModifierId, ITemporalModifier> valuesToMultiply = e.GetTemporalModifiersByType(TemporalModifierType.ChangeDamageDealt);

            // Damage-dealt effects are chained: each one receives the previous effect's output
            // rather than the original sum.
            foreach (ITemporalModifier modifier in valuesToMultiply.Values)
            {
                result = (modifier as IChangeDamageDealtEffect).ChangeAvgDamageDealt(e, result, DamageType.Physical);
            }

        }
        return result;
    }


    /// <summary>
    /// Expected ranged damage. A ranged weapon takes precedence over a staff. With neither equipped
    /// the result is 0, and a null item from the equipment lookup also leaves 0.
    /// </summary>
    public static float GetCurrentRangedAverageDamge(Entity weaponOwner)
    {

        if (!weaponOwner.currentlyEquiped.HasRangedWeaponsEquiped() && !weaponOwner.currentlyEquiped.HasStaffEquiped())
        {
            return 0;
        }

        float result = 0;

        if (weaponOwner.currentlyEquiped.HasRangedWeaponsEquiped())
        {
            RangedWeapon originalRangeItem = weaponOwner.currentlyEquiped.GetRangedWeapon();
            if (originalRangeItem != null)
            {
                result = originalRangeItem.GetAvgDamage(weaponOwner, weaponOwner.GetFixedModifiers(FixedModifierType.RangeDamageModifier)) * GetRangeDamageModifier(weaponOwner);
            }
        }
        else
        {
            Staff staff = weaponOwner.currentlyEquiped.GetStaffAttackingItem();
            if (staff != null)
            {
                // Staff damage adds weapon-affinity bonuses onto a base of 1, taken from modifiers
                // that are weapon-damage modifiers and apply to this staff. The staff's own
                // average is requested without fixed damage modifiers.
                HashSet<IModifier> changeWepDamageModifiers = weaponOwner.GetFixedModifiers(FixedModifierType.WeaponAffinity);
                float wepAffinityMod = 1f;
                foreach (IModifier weaponSpecialModifier in changeWepDamageModifiers)
                {
                    if (weaponSpecialModifier is IWeaponDamageModifier && (weaponSpecialModifier as IWeaponSpecific).AppliesToWeaponType(staff))
                    {
                        wepAffinityMod += (weaponSpecialModifier as IWeaponDamageModifier).GetWeaponDamageModifier(weaponOwner);
                    }
                }
                result = staff.GetAvgDamage(weaponOwner, null) * GetStaffDamageModifier(weaponOwner) * wepAffinityMod;
            }
        }
        return result;
    }

    /// <summary>
    /// Melee damage multiplier from strength times the fate rate, with cap 4 and base reduction
    /// 0.45. Rating 0 gives 0.55, which is raised to 0.6. Rating 90 gives 1 + 2 - 0.45 = 2.55, and
    /// large ratings approach 4.55.
    /// </summary>
    public static float GetMeleeDamageModifier(Entity entity)
    {
        float rating = Mathf.Max(0, entity.GetCurrentAttributes().strength);
        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);
        float meleeRating = fateInfluence * rating;
        return Mathf.Max(0.6f, 1 + (meleeRating / (meleeRating + MELEE_STR_DMG_INFLUENCE_FACTOR)) * MELEE_STR_DMG_INFLUENCE_CAP - MELEE_STR_DMG_BASE_REDUCTION);
    }

    #endregion

    #region Trap_Spotting


    /// <summary>
    /// Trap-spotting chance r / (r + 25000). The large factor keeps it small: a rating of 40 gives
    /// about 0.0016, and it takes a rating of 25000 to reach one half.
    /// </summary>
    public static float GetTrapSpottingChance(Entity actor)
    {
        float rating = GetTrapSpottingRating(actor);

        float baseChance = rating / (rating + TRAP_SPOTTING_FACTOR);
        return baseChance;
    }

    /// <summary>
    /// Perception counts twice against intelligence once, scaled by the fate rate, plus a 0.01
    /// base, never below 0. Intelligence 10 and perception 15 at fate 0 give 0.01 + 40 = 40.01.
    /// perceptionInfluence is fixed at 1.
    /// </summary>
    public static float GetTrapSpottingRating(Entity actor)
    {
        int perception = actor.GetCurrentAttributes().perception;
        int commonSense = actor.GetCurrentAttributes().intelligence;
        float fateInfluence = GetFateRateInfluence(actor.GetCurrentAttributes().fate);
        float perceptionInfluence = 1;
        float rating = Mathf.Max(0, BASE_TRAP_SPOTTING_RATING + fateInfluence * (commonSense + perception * 2) * perceptionInfluence);
        return rating;
    }

    #endregion

    #region Magic_resistance
    /// <summary>
    /// Magic resistance share r / (r + 30) * 0.95, so it approaches 0.95. GetDamageTypeResistance
    /// adds it for every non-physical damage type.
    /// </summary>
    private static float GetNonePhysicalResistance(Entity actor)
    {
        float rating = GetNonePhysicalResistanceRating(actor);
        float baseChance = (rating / (rating + MAGIC_RESISTANCE_FACTOR)) * MAGIC_RESISTANCE_CAP;

        return baseChance;
    }

    /// <summary>
    /// The rating uses intelligence, or constitution as soon as any magic-resistance modifier
    /// reports UsesConstitution. It is that stat times the fate rate, the modifiers' multiplicative
    /// value and 1/20. Intelligence 60 at fate 0 with multiplier 1 gives 3, and so a resistance of
    /// 3 / 33 * 0.95 ≈ 0.086.
    /// </summary>
    public static float GetNonePhysicalResistanceRating(Entity actor)
    {
        HashSet<IModifier> antiSpellTraining = actor.GetFixedModifiers(FixedModifierType.MagicResistanceModifier);

        bool usesConstitution = false;
        if (antiSpellTraining != null)
        {
            foreach (AbstractAntiMagicTraining antiMagicTraining in antiSpellTraining)
            {
                if (antiMagicTraining.UsesConstitution())
                {
                    usesConstitution = true;
                    break;
                }
            }
        }

        int magicResistanceStatPoints = actor.GetCurrentAttributes().intelligence; //else

        if (usesConstitution)
        {
            magicResistanceStatPoints = actor.GetCurrentAttributes().constitution;
        }

        float fateInfluence = GetFateRateInfluence(actor.GetCurrentAttributes().fate);

        float regisanceMultiplier = ModifiersUtils.GetValueToMultiply(actor, antiSpellTraining);
        float rating = fateInfluence * magicResistanceStatPoints * regisanceMultiplier * MAGIC_RESISTANCE_FLATTENING;
        return rating;


    }


    #endregion

    #region summons
    /// <summary>
    /// Level of a summoned creature relative to its caster. Without a caster it is the current
    /// level's highest enemy level plus the spell level.
    /// </summary>
    public static int GetSummonLevel(Entity spellCaster, int spellLevel)
    {
        if (spellCaster == null)
        { //editor
            return GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().enemiesLvlRange.to + spellLevel;
        }

        // The influence is a sixth of the spell power influence, plus a third of the spell level,
        // plus 1. Spell power influence 0 and spell level 1 give about 1.333, and 1.333 / 2.033 *
        // 1.5 ≈ 0.98 of a level 10 caster rounds to 10. The result stays below 1.5 times the
        // caster's level.
        float spellPowerInfluence = 0.5f * GetSpellPowerInfluence(spellCaster) / 3f + (spellLevel / 3.0f) + 1;
        float summonLevel = (spellPowerInfluence / (spellPowerInfluence + SUMMON_LEVEL_FACTOR)) * MAX_SUMMON_LEVEL_RELATIVE_TO_SUMMONER * spellCaster.level;
        return Mathf.RoundToInt(summonLevel);
    }
    #endregion

    #region Spell_power
    /// <summary>
    /// Spell power influence shifted by 1 so it can serve directly as a multiplier: an influence of
    /// 2.5 gives 3.5.
    /// </summary>
    public static float GetSpellPowerModifier(Entity actor)
    {
        return GetSpellPowerInfluence(actor) + 1f;
    }
    /// <summary>
    /// Returns 1 point of structural damage with chance (5 - influence) / 25, otherwise 0.
    /// Influence 0 gives 0.2, 2.5 gives 0.1, and an influence of 5 or more gives no damage.
    /// </summary>
    public static int GetSummonStructuralDmg(float summonerSpellPowerInfluence)
    {
        if (UnityEngine.Random.value < (SPELL_POWER_CAP - summonerSpellPowerInfluence) / (SPELL_POWER_CAP * BASE_TICKS_BEFORE_SUMMON_TAKES_DMG))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// The rating is spell power times the fate rate. It becomes r / (r + 150) times a cap of 5
    /// scaled by the multiplicative cap modifiers, then times 1 plus the additive influence
    /// modifiers. Spell power 150 at fate 0 without modifiers gives 150 / 300 * 5 = 2.5. A null
    /// actor gets a fixed 0.5, and an active quicken effect replaces the whole calculation with its
    /// own value.
    /// </summary>
    public static float GetSpellPowerInfluence(Entity actor)
    {
        if (actor == null)
        {
            return 0.5f;
        }

        QuickenSpellEffect quickenSpell = actor.GetTemporalModifier(TemporalModifierType.QuickenSpell, ModifierId.QuickenSpell) as QuickenSpellEffect;

        if (quickenSpell != null)
        {
            return quickenSpell.GetSpellPowerInfluence();
        }

        float calculatedSpellPowerToAdd = 1 + ModifiersUtils.GetValueToAddForFloats(actor, actor.GetTemporalModifiers(TemporalModifierType.ChangeSpellPowerInfluenceMultiplicative));
        float calculatedSpellPowerCap = ModifiersUtils.GetValueToMultiply(actor, actor.GetTemporalModifiers(TemporalModifierType.ChangeMaxSpellPowerInfluenceCapMultiplicative));
        float fateinfluence = GetFateRateInfluence(actor.GetCurrentAttributes().fate);
        float spellPowerRaw = actor.GetCurrentAttributes().spellPower * fateinfluence;
        float result = spellPowerRaw / (spellPowerRaw + SPELL_POWER_FACTOR) * (SPELL_POWER_CAP * calculatedSpellPowerCap);
        return result * calculatedSpellPowerToAdd;
    }

    #endregion

    #region spell_critical
    /// <summary>
    /// Rolls a spell critical and shows the crit text on the actor when it succeeds. A null actor
    /// can still crit, using the fixed chance from GetSpellCriticalChance, and shows no text.
    /// </summary>
    public static bool SpellWasCritical(Entity actor)
    {
        if (UnityEngine.Random.value < GetSpellCriticalChance(actor))
        {
            if (actor != null)
            {
                actor.uiDynamicWorldTextGroup.InformSpellCrit();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The rating is twice intelligence plus perception, times the fate rate and the multiplicative
    /// crit modifiers. It is squashed as r / (r + 800) * 0.8, then raised by flat crit effects and
    /// capped at 1. Intelligence 50 and perception 20 at fate 0 give 120 / 920 * 0.8 ≈ 0.104. A
    /// null actor gets 0.15.
    /// </summary>
    public static float GetSpellCriticalChance(Entity actor)
    {
        if (actor == null)
        {
            return 0.15f;
        }
        int intelligence = actor.GetCurrentAttributes().intelligence;
        int perception = actor.GetCurrentAttributes().perception;
        float fateInfluence = GetFateRateInfluence(actor.GetCurrentAttributes().fate);
        float magicalCritRatingModifier = ModifiersUtils.GetValueToMultiply(actor, actor.GetFixedModifiers(FixedModifierType.MagicalCritRatingModifier));

        float rating = fateInfluence * (2 * intelligence + perception) * magicalCritRatingModifier;
        float baseChance = rating / (rating + SPELL_CRIT_FACTOR) * SPELL_CRIT_CAP;
        return AddUniversalFlatCriticalChanceModifiers(actor, baseChance);
    }
    #endregion

    #region mana_regen
    /// <summary>
    /// Equipment weight allowed before mana regeneration is penalized: 35 plus one fiftieth of the
    /// carrying cap, so 38 for a cap of 150.
    /// </summary>
    public static float GetEquipedManaRegenArmorThreashhold(Entity e)
    {
        return ARMOR_MITIGATION_MANA_REGEN_THRESHOLD_BASE + e.GetMaxWeight() * ARMOR_MITIGATION_MANA_REGEN_THRESHOLD;
    }

    /// <summary>
    /// Share of mana regeneration lost to heavy equipment, from 0 to 1. Nothing is lost at or below
    /// the threshold. Just above it the penalty jumps to about 0.3, because it is 0.3 times weight
    /// over threshold. Twice the threshold costs 0.6, and from 10/3 times the threshold
    /// regeneration stops.
    /// </summary>
    public static float GetManaRegenArmorPenalty(Entity e)
    {
        if (e.GetEquipementWeight() > GetEquipedManaRegenArmorThreashhold(e))
        {
            float weight = e.GetEquipementWeight();

            float percentArmorPenalty = weight / GetEquipedManaRegenArmorThreashhold(e);

            return Mathf.Min(1, Mathf.Max(0, percentArmorPenalty * ARMOR_MITIGATION_MANA_REGEN_MULTIPLIER));
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Intelligence / 45 is passed through (sqrt(8x + 1) - 1) / 2, which solves n(n + 1) / 2 = x,
    /// so each further unit of regeneration needs more intelligence than the last. Intelligence 45
    /// gives 1 and 135 gives 2, before the 0.65 factor. The multiplier is the fixed multiplicative
    /// modifiers plus the item ChangeMPRegen additions, and the armor penalty removes its share at
    /// the end.
    /// </summary>
    public static float GetRawManaRegen(Entity e)
    {
        int intelligence = e.GetCurrentAttributes().intelligence;
        float multiplyer = ModifiersUtils.GetValueToMultiply(e, e.GetFixedModifiers(FixedModifierType.ChangeManaRegenMultiplicative));
        foreach (Dictionary<ModifierType, HashSet<IModifier>> itemModifier in e.itemModifiersByItemUniqueIdAndType.Values)
        {
            if (itemModifier.ContainsKey(TemporalModifierType.ChangeMPRegen))
            {
                multiplyer += ModifiersUtils.GetValueToAddForFloats(e, itemModifier[TemporalModifierType.ChangeMPRegen]);
            }
        }

        float result = (((Mathf.Sqrt(8 * (intelligence / MANA_REGEN_SCALE) + 1)) - 1) / 2) * MANA_REGEN_FACTOR * multiplyer;
        return result * (1 - GetManaRegenArmorPenalty(e));
    }

    /// <summary>
    /// Mana counterpart of GetHPRegen. It uses the same fate doubling with factor 200, healthiness
    /// multiplier and stochastic rounding, but has no low-health boost and no boss reduction.
    /// </summary>
    public static int GetManaRegen(Entity e)
    {
        HealthinessLevel.Id healthinessLevel = HealthinessLevel.GetCurrentHealthinessLevel(e.GetCurrentHealthinessAmount());
        float result = GetRawManaRegen(e);
        int fate = e.GetCurrentAttributes().fate;
        float fateDoublingChance = (fate / (fate + MANA_DBL_REGEN_FACTOR));
        if (UnityEngine.Random.value < fateDoublingChance)
        {
            result *= 2;
        }
        result *= HealthinessLevelRegenModifier(healthinessLevel);
        //rounding and random affinity to round somewhat differently
        float currentMPREgenAmount = Mathf.Floor(result);
        float currentMPRegenDecimalPoint = result - currentMPREgenAmount;
        if (UnityEngine.Random.value < currentMPRegenDecimalPoint)
        {
            currentMPRegenDecimalPoint = 1f;
        }
        else
        {
            currentMPRegenDecimalPoint = 0f;
        }
        int mpRegen = Mathf.RoundToInt(currentMPRegenDecimalPoint + currentMPREgenAmount);
        return mpRegen;
    }


    /// <summary>
    /// Mana gained on level-up. For a single level the dice are rolled once and scaled by 1 plus
    /// the intelligence influence. For several levels the dice average is multiplied by the level
    /// count, and the influence comes from the pooled attributes passed through MultiplyBy with the
    /// square root of the count; four levels pass 2.
    /// </summary>
    public static int GetManaInc(Attributes attributes, Dice[] manaDices, int numToLevel)
    {
        if (numToLevel <= 1)
        { //in most cases

            return Mathf.RoundToInt(Dice.RollSeveral(manaDices) * (1 + ManaPerLevelInfluence(attributes)));
        }
        else
        {
            return Mathf.RoundToInt(Dice.GetAverage(manaDices) * numToLevel * (1 + ManaPerLevelInfluence(Attributes.PoolAttributes(attributes).MultiplyBy(Mathf.Sqrt(numToLevel)))));
        }
    }

    /// <summary>
    /// Bonus r / (r + 200) * 2, where r is intelligence times the fate rate, never negative.
    /// Intelligence 200 at fate 0 gives 1, which doubles the roll in GetManaInc.
    /// </summary>
    public static float ManaPerLevelInfluence(Attributes attributes)
    {
        int intelligence = attributes.intelligence;
        float fateInfluence = GetFateRateInfluence(attributes.fate);
        float rating = fateInfluence * intelligence;
        return Mathf.Max(0, rating / (rating + MANA_PER_LEVEL_FACTOR) * MANA_PER_LEVEL_INFLUENCE_CAP);
    }
    #endregion
    #region hit_points

    /// <summary>
    /// Raw HP gained on level-up, before constitution. An NPC may gain nothing, using its tier's
    /// ignore chance. That single roll covers the whole batch, so a multi-level call then returns 0
    /// for every level. One level rolls the dice, and several use the average times the count.
    /// </summary>
    public static int GetRawHitPointsInc(Entity entity, Dice[] hpDices, int numLevels)
    {
        if (entity != null && entity is NPC)
        {
            NPC theNpc = entity as NPC;
            EntityTier entityTier = theNpc.GetTemplate().entityTier;
            if (UnityEngine.Random.value < entityTier.hpPerLevelIncIgnoreChance)
            {
                return 0;
            }
        }

        if (numLevels <= 1)
        { //in most cases
            return Mathf.RoundToInt(Dice.RollSeveral(hpDices));
        }
        else
        { //it's for initializing the character
            return Mathf.RoundToInt(Dice.GetAverage(hpDices) * numLevels);
        }
    }

    /// <summary>
    /// Constitution multiplier for HP gains: 1 + r / (r + 120) * 3.5, where r is constitution times
    /// the fate rate, and the result is never below 1. Constitution 120 at fate 0 gives 2.75, and
    /// the limit is 4.5.
    /// </summary>
    public static float ConstitutionHitPointsIncrease(Attributes attributes)
    {
        int constitution = attributes.constitution;
        float fateInfluence = GetFateRateInfluence(attributes.fate);
        float rating = fateInfluence * constitution;
        return 1 + Mathf.Max(0, rating / (rating + HP_PER_LEVEL_FACTOR) * HP_PER_LEVEL_INFLUENCE_CAP);
    }
    #endregion

    #endregion

    /// <summary>
    /// Sight radius in tiles; the world map uses 2.5 for everyone. Elsewhere perception above 1
    /// gives log2(perception) + 1.001^perception - 1, and 1 otherwise. NPCs add 2, and fixed
    /// line-of-sight modifiers and temporary vision effects add their changes, with a result of at
    /// least 1. Perception 16 gives 4 + 0.016. The exponential term matters only at high
    /// perception: 1024 gives 10 + 1.78.
    /// </summary>
    public static float GetHitLoSRadius(Entity entity)
    {
        if (GameManager.instance.GetCurrentLevel().IsWorldMap())
        {
            return WORLD_MAP_TILE_RADIUS;
        }

        int perception = entity.GetCurrentAttributes().perception;
        float result = 0;
        float fieldOfViewModifier = ModifiersUtils.GetValueToAdd(entity, entity.GetFixedModifiers(FixedModifierType.ChangeLineOfSight));
        if (entity != null)
        {
            Dictionary<ModifierId, ITemporalModifier> changedVisions = entity.GetTemporalModifiersByType(TemporalModifierType.ChangedVisionEffect);
            foreach (ITemporalModifier tempModifier in changedVisions.Values)
            {
                if (tempModifier is ChangedVisionEffect)
                {
                    fieldOfViewModifier += (tempModifier as ChangedVisionEffect).GetFieldOfViewChange();
                }
            }
        }

        if (perception > 1)
        {
            result = Mathf.Log(perception, 2) + Mathf.Pow(1.001f, perception) - 1f;
        }
        else
        {
            result = 1;
        }

        if (entity is NPC)
        {
            result += 2;
        }

        return Mathf.Max(1, result + fieldOfViewModifier);
    }

    #region Speed

    /// <summary>
    /// Action speed as an integer. The base is 980 plus twice agility, at least 100, scaled by the
    /// caller's modifier and rounded up. It is then multiplied by the fixed speed modifiers plus
    /// item speed additions, each global speed effect, hunger, load and healthiness, and truncated.
    /// The 100 floor applies only to the base, so the final value can fall below it. Agility 10,
    /// modifier 1 and hungry with all else neutral give 1000 * 0.98 = 980.
    /// </summary>
    public static int GetSpeed(Entity e, float modifier)
    {
        Metabolism.HungerLevel hungryLvl = e.race.metabolism.GetCurrentHungryLevel(e.GetCurrentFoodLevel());
        int result = Mathf.Max(MIN_SPEED, BASE_SPEED + e.GetCurrentAttributes().agility * 2);

        result = Mathf.CeilToInt(result * modifier);


        float speedModifier = ModifiersUtils.GetValueToMultiply(e, e.GetFixedModifiers(FixedModifierType.ChangeSpeed));

        foreach (Dictionary<ModifierType, HashSet<IModifier>> itemModifier in e.itemModifiersByItemUniqueIdAndType.Values)
        {
            if (itemModifier != null && itemModifier.ContainsKey(TemporalModifierType.ChangeSpeed))
            {
                speedModifier += ModifiersUtils.GetValueToAddForFloats(e, itemModifier[TemporalModifierType.ChangeSpeed]);
            }
        }

        // Global speed effects multiply the whole modifier, including the item additions summed
        // above, so an effect that halves speed also halves those bonuses.
        if (e.HasTemporalModifier(TemporalModifierType.ChangeGlobalSpeed))
        {
            Dictionary<ModifierId, ITemporalModifier> valuesToMultiply = e.GetTemporalModifiersByType(TemporalModifierType.ChangeGlobalSpeed);

            foreach (ITemporalModifier tempModifier in valuesToMultiply.Values)
            {
                if (tempModifier is IChangeEntitySpeed)
                {
                    speedModifier *= (tempModifier as IChangeEntitySpeed).GetSpeedMultiplicativeChange(e);
                }

            }
        }


        float healthinessLevelMod = HealthinessLevel.GetSpeedModifier(HealthinessLevel.GetCurrentHealthinessLevel(e.GetCurrentHealthinessAmount()), e.entityClass);
        // The cast truncates toward zero instead of rounding: 999.9 becomes 999.
        result = (int)(result * speedModifier * HungryLevelSpeedInfluence(hungryLvl) * WeightEffectOnSpeedModifier(e) * healthinessLevelMod);
        return result;
    }

    /// <summary>
    /// Satiated is neutral. Full and Hungry cost 2% speed, and Bloated and Empty cost 4%. Any other
    /// level logs an error and stays neutral.
    /// </summary>
    private static float HungryLevelSpeedInfluence(Metabolism.HungerLevel hungryLvl)
    {

        if (hungryLvl == Metabolism.HungerLevel.Satiated)
        {
            return 1f;
        }
        else if (hungryLvl == Metabolism.HungerLevel.Bloated)
        {
            return HUNGER_LEVEL_BLOATED_SPEED_MODIFIER;
        }
        else if (hungryLvl == Metabolism.HungerLevel.Full)
        {
            return HUNGER_LEVEL_FULL_SPEED_MODIFIER;
        }
        else if (hungryLvl == Metabolism.HungerLevel.Hungry)
        {
            return HUNGER_LEVEL_HUNGRY_SPEED_MODIFIER;
        }
        else if (hungryLvl == Metabolism.HungerLevel.Empty)
        {
            return HUNGER_LEVEL_EMPTY_SPEED_MODIFIER;
        }
        else
        {
            Debug.LogError("This state should not be reached.");
            return 1f;
        }
    }
    #endregion
    #region General_Formula_Functions

    /// <summary>
    /// Bounded fate share fate / (fate + 200), with negative fate counted as 0, so it lies in [0,
    /// 1): fate 200 gives 0.5. Callers use it as a probability or an extra fraction, unlike the
    /// linear GetFateRateInfluence.
    /// </summary>
    public static float GetFateInfluence(Entity actor)
    {
        int fate = Mathf.Max(0, actor.GetCurrentAttributes().fate);
        float fateInfluence = (fate / (fate + FATE_INFLUENCE_FACTOR));
        return fateInfluence;
    }

    /// <summary>
    /// Linear fate multiplier 1 + fate / 500, with a floor of 0.05. Fate 0 gives 1, fate 100 gives
    /// 1.2, and fate -475 or lower gives 0.05, so even very low fate never zeroes a rating. Nearly
    /// every rating in this class is scaled by it.
    /// </summary>
    public static float GetFateRateInfluence(int fate)
    {
        return System.Math.Max(MIN_FATE_RATE_INFLUENCE, 1f + fate * FATE_RATE_INFLUENCE_MODIFIER);
    }

    #endregion
    #region Dodge
    /// <summary>
    /// Spell attacks get harder to dodge by half a step per spell level above 1: level 1 uses a
    /// difficulty of 1, and level 3 uses 2.
    /// </summary>
    public static bool GetSpellDodgeSuccessfullAndInform(Entity entity, Entity atacker, int spellLevel)
    {
        return GetDodgeSuccessfullAndInform(entity, atacker, 1 * ((spellLevel - 1) * SPELL_LEVEL_DODGING_DIFFICULTY + 1));
    }

    public static bool GetDodgeSuccessfullAndInform(Entity entity, Entity atacker)
    {
        return GetDodgeSuccessfullAndInform(entity, atacker, 1);
    }

    /// <summary>
    /// Resolves a dodge and its side effects. An invisible attacker doubles the difficulty (1 /
    /// 0.5). A successful dodge shows text and plays the dodge sound at the defender's tile. After
    /// that, an invisible defender gets a separate 50% chance to turn the attack into a miss
    /// whatever the dodge roll was, so both messages can appear. Any success then triggers every
    /// item effect that gives energy on a dodge or miss.
    /// </summary>
    public static bool GetDodgeSuccessfullAndInform(Entity entity, Entity atacker, float dodgeDificultyMultiplier)
    {
        if (atacker != null && atacker.IsInvisible())
        { //invisible monsters have increased dodge difficulty, because e need to take into account element of surprise as well
            dodgeDificultyMultiplier *= 1 / INVISIBILITY_MISS;
        }

        bool dodgeRollResults = UnityEngine.Random.Range(0f, 1f) < GetDodgeChance(entity, atacker, dodgeDificultyMultiplier, false);
        if (dodgeRollResults)
        {
            entity.uiDynamicWorldTextGroup.InformDodged(atacker);
            GameManager.instance.audioManager.PlayRandomSFXAt(new AudioClip[] { GameManager.instance.audioManager.gameStaticSounds.dodgeSound }, entity.tile);
        }
        if (entity.IsInvisible() && UnityEngine.Random.Range(0f, 1f) < INVISIBILITY_MISS)
        {
            entity.uiDynamicWorldTextGroup.InformMissed(atacker);
            dodgeRollResults = true;
        }

        if (dodgeRollResults)
        {
            List<IModifier> givesEnergyOnDodgeItems = entity.GetItemModifiers(TemporalModifierType.GiveEnergyOnDodgeOrMiss);
            foreach (GiveEnergyOnDodgeOrMissEffect mod in givesEnergyOnDodgeItems)
            {
                mod.OnMissOrDodge(entity);
            }
        }

        return dodgeRollResults;
    }


    /// <summary>
    /// Dodge chance against no particular attacker, at normal difficulty, outside traps.
    /// </summary>
    public static float GetDodgeChance(Entity entity)
    {
        return GetDodgeChance(entity, null, 1f, false);
    }

    /// <summary>
    /// The defender's agility is set against the attacker's perception, each scaled by its owner's
    /// fate rate and raised to the 0.15 power. With no attacker, perception and fate come from the
    /// level's danger, at 1.5 and 0.5 per danger level, rounded. Objects never dodge. The
    /// defender's rating is divided by the difficulty multiplier before the comparison.
    /// </summary>
    public static float GetDodgeChance(Entity entity, Entity attacker, float dodgeDificultyMultiplier, bool isTrap)
    {
        if (entity.entityTier == EntityTier.Object)
        {
            return 0;
        }

        int perception = attacker == null ? Mathf.RoundToInt(GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel * DODGE_PERCEPTION_STAT_BY_DANGER_LEVEL) : Mathf.Max(1, attacker.GetCurrentAttributes().perception);
        float perceptionFateInfluence = GetFateRateInfluence(attacker == null ? Mathf.RoundToInt(GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel * DODGE_FATE_STAT_BY_DANGER_LEVEL) : attacker.GetCurrentAttributes().fate);

        int agillity = Mathf.Max(1, entity.GetCurrentAttributes().agility);
        float agillityFateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);

        float fateInfluence2 = 1 / dodgeDificultyMultiplier;

        float flatDodgeModifier = 0;
        HashSet<IModifier> flatDodgeChanceModifiers = entity.GetFixedModifiers(FixedModifierType.ImprovedReflexes);
        if (flatDodgeChanceModifiers != null)
        {
            foreach (IChangeFlatDodge dodgeMod in flatDodgeChanceModifiers)
            {
                flatDodgeModifier += dodgeMod.GetDodgeModifier();
            }
        }
        if (isTrap)
        {
            flatDodgeChanceModifiers = entity.GetFixedModifiers(FixedModifierType.ImprovedReflexes);
            if (flatDodgeChanceModifiers != null)
            {
                foreach (IChanceFlatTrapDodgeChance dodgeMod in flatDodgeChanceModifiers)
                {
                    flatDodgeModifier += dodgeMod.GetTrapDodgeChanceModifier();
                }
            }
        }

        float ratingDefensyve = Mathf.Max(0, Mathf.Pow(agillity * agillityFateInfluence, DODGE_ROOT_POWER)) * fateInfluence2;
        float ratingOffensive = Mathf.Max(0, Mathf.Pow(perception * perceptionFateInfluence, DODGE_ROOT_POWER));

        // The contest term is 1 - (1 + offense) / (1 + 1.1 * defense), floored at 0, times 0.95.
        // Agility and perception 20 at fate 0 both rate 20^0.15 ≈ 1.567, giving 1 - 2.567 / 2.724
        // ≈ 0.058; times 0.95 plus the 0.001 base, that is ≈ 0.056. At difficulty 2 the defense
        // halves to 0.78 and the term drops to 0, leaving 0.001 plus flat modifiers.
        float sum = flatDodgeModifier + BASE_DODGE_CHANCE + Math.Max(0, 1 - ((1 + ratingOffensive) / (1 + ratingDefensyve * DODGE_DEFENDER_MULTIPLIER))) * DODGE_CAP;

        foreach (ITemporalModifier donneTo in entity.GetTemporalModifiers(TemporalModifierType.ChangeFlatDodgeChance))
        {
            if (donneTo is IChangeFlatDodgeChance)
            {
                sum += (donneTo as IChangeFlatDodgeChance).GetFlatDodgeChanceChange(entity);
            }
            else
            {
                Debug.LogError("modifieris should inherit IChangeFlatDodgeChance");
            }

        }
        // The final chance is clamped between 0.001 and 0.951, so flat effects cannot move it
        // outside that range.
        return Math.Max(BASE_DODGE_CHANCE, Math.Min(sum, DODGE_CAP + BASE_DODGE_CHANCE));
    }
    #endregion
    #region Hit
    // return the value of each weapon ranged strike - true is hit
    public static List<bool> RangeHitSuccesfull(Entity atacker, Entity target, float toHitModifier)
    {
        // The list holds only the single equipped ranged weapon, so the result has one entry.
        // Object targets are hit without a roll.
        List<bool> result = new List<bool>();
        List<RangedWeapon> weaponsList = new List<RangedWeapon>();
        weaponsList.Add(atacker.currentlyEquiped.GetRangedWeapon());
        foreach (RangedWeapon wep in weaponsList)
        {
            if (target.entityTier.id != EntityTier.Id.Object)
            {
                result.Add(UnityEngine.Random.Range(0f, 1f) < GetRangeHitChance(atacker, target, wep, toHitModifier));
            }
            else
            {
                result.Add(true);
            }
        }
        return result;
    }

    /// <summary>
    /// The rating is agility times the fate rate plus ten times the weapon's and ammo's to-hit
    /// bonuses. It is scaled by 1 plus weapon affinity, floored at 0.15, then multiplied by the
    /// caller's modifier, and the chance is r / (r + 4). Agility 12 at fate 0 with no bonuses gives
    /// 12 / 16 = 0.75, and each point of ammo bonus adds 10 to the rating. Target effects on ranged
    /// miss chance multiply the result before the shared target adjustments.
    /// </summary>
    public static float GetRangeHitChance(Entity entity, Entity target, RangedWeapon weapon, float toHitModifier = 1)
    {
        int agillity = entity.GetCurrentAttributes().agility;
        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);
        float toHitWeaponModifier = 1 + GetToHitAffinityModifier(entity, weapon);
        int damagemodify = 0;
        Ammo currentamo = entity.currentlyEquiped.GetAmmo();
        if (currentamo != null)
        {
            damagemodify += currentamo.GetPlusToHitRating();
        }
        float rating = Mathf.Max((agillity * fateInfluence + (weapon.GetToHitModifier() + damagemodify) * RANGE_FLAT_HIT_RATING_MULT) * toHitWeaponModifier, MIN_RANGE_HIT_RATING) * toHitModifier;
        float baseChance = rating / (rating + RANGE_HIT_FACTOR) * RANGE_HIT_CAP;

        baseChance = Mathf.Max(0, baseChance);

        if (target != null)
        {
            HashSet<IModifier> rangedMissModifiers = target.GetTemporalModifiers(TemporalModifierType.ChangeRangeMissChance);
            if (rangedMissModifiers != null)
            {
                foreach (IChangeRangedMissChance rangedMiss in rangedMissModifiers)
                {
                    baseChance *= rangedMiss.GetRangeMissChanceModifier();
                }
            }
        }



        baseChance = GetMeleeAndRangedToHitChanceAdditiveMod(target, baseChance);

        return baseChance;
    }

    /// <summary>
    /// Target-side adjustments shared by melee and ranged hit chances. Vision effects on the target
    /// subtract their miss-chance change, and an invisible target leaves only 20% of the chance.
    /// Item miss modifiers then scale the remaining miss chance multiplicatively, and the result is
    /// clamped to [0, 1].
    /// </summary>
    private static float GetMeleeAndRangedToHitChanceAdditiveMod(Entity target, float currentHitChance)
    {
        if (target != null)
        {
            HashSet<IModifier> additiveToHitModifiers = target.GetTemporalModifiers(TemporalModifierType.ChangedVisionEffect);
            if (additiveToHitModifiers != null)
            {
                foreach (ChangedVisionEffect varyingHitChance in additiveToHitModifiers)
                {
                    currentHitChance -= varyingHitChance.GetMissChanceChange();
                }
            }

            if (target.IsInvisible())
            {
                currentHitChance *= (1 - INVISIBLE_MISS_CHANCE);
            }

            List<IModifier> hitMultiplyAdditivelyModifiers = target.GetItemModifiers(TemporalModifierType.ChangeMissChance);
            //basically the idea behind it, is that ceramic heart bellow makes it possible to miss at 100% -
            //but is there are several items like belows, it sums it up additivly because they should cover different situations and different damage types
            if (hitMultiplyAdditivelyModifiers != null)
            {
                // The miss chance is 1 - hit, and each item value multiplies it. Hit 0.7 with one
                // value of 2 gives a miss of 0.6 and a hit of 0.4. A second 2 makes the miss 1.2,
                // so the hit clamps to 0. A hit chance of exactly 1 has no miss chance to scale,
                // so these items cannot lower it.
                float toReverseHitChanceModifier = 1 - currentHitChance;
                foreach (IValueModifier<float> hitChancedereaser in hitMultiplyAdditivelyModifiers)
                {
                    toReverseHitChanceModifier *= hitChancedereaser.GetModifierValue(target);
                }
                currentHitChance = 1 - toReverseHitChanceModifier;
            }
        }
        return Mathf.Min(Mathf.Max(0, currentHitChance), 1);
    }


    /// <summary>
    /// Sum of to-hit bonuses from weapon-affinity modifiers that are hit modifiers and apply to
    /// this weapon; 0 when none match.
    /// </summary>
    private static float GetToHitAffinityModifier(Entity weaponOwner, Weapon weapon)
    {
        float result = 0;
        HashSet<IModifier> wepAffinityModifiers = weaponOwner.GetFixedModifiers(FixedModifierType.WeaponAffinity);
        foreach (IModifier weaponSpecialModifier in wepAffinityModifiers)
        {
            if (weaponSpecialModifier is IWeaponHitModifier && (weaponSpecialModifier as IWeaponSpecific).AppliesToWeaponType(weapon))
            {
                result += (weaponSpecialModifier as IWeaponHitModifier).GetWeaponHitModifier();
            }
        }
        return result;
    }

    /// <summary>
    /// One hit roll per weapon. A null list means every equipped melee attacking item. Object
    /// targets are hit without rolling, and an empty list gives an empty result.
    /// </summary>
    public static List<bool> MeleeHitSuccesfull(Entity atacker, Entity target, List<Weapon> weapons, float toHitMod)
    {
        List<bool> result = new List<bool>();
        if (weapons == null)
        {
            weapons = atacker.currentlyEquiped.GetMeleeAttackingItems();
        }
        foreach (Weapon wep in weapons)
        {
            if (target.entityTier.id != EntityTier.Id.Object)
            {
                result.Add(UnityEngine.Random.Range(0f, 1f) < GetMeleeHitChance(atacker, target, wep, toHitMod));
            }
            else
            {
                result.Add(true);
            }
        }
        return result;
    }

    /// <summary>
    /// The rating is log base 1.9 of strength times the fate rate, plus the weapon's to-hit bonus,
    /// scaled by 1 plus affinity and by healthiness. It is floored at 0.1 and multiplied by the
    /// caller's modifier, and the chance is r / (1 + r). Strength 19 at fate 0 gives log1.9 19 ≈
    /// 4.59 and a chance of about 0.82. Strength 1 gives a log of 0, leaving only the weapon bonus.
    /// After the shared target adjustments the chance is never below 0.08, even against invisible
    /// targets.
    /// </summary>
    public static float GetMeleeHitChance(Entity entity, Entity target, Weapon weapon, float toHitMod = 1)
    {
        int strength = entity.GetCurrentAttributes().strength;
        float toHitModifier = GetFateRateInfluence(entity.GetCurrentAttributes().fate);

        float healthinessLevelModifier = HealthinessLevel.GetMeleeToHitModifierRating(HealthinessLevel.GetCurrentHealthinessLevel(entity.GetCurrentHealthinessAmount()), entity.entityClass);

        float toHitWeaponModifier = (1 + GetToHitAffinityModifier(entity, weapon)) * healthinessLevelModifier;

        float rating = Mathf.Max((Mathf.Log(strength, HIT_LOG_BASE) * toHitModifier + weapon.GetToHitModifier()) * toHitWeaponModifier, MIN_HIT_RATING) * toHitMod;
        float meleeHitDefenceRating = 1 - (1 / (1 + rating));
        meleeHitDefenceRating = GetMeleeAndRangedToHitChanceAdditiveMod(target, meleeHitDefenceRating);
        return Mathf.Max(meleeHitDefenceRating, HIT_CHANCE_MIN);
    }
    #endregion
    #region Defence_against_attacks

    /// <summary>
    /// Rolls a block against GetBlockChance. Without a shield the chance is 0, so this returns
    /// false.
    /// </summary>
    public static bool HitWasBlocked(Entity entity)
    {
        return UnityEngine.Random.Range(0f, 1f) < GetBlockChance(entity);
    }

    /// <summary>
    /// The rating is half of strength, times the fate rate, times (block value * temporary
    /// multipliers)^1.1, times the fixed block modifiers, and is at least 0.02. The chance is 0.18
    /// + r / (r + 400) * 0.82, so it starts at 0.18 and stays below 1. Strength 20 and block value
    /// 10 at fate 0 give 10 * 10^1.1 ≈ 125.9, so the chance is 0.18 + 0.239 * 0.82 ≈ 0.376.
    /// </summary>
    public static float GetBlockChance(Entity entity)
    {
        Shield shield = entity.currentlyEquiped.GetBlockingItem();
        if (shield == null)
        {
            return 0;
        }

        int strength = entity.GetCurrentAttributes().strength;
        float shieldModifier = 1;
        HashSet<IModifier> changeShieldBlockValueMultiplicative = entity.GetTemporalModifiers(TemporalModifierType.ChangeTotalShieldBlockValueMultiplicative);
        foreach (IModifier modifier in changeShieldBlockValueMultiplicative)
        {
            if (modifier is IChangeTotalBlockValueMultiplicative)
            {
                shieldModifier *= (modifier as IChangeTotalBlockValueMultiplicative).GetShieldBlockValueChange();
            }
        }

        float tempReflexRating = Mathf.Pow(shield.GetBlockValue(entity) * shieldModifier, BLOCK_VALUE_EXP);
        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);
        float m = ModifiersUtils.GetValueToMultiply(entity, entity.GetFixedModifiers(FixedModifierType.BlockRatingModifier));
        float rating = Mathf.Max(MIN_BLOCK_RATING, strength / 2f * fateInfluence * tempReflexRating * m);

        float finalReflexRating = MIN_BLOCK + rating / (rating + BLOCK_RATING_FACTOR) * BLOCK_CAP;

        return finalReflexRating;
    }


    #region Critical_Damage

    /// <summary>
    /// Staff criticals reuse the spell critical roll and its crit text.
    /// </summary>
    public static bool WasStaffCritical(Entity actor)
    {
        return SpellWasCritical(actor);
    }

    public static bool WasPhysicalCritical(Entity entity, Entity target, Weapon w, float critChanceModifier)
    {
        return UnityEngine.Random.Range(0f, 1f) < GetCritChance(entity, target, w, critChanceModifier);
    }

    /// <summary>
    /// The affinity factor is the fixed crit multipliers times the caller's modifier.
    /// Weapon-specific crit bonuses are added after that scaling. The factor is then multiplied by
    /// the target's enemy crit modifiers and by 1 plus the weapon's own crit bonus. The rating is
    /// 0.01 plus log base 3 of (2 * agility + perception) * 0.3, times affinity, fate rate and
    /// 0.025, and the chance is r / (r + 1) * 0.9 plus flat effects. Agility and perception 15 give
    /// log3 13.5 ≈ 2.37, a rating of ≈ 0.069 and a chance of ≈ 0.058.
    /// </summary>
    public static float GetCritChance(Entity entity, Entity target, Weapon w, float critChanceModifier = 1)
    {
        int agillity = entity.GetCurrentAttributes().agility;
        int perception = entity.GetCurrentAttributes().perception;
        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);

        float affinityCritRating = ModifiersUtils.GetValueToMultiply(entity, entity.GetFixedModifiers(FixedModifierType.PhysicalCritRatingModifier)) * critChanceModifier;
        HashSet<IModifier> wepAffinityModifiers = entity.GetFixedModifiers(FixedModifierType.WeaponAffinity);
        if (w != null)
        {
            foreach (IModifier weaponSpecialModifier in wepAffinityModifiers)
            {
                if (weaponSpecialModifier is IWeaponCritModifier && (weaponSpecialModifier as IWeaponSpecific).AppliesToWeaponType(w))
                {
                    affinityCritRating += (weaponSpecialModifier as IWeaponCritModifier).GetWeaponCritModifier();
                }
            }
        }
        if (target != null)
        {
            // The target's EnemyCritRatingModifier set is evaluated with the attacker as the
            // entity argument.
            affinityCritRating *= ModifiersUtils.GetValueToMultiply(entity, target.GetFixedModifiers(FixedModifierType.EnemyCritRatingModifier));
        }
        if (w != null)
        {
            affinityCritRating *= (1 + w.GetToCritChanceModifier());
        }
        // When (2 * agility + perception) * 0.3 drops below 1, the log turns negative and can pull
        // the rating down to its floor of 0. The inner floor of 0.01 keeps the log finite.
        float rating = Mathf.Max(0, BASE_CRIT_RATING + Mathf.Log(Mathf.Max(0.01f, (agillity * 2 + perception) * 0.3f), CRIT_LOG_BASE) * affinityCritRating * fateInfluence * CRIT_CONST_MULTIPLIER);
        float baseChance = (1 - 1 / (rating + 1)) * CRIT_CAP;

        return AddUniversalFlatCriticalChanceModifiers(entity, baseChance);
    }

    /// <summary>
    /// Adds every flat critical chance effect on the entity and caps the total at 1. No lower clamp
    /// is applied.
    /// </summary>
    private static float AddUniversalFlatCriticalChanceModifiers(Entity entity, float critChance)
    {
        float toAdd = 0;
        Dictionary<ModifierId, ITemporalModifier> addMods = entity.GetTemporalModifiersByType(TemporalModifierType.FlatChangeCriticalChance);
        foreach (ITemporalModifier modifier in addMods.Values)
        {
            if (modifier is FlatChangeCriticalChanceEffect)
            {
                toAdd += (modifier as FlatChangeCriticalChanceEffect).GetModifierValue();
            }
        }
        return Mathf.Min(1, critChance + toAdd);
    }

    /// <summary>
    /// Physical crit damage bonus: the square root of agility (at least 0.01) times the fate rate,
    /// times 0.03, added to the entity's base. Agility 100 at fate 0 adds 0.3.
    /// </summary>
    public static float GetPhysicalCritModifier(Entity entity)
    {
        int agillity = entity.GetCurrentAttributes().agility;
        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);
        float rating = Mathf.Max(0, Mathf.Pow(Mathf.Max(0.01f, agillity) * fateInfluence, PHYSICAL_CRIT_DMG_ROOT) * PHYSICAL_CRIT_DMG_CONST_MULTIPLIER);
        return rating + entity.GetBasePhysicalCriticalModifier();
    }
    /// <summary>
    /// Magical counterpart, using intelligence with the same root and factor: intelligence 25 at
    /// fate 0 adds 0.15.
    /// </summary>
    public static float GetMagicalCritModifier(Entity entity)
    {
        int intelligence = entity.GetCurrentAttributes().intelligence;
        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);
        float rating = Mathf.Max(0, Mathf.Pow(Mathf.Max(0.01f, intelligence) * fateInfluence, MAGICAL_CRIT_DMG_ROOT) * MAGICAL_CRIT_DMG_CONST_MULTIPLIER);
        return rating + entity.GetBaseMagicalCriticalModifier();
    }

    #endregion
    /// <summary>
    /// Rolls whether armor covers the hit, using the coverage from GetEntityArmorCoverage.
    /// </summary>
    public static bool HitWasCoveredByArmor(Entity entity)
    {
        return UnityEngine.Random.Range(0f, 1f) < GetEntityArmorCoverage(entity);
    }

    /// <summary>
    /// Coverage is the equipment's coverage times every temporary coverage multiplier, capped at 1.
    /// </summary>
    public static float GetEntityArmorCoverage(Entity entity)
    {
        float coverageModifier = 1;
        HashSet<IModifier> modifiers = entity.GetTemporalModifiers(TemporalModifierType.ChangeTotalArmorCoverageMultiplicative);
        foreach (IModifier modifier in modifiers)
        {
            if (modifier is IChangeTotalArmorCoverageMultiplicative)
            {
                coverageModifier *= (modifier as IChangeTotalArmorCoverageMultiplicative).GetArmorCoverageChange();
            }
        }
        return Mathf.Min(1, entity.currentlyEquiped.GetCoverage() * coverageModifier);
    }

    /// <summary>
    /// Applies armor mitigation and rounds. 10 damage at 0.5 mitigation leaves 5, and 1 damage at
    /// 0.6 leaves round(0.4) = 0. Mitigation never exceeds 0.8, so at least 20% of the damage
    /// remains before rounding.
    /// </summary>
    public static int MitigateDamageWithArmor(Entity entity, int damage)
    {
        float finalMitigationRating = GetArmorMitigation(entity);
        return Mathf.Max(0, Mathf.RoundToInt((1 - finalMitigationRating) * damage));
    }

    /// <summary>
    /// Armor points plus the additive temporary modifiers are scaled by every multiplicative one
    /// and rounded. The rating is the square root of armor times the fate rate, doubled, and the
    /// share is r / (r + 40) * 0.8. Armor 100 at fate 0 gives a rating of 20 and a share of 0.267.
    /// Armor 400 gives 40 and 0.4, so four times the armor adds only half again.
    /// </summary>
    public static float GetArmorMitigation(Entity entity)
    {
        int armorPoints = entity.currentlyEquiped.GetArmorPoints();
        HashSet<IModifier> modifiers = new HashSet<IModifier>();
        modifiers.UnionWith(entity.GetTemporalModifiers(TemporalModifierType.ChangeArmorEffectAdditive)); //add all Flat and Percentage modifiers
        armorPoints += ModifiersUtils.GetValueToAdd(entity, modifiers);

        float armorModifier = 1;
        HashSet<IModifier> changeArmor = entity.GetTemporalModifiers(TemporalModifierType.ChangeTotalArmorMultiplicative);
        foreach (IModifier modifier in changeArmor)
        {
            if (modifier is IChangeTotalArmorMultiplicative)
            {
                armorModifier *= (modifier as IChangeTotalArmorMultiplicative).GetArmorChange();
            }
        }
        armorPoints = Mathf.RoundToInt(armorPoints * armorModifier);

        float fateInfluence = GetFateRateInfluence(entity.GetCurrentAttributes().fate);
        float rating = Mathf.Sqrt(fateInfluence * armorPoints) * ARMOR_POINTS_MULT_MOD;
        return Mathf.Max(0, rating / (rating + ARMOR_MITIGATION_FACTOR) * ARMOR_MITIGATION_CAP);
    }
    #endregion
    #region Kicking

    public static int FallToTheFloorEnergyLoss()
    {
        return UnityEngine.Random.Range(MIN_FALL_ENERGY_LOSS, MAX_FALL_ENERGY_LOSS);
    }

    /// <summary>
    /// Chance to fall after kicking empty air: 0.4 times (1 - f * 0.95), where f = fate / (|fate| +
    /// 35) lies in (-1, 1). Fate 35 gives 0.4 * 0.525 = 0.21, fate -35 gives 0.59, and the whole
    /// range is 0.02 to 0.78.
    /// </summary>
    public static float GetChanceToFallWhenKickingTheAir(Entity actor)
    {
        int fate = actor.GetCurrentAttributes().fate;
        float modifier = 1 - (fate / ((fate > 0 ? fate : -fate) + FATE_FALL_FACTOR)) * FATE_MODIFIER_CAP;

        return modifier * BASE_FALL_CHANCE;
    }

    /// <summary>
    /// Same shape for taking damage from the fall, with cap 0.8 and base 0.6. Fate 35 gives 0.36,
    /// and very negative fate approaches 1.08.
    /// </summary>
    public static float GetChanceToGetFallDamage(Entity actor)
    {
        int fate = actor.GetCurrentAttributes().fate;
        float modifier = 1 - (fate / ((fate > 0 ? fate : -fate) + FATE_FALL_DAMAGE_FACTOR)) * FATE_MODIFIER_DAMAGE_CAP;
        return modifier * BASE_FALL_DAMAGE_CHANCE;
    }

    /// <summary>
    /// Fall damage is a random integer from 1 up to, but not including, max HP times 0.45 times the
    /// load ratio, truncated. Max HP 100 at half load gives a bound of 22, so damage of 1 to 21.
    /// </summary>
    public static int GetFallToFloorDamage(Entity target)
    {
        float weightModifier = target.GetCurrentWeight() / target.GetMaxWeight();
        return UnityEngine.Random.Range(1, (int)(target.maxHitPoints * BASE_MAX_FALL_DAMAGE * weightModifier));
    }

    /// <summary>
    /// Damage from kicking an obstruction. The rating is half the fate plus strength. The factor 1
    /// - r / (|r| + 50) * 0.8 shrinks with a good rating and grows past 1 with a negative one.
    /// Strength 50 at fate 0 gives a factor of 0.6, so max HP 100 gives a bound of (int)10.8 = 10
    /// and damage of 1 to 9.
    /// </summary>
    public static int GetKickObstructionDamage(Entity actor)
    {
        int fate = actor.GetCurrentAttributes().fate;
        int strength = actor.GetCurrentAttributes().strength;
        float rating = fate * 0.5f + strength;
        float damageModifier = 1 - (rating / ((rating > 0 ? rating : -rating) + KICK_OBSTRUCTION_DAMAGE_FACTOR)) * KICK_OBSTRUCTION_DAMAGE_MODIFIER_CAP;
        return UnityEngine.Random.Range(1, (int)(actor.maxHitPoints * damageModifier * BASE_KICK_OBSTRUCTION_MAX_DAMAGE));
    }

    /// <summary>
    /// Kick damage is a single d6, independent of the actor.
    /// </summary>
    public static int GetKickDmg(Entity actor)
    {
        return Dice.d6.Roll();
    }

    /// <summary>
    /// Decides whether a kick breaks the door and charges the cost. A fate roll first may break it
    /// for free, with chance 0.3 * fate / (0.3 * fate + 1000); fate 100 gives about 0.029.
    /// Otherwise the kicks needed, ceil((0.6 + 0.4 * difficulty) / (0.2 + str / (str + 100))), are
    /// dealt to the kicker as blunt physical damage, capped at 85% of max HP. Strength 100 on
    /// difficulty 1 gives 1 / 0.7 ≈ 1.43, so 2 kicks and 2 HP.
    /// </summary>
    public static bool BreakDoorWithKick(Entity kicker, IUnlockable unlockable)
    {
        Attributes attributes = kicker.GetCurrentAttributes();
        float chanceForFateKick = attributes.fate * BREAK_DOOR_CHANCE_FATE_REDUCTION / (attributes.fate * BREAK_DOOR_CHANCE_FATE_REDUCTION + BREAK_DOOR_CHANCE_FATE_FACTOR);

        if (UnityEngine.Random.value < chanceForFateKick)
        {
            kicker.uiDynamicWorldTextGroup.GenericInform(I18N_FATE_KICK);
            return true;
        }

        float unlockDifficultyLevel = 0.6f + unlockable.GetDificultyLevel() * UNLOCKABLE_BREAK_LEVEL_MOD;
        int kicksToBreakTheDoor = Mathf.CeilToInt(1f / (BASE_BREAK_CHANCE + (attributes.strength / (attributes.strength + BREAK_DOOR_CHANCE_STRENGHT_FACTOR))) * unlockDifficultyLevel);

        kicksToBreakTheDoor = Mathf.Min(kicksToBreakTheDoor, Mathf.FloorToInt(kicker.maxHitPoints * 0.85f));

        // Only a kicker with more HP than the kick count pays and succeeds. Otherwise no damage is
        // dealt, a message is shown and the method returns false.
        if (kicker.hitPoints > kicksToBreakTheDoor)
        {
            kicker.ReduceHitPoints(null, DamageType.Physical, kicksToBreakTheDoor, 0, false, WeaponType.DamageType.BLUNT);
            return true;
        }
        kicker.uiDynamicWorldTextGroup.GenericInform(I18N_KICK_WOULD_KILL_CHARACTER);
        return false;
    }

    /// <summary>
    /// Door-break chance for a spell. It rolls random numbers itself, and the fate roll returns 1
    /// outright. Negative strength returns 0. Otherwise spell power times the spell-level influence
    /// is divided by 1 + 0.4 * difficulty, and the chance is 0.2 + r / (r + 100). Spell power 100,
    /// influence 1 and difficulty 0 give 0.7, and results stay under 1.2.
    /// </summary>
    public static float GetChanceToBreakDoorWithSpell(Entity kicker, IUnlockable unlockable, float spellLevelInfluence)
    {
        Attributes attributes = kicker.GetCurrentAttributes();
        float chanceForFateKick = attributes.fate * BREAK_DOOR_CHANCE_FATE_REDUCTION / (attributes.fate * BREAK_DOOR_CHANCE_FATE_REDUCTION + BREAK_DOOR_CHANCE_FATE_FACTOR);

        if (UnityEngine.Random.value < chanceForFateKick)
        {
            return 1;
        }
        else if (UnityEngine.Random.value < -chanceForFateKick)
        {
            return 0;
        }

        if (attributes.strength < 0)
        {
            return 0;
        }

        float unlockDifficultyLevel = 1 + unlockable.GetDificultyLevel() * UNLOCKABLE_BREAK_LEVEL_MOD;
        //spell power use linear influence for now
        float spellPowerModifier = attributes.spellPower * spellLevelInfluence / unlockDifficultyLevel;
        return BASE_BREAK_CHANCE + (spellPowerModifier / (spellPowerModifier + BREAK_DOOR_CHANCE_STRENGHT_FACTOR));
    }

    /// <summary>
    /// Chance that the key breaks. Positive fate gives 1 - fate / (fate + 5) * 0.93: fate 1 gives
    /// about 0.845, fate 5 gives 0.535, and the floor approaches 0.07. Fate 0 or below returns 1
    /// with chance |fate| / (|fate| + 5) * 0.93 and 0.93 otherwise, so fate 0 itself gives 0.93.
    /// </summary>
    public static float GetChanceOfKeyBreaking(Entity user)
    {
        int fate = user.GetCurrentAttributes().fate;
        if (fate > 0)
        {
            return 1 - (fate / (fate + BREAK_KEY_CHANCE_FACTOR)) * BREAK_KEY_FATE_INFLUENCE_CAP;
        }
        else
        {
            fate = -fate;
            if (UnityEngine.Random.value < (fate / (fate + BREAK_KEY_CHANCE_FACTOR)) * BREAK_KEY_FATE_INFLUENCE_CAP)
            { //at negative fate level it almos does not matter,
              //key always breaks, unless the attempt at breaking the lock fails
                return 1;
            }
            return BREAK_KEY_FATE_INFLUENCE_CAP;
        }
    }
    #region exploration

    /// <summary>
    /// Exploration gained per move: r / (r + 110) * 0.25, where r is perception times the fate
    /// rate. It is jittered uniformly by ±0.01 and is at least 0.005. Perception 110 at fate 0
    /// gives 0.125, so a value from 0.115 to 0.135.
    /// </summary>
    public static float GetExploreAmount(Entity actor)
    {

        float fateInfluence = GetFateRateInfluence(actor.GetCurrentAttributes().fate);

        int perception = actor.GetCurrentAttributes().perception;
        float characterModifier = 1;
        float rating = perception * fateInfluence * characterModifier;
        float baseExploreAmount = rating / (rating + EXPLORE_RATING_FACTOR) * EXPLORE_PER_MOVE_CAP;

        return Mathf.Max(UnityEngine.Random.Range(baseExploreAmount - 0.01f, baseExploreAmount + 0.01f), MIN_EXPLORE_AMOUNT);
    }
    #endregion
    #endregion

    #region terrain

    /// <summary>
    /// Movement energy multiplier for a world map tile. It interpolates between the floor's minimum
    /// and base movement modifiers by an importance factor, then halves the result on roads.
    /// </summary>
    public static float GetEnergyUseTerrainPenalty(Entity actor, WorldMapTile wmTile)
    {
        //instead of just making e suffer a terrain penalty ( like some roguelites do for example ), we're going to take into the account the actor's toughness scale with the terrain stats
        //why? well, it's because some terrain characteristics are pretty bad, BUT it also must make biggest difference outside the actor's travel radius ( where the real dangers are )
        //so that's one of the reasons.
        int constitution = actor.GetCurrentAttributes().constitution;
        int commonsense = actor.GetCurrentAttributes().intelligence;
        float fateInfluence = GetFateRateInfluence(actor.GetCurrentAttributes().fate);
        float characterModifier = 1;
        float rating = (constitution + commonsense) * fateInfluence * characterModifier;
        float amountExplored = wmTile.amountExplored;
        // Importance is 1 - r / (r + 150) * 0.8, where r is (constitution + intelligence) times
        // the fate rate, times the unexplored share. r = 150 gives 0.6, and 0.3 on a half-explored
        // tile, so a floor with minimum 1 and base 2 costs 1.3, or 0.65 with a road. A fully
        // explored tile always costs the minimum.
        float importanceOfTheTerrainModifier = (1 - (rating / (rating + TERRAIN_ACTOR_ENERGY_REDUCTION_RATING_FACTOR)) * TERRAIN_ACTOR_ENERGY_REDUCTION_CAP) * (1 - amountExplored);
        FloorConfiguration floorConfiguration = wmTile.tileFloor.GetFloorConfiguration();
        float actorTerrainModifier = 1f;
        //We can assume that you probably know where's the danger in the terrain, so we consider moving by the roads for example a little more safe, and thus, less energetically costy. 
        if (wmTile.HasRoad())
        {
            actorTerrainModifier = TERRAIN_ROAD_ENERGY_USE_MODIFIER;
        }
        float resulting = (floorConfiguration.GetMinMoventEnergyModifier() + ((floorConfiguration.GetBaseMoventEnergyModifier() - floorConfiguration.GetMinMoventEnergyModifier()) * importanceOfTheTerrainModifier)) * actorTerrainModifier;
        return resulting;
    }
    #endregion

    #region spelling


    private static float MANA_COST_MULTIPLIER_BY_LEVEL = 0.4f;

    private static float MANA_REDUCING_COST_MULTIPLIER_BY_LEVEL = 0.88f;

    private static float SPELL_RANGE_MULTIPLIER_BY_LEVEL = 0.15f;

    /// <summary>
    /// Linear cost factor 1 + 0.4 * (level - 1): level 1 gives 1 and level 3 gives 1.8. Level 0 or
    /// below gives less than 1.
    /// </summary>
    public static float GetSpellManaCostModifierByLevel(int spellLevel)
    {
        return 1 + (spellLevel - 1) * MANA_COST_MULTIPLIER_BY_LEVEL;
    }

    /// <summary>
    /// Exponential factor 0.88^level: level 1 gives 0.88 and level 3 about 0.681. Unlike the cost
    /// factor, level 1 is already reduced.
    /// </summary>
    public static float GetSpellManaCostReducingModifierByLevel(int spellLevel)
    {
        return Mathf.Pow(MANA_REDUCING_COST_MULTIPLIER_BY_LEVEL, spellLevel);
    }


    /// <summary>
    /// Range factor 1 + 0.15 per level above 1: level 5 gives 1.6.
    /// </summary>
    public static float GetSpellMaxRangeModifierByLevel(int spellLevel)
    {
        return 1 + (spellLevel - 1) * SPELL_RANGE_MULTIPLIER_BY_LEVEL;
    }

    /// <summary>
    /// Chance to learn a spell, capped at 1. The character side is intelligence times the fate rate
    /// times 1 plus the learning modifiers, scaled by class and healthiness. The spell side
    /// multiplies the caller's modifier, the spell's base difficulty, the level-difference term,
    /// the known-level term and 2.5. Their product x gives x / (x + 100) * 5, which reaches 1 once
    /// x is 25.
    /// </summary>
    public static float ChanceToLearnSpell(Entity e, Spell spell, float learningModifier)
    {
        float fateInfluence = GetFateRateInfluence(e.GetCurrentAttributes().fate);
        int intelligence = e.GetCurrentAttributes().intelligence;
        float modifers = 1;
        foreach (IModifier mod in e.GetFixedModifiers(FixedModifierType.SpellLearningModifier))
        {
            if (mod != null && mod is ISpellLearningModifier)
            {
                modifers += (mod as ISpellLearningModifier).GetLearningModifier(e);
            }
        }
        modifers = modifers * e.entityClass.GetSpellLearningModifier();
        float healthinessLevelModifier = HealthinessLevel.GetSpellLearningRatingModifier(HealthinessLevel.GetCurrentHealthinessLevel(e.GetCurrentHealthinessAmount()), e.entityClass);
        float characterLearningModifier = intelligence * fateInfluence * modifers * healthinessLevelModifier;
        float diffictuultyOfTheSpell = spell.GetTemplate().GetBaseLearningDifficulty();
        // The known level of this spell plus 1, so known level 0 counts as 1 in both terms below.
        float currentCharacterSpellLevel = e.GetSpellLevelFor(spell.GetTemplate().GetId()) + 1;
        //we're going to check how difficult is it to learn the spell, based on the level difference
        //for example power word sleep to a level 1 wizard should always be more difficult, than to the level 60 wizard
        //we're going to soften the difficulty difference because at the same time sage is rare, and apprentice is normal to find at some point
        float spellLevelDifferenceModifier = (spell.GetSpellLevel() + SPELL_LVL_DIFERENCE_SOFTENING_VALUE) / ((currentCharacterSpellLevel + SPELL_LVL_DIFERENCE_SOFTENING_VALUE) * SPELL_LVL_DIFERENCE_SOFTENING_MULT);
        //also wizards delve much deper into dangers, where it's way more difficult to keep concentration.
        float dangeorLevelModifier = 1 / (1 + currentCharacterSpellLevel * SPELL_LVL_DIFFICULTY_MODIFIER);

        // we need it, it's pretty difficult to punch a lot of spells from 0.0 to 1 range;
        float learningDifficultyTheresholdModifier = learningModifier * diffictuultyOfTheSpell * spellLevelDifferenceModifier * dangeorLevelModifier * SPELL_LEARNING_BASE_MOD_MULTIPLIER;

        // Example: intelligence 20 at fate 0 with neutral modifiers, a level 1 spell of difficulty
        // 1 and known level 0. The level-difference term is 2 / (2 * 1.2) ≈ 0.833 and the
        // known-level term is 1 / 1.23 ≈ 0.813, so the spell side is ≈ 1.69 and x ≈ 33.9. That
        // passes 25, so the chance is 1. Difficulty 0.5 halves x to 16.9 and gives about 0.72.
        float untillInfluenceCap = characterLearningModifier * learningDifficultyTheresholdModifier;

        return Mathf.Min((untillInfluenceCap / (untillInfluenceCap + SPELL_LEARNING_FACTOR)) * SPELL_LEARNING_INFLUENCE_CAP, 1);
    }


    #endregion

    #region stealth

    /// <summary>
    /// Convenience overload: takes the Tile.StdDistance between the two tiles and the nearby
    /// entity's perception and fate, then defers to the full calculation.
    /// </summary>
    public static float GetStealthDiscoverChance(Entity stealthedEntity, Entity nearbyEntity, float discoverReductionMod)
    {
        float distance = Tile.StdDistance(stealthedEntity.tile, nearbyEntity.tile);
        Attributes nearbyEnemyAttr = nearbyEntity.GetCurrentAttributes();
        int nearbyEnemyPerception = nearbyEnemyAttr.perception;
        int nearbyEnemyFate = nearbyEnemyAttr.fate;

        return GetStealthDiscoverChance(stealthedEntity, distance, nearbyEnemyPerception, nearbyEnemyFate, discoverReductionMod);

    }

    /// <summary>
    /// Chance per check that a stealthed entity is discovered, clamped to [0, 1]. The stealth
    /// rating sets the entity's agility plus perception, times its fate rate, against the
    /// observer's perception times the observer's fate rate. m = r / (|r| + 500) keeps the sign and
    /// lies in (-1, 1). The equipment load penalty is added and the caller's reduction is
    /// subtracted.
    /// </summary>
    public static float GetStealthDiscoverChance(Entity stealthedEntity, float distance, int nearbyEnemyPerception, int nearbyEnemyFate, float discoverReductionMod)
    {
        Attributes a = stealthedEntity.GetCurrentAttributes();
        int agility = a.agility;
        int perception = a.perception;
        int fate = a.fate;

        float stealthRating = ((agility + perception) * GetFateRateInfluence(fate) -
            (nearbyEnemyPerception * GetFateRateInfluence(nearbyEnemyFate)));
        float m = 1f;
        if (stealthRating > 0)
        {
            m = stealthRating / (stealthRating + STEALTH_DISCOVER_FACTOR);
        }
        else
        {
            m = stealthRating / (-stealthRating + STEALTH_DISCOVER_FACTOR);
        }

        // A shortfall makes m negative, raising the chance. Distance 1 leaves 1 - m - 0.8, so at
        // most a 0.2 base discover chance while the rating is ahead. Each further tile subtracts
        // 0.2 * 0.7 = 0.14.
        m = 1 - m - INITIAL_DISCOVER_REDUCTION - (1 - INITIAL_DISCOVER_REDUCTION) * (distance * 0.7f - 0.7f);
        // Rating -500 gives m = -0.5, so distance 1 yields 1 + 0.5 - 0.8 = 0.7 and distance 3
        // yields 0.7 - 0.28 = 0.42 before load. A load penalty of 0.5 adds directly, giving 0.92
        // at distance 3.
        m += Formulas.GetWeightArmorMiticationDiscoverPenalty(stealthedEntity) - discoverReductionMod;
        m = Mathf.Clamp(m, FORMULAS_MINIMUM_STEALTH_DISCOVER_REDUCTION_CHANCE, FORMULAS_MAXIMUM_STEALTH_DISCOVER_REDUCTION_CHANCE);
        return m;
    }

    /// <summary>
    /// Equipment weight above which stealth is penalized: 30% of the carrying cap.
    /// </summary>
    public static float GetEquipedArmorNoisyWeightThreashhold(Entity e)
    {
        return e.GetMaxWeight() * STEALTH_WEIGHT_MITIGATION_THRESHOLD;
    }

    /// <summary>
    /// Penalty from equipment weight relative to the carrying cap. It is 0 up to a ratio of 0.3,
    /// then rises linearly, (ratio - 0.3) / 0.7, to 1 at the full cap. A ratio of 0.65 gives 0.5,
    /// and equipment beyond the cap gives more than 1.
    /// </summary>
    public static float GetWeightArmorMiticationDiscoverPenalty(Entity stealthedEntity)
    {
        float weight = stealthedEntity.GetEquipementWeight() / stealthedEntity.GetMaxWeight();
        if (weight > STEALTH_WEIGHT_MITIGATION_THRESHOLD)
        {
            return (weight - STEALTH_WEIGHT_MITIGATION_THRESHOLD) / (1 - STEALTH_WEIGHT_MITIGATION_THRESHOLD);
        }
        else
        {
            return 0;
        }
    }
    #endregion

    #region Unlocking
    /// <summary>
    /// Magical unlocking uses spell power as the attribute.
    /// </summary>
    public static float GetMagicUnlockChance(Entity actor, IUnlockable unlockable)
    {
        int SpellPower = actor.GetCurrentAttributes().spellPower;

        return GetUnlockChance(actor, unlockable, SpellPower);
    }

    /// <summary>
    /// Lock picking uses perception as the attribute.
    /// </summary>
    public static float GetPickLockUnlockChance(Entity actor, IUnlockable unlockable)
    {
        int Perception = actor.GetCurrentAttributes().perception;

        return GetUnlockChance(actor, unlockable, Perception);
    }

    /// <summary>
    /// Unlock chance 0.3 + r / (r + 30), where r is the attribute times the fate rate divided by 1
    /// + 0.2 * difficulty. Attribute 30 on difficulty 0 gives 0.8. Difficulty 5 doubles the
    /// divisor, giving 0.3 + 15 / 45 ≈ 0.633. For non-negative ratings the result runs from 0.3
    /// toward 1.3, so strong ratings exceed 1.
    /// </summary>
    public static float GetUnlockChance(Entity actor, IUnlockable unlockable, int usedAttribute)
    {
        float fateInfluence = GetFateRateInfluence(actor.GetCurrentAttributes().fate);
        float UnlockRatingMult = 1 + unlockable.GetDificultyLevel() * UNLOCKABLE_LEVEL_MOD;
        float rating = fateInfluence * usedAttribute / UnlockRatingMult;
        return BASE_UNLOCK_CHANCE + (rating / (rating + UNLOCK_DIMINISH_FACTOR));
    }
    #endregion

    #region attribute_checks

    /// <summary>
    /// Passes only if every positive attribute in checkAgainst passes its own d20 check. Zero or
    /// negative requirements are skipped, so an all-zero requirement passes without a roll. The
    /// &amp;&amp; short-circuits, so after the first failure no further dice are rolled.
    /// </summary>
    public static bool DoAttributeD20Check(Entity e, Attributes checkAgainst)
    {
        Attributes entityAttributes = e.GetCurrentAttributes();
        bool checkResult = true;
        if (checkAgainst.strength > 0)
        {
            checkResult = checkResult && Formulas.DoD20Check(e, entityAttributes.strength, checkAgainst.strength);
        }
        if (checkAgainst.agility > 0)
        {
            checkResult = checkResult && Formulas.DoD20Check(e, entityAttributes.agility, checkAgainst.agility);
        }
        if (checkAgainst.constitution > 0)
        {
            checkResult = checkResult && Formulas.DoD20Check(e, entityAttributes.constitution, checkAgainst.constitution);
        }
        if (checkAgainst.perception > 0)
        {
            checkResult = checkResult && Formulas.DoD20Check(e, entityAttributes.perception, checkAgainst.perception);
        }
        if (checkAgainst.intelligence > 0)
        {
            checkResult = checkResult && Formulas.DoD20Check(e, entityAttributes.intelligence, checkAgainst.intelligence);
        }
        if (checkAgainst.spellPower > 0)
        {
            checkResult = checkResult && Formulas.DoD20Check(e, entityAttributes.spellPower, checkAgainst.spellPower);
        }
        if (checkAgainst.fate > 0)
        {
            checkResult = checkResult && Formulas.DoD20Check(e, entityAttributes.fate, checkAgainst.fate);
        }

        return checkResult;

    }

    /// <summary>
    /// d20 check with luck. With the GetFateInfluence share as the chance, a second d20 is rolled
    /// and the higher result kept. A kept 1 always fails and a kept 20 always succeeds; otherwise
    /// the roll plus the stat must reach the target. Stat 12 against 25 needs 13 or more, 40% on
    /// one die, and stat 30 against 25 still fails on a 1.
    /// </summary>
    private static bool DoD20Check(Entity e, int entityStat, int checkAgainst)
    {
        int dice20result = Dice.d20.Roll();

        if (UnityEngine.Random.value < GetFateInfluence(e))
        {
            dice20result = Mathf.Max(dice20result, Dice.d20.Roll());
        }

        if (dice20result == DICE_ROLL_MIN)
        { //sheer bad luck
            return false;
        }

        if (dice20result == DICE_ROLL_MAX)
        {//something unconceavable
            return true;
        }
        return (dice20result + entityStat >= checkAgainst);
    }
    #endregion

    #region friendly npc conversions

    /// <summary>
    /// Chance built from the damage dealer only: 0.25 times one minus the fate share, times 1.5
    /// when the dealer is the player, doubled on a critical. Fate 0 with the player dealing a
    /// critical gives 0.75. Fate 200 halves each figure.
    /// </summary>
    public static float GetChanceToTurnOnFriend(Entity damageDealer, bool wasCritical)
    {
        float modifier = (1 - GetFateInfluence(damageDealer)) * PC_HURT_TURNS_ON_NPC_CHANCE;
        if (damageDealer is Player)
        {
            modifier *= PC_HURT_TURNS_ON_NPC_PLAYER_MOD;
        }

        return wasCritical ? modifier * PC_HURT_TURNS_ON_NPC_CRIT_MOD : modifier;
    }
    #endregion

    #region damage_type_resistance

    /// <summary>
    /// Total resistance to a damage type, capped at 1 with no lower bound. Non-physical types first
    /// add the healthiness resistance and the magic resistance share. Temporary, fixed and item
    /// resistance effects then add their values for this type. A null entity gives 0.
    /// </summary>
    public static float GetDamageTypeResistance(Entity e, DamageType damageType)
    {

        float resitance = 0;
        if (e != null)
        {
            if (damageType != DamageType.Physical)
            {
                resitance += HealthinessLevel.GetNonePhysicalResistance(HealthinessLevel.GetCurrentHealthinessLevel(e.GetCurrentHealthinessAmount()));
                resitance += GetNonePhysicalResistance(e);

            }


            if (e.HasTemporalModifier(TemporalModifierType.DamageTypeResistance))
            {
                Dictionary<ModifierId, ITemporalModifier> valuesToMultiply = e.GetTemporalModifiersByType(TemporalModifierType.DamageTypeResistance);

                foreach (ITemporalModifier modifier in valuesToMultiply.Values)
                {
                    resitance += (modifier as IDamageTypeResistance).GetDamageTypeResistance(e, damageType);
                }
            }


            HashSet<IModifier> damageTypeResistanceFixed = e.GetFixedModifiers(FixedModifierType.DamageTypeResistance);



            foreach (IModifier modifier in damageTypeResistanceFixed)
            {
                resitance += ((modifier as IDamageTypeResistance).GetDamageTypeResistance(e, damageType));
            }

            foreach (Dictionary<ModifierType, HashSet<IModifier>> itemModifier in e.itemModifiersByItemUniqueIdAndType.Values)
            {
                if (itemModifier.ContainsKey(TemporalModifierType.DamageTypeResistance))
                {
                    foreach (ChangeResistanceEffect itemWithRes in itemModifier[TemporalModifierType.DamageTypeResistance])
                    {
                        resitance += ((IDamageTypeResistance)itemWithRes).GetDamageTypeResistance(e, damageType);
                    }
                }
            }

            // Multipliers apply only to a positive total, so they never scale a negative
            // resistance. For the player the second soul enhancement replaces the first rather
            // than stacking. Every temporary resistance multiplier for this type's id then
            // applies.
            if (resitance > 0)
            {
                if (e is Player)
                {
                    if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.ResistancesII))
                    {
                        resitance *= (SoulEnhancement.GetById(SoulEnhancement.Id.ResistancesII) as ResistancesEnhancement).resistancesImprovementMultiplier;
                    }
                    else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.ResistancesI))
                    {
                        resitance *= (SoulEnhancement.GetById(SoulEnhancement.Id.ResistancesI) as ResistancesEnhancement).resistancesImprovementMultiplier;
                    }
                }


                HashSet<IModifier> changeResistanceModifiers = e.GetTemporalModifiers(TemporalModifierType.ChangeResistancesMultiplicative);

                foreach (IModifier modifier in changeResistanceModifiers)
                {
                    if (modifier is IChangeResistancesMultiplicative)
                    {
                        resitance *= (modifier as IChangeResistancesMultiplicative).GetResistanceChange(damageType.GetId());
                    }
                }
            }

        }
        return Mathf.Min(FORMULAS_DAMAGE_TYPE_RESISTANCE_MAXIMUM_RESISTANCE, resitance);
    }
    #endregion

    #region hunger

    /// <summary>
    /// Chance that rest is interrupted. The rating is half the fate plus 450 for a closed room or
    /// 50 for an open one. Any safety value other than those two returns 0.
    /// </summary>
    public static float ChanceToInterruptRest(Entity actor, Level.LocationSafety locationSafty)
    {
        int fate = actor.GetCurrentAttributes().fate;
        float locationBaseFactor = 0;
        if (locationSafty == Level.LocationSafety.Closed)
        {
            locationBaseFactor = Formulas.LOCATION_SAFETY_CLOSED_ROOM_BASE_FACTOR;

        }
        else if (locationSafty == Level.LocationSafety.Open)
        {
            locationBaseFactor = Formulas.LOCATION_SAFETY_BASE_FATE_FACTOR;
        }
        else
        {
            // Locked locations never interrupt rest.
            return 0;
        }
        // Each point of fate shifts the rating by half a point. Fate 100 in the open gives a
        // rating of 100 and about 0.25%, while fate -100 there gives a rating of 0 and the maximum
        // 0.5.
        float rating = (fate * Formulas.LOCATION_SAFETY_FATE_MULTIPLIER + locationBaseFactor);

        // The large base rating makes interruptions rare: a closed room at fate 0 gives (1 - 450 /
        // 450.5) * 0.5 ≈ 0.06%, and an open location gives about 0.5%.
        float result = (1f - (rating / (rating + LOCATION_SAFETY_SLOPE_FACTOR))) * LOCATION_SAFETY_MAX_INTERRUPT_CHANCE;

        return result;
    }

    #endregion

    #region movement

    /// <summary>
    /// Movement energy cost. The caller's factor is multiplied by the movement-cost effects among
    /// the PutTemporalEffectOnTargetModifier temporary modifiers, then by every fixed
    /// ChangeMovementCost modifier. The product is applied to the movement action's base cost and
    /// rounded, so a factor of 1 with one 0.5 effect gives half the base cost.
    /// </summary>
    public static int GetMovementEnergyCost(Entity e, float baseEnergyModifier)
    {
        HashSet<IModifier> modifiers = e.GetTemporalModifiers(TemporalModifierType.PutTemporalEffectOnTargetModifier);

        if (modifiers != null)
        {
            foreach (IModifier modifier in modifiers)
            {
                if (modifier is IChangeMovementCost)
                {
                    baseEnergyModifier *= (modifier as IChangeMovementCost).GetMovementCostModifier();
                }
            }
        }

        HashSet<IModifier> otherMod = e.GetFixedModifiers(FixedModifierType.ChangeMovementCost);
        foreach (IModifier modifier in otherMod)
        {
            baseEnergyModifier *= (modifier as IChangeMovementCost).GetMovementCostModifier();
        }

        return Mathf.RoundToInt(ActionType.MovementType.baseEnergyCost * baseEnergyModifier);
    }
    #endregion

    #region unlockabbles





    /// <summary>
    /// chests can become unlocked by themselves if you wait too long
    /// </summary>
    public static float GetChestUnlockChance(int dangerLevel)
    {
        // 2 / danger^0.55, capped at 1. Danger 1 to 3 gives 1, danger 4 about 0.93 and danger 10
        // about 0.56. Danger 0 divides by zero to infinity and also caps to 1.
        return Mathf.Min(1, 2f / Mathf.Pow(dangerLevel, 0.55f));
    }
    #endregion

    #region summons
    /// <summary>
    /// Summon limit: floor(sqrt(level) + 0.02) plus the additive modifiers, at least 1. Level 9
    /// gives 3, level 15 also 3, and level 16 gives 4.
    /// </summary>
    public static int GetMaxSummonsAtAnyGivenTime(Entity summoner)
    {
        int fromModifiers = ModifiersUtils.GetValueToAdd(summoner, summoner.GetFixedModifiers(FixedModifierType.ChangeSummonsAmount));
        return Mathf.Max(1, fromModifiers + Mathf.FloorToInt(Mathf.Sqrt(summoner.level) + 0.02f));
    }
    #endregion

    #region item_colors
    /// <summary>
    /// Artefacts take priority over enchanted items. Null or plain items use the regular colour.
    /// </summary>
    public static Color GetItemTextColor(Item item)
    {
        if (item != null)
        {
            if (item.IsArtefact())
            {
                return LEGENDARY_ITEM_COLOR;
            }
            if (item.HasModifiers())
            {
                return ENCHANTED_ITEM_COLOR;
            }
        }
        return REGULAR_ITEM_COLOR;
    }
    #endregion


    #region I_got_too_fucking_lazy_to_put_somewhere_else
    /// <summary>
    /// Used by the hit-chance adjustment: an invisible target leaves 20% of the hit chance.
    /// </summary>
    public static readonly float INVISIBLE_MISS_CHANCE = 0.8f;

    /// <summary>
    /// Base speed before agility: agility 10 adds 20, for 1000.
    /// </summary>
    public static readonly int BASE_SPEED = 980;
    #region items

    /// <summary>
    /// These feed GetItemModifierLevel's per-step chance: a 0.25 minimum plus up to 0.85 more, as
    /// the rating r gives r / (r + 30).
    /// </summary>
    private static readonly float ITEM_MODIFIER_LEVEL_CAP = 0.85f;

    private static readonly float ITEM_MODIFIER_LEVEL_FACTOR = 30;
    private static readonly float ITEM_MODIFIER_MIN_CHANCE = 0.25f;
    private static readonly float ITEM_MODIFIER_RAITING_FACTOR = 0.5f;

    private static readonly int ITEM_MODIFIER_MAX_LEVEL = 100;

    /// <summary>
    /// Item modifier chance: 0.15 at danger 0, plus 0.015 per danger level.
    /// </summary>
    private static readonly float BASE_CHANCE_FOR_ITEM_TO_HAVE_MODIFIER = 0.15f;
    private static readonly float DANGER_LEVEL_ITEM_ENCHANT_MODIFIER = 0.015f;


    public static readonly int ITEM_MODIFIER_MIN_LEVEL = -5;
    #endregion

    #region attributes

    /// <summary>
    /// Load ratio at or below which an entity counts as lightly loaded. The encumbered threshold is
    /// 1.0 throughout the weight methods.
    /// </summary>
    public static readonly float LIGHT_WEIGHTED_RATIO = 0.2f;
    public static readonly float LIGHT_FOOTED_AGILITY_MODIFIER = 1.3f;
    public static readonly float LIGHT_WEIGHTED_SPEED_MODIFIER = 1.15f;

    /// <summary>
    /// Carrying cap at strength and constitution 10.
    /// </summary>
    private static readonly int BASE_MAX_WEIGHT = 130;
    private static readonly int WEIGHT_STAT_BASELINE = 10;

    /// <summary>
    /// HP regeneration uses 0.0055 per constitution point and growth of 0.006 per point raised to
    /// 1.2. Fate doubling uses factor 200, and the low-health boost uses 2.
    /// </summary>
    private static readonly float HP_REGEN_FACTOR = 0.0055f;
    private static readonly float HP_DBL_REGEN_FACTOR = 200;
    private static readonly float HP_REGEN_EXPONENTIAL_FACTOR = 0.006f;
    private static readonly float HP_REGEN_EXPONENTIAL_POWER = 1.2f;
    private static readonly float HP_REGEN_RATIO_MODIFIER = 2f;

    /// <summary>
    /// Each damage multiplier is 1 + r / (r + FACTOR) * CAP - REDUCTION, floored at 0.6 in its
    /// method.
    /// </summary>
    private static readonly float RANGE_AGL_DMG_INFLUENCE_CAP = 3.5f;
    private static readonly float RANGE_AGL_DMG_INFLUENCE_FACTOR = 90f;
    private static readonly float RANGE_AGL_DMG_BASE_REDUCTION = 0.4f;

    private static readonly float RANGE_SP_DMG_INFLUENCE_CAP = 3;
    private static readonly float RANGE_SP_DMG_INFLUENCE_FACTOR = 90f;
    private static readonly float RANGE_SP_DMG_BASE_REDUCTION = 0.42f;

    private static readonly float MELEE_STR_DMG_INFLUENCE_CAP = 4f;
    private static readonly float MELEE_STR_DMG_INFLUENCE_FACTOR = 90f;
    private static readonly float MELEE_STR_DMG_BASE_REDUCTION = 0.45f;


    private static readonly float TRAP_SPOTTING_FACTOR = 25000;
    private static readonly float BASE_TRAP_SPOTTING_RATING = 1f / 100f;


    /// <summary>
    /// Magic resistance tends to 0.95. The 1/20 flattening shrinks the stat rating before the
    /// squash, so 600 points of flattened stat reach half of it.
    /// </summary>
    private static readonly float MAGIC_RESISTANCE_CAP = 0.95f;
    private static readonly float MAGIC_RESISTANCE_FACTOR = 30f;
    private static readonly float MAGIC_RESISTANCE_FLATTENING = 1f / 20f;

    /// <summary>
    /// Spell power influence tends to 5 times the cap multiplier, and a rating of 150 reaches half
    /// of it.
    /// </summary>
    private static readonly float SPELL_POWER_CAP = 5;
    private static readonly float SPELL_POWER_FACTOR = 150;

    private static readonly float SUMMON_LEVEL_FACTOR = 0.7f;
    private static readonly float MAX_SUMMON_LEVEL_RELATIVE_TO_SUMMONER = 1.5f;

    //summons have a chance to damage their own structure after some turns according to formula.
    //the more summoner's spell power influence ( not level, but the actual bonus ), the prolonged
    //the life of a summon is.
    private static float BASE_TICKS_BEFORE_SUMMON_TAKES_DMG = 5f;

    private static readonly float SPELL_CRIT_CAP = 0.8f;
    private static readonly float SPELL_CRIT_FACTOR = 800f;

    private static readonly float MANA_REGEN_FACTOR = 0.65f;
    private static readonly float MANA_DBL_REGEN_FACTOR = 200;
    private static readonly float MANA_REGEN_SCALE = 45;

    /// <summary>
    /// The mana armor threshold is 35 plus one fiftieth of the carrying cap. Above it the penalty
    /// is 0.3 times weight over threshold.
    /// </summary>
    public static readonly float ARMOR_MITIGATION_MANA_REGEN_THRESHOLD = 1f / 50f;
    public static readonly float ARMOR_MITIGATION_MANA_REGEN_THRESHOLD_BASE = 35;
    private static readonly float ARMOR_MITIGATION_MANA_REGEN_MULTIPLIER = 0.3f;

    private static readonly float MANA_PER_LEVEL_INFLUENCE_CAP = 2f;
    private static readonly float MANA_PER_LEVEL_FACTOR = 200f;

    private static readonly float HP_PER_LEVEL_INFLUENCE_CAP = 3.5f;
    private static readonly float HP_PER_LEVEL_FACTOR = 120f;

    #endregion

    /// <summary>
    /// Floor on the base speed only, applied before the multipliers.
    /// </summary>
    private static readonly int MIN_SPEED = 100;

    /// <summary>
    /// Fate 200 gives a fate share of one half.
    /// </summary>
    private static readonly float FATE_INFLUENCE_FACTOR = 200;

    private static readonly float HUNGER_LEVEL_BLOATED_SPEED_MODIFIER = 0.96f;
    private static readonly float HUNGER_LEVEL_FULL_SPEED_MODIFIER = 0.98f;
    private static readonly float HUNGER_LEVEL_HUNGRY_SPEED_MODIFIER = 0.98f;
    private static readonly float HUNGER_LEVEL_EMPTY_SPEED_MODIFIER = 0.96f;

    /// <summary>
    /// Each 500 fate adds 1 to the fate rate, and the 0.05 floor is reached at fate -475.
    /// </summary>
    private static readonly float FATE_RATE_INFLUENCE_MODIFIER = 1f / 500f;
    private static readonly float MIN_FATE_RATE_INFLUENCE = 0.05f;

    /// <summary>
    /// Each spell level above 1 adds 0.5 to the dodge difficulty.
    /// </summary>
    private static readonly float SPELL_LEVEL_DODGING_DIFFICULTY = 0.5f;

    #region dodge

    /// <summary>
    /// An invisible attacker doubles the dodge difficulty, and an invisible defender gets this
    /// chance of a forced miss.
    /// </summary>
    private static readonly float INVISIBILITY_MISS = 1f / 2f;

    private static readonly float DODGE_CAP = 0.95f; //the max chance to dodge the attack

    private static readonly float DODGE_ROOT_POWER = 0.15f; //reaction rating from agility root
    private static readonly float BASE_DODGE_CHANCE = 0.001f; //base dodge chance
    private static readonly float DODGE_DEFENDER_MULTIPLIER = 1.1f; //defender rating

    /// <summary>
    /// With no attacker, its perception and fate come from the danger level times these factors,
    /// rounded.
    /// </summary>
    private static readonly float DODGE_PERCEPTION_STAT_BY_DANGER_LEVEL = 1.5f;
    private static readonly float DODGE_FATE_STAT_BY_DANGER_LEVEL = 0.5f;
    #endregion

    #region range_hit
    /// <summary>
    /// Ranged hit: r / (r + 4) with cap 1. Each to-hit bonus point counts as 10 rating, and the
    /// rating never drops below 0.15 before the caller's modifier.
    /// </summary>
    private static readonly float MIN_RANGE_HIT_RATING = 0.15f;
    private static readonly float RANGE_HIT_FACTOR = 4f;
    private static readonly float RANGE_HIT_CAP = 1f;
    private static readonly float RANGE_FLAT_HIT_RATING_MULT = 10f;
    #endregion

    /// <summary>
    /// Melee hit chance never drops below 8%.
    /// </summary>
    private static readonly float HIT_CHANCE_MIN = 0.08f;

    private static readonly float HIT_LOG_BASE = 1.9f; //hit rating modifier from strength used as a logorithmic base
    private static readonly float MIN_HIT_RATING = 0.1f; //minimum rating to avoid negative miss chance
    #region block

    /// <summary>
    /// Block chance runs from 0.18 toward 1.0, and a rating of 400 gives half of the 0.82 range.
    /// </summary>
    private static readonly float MIN_BLOCK_RATING = 0.02f;
    private static readonly float BLOCK_CAP = 0.82f; //the max chance to block the attack
    private static readonly float MIN_BLOCK = 0.18f;

    private static readonly float BLOCK_RATING_FACTOR = 400f;
    private static readonly float BLOCK_VALUE_EXP = 1.1f;

    #endregion

    #region critical
    /// <summary>
    /// Crit chance tends to 0.9. The log base 3 of the stat term and the 0.025 factor keep ratings
    /// small.
    /// </summary>
    private static readonly float BASE_CRIT_RATING = 1f / 100f;
    private static readonly float CRIT_LOG_BASE = 3f;
    private static readonly float CRIT_CAP = 0.9f;
    private static readonly float CRIT_CONST_MULTIPLIER = 0.025f;

    /// <summary>
    /// The crit damage bonus is the square root of the fate-scaled stat times 0.03.
    /// </summary>
    private static readonly float PHYSICAL_CRIT_DMG_ROOT = 0.5f;
    private static readonly float PHYSICAL_CRIT_DMG_CONST_MULTIPLIER = 0.03f;

    private static readonly float MAGICAL_CRIT_DMG_ROOT = 0.5f;
    private static readonly float MAGICAL_CRIT_DMG_CONST_MULTIPLIER = 0.03f;
    #endregion

    /// <summary>
    /// Armor mitigation tends to 0.8. A rating of 40, which is 400 armor points at fate 0, gives
    /// half of it.
    /// </summary>
    private static readonly float ARMOR_MITIGATION_CAP = 0.8f;
    private static readonly float ARMOR_POINTS_MULT_MOD = 2f;
    private static readonly float ARMOR_MITIGATION_FACTOR = 40f;


    #region kick

    private static readonly int MAX_FALL_ENERGY_LOSS = 1500 / 5;
    private static readonly int MIN_FALL_ENERGY_LOSS = 1500;
    /// <summary>
    /// Kick fall chances start from 0.4 and 0.6, and fate moves them through factor 35 with caps of
    /// 0.95 and 0.8.
    /// </summary>
    private static readonly float BASE_FALL_CHANCE = 0.40f;
    private static readonly float FATE_FALL_FACTOR = 35f;
    private static readonly float FATE_MODIFIER_CAP = 0.95f;

    private static readonly float BASE_FALL_DAMAGE_CHANCE = 0.60f;
    private static readonly float FATE_FALL_DAMAGE_FACTOR = 35f;
    private static readonly float FATE_MODIFIER_DAMAGE_CAP = 0.8f;

    /// <summary>
    /// The fall damage bound is 45% of max HP at full load.
    /// </summary>
    private static readonly float BASE_MAX_FALL_DAMAGE = 0.45f;


    /// <summary>
    /// The kick obstruction damage bound is 18% of max HP at a rating of 0.
    /// </summary>
    private static readonly float KICK_OBSTRUCTION_DAMAGE_FACTOR = 50;
    private static readonly float KICK_OBSTRUCTION_DAMAGE_MODIFIER_CAP = 0.80f;
    private static readonly float BASE_KICK_OBSTRUCTION_MAX_DAMAGE = 0.18f;


    /// <summary>
    /// Fate breaks a door with chance 0.3 * fate / (0.3 * fate + 1000). Strength and spell power
    /// ratings use factor 100.
    /// </summary>
    private static readonly float BREAK_DOOR_CHANCE_FATE_REDUCTION = 0.3f;
    private static readonly float BREAK_DOOR_CHANCE_FATE_FACTOR = 1000f;
    private static readonly float BREAK_DOOR_CHANCE_STRENGHT_FACTOR = 100;

    /// <summary>
    /// Each difficulty level adds 0.4 to the kick-count factor.
    /// </summary>
    private static readonly float UNLOCKABLE_BREAK_LEVEL_MOD = 0.4f;

    // blunt damage type does not do pretty much anything with walls, so the player needs to have at least some chance to open a door
    private static readonly float BASE_BREAK_CHANCE = 0.2f;

    /// <summary>
    /// Localization keys passed to GenericInform for the kick messages.
    /// </summary>
    private static readonly string I18N_FATE_KICK = "fate.kick";
    private static readonly string I18N_KICK_WOULD_KILL_CHARACTER = "kick.kills.character";

    /// <summary>
    /// Key breaking: factor 5 makes small fate values matter strongly, and 0.93 caps the fate
    /// effect.
    /// </summary>
    private static readonly float BREAK_KEY_FATE_INFLUENCE_CAP = 0.93f;
    private static readonly float BREAK_KEY_CHANCE_FACTOR = 5;

    #endregion

    /// <summary>
    /// Unlike most constants here, the exploration and terrain values are public and not readonly,
    /// so other code may assign them.
    /// </summary>
    public static float EXPLORE_RATING_FACTOR = 110;
    public static float EXPLORE_PER_MOVE_CAP = 0.25f;
    public static float MIN_EXPLORE_AMOUNT = 0.005f;

    public static float TERRAIN_ACTOR_ENERGY_REDUCTION_RATING_FACTOR = 150;

    public static float TERRAIN_ACTOR_ENERGY_REDUCTION_CAP = 0.8f;

    public static float TERRAIN_ROAD_ENERGY_USE_MODIFIER = 0.5f;


    /// <summary>
    /// Spell learning: +1 softens the level ratio, 1.2 scales the known-level side, 0.23 per known
    /// level lowers the chance, and the final squash caps at 1 once x reaches 25.
    /// </summary>
    private static readonly float SPELL_LVL_DIFERENCE_SOFTENING_VALUE = 1f;
    private static readonly float SPELL_LVL_DIFERENCE_SOFTENING_MULT = 1.2f;

    private static readonly float SPELL_LVL_DIFFICULTY_MODIFIER = 0.23f;

    private static readonly float SPELL_LEARNING_FACTOR = 100;
    private static readonly float SPELL_LEARNING_INFLUENCE_CAP = 5;
    private static readonly float SPELL_LEARNING_BASE_MOD_MULTIPLIER = 2.5f;

    /// <summary>
    /// Stealth rating factor: a rating of 500 gives m = 0.5.
    /// </summary>
    private static readonly float STEALTH_DISCOVER_FACTOR = 500f;

    private static readonly float INITIAL_DISCOVER_REDUCTION = 0.8f;

    /// <summary>
    /// Equipment at 30% of the carrying cap starts the stealth load penalty.
    /// </summary>
    public static readonly float STEALTH_WEIGHT_MITIGATION_THRESHOLD = 0.3f;

    /// <summary>
    /// Unlock difficulty adds 0.2 per level to the rating divisor. The chance starts at 0.3, and a
    /// rating of 30 adds 0.5.
    /// </summary>
    private static readonly float UNLOCKABLE_LEVEL_MOD = 0.2f;

    private static readonly float BASE_UNLOCK_CHANCE = 0.3f;

    private static readonly float UNLOCK_DIMINISH_FACTOR = 30;

    /// <summary>
    /// Rest interruption: a rating of 0 gives the maximum 0.5, and a rating of 0.5 gives half of
    /// it, so any larger rating makes interruptions rare.
    /// </summary>
    private static readonly float LOCATION_SAFETY_SLOPE_FACTOR = 0.5f;
    private static readonly float LOCATION_SAFETY_BASE_FATE_FACTOR = 50;
    private static readonly float LOCATION_SAFETY_CLOSED_ROOM_BASE_FACTOR = 450;
    private static readonly float LOCATION_SAFETY_FATE_MULTIPLIER = 0.5f;
    private static readonly float LOCATION_SAFETY_MAX_INTERRUPT_CHANCE = 0.5f;

    /// <summary>
    /// Item text colours, chosen by GetItemTextColor.
    /// </summary>
    private static Color REGULAR_ITEM_COLOR = ColorUtils.LightGrey;
    private static Color ENCHANTED_ITEM_COLOR = Color.blue;
    private static Color LEGENDARY_ITEM_COLOR = ColorUtils.LegendaryItemColor;
    #endregion

    #region Low Constants with similar scope
    /// <summary>
    /// Base ignition chance before fire resistance, and the fixed 15% lost-track roll.
    /// </summary>
    private static readonly float FIRE_CATCH_FIRE_CHANCE_BASE = 0.35f;
    private static readonly float LOST_TRACK_OF_CREATURE_CHANCE = 0.15f;
    /// <summary>
    /// Lowest load speed multiplier, reached from a load ratio of 1.99.
    /// </summary>
    private const float FORMULAS_MINIMUM_WEIGHT_INFLUENCE_RESULT = 0.01f;

    /// <summary>
    /// Clamp range for the stealth discover chance.
    /// </summary>
    public const int FORMULAS_MINIMUM_STEALTH_DISCOVER_REDUCTION_CHANCE = 0;
    public const int FORMULAS_MAXIMUM_STEALTH_DISCOVER_REDUCTION_CHANCE = 1;

    /// <summary>
    /// Resistance cap: at 1, CatchOnFireChance becomes 0.
    /// </summary>
    private const float FORMULAS_DAMAGE_TYPE_RESISTANCE_MAXIMUM_RESISTANCE = 1;
    /// <summary>
    /// Bosses keep 30% of their HP regeneration.
    /// </summary>
    private const float SLOW_BOSS_HP_REGEN_DOWN_BELOW_MINIMUM_AMOUNT = 0.3f;

    /// <summary>
    /// Fixed sight radius on the world map.
    /// </summary>
    private const float WORLD_MAP_TILE_RADIUS = 2.5f;

    /// <summary>
    /// Base turn-on-friend chance, and its multipliers for the player and for criticals.
    /// </summary>
    private const float PC_HURT_TURNS_ON_NPC_CHANCE = 0.25f;
    private const float PC_HURT_TURNS_ON_NPC_PLAYER_MOD = 1.5f;
    private const float PC_HURT_TURNS_ON_NPC_CRIT_MOD = 2f;

    /// <summary>
    /// Kept d20 results that fail or succeed regardless of stats.
    /// </summary>
    private const int DICE_ROLL_MIN = 1;
    private const int DICE_ROLL_MAX = 20;
    #endregion
}
