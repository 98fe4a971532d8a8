/*
 * Defines the catalogue of soul enhancements. Each public static field below builds one subclass
 * instance, and the base constructor adds it to a shared list and an Id-keyed dictionary, loads
 * its sprite from Resources and hands its prerequisite Ids to SoulEssenceManager. All of this runs
 * inside static field initializers, so the registry is filled in textual order before the type's
 * static fields are first used, and GetAll and GetById then read it. Titles and descriptions are
 * not stored; they are looked up from LanguageManager on each call by prefixing the resource key.
 * Costs start at 1000 until the chained SetSoulEssenceCost call replaces them.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public abstract class SoulEnhancement
{
    /// <summary>
    /// These are declared above the enhancement fields so that their initializers run first. The
    /// constructors read them while the later static fields are still being initialized, and a
    /// prefix declared after the fields would still be null at that point.
    /// </summary>
    private static readonly string imageResourceFolder = "SoulEnhancements/";
    private static readonly string i18nTitlePrefix = "soul.enhancement.title.";
    private static readonly string i18nDescriptionPrefix = "soul.enhancement.description.";

    /// <summary>
    /// Each member's integer value follows its position, starting with IncreasedLevelUpTanlentDraw
    /// at 0, so inserting a member in the middle renumbers every member after it. Every member has
    /// exactly one instance field below, which is what lets GetById find any declared value.
    /// </summary>
    public enum Id
    {
        IncreasedLevelUpTanlentDraw,
        RichStartI,
        RichStartII,
        RichStartIII,
        KeyMasterI,
        KeyMasterII,
        BuilderOfFateI,
        BuilderOfFateII,
        FerryDiscountsI,
        FerryDiscountsII,
        ShoppingSpreeI,
        ShoppingSpreeII,
        EthistosIsStrongI,
        EthistosIsStrongII,

        MoreXPI,
        MoreXPII,
        LessHungerI,
        LessHungerII,
        IncreaseStartingConstitutionI,
        IncreaseStartingConstitutionII,
        IncreaseStartingAgilityI,
        IncreaseStartingAgilityII,
        IncreaseStartingStrengthI,
        IncreaseStartingStrengthII,
        IncreaseStartingSpellPowerI,
        IncreaseStartingSpellPowerII,
        IncreaseStartingIntelligenceI,
        IncreaseStartingIntelligenceII,
        IncreaseStartingPerceptionI,
        IncreaseStartingPerceptionII,
        ShoppingDiscountsI,
        ShoppingDiscountsII,
        WorldExploringBonusI,
        WorldExploringBonusII,
        ChampionLootI,
        ChampionLootII,
        AnimalLoot,
        LootQualityI,
        LootQualityII,
        ResistancesI,
        ResistancesII,
        BendFate,
    }

    public static readonly SoulEnhancement IncreaseStartingConstitutionI = new AdditionalStatSoulEnhancement(Id.IncreaseStartingConstitutionI, "IncreaseStartingConstitutionI", null)
        .SetStartingAdditionalStat(Attributes.Constitution(1))
        .SetSoulEssenceCost(800);
    public static readonly SoulEnhancement IncreaseStartingConstitutionII = new AdditionalStatSoulEnhancement(Id.IncreaseStartingConstitutionII, "IncreaseStartingConstitutionII", Id.IncreaseStartingConstitutionI)
        .SetStartingAdditionalStat(Attributes.Constitution(2))
        .SetSoulEssenceCost(1600);
    public static readonly SoulEnhancement IncreaseStartingAgilityI = new AdditionalStatSoulEnhancement(Id.IncreaseStartingAgilityI, "IncreaseStartingAgilityI", null)
        .SetStartingAdditionalStat(Attributes.Agility(1))
        .SetSoulEssenceCost(800);
    public static readonly SoulEnhancement IncreaseStartingAgilityII = new AdditionalStatSoulEnhancement(Id.IncreaseStartingAgilityII, "IncreaseStartingAgilityII", Id.IncreaseStartingAgilityI)
        .SetStartingAdditionalStat(Attributes.Agility(2))
        .SetSoulEssenceCost(1600);
    public static readonly SoulEnhancement IncreaseStartingStrengthI = new AdditionalStatSoulEnhancement(Id.IncreaseStartingStrengthI, "IncreaseStartingStrengthI", null)
        .SetStartingAdditionalStat(Attributes.Strength(1))
        .SetSoulEssenceCost(800);
    public static readonly SoulEnhancement IncreaseStartingStrengthII = new AdditionalStatSoulEnhancement(Id.IncreaseStartingStrengthII, "IncreaseStartingStrengthII", Id.IncreaseStartingStrengthI)
        .SetStartingAdditionalStat(Attributes.Strength(2))
        .SetSoulEssenceCost(1600);
    public static readonly SoulEnhancement IncreaseStartingPerceptionI = new AdditionalStatSoulEnhancement(Id.IncreaseStartingPerceptionI, "IncreaseStartingPerceptionI", null)
        .SetStartingAdditionalStat(Attributes.Perception(1))
        .SetSoulEssenceCost(800);
    public static readonly SoulEnhancement IncreaseStartingPerceptionII = new AdditionalStatSoulEnhancement(Id.IncreaseStartingPerceptionII, "IncreaseStartingPerceptionII", Id.IncreaseStartingPerceptionI)
        .SetStartingAdditionalStat(Attributes.Perception(2))
        .SetSoulEssenceCost(1600);
    public static readonly SoulEnhancement IncreaseStartingSpellPowerI = new AdditionalStatSoulEnhancement(Id.IncreaseStartingSpellPowerI, "IncreaseStartingSpellPowerI", null)
        .SetStartingAdditionalStat(Attributes.SpellPower(1))
        .SetSoulEssenceCost(800);
    public static readonly SoulEnhancement IncreaseStartingSpellPowerII = new AdditionalStatSoulEnhancement(Id.IncreaseStartingSpellPowerII, "IncreaseStartingSpellPowerII", Id.IncreaseStartingSpellPowerI)
        .SetStartingAdditionalStat(Attributes.SpellPower(2))
        .SetSoulEssenceCost(1600);
    public static readonly SoulEnhancement IncreaseStartingIntelligenceI = new AdditionalStatSoulEnhancement(Id.IncreaseStartingIntelligenceI, "IncreaseStartingIntelligenceI", null)
        .SetStartingAdditionalStat(Attributes.Intelligence(1))
        .SetSoulEssenceCost(800);
    public static readonly SoulEnhancement IncreaseStartingIntelligenceII = new AdditionalStatSoulEnhancement(Id.IncreaseStartingIntelligenceII, "IncreaseStartingIntelligenceII", Id.IncreaseStartingIntelligenceI)
        .SetStartingAdditionalStat(Attributes.Intelligence(2))
        .SetSoulEssenceCost(1600);
    public static readonly SoulEnhancement BuilderOfFateI = new AdditionalStatSoulEnhancement(Id.BuilderOfFateI, "BuilderOfFateI", null)
        .SetStartingAdditionalStat(Attributes.Fate(1))
        .SetSoulEssenceCost(1000);
    public static readonly SoulEnhancement BuilderOfFateII = new AdditionalStatSoulEnhancement(Id.BuilderOfFateII, "BuilderOfFateII", Id.BuilderOfFateI)
        .SetStartingAdditionalStat(Attributes.Fate(2))
        .SetSoulEssenceCost(2000);
    /// <summary>
    /// Cross-branch enhancements pass several Ids to RegisterDependencies. MoreXPI names
    /// IncreaseStartingPerceptionI, while MoreXPII names both MoreXPI and
    /// IncreaseStartingPerceptionII, tying the XP line to the perception line at each tier.
    /// </summary>
    public static readonly SoulEnhancement MoreXPI = new MoreXPEnhancement(Id.MoreXPI, "MoreXPI", Id.IncreaseStartingPerceptionI)
        .SetXPMultiplier(1.04f)
        .SetSoulEssenceCost(1500);
    public static readonly SoulEnhancement MoreXPII = new MoreXPEnhancement(Id.MoreXPII, "MoreXPII", Id.MoreXPI, Id.IncreaseStartingPerceptionII)
        .SetXPMultiplier(1.1f)
        .SetSoulEssenceCost(2500);
    public static readonly SoulEnhancement LessHungerI = new LessHungerEnhancement(Id.LessHungerI, "LessHungerI", Id.IncreaseStartingConstitutionI)
        .SetHungerMultiplier(0.97f)
        .SetSoulEssenceCost(1200);
    public static readonly SoulEnhancement LessHungerII = new LessHungerEnhancement(Id.LessHungerII, "LessHungerII", Id.LessHungerI, Id.IncreaseStartingConstitutionII)
        .SetHungerMultiplier(0.92f)
        .SetSoulEssenceCost(2000);
    public static readonly SoulEnhancement ShoppingDiscountsI = new ShoppingDiscountsEnhancement(Id.ShoppingDiscountsI, "ShoppingDiscountsI", Id.IncreaseStartingIntelligenceI)
        .SetDiscountMultiplier(0.95f)
        .SetSoulEssenceCost(1500);
    public static readonly SoulEnhancement ShoppingDiscountsII = new ShoppingDiscountsEnhancement(Id.ShoppingDiscountsII, "ShoppingDiscountsII", Id.ShoppingDiscountsI, Id.IncreaseStartingIntelligenceII)
        .SetDiscountMultiplier(0.9f)
        .SetSoulEssenceCost(3000);
    public static readonly SoulEnhancement WorldExploringBonusI = new WorldExploringEnhancement(Id.WorldExploringBonusI, "WorldExploringBonusI", Id.IncreaseStartingAgilityI)
        .SetExploringBonusMultiplier(1.05f)
        .SetSoulEssenceCost(600);
    public static readonly SoulEnhancement WorldExploringBonusII = new WorldExploringEnhancement(Id.WorldExploringBonusII, "WorldExploringBonusII", Id.WorldExploringBonusI, Id.IncreaseStartingAgilityII)
        .SetExploringBonusMultiplier(1.1f)
        .SetSoulEssenceCost(1200);
    public static readonly SoulEnhancement ChampionLootI = new ChampionLootEnhancement(Id.ChampionLootI, "ChampionLootI", Id.BuilderOfFateI, Id.IncreaseStartingPerceptionI)
        .SetAvgChampionLootIncMultiplier(1.1f)
        .SetSoulEssenceCost(1250);
    public static readonly SoulEnhancement ChampionLootII = new ChampionLootEnhancement(Id.ChampionLootII, "ChampionLootII", Id.ChampionLootI, Id.BuilderOfFateII, Id.IncreaseStartingPerceptionII)
        .SetAvgChampionLootIncMultiplier(1.2f)
        .SetSoulEssenceCost(2600);
    public static readonly SoulEnhancement AnimalLoot = new AnimalLootEnhancement(Id.AnimalLoot, "AnimalLoot", Id.WorldExploringBonusII, Id.IncreaseStartingIntelligenceII, Id.BuilderOfFateII, Id.IncreaseStartingPerceptionII)
        .SetSpecifics(0.4f, 0.4f)
        .SetSoulEssenceCost(2800);
    public static readonly SoulEnhancement LootQualityI = new LootQualityEnhancement(Id.LootQualityI, "LootQualityI", Id.BuilderOfFateI)
        .SetLootLevelIncrease(1)
        .SetSoulEssenceCost(1250);
    public static readonly SoulEnhancement LootQualityII = new LootQualityEnhancement(Id.LootQualityII, "LootQualityII", Id.LootQualityI, Id.BuilderOfFateII)
        .SetLootLevelIncrease(2)
        .SetSoulEssenceCost(2600);
    public static readonly SoulEnhancement ResistancesI = new ResistancesEnhancement(Id.ResistancesI, "ResistancesI", Id.IncreaseStartingConstitutionI, Id.IncreaseStartingIntelligenceI)
        .SetResistancesImprovementMultiplier(1.03f)
        .SetSoulEssenceCost(1500);
    public static readonly SoulEnhancement ResistancesII = new ResistancesEnhancement(Id.ResistancesII, "ResistancesII", Id.ResistancesI, Id.IncreaseStartingConstitutionII, Id.IncreaseStartingIntelligenceII)
        .SetResistancesImprovementMultiplier(1.06f)
        .SetSoulEssenceCost(3500);
    /// <summary>
    /// Only the cost is chained here, so the subclass is built with no other configured values. The
    /// same holds for BendFate at the end.
    /// </summary>
    public static readonly SoulEnhancement IncreasedLevelUpTanlentDraw = new IncreasedLevelUpTanlentDrawSoulEnhancement(Id.IncreasedLevelUpTanlentDraw, "IncreasedLevelUpTanlentDraw", Id.BuilderOfFateI)
        .SetSoulEssenceCost(5000);
    /// <summary>
    /// Money and key amounts are given as Dice values whose meaning lives in the Dice type. The
    /// cost still rises by tier, from 500 to 1000 to 1500.
    /// </summary>
    public static readonly SoulEnhancement RichStartI = new RichStartSoulEnhancement(Id.RichStartI, "RichStartI", null)
        .SetStartingMoneyDices(Dice.d50.X(10))
        .SetSoulEssenceCost(500);
    public static readonly SoulEnhancement RichStartII = new RichStartSoulEnhancement(Id.RichStartII, "RichStartII", Id.RichStartI)
        .SetStartingMoneyDices(Dice.d50.X(22))
        .SetSoulEssenceCost(1000);
    public static readonly SoulEnhancement RichStartIII = new RichStartSoulEnhancement(Id.RichStartIII, "RichStartIII", Id.RichStartII)
        .SetStartingMoneyDices(Dice.d100.X(24))
        .SetSoulEssenceCost(1500);
    public static readonly SoulEnhancement KeyMasterI = new KeyMasterSoulEnhancement(Id.KeyMasterI, "KeyMasterI", null)
        .SetStartingKeysDices(Dice.d2.X(1))
        .SetSoulEssenceCost(700);
    public static readonly SoulEnhancement KeyMasterII = new KeyMasterSoulEnhancement(Id.KeyMasterII, "KeyMasterII", Id.KeyMasterI)
        .SetStartingKeysDices(Dice.d2.X(1))
        .SetSoulEssenceCost(1200);
    public static readonly SoulEnhancement FerryDiscountsI = new FerryDiscountsEnhancement(Id.FerryDiscountsI, "FerryDiscountsI", null)
        .SetDiscount(0.08f)
        .SetSoulEssenceCost(400);
    public static readonly SoulEnhancement FerryDiscountsII = new FerryDiscountsEnhancement(Id.FerryDiscountsII, "FerryDiscountsII", Id.FerryDiscountsI)
        .SetDiscount(0.2f)
        .SetSoulEssenceCost(750);
    public static readonly SoulEnhancement ShoppingSpreeI = new ShoppingSpree(Id.ShoppingSpreeI, "ShoppingSpreeI", null)
        .SetItemAmountIncrease(0.25f)
        .SetSoulEssenceCost(800);
    public static readonly SoulEnhancement ShoppingSpreeII = new ShoppingSpree(Id.ShoppingSpreeII, "ShoppingSpreeII", Id.ShoppingSpreeI)
        .SetItemAmountIncrease(0.5f)
        .SetSoulEssenceCost(1400);
    public static readonly SoulEnhancement EthistosIsStrongI = new EthistosIsStrong(Id.EthistosIsStrongI, "EthistosIsStrongI", Id.BuilderOfFateI)
        .SetShadowPropagationModifier(0.95f)
        .SetSoulEssenceCost(1800);
    public static readonly SoulEnhancement EthistosIsStrongII = new EthistosIsStrong(Id.EthistosIsStrongII, "EthistosIsStrongII", Id.EthistosIsStrongI, Id.BuilderOfFateII)
        .SetShadowPropagationModifier(0.9f)
        .SetSoulEssenceCost(2400);
    public static readonly SoulEnhancement BendFate = new BendFateEnhancement(Id.BendFate, "BendFate", null)
        .SetSoulEssenceCost(3000);

    /// <summary>
    /// These have no initializer. An initializer here would run after all the enhancement fields
    /// above, because static initializers execute in textual order, and it would replace the
    /// collections those fields had already filled. The constructor creates them on first use
    /// instead.
    /// </summary>
    private static List<SoulEnhancement> souldEnhancements;
    private static Dictionary<Id, SoulEnhancement> souldEnhancementsById;

    public Id id;
    private string resourceKey;
    private Id[] dependencies;
    private int soulEssenceCost;
    /// <summary>
    /// This is set once by LoadSprite during construction. It stays null if the resource could not
    /// be found.
    /// </summary>
    private Sprite sprite;

    /// <summary>
    /// RegisterDependencies receives this object before the subclass constructor body and the
    /// chained setters have run, so at that moment the cost is still the default 1000. A second
    /// instance with an Id that is already present makes Dictionary.Add throw ArgumentException
    /// after the object was already appended to the list. Because construction happens in static
    /// initializers, that exception surfaces as a TypeInitializationException on first use of the
    /// type.
    /// </summary>
    public SoulEnhancement(Id id, string resourceKey, params Id[] dependencies)
    {
        this.id = id;
        this.resourceKey = resourceKey;
        this.soulEssenceCost = 1000;
        // The collections are created by whichever construction comes first, because every
        // construction runs from a static initializer declared before the collection fields.
        if (souldEnhancements == null)
        {
            souldEnhancements = new List<SoulEnhancement>();
        }
        if (souldEnhancementsById == null)
        {
            souldEnhancementsById = new Dictionary<Id, SoulEnhancement>();
        }
        souldEnhancements.Add(this);
        souldEnhancementsById.Add(id, this);
        LoadSprite();

        SoulEssenceManager.RegisterDependencies(this, dependencies);
    }

    /// <summary>
    /// This returns the base type, so it can only be followed by base members. For that reason each
    /// chain below puts it after the subclass-specific setter.
    /// </summary>
    public SoulEnhancement SetSoulEssenceCost(int soulEssenceCost)
    {
        this.soulEssenceCost = soulEssenceCost;
        return this;
    }

    public Sprite GetSprite()
    {
        return sprite;
    }

    /// <summary>
    /// Loads the sprite from Resources at SoulEnhancements/&lt;resourceKey&gt;, for example
    /// SoulEnhancements/MoreXPI, with no file extension. Failures are only logged: the sprite stays
    /// null and construction continues. The error messages call GetTranslatedTitle, so logging them
    /// depends on LanguageManager.Instance being reachable during static initialization.
    /// </summary>
    private void LoadSprite()
    {
        if (resourceKey == null)
        {
            Debug.LogError("SoulEnhancement " + GetTranslatedTitle() + " has no resource key!");
        }

        string resource = imageResourceFolder + resourceKey;
        this.sprite = Resources.Load<Sprite>(resource);
        if (this.sprite == null)
        {
            Debug.LogError("Could not load resource " + GetTranslatedTitle() + " at: " + resource);
        }
    }

    /// <summary>
    /// The key is rebuilt on every call, for example soul.enhancement.title.MoreXPI, so the text
    /// follows whatever language LanguageManager currently has loaded.
    /// </summary>
    public string GetTranslatedTitle()
    {
        return LanguageManager.Instance.GetTextValue(i18nTitlePrefix + resourceKey);
    }

    /// <summary>
    /// Uses the same key scheme as the title, for example soul.enhancement.description.MoreXPI.
    /// </summary>
    public string GetTranslatedDescription()
    {
        return LanguageManager.Instance.GetTextValue(i18nDescriptionPrefix + resourceKey);
    }

    /// <summary>
    /// Returns the registry list itself, in the declaration order of the fields above. Any change a
    /// caller makes to it is seen by every later call.
    /// </summary>
    public static List<SoulEnhancement> GetAll()
    {
        return souldEnhancements;
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for a value with no registered instance,
    /// such as an integer cast to Id outside the declared members.
    /// </summary>
    public static SoulEnhancement GetById(Id id)
    {
        return souldEnhancementsById[id];
    }

    /// <summary>
    /// Returns either the value given to SetSoulEssenceCost or the constructor default of 1000.
    /// </summary>
    public int GetCost()
    {
        return soulEssenceCost;
    }
}
