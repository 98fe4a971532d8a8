/*
 * Describes one difficulty setting as a set of modifiers, starting gear templates and champion
 * settings. The constructor fills in defaults and registers the instance in the static byId map.
 * The builder-style setters each return this, so the six static instances at the bottom are each
 * set up in one chained expression. ById looks instances up by Id, and ToCampaign converts an Id
 * between the Prelude set and the regular set. GetStartingEquipment, GetStartingEquipedGear and
 * AdjustEntityHPAndMP apply the stored values to new items and entities.
 */
using System.Collections.Generic;
using UnityEngine;

public class Difficulty
{
    public Id id;
    private float hpmpModifier;
    private float xpGainModifier;
    private float soulEssenceGatheringRate;
    private float npcCritModifier;
    private float speedModifier;
    private float npcMagicalCritMultiplicativeModifier;
    private float foodConsumptionModifier;
    private long initialXP;
    private int championAdditionalTalentsAndSpells;
    private float championSpellLevelIncPerNpcLevel;
    /// <summary>
    /// This field has no initializer, so it is still null when the static instances below begin to
    /// be built; the constructor creates it on first use.
    /// </summary>
    private static Dictionary<Id, Difficulty> byId;

    /// <summary>
    /// Maps each template to how many separate items GetStartingEquipment creates from it.
    /// </summary>
    private Dictionary<Item, int> templateInitialGearAmount;
    private List<Item> initialEquipedGearTemplate;

    public Difficulty(Id id)
    {
        this.id = id;
        if(byId == null)byId = new Dictionary<Difficulty.Id, Difficulty>();
        // Dictionary.Add throws on a repeated key, so building a second Difficulty for an Id that
        // is already registered throws.
        byId.Add(this.id, this);
        this.speedModifier = 1;
        this.npcMagicalCritMultiplicativeModifier = 1;
        this.hpmpModifier = 1;
        this.xpGainModifier = 1;
        // 1.75 is only a fallback, since every static instance below overrides it through
        // SetNPCCritModifier. championSpellLevelIncPerNpcLevel is left at 0 here, and each
        // instance sets it through SetChampionConfig.
        this.npcCritModifier = 1.75f;
        this.soulEssenceGatheringRate = 1;
        this.initialXP = 0L;
        templateInitialGearAmount = new Dictionary<Item, int>();
        initialEquipedGearTemplate = new List<Item>();
        foodConsumptionModifier = 1f;
        this.championAdditionalTalentsAndSpells = 1;
    }

    /// <summary>
    /// For the Prelude campaign this maps Easy, Normal and Hard to their Prelude versions; for any
    /// other campaign it maps the Prelude ids back to the regular ones. An id already in the target
    /// set comes back unchanged, so ToCampaign(Prelude, PreludeHard) returns PreludeHard.
    /// </summary>
    public static Id ToCampaign(Campaign.Id campaign, Id previusDifficulty){
        if(campaign == Campaign.Id.Prelude){
            if(previusDifficulty == Id.Easy)return Id.PreludeEasy;
            if(previusDifficulty == Id.Normal)return Id.PreludeNormal;
            if(previusDifficulty == Id.Hard)return Id.PreludeHard;
            return previusDifficulty;
        }
        if(previusDifficulty == Id.PreludeEasy)return Id.Easy;
        if(previusDifficulty == Id.PreludeNormal)return Id.Normal;
        if(previusDifficulty == Id.PreludeHard)return Id.Hard;
        return previusDifficulty;
    }

    public Difficulty SetNPCCritModifier(float npcCritModifier, float npcMagicalCritMultiplicativeModifier)
    {
        this.npcCritModifier = npcCritModifier;
        this.npcMagicalCritMultiplicativeModifier = npcMagicalCritMultiplicativeModifier;
        return this;
    }

    public Difficulty SetSpeedModifier(float speedModifier)
    {
        this.speedModifier = speedModifier;
        return this;
    }

    public Difficulty SetInitialXP(long initialXP)
    {
        this.initialXP = initialXP;
        return this;
    }

    public Difficulty SetChampionConfig(int championAdditionalTalentsAndSpells, float championSpellLevelIncPerNpcLevel)
    {
        this.championAdditionalTalentsAndSpells = championAdditionalTalentsAndSpells;
        this.championSpellLevelIncPerNpcLevel = championSpellLevelIncPerNpcLevel;
        return this;
    }

    public Difficulty SetFoodConsumptionModifier(float foodConsumptionModifier)
    {
        this.foodConsumptionModifier = foodConsumptionModifier;
        return this;
    }

    public Difficulty AddInitialGearTemplate(Item itemTemplate, int amount)
    {
        // Dictionary.Add throws if the same template is added twice to one difficulty.
        templateInitialGearAmount.Add(itemTemplate, amount);
        return this;
    }

    public Difficulty AddInitialEquipedGearTemplate(Item itemTemplate)
    {
        initialEquipedGearTemplate.Add(itemTemplate);
        return this;
    }

    public Difficulty SetXPModifier(float modifier)
    {
        this.xpGainModifier = modifier;
        return this;
    }

    public Difficulty SetSoulEssenceGatheringRate(float soulEssenceGatheringRate)
    {
        this.soulEssenceGatheringRate = soulEssenceGatheringRate;
        return this;
    }

    public float GetSoulEssenceGatheringRate()
    {
        return soulEssenceGatheringRate;
    }

    public float GetSpeedModifier()
    {
        return speedModifier;
    }
    
    public int GetChampionAdditionalTalentsAndSpells(){
        return championAdditionalTalentsAndSpells;
    }

    public int GetChampionSpellLevelsInc(int npcLevel){
        // The cast truncates toward zero. At 0.07 per level, an NPC of level 30 gets (int)2.1 = 2,
        // and any level below 15 gets 0.
        return (int)(npcLevel * championSpellLevelIncPerNpcLevel);
    }

    public Difficulty WithNPCHPAndMPModifier(float hpModifier)
    {
        this.hpmpModifier = hpModifier;
        return this;
    }

    public static Difficulty ById(Id id){
        // Reading byId runs the static initializers first, so all six instances, one per Id, are
        // registered before the lookup.
        return byId[id];
    }

    public List<Item> GetStartingEquipment(){
        var initialGear = new List<Item>();
        // Creates one item per unit of quantity, each through its own CreateNewItemFromTemplate
        // call with 1 as the second argument. For example, PreludeEasy's 8 SmallHealthPotion
        // become eight separate list entries. A zero or negative amount adds nothing, because
        // quantity-- > 0 fails at once. GameManager.instance must already be set.
        foreach(var itemTemplate in templateInitialGearAmount.Keys){
            var quantity = templateInitialGearAmount[itemTemplate];
            while(quantity-- > 0){
                Item item = GameManager.instance.ig.CreateNewItemFromTemplate(itemTemplate, 1);
                initialGear.Add(item);
            }
        }
        return initialGear;
    }

    public List<Item> GetStartingEquipedGear(){
        var initialGear = new List<Item>();
        // Each template gives exactly one new copy, in the order the templates were added.
        foreach(var itemTemplate in initialEquipedGearTemplate){
            var item = GameManager.instance.ig.CreateNewCopy(itemTemplate);
            initialGear.Add(item);
        }
        return initialGear;
    }

    public void AdjustEntityHPAndMP(Entity e){
        // Scales the maximum by hpmpModifier, rounds it and floors it at 1, then refills hit
        // points and mana to the new maximums. With Hard's 1.6, a max HP of 10 becomes 16. With
        // PreludeEasy's 0.6, a max of 1 gives 0.6, which rounds to 1, and a max mana of 0 is
        // raised to 1.
        e._maxHitPoints = Mathf.Max(1, Mathf.RoundToInt(e._maxHitPoints * hpmpModifier));
        e.hitPoints = e.maxHitPoints;
        e.maxMana = Mathf.Max(1, Mathf.RoundToInt(e.maxMana * hpmpModifier));
        e.mana = e.maxMana;
    }

    public long GetInitialXP(){
        return initialXP;
    }

    public float GetXPGainModifier(){
        return xpGainModifier;
    }

    public float GetNPCCritModifier(){
        return npcCritModifier;
    }

    public float GetNPCMagicalCritMultiplicativeModifier(){
        return npcMagicalCritMultiplicativeModifier;
    }

    public float GetFoodConsumptionModifier(){
        return foodConsumptionModifier;
    }

    /// <summary>
    /// The enum names differ from the field names: Id.Normal belongs to Medium and Id.PreludeNormal
    /// to PreludeMedium.
    /// </summary>
    public enum Id{ Easy, Normal, Hard, PreludeEasy, PreludeNormal, PreludeHard };
    /// <summary>
    /// Each instance starts from the constructor defaults, so any setter left out keeps its
    /// default. PreludeMedium and Medium keep hpmpModifier, xpGainModifier, speed and food
    /// modifiers at 1. PreludeHard, unlike Hard, keeps xpGainModifier at 1, and only PreludeEasy
    /// (250) and PreludeMedium (225) set a non-zero initial XP.
    /// </summary>
    public static Difficulty PreludeEasy = new Difficulty(Id.PreludeEasy).AddInitialGearTemplate(ItemRepository.SmallHealthPotion, 8)
                                                                    .AddInitialGearTemplate(ItemRepository.MagicRations, 5)
                                                                        .AddInitialGearTemplate(ItemRepository.DetectTrapsEnchantmentWand, 1)
                                                                    .WithNPCHPAndMPModifier(0.6f)
                                                                        .SetXPModifier(1.3f)
                                                                        .SetSoulEssenceGatheringRate(0.5f)
                                                                        .SetNPCCritModifier(1.15f, 0.8f)
                                                                        .SetInitialXP(250L)
                                                                        .SetFoodConsumptionModifier(0.6f)
                                                                    .AddInitialEquipedGearTemplate(ItemRepository.RingOfLife)
                                                                        .SetChampionConfig(1, 0.04f)
                                                                        .SetSpeedModifier(0.9f);
    public static Difficulty PreludeMedium = new Difficulty(Id.PreludeNormal).AddInitialGearTemplate(ItemRepository.MinorHealthPotion, 5)
                                                                    .AddInitialGearTemplate(ItemRepository.MediumRations, 4)
                                                                    .SetNPCCritModifier(1.25f, 1.0f)
                                                                    .SetInitialXP(225L)
                                                                    .SetChampionConfig(2, 0.07f);
    public static Difficulty PreludeHard = new Difficulty(Id.PreludeHard).AddInitialGearTemplate(ItemRepository.MediumRations, 2)
                                                                    .WithNPCHPAndMPModifier(1.6f)
                                                                        .SetSoulEssenceGatheringRate(2f)
                                                                        .SetFoodConsumptionModifier(1.3f)
                                                                        .SetNPCCritModifier(1.7f, 1.2f)
                                                                        .SetChampionConfig(3, 0.1f)
                                                                        .SetSpeedModifier(1.15f);
    public static Difficulty Easy = new Difficulty(Id.Easy).AddInitialGearTemplate(ItemRepository.SmallHealthPotion, 7)
                                                                .AddInitialGearTemplate(ItemRepository.MagicRations, 5)
                                                                    .AddInitialGearTemplate(ItemRepository.DetectTrapsEnchantmentWand, 1)
                                                                .WithNPCHPAndMPModifier(0.6f)
                                                                    .SetXPModifier(1.3f)
                                                                    .SetSoulEssenceGatheringRate(0.5f)
                                                                    .SetFoodConsumptionModifier(0.6f)
                                                                .AddInitialEquipedGearTemplate(ItemRepository.RingOfLife)
                                                                    .SetNPCCritModifier(1.15f, 0.8f)
                                                                    .SetChampionConfig(1, 0.04f)
                                                                    .SetSpeedModifier(0.9f);
    public static Difficulty Medium = new Difficulty(Id.Normal).AddInitialGearTemplate(ItemRepository.MinorHealthPotion, 4)
                                                                    .AddInitialGearTemplate(ItemRepository.MediumRations, 3)
                                                                    .SetNPCCritModifier(1.5f, 1.0f)
                                                                    .SetChampionConfig(2, 0.07f);
    public static Difficulty Hard = new Difficulty(Id.Hard).AddInitialGearTemplate(ItemRepository.MediumRations, 2)
                                                                    .WithNPCHPAndMPModifier(1.6f)
                                                                    .SetXPModifier(0.8f)
                                                                    .SetSoulEssenceGatheringRate(2f)
                                                                    .SetFoodConsumptionModifier(1.3f)
                                                                    .SetNPCCritModifier(1.7f, 1.2f)
                                                                    .SetChampionConfig(3, 0.1f)
                                                                    .SetSpeedModifier(1.15f);
}
