/*
 * Builds the tooltip text shown for some status effects on an entity. A static table, built on
 * first use, maps selected status effect ids to formatter functions.
 * HasContextualStatusEffectTooltip checks that table, and GetContextualStatusEffectTooltip runs
 * the matching formatter with the entity and id, or returns null. Most formatters read the
 * entity's active temporal modifiers, a talent or Formulas values, then join localized fragments
 * from SmartLocalization with numbers formatted by TranslateUtils. Some formatters are shared by
 * several ids and use the id to tell them apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatusEffect
{
    /// <summary>
    /// Localization keys. Formatters join the looked-up fragments directly to the numbers with
    /// nothing added between them, so spacing and punctuation must come from the translated text.
    /// </summary>
    private static readonly string I18N_MUMMY_CURSE_1 = "ui.statusEffect.mummy.curse.1";
    private static readonly string I18N_MUMMY_CURSE_2 = "ui.statusEffect.mummy.curse.2";
    private static readonly string I18N_MUMMY_CURSE_3 = "ui.statusEffect.mummy.curse.3";

    private static readonly string I18N_STATUS_EFFECT_MANA_BLOCKADE_PREFIX = "ui.statusEffect.armor.mana.blockade.1";
    private static readonly string I18N_STATUS_EFFECT_NOISY_PREFIX_0 = "ui.statusEffect.noisy.0";
    private static readonly string I18N_STATUS_EFFECT_ARMOR_PENALTY_PREFIX = "ui.statusEffect.armor.penalty.1";
    private static readonly string I18N_STATUS_EFFECT_ARMOR_PENALTY_SUFIX = "ui.statusEffect.armor.penalty.2";
    private static readonly string I18N_PHYSICAL_DAMAGE_LVL_1_PREFIX = "ui.statusEffect.physical.bonus.lvl1.1";
    private static readonly string I18N_PHYSICAL_DAMAGE_SUFIX = "ui.statusEffect.physical.bonus.2";
    private static readonly string I18N_PHYSICAL_DAMAGE_LVL_2_PREFIX = "ui.statusEffect.physical.bonus.lvl2.1";
    private static readonly string I18N_OVERWEIGHT_PREFIX = "ui.statusEffect.encumbered.prefix";
    private static readonly string I18N_OVERWEIGHT_SUFIX = "ui.statusEffect.encumbered.sufix";
    private static readonly string I18N_FOCUS_BLOW_PREFIX = "ui.statusEffect.FocusHit.prefix";
    private static readonly string I18N_FOCUS_BLOW_MISS_CHANCE = "ui.statusEffect.FocusHit.miss";
    private static readonly string I18N_FOCUS_BLOW_DAMAGE_MOD = "ui.statusEffect.FocusHit.mod";
    private static readonly string I18N_HINDERED_VISION_1 = "ui.statusEffect.hindered.vision.1";
    private static readonly string I18N_HINDERED_VISION_2 = "ui.statusEffect.hindered.vision.2";
    private static readonly string I18N_HINDERED_VISION_3 = "ui.statusEffect.hindered.vision.3";
    private static readonly string I18N_BARK_SKIN_1 = "ui.statusEffect.barkSkin.1";
    private static readonly string I18N_BARK_SKIN_2_FROM_SPELL = "ui.statusEffect.barkSkin.2.from.spell";
    private static readonly string I18N_BARK_SKIN_2_NOT_FROM_SPELL = "ui.statusEffect.barkSkin.2.not.from.spell";
    private static readonly string I18N_SIDE_STEP_MOVES_1 = "ui.statusEffect.sideStepMoves.1";
    private static readonly string I18N_SIDE_STEP_MOVES_2 = "ui.statusEffect.sideStepMoves.2";
    private static readonly string I18N_ELUAS_GIFT = "ui.statusEffect.eluasGift";
    private static readonly string I18N_LAST_STAND = "ui.statusEffect.LastStand";
    private static readonly string I18N_POISONED_1 = "ui.statusEffect.Poisoned.1";
    private static readonly string I18N_POISONED_2 = "ui.statusEffect.Poisoned.2";
    private static readonly string I18N_DURATION = "ui.statusEffect.Duration";
    /// <summary>
    /// Ends with a dot because the formatter appends the enum member name, giving for example
    /// "ui.statusEffect.Potion.PotionOfTemporaryFateIncrease".
    /// </summary>
    private static readonly string I18N_POTION = "ui.statusEffect.Potion.";


    /// <summary>
    /// None is -1 and the other members count up from 0 in the order written, so inserting a member
    /// shifts the numeric value of every member after it.
    /// </summary>
    public enum Id { None = -1, WeightNormal, Poisoned, Tired, Debilitated, NatureRegenerationSpell, DetectsTraps, StomatchEmpty, Hungry, StomachFull, Bloated, Satiated, Lightweighted, Encumbered, GiveGoldOnDeath, OverweightedEffect, UnderweightedEffect, Invincibility, Invisibility, IncreasedCriticalDamageEffect, DecreasedCriticalDamageEffect, IncreasedCriticalChanceEffect, DecreasedCriticalChanceEffect, Stunned, OnFire, WaterShield, IncreasedDamageMultiplicativeEffect, DecreasedDamageMultiplicativeEffect, Retarget, Enraged, DivineAegis, Freezed, IncreasedSpellPowerInfluenceMultiplicative, DecreasedSpellPowerInfluenceMultiplierMultiplicative, QuickenSpellEffect, ManaBurned, Stealthed, AssassinsSprint, Confused, IncreasedDamageRecievedMultiplicativeEffect, DecreasedDamageRecievedMultiplicativeEffect, GrowingIntoSomethingElse, ArmorReduced, LifeGuarded, Netted, MagicDeflectionShield, Noisy, ArmorManaBlockade, PhysicalDamageWaitBonusLvl_1, PhysicalDamageWaitBonusLvl_2, InsideYagxsorTheDevourer, AboutToDoAContinuesMove, InShadowLand, KruztumShadowFieldEnemiesEnhancement, KruztumShadowFieldSelfEnhancement, BearAspect, TigerAspect, ScorpionAspect, EagleAspect, DrakeAspect, Paralized, CollapsingDungeon, HighSpawnRate, NoNaturalHPRegenerationLevel, NoNaturalManaRegenerationLevel, DoubleHungerRate, FreezingDungeon, FocusingBlow, Healthy, UnHealthy, VeryHealthy, ExtremelyHealthy, ChangeResistance, Disarmed, WindShielded, ChallengeDungeon, HinderedVision, ConsumedAndGrown, InsideClosedRoom, InsideLockedRoom, MagicianMerchantPresent, MummyCurse, BarkSkin, PylonHealthRegeneration, PylonManaRegeneration, PylonOfBeaming, Intimidated, Focused, SideStepMoves, FireSoulEffect, XsexsLiningCrossbowEffect, WintersHeraldEffect, PhaseDaggerOfKgnarzulEffect, Crippled, IncreasedMaxSpellPowerInfluenceMultiplicative, DecreasedMaxSpellPowerInfluenceMultiplicative, VampiricBroadSwordEffect, EluasGift, EluasGiftCoverage, EluasGiftResistances, ScimitarOfTheMushroomLordEffect, AndorDrakonsBrutalTailEffect, BoneCrusherEffect, SpeedChanged, HalberdOfTheShiftingSandsEffect, GeneralsGrokBattleAxeEffect, SnuhtkChaoticSlingEffect, FrenxKnowledgeEffect, BlackOrderPhasing, WalkersOfFortune, AncientSpellBookOfLearning, BackscatteringHeaterShield, LastStandEffect, BodyMutation, PotionOfTemporaryStrengthIncrease, PotionOfTemporaryAgilityIncrease, PotionOfTemporaryConstitutionIncrease, PotionOfTemporaryPerceptionIncrease, PotionOfTemporarySpellPowerIncrease, PotionOfTemporaryIntelligenceIncrease, PotionOfTemporaryFateIncrease, PotionOfElementalResistance, LegHoldTrap };
    
    /// <summary>
    /// Stays null until CheckStructure builds it. Each formatter receives the entity and the id it
    /// was looked up with.
    /// </summary>
    private static Dictionary<Id, Func<Entity, Id, string>> statusEffectToolTipsById;

    /// <summary>
    /// Compares ids by value and hashes by their integer value, so for example None hashes to -1.
    /// </summary>
    public struct IdEnumComparer : IEqualityComparer<Id>
    {
        public bool Equals(Id x, Id y)
        {
            return x == y;
        }

        public int GetHashCode(Id obj)
        {
            return (int)obj;
        }
    }

    /// <summary>
    /// Fills the table only when it is still null, so every call after the first returns at once.
    /// Each id may appear only once because Dictionary.Add throws on a repeated key. Ids left out
    /// here have no contextual tooltip.
    /// </summary>
    private static void CheckStructure()
    {
        if (statusEffectToolTipsById == null)
        {
            statusEffectToolTipsById = new Dictionary<Id, Func<Entity, Id, string>>(new IdEnumComparer());
            statusEffectToolTipsById.Add(Id.MummyCurse, MummyCurseDescription);
            statusEffectToolTipsById.Add(Id.ArmorManaBlockade, ArmorManaBlockadeDescription);
            statusEffectToolTipsById.Add(Id.Noisy, NoisyDescription);
            statusEffectToolTipsById.Add(Id.PhysicalDamageWaitBonusLvl_1, PhysicalDamageWaitBonusLvl1Description);
            statusEffectToolTipsById.Add(Id.PhysicalDamageWaitBonusLvl_2, PhysicalDamageWaitBonusLvl2Description);
            statusEffectToolTipsById.Add(Id.OverweightedEffect, OverweightedEffectDescription);
            statusEffectToolTipsById.Add(Id.FocusingBlow, FocusingBlowDescription);
            // The four healthiness levels share one formatter, which gets the id to tell the
            // levels apart.
            statusEffectToolTipsById.Add(Id.UnHealthy, HealthinessDescription);
            statusEffectToolTipsById.Add(Id.Healthy, HealthinessDescription);
            statusEffectToolTipsById.Add(Id.VeryHealthy, HealthinessDescription);
            statusEffectToolTipsById.Add(Id.ExtremelyHealthy, HealthinessDescription);
            statusEffectToolTipsById.Add(Id.Disarmed, DisarmedDescription);
            statusEffectToolTipsById.Add(Id.ChallengeDungeon, ChallengeDungeonDescription);
            statusEffectToolTipsById.Add(Id.HinderedVision, HinderedVisionDescription);
            statusEffectToolTipsById.Add(Id.BarkSkin, BarkSkinDescription);
            statusEffectToolTipsById.Add(Id.SideStepMoves, SideStepMovesDescription);
            statusEffectToolTipsById.Add(Id.EluasGift, EluasGiftDescription);
            statusEffectToolTipsById.Add(Id.LastStandEffect, LastStandDescription);
            statusEffectToolTipsById.Add(Id.Poisoned, PoisonedDescription);
            // Seven potion ids share one formatter that matches modifiers by id.
            // PotionOfElementalResistance is not registered, so it gets no contextual tooltip.
            statusEffectToolTipsById.Add(Id.PotionOfTemporaryStrengthIncrease, PotionOfTemporaryAttributeIncreaseDescription);
            statusEffectToolTipsById.Add(Id.PotionOfTemporaryAgilityIncrease, PotionOfTemporaryAttributeIncreaseDescription);
            statusEffectToolTipsById.Add(Id.PotionOfTemporaryConstitutionIncrease, PotionOfTemporaryAttributeIncreaseDescription);
            statusEffectToolTipsById.Add(Id.PotionOfTemporaryPerceptionIncrease, PotionOfTemporaryAttributeIncreaseDescription);
            statusEffectToolTipsById.Add(Id.PotionOfTemporaryIntelligenceIncrease, PotionOfTemporaryAttributeIncreaseDescription);
            statusEffectToolTipsById.Add(Id.PotionOfTemporarySpellPowerIncrease, PotionOfTemporaryAttributeIncreaseDescription);
            statusEffectToolTipsById.Add(Id.PotionOfTemporaryFateIncrease, PotionOfTemporaryAttributeIncreaseDescription);



        }
    }

    /// <summary>
    /// Builds the table if needed, so this can safely be the first call into the class.
    /// </summary>
    public static bool HasContextualStatusEffectTooltip(Id id)
    {
        CheckStructure();
        return statusEffectToolTipsById.ContainsKey(id);
    }

    /// <summary>
    /// Returns null for ids without a formatter. Otherwise it passes the same entity and id on to
    /// the registered formatter.
    /// </summary>
    public static string GetContextualStatusEffectTooltip(Entity e, Id id)
    {
        if (HasContextualStatusEffectTooltip(id))
        {
            return statusEffectToolTipsById[id].Invoke(e, id);
        }
        return null;
    }

    /// <summary>
    /// Returns an empty string when the entity has no MummyCurse modifier. If it has one, the
    /// modifier is assumed to be a TemporaryChangeAttributesModEffect; any other type leaves
    /// mummyCurse null and the calls on it throw.
    /// </summary>
    private static string MummyCurseDescription(Entity e, Id id)
    {
        ITemporalModifier temporalMod = e.GetTemporalModifier(ModifierId.MummyCurse);
        string response = string.Empty;
        if (temporalMod != null)
        {
            TemporaryChangeAttributesModEffect mummyCurse = temporalMod as TemporaryChangeAttributesModEffect;
            // The modifier value is a multiplier, so the shown reduction is 1 minus that value: a
            // value of 0.75 shows as 25%.
            response = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MUMMY_CURSE_1) + mummyCurse.GetAttributesChanged().GetAttributesWithNonZeroValueTranslatedList() + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MUMMY_CURSE_2) + TranslateUtils.FormatAsPercentage(1f - mummyCurse.GetModifierValue()) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MUMMY_CURSE_3) + TranslateUtils.TurnsTranslation(mummyCurse.GetTimeToLive());
        }
        return response;
    }

    /// <summary>
    /// The mana penalty is shown as a percentage, and the equipped armor threshold is formatted to
    /// one decimal, so 12.34 becomes "12.3".
    /// </summary>
    private static string ArmorManaBlockadeDescription(Entity e, Id id)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STATUS_EFFECT_MANA_BLOCKADE_PREFIX) + TranslateUtils.FormatAsPercentage(Formulas.GetManaRegenArmorPenalty(e)) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STATUS_EFFECT_ARMOR_PENALTY_PREFIX) + Formulas.GetEquipedManaRegenArmorThreashhold(e).ToString("0.0") + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STATUS_EFFECT_ARMOR_PENALTY_SUFIX);
    }

    /// <summary>
    /// Reuses the armor penalty prefix and suffix keys of the mana blockade text, so editing those
    /// translations changes both tooltips.
    /// </summary>
    private static string NoisyDescription(Entity e, Id id)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STATUS_EFFECT_NOISY_PREFIX_0) + TranslateUtils.FormatAsPercentage(Formulas.GetWeightArmorMiticationDiscoverPenalty(e)) +
            SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STATUS_EFFECT_ARMOR_PENALTY_PREFIX) + Formulas.GetEquipedArmorNoisyWeightThreashhold(e).ToString("0.0") + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STATUS_EFFECT_ARMOR_PENALTY_SUFIX);
    }

    /// <summary>
    /// The constant is a damage multiplier, so subtracting 1 leaves only the bonus: 1.2 shows as
    /// 20%. The entity is not read here, so the text is the same for everyone.
    /// </summary>
    private static string PhysicalDamageWaitBonusLvl1Description(Entity e, Id id)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_PHYSICAL_DAMAGE_LVL_1_PREFIX) + TranslateUtils.FormatAsPercentage(Player.PHYSICAL_DAMAGE_WAIT_BONUS_LVL_1 - 1f) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_PHYSICAL_DAMAGE_SUFIX);
    }

    private static string PhysicalDamageWaitBonusLvl2Description(Entity e, Id id)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_PHYSICAL_DAMAGE_LVL_2_PREFIX) + TranslateUtils.FormatAsPercentage(Player.PHYSICAL_DAMAGE_WAIT_BONUS_LVL_2 - 1f) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_PHYSICAL_DAMAGE_SUFIX);
    }

    /// <summary>
    /// The weight modifier scales speed, so 1 minus it is the slowdown: a modifier of 0.8 shows as
    /// 20%.
    /// </summary>
    private static string OverweightedEffectDescription(Entity e, Id id)
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_OVERWEIGHT_PREFIX) + TranslateUtils.FormatAsPercentage(1f - Formulas.WeightEffectOnSpeedModifier(e)) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_OVERWEIGHT_SUFIX);
    }

    /// <summary>
    /// Requires the entity to have the FOCUS_HIT talent active as a BaseRetarget. The same
    /// informational retarget count feeds both the miss chance and the damage modifier, so the
    /// three shown numbers match. Unlike other formatters, the damage modifier is shown as it is,
    /// not minus 1.
    /// </summary>
    private static string FocusingBlowDescription(Entity e, Id id)
    {
        BaseRetarget retarget = e.currentActiveTalents[TalentRepository.TalentId.FOCUS_HIT] as BaseRetarget;
        int informationalRetargetTimes = retarget.informationalRetargetTimes;
        float missChange = retarget.GetMissChance(e, informationalRetargetTimes);
        float damageModifier = retarget.GetDamageModifier(informationalRetargetTimes);
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_FOCUS_BLOW_PREFIX) + informationalRetargetTimes + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_FOCUS_BLOW_MISS_CHANCE) + TranslateUtils.FormatAsPercentage(missChange) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_FOCUS_BLOW_DAMAGE_MOD) + TranslateUtils.FormatAsPercentage(damageModifier);
    }

    private static string HealthinessDescription(Entity e, Id id)
    {
        // Passes the id on so one formatter can serve all four healthiness levels.
        return HealthinessLevel.GetTooltipFor(e, id);
    }

    private static string DisarmedDescription(Entity e, Id id)
    {
        return Disarm.GetStatusEffectDescription(e);
    }

    private static string ChallengeDungeonDescription(Entity e, Id id)
    {
        // Ignores both the entity and the id. The text depends only on the current dungeon
        // information.
        return DungeonMetaInfoCreator.GetChallengeDungeonStatusEffectDescription();
    }

    private static string HinderedVisionDescription(Entity e, Id id)
    {
        // The modifier is looked up by both its type and its ModifierId, and it must be present.
        ChangedVisionEffect hinderVisionEffect = e.GetTemporalModifier(TemporalModifierType.ChangedVisionEffect, ModifierId.HinderedVision) as ChangedVisionEffect;
        float missChangeChange = hinderVisionEffect.GetMissChanceChange();
        // Negated so that a narrowed view, stored as for example -2, reads as 2.
        int fieldOfViewChange = -hinderVisionEffect.GetFieldOfViewChange();
        int timeToLive = hinderVisionEffect.GetTimeToLive();
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_HINDERED_VISION_1) + TranslateUtils.FormatAsPercentage(missChangeChange) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_HINDERED_VISION_2) + fieldOfViewChange +
            SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_HINDERED_VISION_3) + TranslateUtils.TurnsTranslation(timeToLive);
    }

    private static string BarkSkinDescription(Entity e, Id id)
    {
        // Requires an active BarkSkin modifier of this type. The armor bonus is shown as a raw
        // integer.
        ArmorChangeAdditiveEffect barkSkinEffect = e.GetTemporalModifier(ModifierId.BarkSkin) as ArmorChangeAdditiveEffect;
        int modifierValue = barkSkinEffect.GetModifierValue(e);
        int timeToLive = barkSkinEffect.GetTimeToLive();
        string response = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BARK_SKIN_1) + modifierValue;
        // Bark skin from a spell cast is shown without remaining turns. Any other source appends
        // the turns left.
        if (barkSkinEffect.IsFromSpellCast())
        {
            response += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BARK_SKIN_2_FROM_SPELL);
        }
        else
        {
            response += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_BARK_SKIN_2_NOT_FROM_SPELL) + TranslateUtils.TurnsTranslation(timeToLive);
        }
        return response;
    }

    private static string SideStepMovesDescription(Entity e, Id id)
    {
        // Requires an active SideStepMoves modifier. The flat dodge change is shown as a
        // percentage, followed by the turns left.
        FlatDodgeModifierEffect sideStepMoveseEffect = e.GetTemporalModifier(ModifierId.SideStepMoves) as FlatDodgeModifierEffect;
        float modifierValue = sideStepMoveseEffect.GetFlatDodgeChanceChange(e);
        int timeToLive = sideStepMoveseEffect.GetTimeToLive();
        string response = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SIDE_STEP_MOVES_1) + TranslateUtils.FormatAsPercentage(modifierValue);
        response += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SIDE_STEP_MOVES_2) + TranslateUtils.TurnsTranslation(timeToLive);
        return response;
    }

    private static string EluasGiftDescription(Entity e, Id id)
    {
        // The turns left are appended as a bare number, not passed through TurnsTranslation as in
        // most other formatters.
        BaseTemporalModifier eluasGiftEffect = e.GetTemporalModifier(TemporalModifierType.ChangeItemArmorValueMultiplicative, ModifierId.EluasGift) as BaseTemporalModifier;
        int timeToLive = eluasGiftEffect.GetTimeToLive();
        string response = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ELUAS_GIFT) + timeToLive;
        return response;
    }

    private static string LastStandDescription(Entity e, Id id)
    {
        // Last stand is looked up under the Pinned modifier type, and its remaining turns are
        // appended as a bare number.
        BaseTemporalModifier lastStandEffect = e.GetTemporalModifier(TemporalModifierType.Pinned, ModifierId.LastStandEffect) as BaseTemporalModifier;
        int timeToLive = lastStandEffect.GetTimeToLive();
        string response = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_LAST_STAND) + timeToLive;
        return response;
    }

    /// <summary>
    /// Combines every poison effect on the entity. Damage is summed, while stacks and duration take
    /// the highest value. For example, two poisons with stacks 2 and 3, total change 10 and 6, and
    /// turns 4 and 7 show 16 damage, 3 stacks and 7 turns. With no poison effects all three are 0.
    /// </summary>
    private static string PoisonedDescription(Entity e, Id id)
    {
        HashSet<IModifier> modifiers = e.GetTemporalModifiers(TemporalModifierType.ChangeHealthEffect);
        int stackCount = 0;
        int damage = 0;
        int time = 0;
        // The loop variable's type casts each element, so any modifier in this set that is not a
        // ChangeHealthOverTimeEffect throws InvalidCastException.
        foreach (ChangeHealthOverTimeEffect modifier in modifiers)
        {
            // Health effects of other damage types are skipped.
            if (modifier.GetDamageType() == DamageType.Id.Poison)
            {
                int amountOfStacks = modifier.GetAmountOfStacks();
                stackCount = Mathf.Max(stackCount, amountOfStacks);
                damage += modifier.GetTotalHealthChange();
                time = Mathf.Max(time, modifier.GetTimeToLive());
            }
        }
        string response = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_POISONED_1) + damage;
        response += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_POISONED_2) + stackCount;        
        response += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DURATION) + TranslateUtils.TurnsTranslation(time);
        return response;
    }

    /// <summary>
    /// Finds the attribute change modifier created for this potion id. If none matches, it shows 0%
    /// for 0 turns. If several match, the last one the loop reaches wins, and HashSet order is not
    /// defined.
    /// </summary>
    private static string PotionOfTemporaryAttributeIncreaseDescription(Entity e, Id id)
    {
        HashSet<IModifier> modifiers = e.GetTemporalModifiers(TemporalModifierType.ChangeAttributesModEffect);
        float percent = 0;
        int time = 0;
        foreach (TemporaryChangeAttributesModEffect modifier in modifiers)
        {
            if (modifier.GetStatusEffect() == id)
            {
                // The modifier is a multiplier, so 1.25 shows as a 25% increase.
                percent = modifier.GetModifierValue() - 1f;
                time = modifier.GetTimeToLive();
            }
        }
        // The key is built from the prefix plus the id name, so each potion needs its own
        // translation entry.
        string response = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_POTION + id) + TranslateUtils.FormatAsPercentage(percent);
        response += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DURATION) + TranslateUtils.TurnsTranslation(time);
        return response;
    }
}
