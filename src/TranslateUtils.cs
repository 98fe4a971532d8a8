/*
 * Keeps the translation keys used across the game and turns them into display text. Most helpers
 * call Localize on one key, some adding the spaces the game log needs around the word. Prefix keys
 * are completed with an enum name, a campaign month name or a month number before localizing.
 * Other helpers format numbers as percentages, dice expressions or Roman numerals, join class
 * names into a localized list, and build day-and-month texts from a campaign's month table. The
 * class is static and every key is readonly, so it holds no changing state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared translation keys and helpers that build translated texts.
/// </summary>
public static class TranslateUtils
{
    /// <summary>
    /// Each attribute name key has a matching tooltip key formed by adding ".tooltip" to it.
    /// </summary>
    public static readonly string I18N_STRENGTH = "attribute.strength";
    public static readonly string I18N_CONSTITUTION = "attribute.constitution";
    public static readonly string I18N_AGILITY = "attribute.agility";
    public static readonly string I18N_INTELLIGENCE = "attribute.intelligence";
    public static readonly string I18N_SPELL_POWER = "attribute.spellPower";
    public static readonly string I18N_PERCEPTION = "attribute.perception";
    public static readonly string I18N_FATE = "attribute.fate";
    public static readonly string I18N_STRENGTH_TOOLTIP = "attribute.strength.tooltip";
    public static readonly string I18N_CONSTITUTION_TOOLTIP = "attribute.constitution.tooltip";
    public static readonly string I18N_AGILITY_TOOLTIP = "attribute.agility.tooltip";
    public static readonly string I18N_INTELLIGENCE_TOOLTIP = "attribute.intelligence.tooltip";
    public static readonly string I18N_SPELL_POWER_TOOLTIP = "attribute.spellPower.tooltip";
    public static readonly string I18N_PERCEPTION_TOOLTIP = "attribute.perception.tooltip";
    public static readonly string I18N_FATE_TOOLTIP = "attribute.fate.tooltip";
    /// <summary>
    /// Appended with an Attributes.AttributeType name, e.g. "attribute.reduction.Strength".
    /// </summary>
    public static readonly string I18N_ATTRIBUTE_REDUCTION_PREFIX = "attribute.reduction.";
    public static readonly string I18N_RANGE = "range";
    public static readonly string I18N_BACKPACK_FEELS_HEAVIER = "backpack.feels.heavier";
    public static readonly string I18N_TARGET_NEEDS_TO_BE_IN_SIGHT = "ranged.target.needs.to.be.in.los";
    public static readonly string I18N_TARGET_IS_MASSIVE = "target.is.massive";
    public static readonly string I18N_NEED_A_RANGED_WEAPON = "need.a.ranged.weapon";
    public static readonly string I18N_SOUL_ESSENCE_ACCOMULATED = "soul.essence.accomulated";
    public static readonly string I18N_ELF_FREE_CITIES = "location.elf.free.cities";
    public static readonly string I18N_KRUZTUM = "location.kruztum";
    public static readonly string I18N_PRUNSEN = "location.prunsen";
    public static readonly string I18N_FIMTAR = "location.fimtar";
    public static readonly string I18N_SAGES = "location.sages";
    public static readonly string I18N_TANDOR = "location.tandor";
    /// <summary>
    /// Each sage requirement text, alive or dead, is split into a prefix key and a sufix key.
    /// </summary>
    public static readonly string I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_PREFIX = "quest.requirement.sage.alive.prefix";
    public static readonly string I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_SUFIX = "quest.requirement.sage.alive.sufix";
    public static readonly string I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_PREFIX = "quest.requirement.sage.dead.prefix";
    public static readonly string I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_SUFIX = "quest.requirement.sage.dead.sufix";
    public static readonly string I18N_CONFUSED = "status.confused";
    public static readonly string I18N_PARALIZED = "status.paralized";
    public static readonly string I18N_POISONED = "status.poisoned";
    public static readonly string I18N_IMPAIRED_VISION = "status.impaired.vision";
    public static readonly string I18N_DISARMED = "status.disarmed";
    public static readonly string I18N_DISARMED_FAILED = "status.disarmed.failed";
    public static readonly string I18N_NO_EFFECT = "no.effect";
    public static readonly string I18N_OOM = "out.of.mana";
    public static readonly string I18N_MANA_RIPPED_ENDING = "mana.ripped.ending";
    public static readonly string I18N_NOT_UNLOCKABLE_OBJECT = "lock.not.unlockable.object";
    public static readonly string I18N_OBJECT_ALREADY_UNLOCKED = "lock.object.already.unlocked";
    public static readonly string I18N_OBJECT_ALREADY_LOCKED = "lock.object.already.locked";
    public static readonly string I18N_CAN_NOT_BE_UNLOCKED = "lock.can.not.be.unlocked";
    public static readonly string I18N_UNLOCK_FAILED = "lock.unlock.failed";
    public static readonly string I18N_ENCHANTED_SINGLE_LETTER = "item.enchanted.single.letter";
    public static readonly string I18N_ENCHANTED_UPPER_CASE = "item.enchanted.upper.case";
    public static readonly string I18N_ENERGY_SPEND = "energy.spend";
    public static readonly string I18N_ENERGY = "energy";
    public static readonly string I18N_WALL_INDESTRUCTIBLE = "wall.indestructible";

    /// <summary>
    /// These private keys are localized only through the helper methods below.
    /// </summary>
    private static readonly string I18N_TURNS = "GameMessage.Turns";
    private static readonly string I18N_HIT_POINTS = "word.hit.points";
    private static readonly string I18N_FOR = "word.for";
    private static readonly string I18N_WAS = "word.was";
    private static readonly string I18N_ONLY = "word.only";
    private static readonly string I18N_AND = "word.and";
    private static readonly string I18N_SPELL = "word.spell";
    private static readonly string I18N_HOURS = "word.hours";
    private static readonly string I18N_OK = "button.ok";
    private static readonly string I18N_CANCEL = "button.cancel";
    private static readonly string I18N_DUNGEON_LEVEL = "dungeon.level";
    private static readonly string I18N_AUTO_GENERATED_BASE_LEVEL_SUFIX = "dungeon.level.base";
    private static readonly string I18N_SPENT_GOLD_PREFIX = "spent.gold.prefix";
    private static readonly string I18N_SPENT_GOLD_SUFIX = "spent.gold.sufix";
    /// <summary>
    /// Appended with a DamageType.Id name, e.g. "resistance.name.Fire".
    /// </summary>
    private static readonly string I18N_RESISTANCE_PREFIX = "resistance.name.";
    /// <summary>
    /// Appended with a campaign month name, e.g. "month.Seed".
    /// </summary>
    private static readonly string I18N_MONTH_PREFIX = "month.";
    /// <summary>
    /// Appended with the calendar month, 1 to 12, e.g. "month.real.1".
    /// </summary>
    private static readonly string I18N_REAL_MONTH_PREFIX = "month.real.";

    /// <summary>
    /// Parallel arrays, largest value first and including the subtractive pairs such as 900 and 4,
    /// so a greedy pass yields standard numerals; both must keep the same order and length.
    /// </summary>
    private static readonly int[] ROMAN_VALUES = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
    private static readonly string[] ROMAN_NUMERALS = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

    /// <summary>
    /// 0.75 gives "75%".
    /// </summary>
    public static string FormatAsPercentage(float value)
    {
        // Mathf.RoundToInt rounds halves to even, so 0.125 gives "12%"; values above 1 are not
        // capped, so 1.5 gives "150%".
        return Mathf.RoundToInt(value * 100) + "%";
    }

    public static string TurnsTranslation(int turns)
    {
        // The number comes first, then one space and the localized word.
        return turns + " " + I18N_TURNS.Localize();
    }

    public static string FirstToUpper(string text)
    {
        // Null and empty text come back unchanged; only the first character is raised, using the
        // current culture, and the rest is kept as is.
        return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
    }

    /// <summary>
    /// e.g. "4 + 2d6"; a flat 0 shows the dice only, and no dice show the flat only.
    /// </summary>
    public static string TranslateFlatAndDices(int flat, Dice[] dices)
    {
        // Without dice the flat value is shown even when it is 0, so 0 with no dice gives "0".
        if (dices.Length == 0)
        {
            return flat.ToString();
        }
        // A negative flat keeps its sign in front of " + ", so -1 with dice gives "-1 + " followed
        // by the dice text.
        return (flat != 0 ? flat + " + " : string.Empty) + Dice.TranslateDices(dices);
    }

    public static string HitPoints()
    {
        return I18N_HIT_POINTS.Localize();
    }

    /// <summary>
    /// Spaced on both sides, as the game log joins it straight between a name and a number.
    /// </summary>
    public static string For()
    {
        return " " + I18N_FOR.Localize() + " ";
    }

    /// <summary>
    /// Spaced before, as the game log puts it straight after a name.
    /// </summary>
    public static string Was()
    {
        return " " + I18N_WAS.Localize();
    }

    public static string Only()
    {
        return I18N_ONLY.Localize();
    }

    public static string And()
    {
        // Returned without spaces; EnumerateClasses adds them around it.
        return I18N_AND.Localize();
    }

    public static string Spell()
    {
        return I18N_SPELL.Localize();
    }

    public static string Hours()
    {
        return I18N_HOURS.Localize();
    }

    public static string OkTranslation()
    {
        return I18N_OK.Localize();
    }

    public static string CancelTranslation()
    {
        return I18N_CANCEL.Localize();
    }

    public static string TranslateDungeonLevel(int relativeDepth)
    {
        // relativeDepth is appended as is after one space, so 0 or a negative number is shown
        // unchanged.
        return I18N_DUNGEON_LEVEL.Localize() + " " + relativeDepth;
    }

    public static string AutoGeneratedBaseLevelNameSufix()
    {
        // Returned without surrounding spaces or separator.
        return I18N_AUTO_GENERATED_BASE_LEVEL_SUFIX.Localize();
    }

    /// <summary>
    /// Spell levels: 3 gives "III".
    /// </summary>
    public static string ToRomanNumber(int number)
    {
        // Values below 1 match no entry, so 0 and negatives give an empty string; 1994 takes M,
        // CM, XC and IV in turn, giving "MCMXCIV".
        string roman = string.Empty;
        for (int i = 0; i < ROMAN_VALUES.Length; i++)
        {
            while (number >= ROMAN_VALUES[i])
            {
                roman += ROMAN_NUMERALS[i];
                number -= ROMAN_VALUES[i];
            }
        }
        return roman;
    }

    /// <summary>
    /// The classes' plural names, e.g. "Warriors, Mages and Druids".
    /// </summary>
    public static string EnumerateClasses(IEnumerable<EntityClass> classes)
    {
        // The names are collected first so the last one can be set apart for the " and " join.
        List<string> names = new List<string>();
        foreach (EntityClass entityClass in classes)
        {
            names.Add(entityClass.ToStringPlural());
        }
        // No classes give an empty string and one class gives its name alone, with no separator.
        if (names.Count < 2)
        {
            return string.Join(string.Empty, names);
        }
        // Two classes give "A and B" with no comma, three give "A, B and C"; no comma ever goes
        // before the last name, in any language.
        return string.Join(", ", names.GetRange(0, names.Count - 1)) + " " + And() + " " + names[names.Count - 1];
    }

    /// <summary>
    /// The resistance's name; null when the language has none.
    /// </summary>
    public static string Resistance(DamageType.Id damageTypeId)
    {
        // The enum member's name completes the key, so renaming a DamageType.Id member changes the
        // key it looks up.
        return (I18N_RESISTANCE_PREFIX + damageTypeId).Localize();
    }

    public static string GetStatusEffectTextFor(Player player, StatusEffect.Id statusEffectId)
    {
        return StatusEffect.GetContextualStatusEffectTooltip(player, statusEffectId);
    }

    public static string SpentGold(int gold)
    {
        // The amount sits between the two localized halves, one space on each side, so a language
        // can put words both before and after the number.
        return I18N_SPENT_GOLD_PREFIX.Localize() + " " + gold + " " + I18N_SPENT_GOLD_SUFIX.Localize();
    }

    /// <summary>
    /// The day is 1-based and the month a 0-based index, as the player's birthday keeps them.
    /// </summary>
    public static string GetDayAndMonth(Campaign campaign, int day, int month)
    {
        // day - 1 turns the 1-based day into GetDay's 0-based index, and GetDay adds the 1 back,
        // so day 5 shows "5"; the month index goes to GetMonth unchanged.
        return GetDay(day - 1) + " " + GetMonth(campaign, month);
    }

    /// <summary>
    /// The campaign's month name by 0-based index.
    /// </summary>
    public static string GetMonth(Campaign campaign, int month)
    {
        // The stored month name, not the index, completes the key; an index outside
        // campaign.i18nMonths throws instead of falling back.
        return (I18N_MONTH_PREFIX + campaign.i18nMonths[month]).Localize();
    }

    /// <summary>
    /// The day of the month by 0-based index: 0 gives "1".
    /// </summary>
    public static string GetDay(int day)
    {
        return (day + 1).ToString();
    }

    /// <summary>
    /// The calendar month's name, 1 to 12.
    /// </summary>
    public static string GetRealMonth(int month)
    {
        // Unlike GetMonth, this is 1-based and the number itself completes the key rather than a
        // campaign's month name.
        return (I18N_REAL_MONTH_PREFIX + month).Localize();
    }
}
