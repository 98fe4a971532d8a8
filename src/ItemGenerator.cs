/*
 * Creates item instances: random loot chosen by weighted type and template picks around a target
 * level, rare legendary items drawn from a per-game pool of unique templates not yet generated,
 * and legendary offers for ancient altars. The static altar lists are filled through
 * AddItemToAltar, SetUpUniqueItemsAvailable builds the unique pool from the current game info, and
 * ClearLegendaryFromPools takes a unique out of every pool once it has been created. Each new item
 * is a clone of a template that is set up, given randomized stats and given any generated
 * modifiers.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using Random = UnityEngine.Random;

public class ItemGenerator : MonoBehaviour
{
    // Inspector
    public GameObject itemBagPrefab;
    
    /// <summary>
    /// The legendary roll's base chance is scaled and divided down, and the minimum is added on top
    /// of the result.
    /// </summary>
    public static readonly float BASE_ARTEFACT_GENERATION_CHANCE = 0.0003f;
    public static readonly float MIN_ARTEFACT_GENERATION_CHANCE = 0.0000007f;
    
    /// <summary>
    /// Unique templates still available to generate, grouped by item type; rebuilt for each game by
    /// SetUpUniqueItemsAvailable.
    /// </summary>
    public Dictionary<ItemType, List<Item>> availableUniqueItemsForGeneration;
    /// <summary>
    /// Static and shared by all instances; each altar type maps to the legendary templates it can
    /// still offer.
    /// </summary>
    static Dictionary<AncientAltarOfPower.AltarType, List<Item>> itemsAvailableByAltar;

    #region Unity methods

    void Awake()
    {
    }
    
    void Start () { 

    }

    #endregion

    /// <summary>
    /// Expects AddItemToAltar to have created the altar lists already, because each unique already
    /// generated in this game is removed from every altar list instead of being added to the pool.
    /// </summary>
    public void SetUpUniqueItemsAvailable(CurrentGameInfo currentGameInfo)
    {
        availableUniqueItemsForGeneration = new Dictionary<ItemType, List<Item>>();
        List<Item> uniqueItems = ItemRepository.GetUniqueItemsInGame();
        for (int i = 0; i < uniqueItems.Count; i++)
        {
            Item item = uniqueItems[i];
            if (!currentGameInfo.GetTemplateIdsAlreadyGeneratedForUniqueItems().Contains(item.GetItemTemplateId()))
            {
                if (!availableUniqueItemsForGeneration.ContainsKey(item.itemType))
                {
                    availableUniqueItemsForGeneration[item.itemType] = new List<Item>();
                }
                availableUniqueItemsForGeneration[item.itemType].Add(item);
            }
            else
            {
                foreach (KeyValuePair<AncientAltarOfPower.AltarType, List < Item>> keyValuePair in itemsAvailableByAltar)
                {
                    keyValuePair.Value.Remove(item);
                }
            }
        }
    }

    public static void AddItemToAltar(AncientAltarOfPower.AltarType altarType, Item legendary)
    {
        // The three altar lists are created together on first use, so altarType must be one of
        // those three keys.
        if (itemsAvailableByAltar == null)
        {
            itemsAvailableByAltar = new Dictionary<AncientAltarOfPower.AltarType, List<Item>>();   
            itemsAvailableByAltar.Add(AncientAltarOfPower.AltarType.AncientAltarOfTheArcane, new List<Item>());
            itemsAvailableByAltar.Add(AncientAltarOfPower.AltarType.AncientAltarOfTheNimble, new List<Item>());
            itemsAvailableByAltar.Add(AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior, new List<Item>());
        }
        itemsAvailableByAltar[altarType].Add(legendary);
    }
    
    public Item CreateNewItem(int itemLevel, int dungeonDangerLevel, float deviation, float artefactGenerationChanceModifier)
    {
        return CreateNewItem(itemLevel, dungeonDangerLevel, deviation, null, artefactGenerationChanceModifier);
    }

    public Item CreateNewItem(int itemLevel, int dungeonDangerLevel, float deviation, List<ItemType> itemTypePool, float artefactGenerationChanceModifier)
    {
        if (!GameManager.instance.inEditorMode)
        {
            // The chance shrinks with each unique already generated. With a modifier of 1 and none
            // generated it is 0.0000007 + 0.0003 / 1 = 0.0003007; after two it is 0.0000007 +
            // 0.0003 / 3 = 0.0001007. No roll happens in editor mode, and a failed legendary pick
            // falls back to normal generation.
            float artefactGenerationChance = MIN_ARTEFACT_GENERATION_CHANCE + ((artefactGenerationChanceModifier * BASE_ARTEFACT_GENERATION_CHANCE) / (GameManager.instance.currentGameInfo.GetTemplateIdsAlreadyGeneratedForUniqueItems().Count + 1));
            if (Random.value < artefactGenerationChance)
            {
                Item legendaryItem = CreateNewLegendaryItem(itemTypePool);
                if (legendaryItem != null)
                {
                    return legendaryItem;
                }
            }
        }
        
	    // Draws a level from a normal distribution around itemLevel, clamps it to the range 0 to
	    // twice itemLevel, then rounds. For itemLevel 10, a draw of 23.4 becomes 20 and a draw of
	    // -1.2 becomes 0.
	    int itemLevelRandom = Mathf.RoundToInt(Mathf.Clamp(RandomFromDistribution.RandomNormalDistribution(itemLevel, deviation), 0, itemLevel * 2));
    
	    // Select type
	    int count = 10;
	    Item selectedTemplate = null;
	    // Makes up to ten attempts, each choosing a weighted type and then a weighted template of
	    // that type at the drawn level. A null pool is replaced by all generated item types on the
	    // first attempt.
	    while (selectedTemplate == null && count-- > 0)
	    {
	        if (itemTypePool == null)
	        {
		        itemTypePool = ItemType.GetGeneratedItemTypes();
		    }
	        ItemType generatedType = WeightedRandomGenerator<ItemType>.Generate(itemTypePool, itemLevelRandom);
	    	if (generatedType != null)
	    	{
	        	List<Item> itemsWithThatType = ItemRepository.GetItemsByType(generatedType);
	            selectedTemplate = WeightedRandomGenerator<Item>.Generate(itemsWithThatType, itemLevelRandom);
	    	}
	    }

	    // Returns null after ten failed attempts, so callers must handle a null item.
	    if (selectedTemplate == null)
	    {
	    	Debug.LogError("Tried to find an item to generate more than 10 times");
	    	return null;
	    }

		Item item = CreateNewItemFromTemplate(selectedTemplate, dungeonDangerLevel);
		return item;
    }

    public void ClearLegendaryFromPools(Item selectedTemplate)
    {
        // Records the template id in the game info and removes the template from its type pool and
        // from every altar list, so it is neither rolled again nor offered at an altar.
        if (selectedTemplate != null)
        {
            GameManager.instance.currentGameInfo.GetTemplateIdsAlreadyGeneratedForUniqueItems().Add(selectedTemplate.GetItemTemplateId());
            availableUniqueItemsForGeneration[selectedTemplate.itemType].Remove(selectedTemplate);
            foreach (KeyValuePair<AncientAltarOfPower.AltarType, List<Item>> keyValuePair in itemsAvailableByAltar)
            {
                keyValuePair.Value.Remove(selectedTemplate);
            }
        }
    }

    public Item CreateNewLegendaryItem(List<ItemType> itemTypePool)
    {
        // Keeps only the requested types that still have unique templates left. If none qualify or
        // no pool was given, it falls back to all unique-capable item types, and returns null if
        // those are empty too.
        List<ItemType> availableTypes = new List<ItemType>();
        if (itemTypePool != null)
        {
            for (int i = 0; i < itemTypePool.Count; i++)
            {
                if (availableUniqueItemsForGeneration.ContainsKey(itemTypePool[i]) &&
                    availableUniqueItemsForGeneration[itemTypePool[i]].Count > 0)
                {
                    availableTypes.Add(itemTypePool[i]);
                }
            }
        }
        if (availableTypes.Count == 0)
        {
            itemTypePool = ItemType.GetGeneratedUniqueItemTypes();
            for (int i = 0; i < itemTypePool.Count; i++)
            {
                if (availableUniqueItemsForGeneration.ContainsKey(itemTypePool[i]) &&
                    availableUniqueItemsForGeneration[itemTypePool[i]].Count > 0)
                {
                    availableTypes.Add(itemTypePool[i]);
                }
            }
        }
        if (availableTypes == null || availableTypes.Count <= 0) { return null; }
        
        Item selectedTemplate = null;
        ItemType selectedType = null;
        
        // Level 0 is passed to both weighted picks.
        selectedType = WeightedRandomGenerator<ItemType>.Generate(availableTypes, 0);
        if (selectedType != null)
        {
            List<Item> itemsWithThatType = availableUniqueItemsForGeneration[selectedType];
            selectedTemplate = WeightedRandomGenerator<Item>.Generate(itemsWithThatType, 0);
        }
        else
        {
            Debug.LogError("Tried to get an itemtype to generate a unique item but returned null!");
            return null;
        }
        // The legendary is created at danger level 0, and the template, not the new copy, is
        // passed to ClearLegendaryFromPools.
        Item item = CreateNewItemFromTemplate(selectedTemplate, 0);
        ClearLegendaryFromPools(selectedTemplate);
        return item;
    }

    public List<Item> SelectNewLegendaryItemsForAltar(AncientAltarOfPower.AltarType altarType, int numLegendaries)
    {
        // Picks without replacement from a copy, so the altar list itself is untouched and no item
        // repeats. Asking for 3 of 5 gives 3 distinct items; asking for 8 gives all 5. Pools are
        // cleared only when a chosen item is created through CreateLegendaryItemFromTemplate.
        List<Item> itemsForAltar = new List<Item>(itemsAvailableByAltar[altarType]);
        numLegendaries = Mathf.Min(numLegendaries, itemsForAltar.Count);
        List<Item> legendaries = new List<Item>(numLegendaries);
        for (int i = 0; i < numLegendaries; i++)
        {
            int randomSelectedIndex = Random.Range(0, itemsForAltar.Count);
            legendaries.Add(itemsForAltar[randomSelectedIndex]);
            itemsForAltar.RemoveAt(randomSelectedIndex);
        }

        return legendaries;
    }

    public Item CreateLegendaryItemFromTemplate(Item baseItem, int dungeonDangerLevel)
    {
        Item item = CreateNewItemFromTemplate(baseItem, dungeonDangerLevel);
        ClearLegendaryFromPools(baseItem);
        return item;
    }

    /// <summary>
    /// Clones and sets up the template, randomizes its stats for the danger level, then adds
    /// generated modifiers only when at least one was produced.
    /// </summary>
    public Item CreateNewItemFromTemplate(Item baseItem, int dungeonDangerLevel)
    {
        Item item = CreateNewCopy(baseItem);
        item.RandomizeStats(dungeonDangerLevel);
        HashSet<ItemModifier> modifiers = ItemModifierGenerator.GenerateModifiers(item, dungeonDangerLevel);
        if (modifiers.Count > 0)
        {
            item.AddModifiers(modifiers);
        }
        return item;
    }
    
    public Item CreateNewCopy(Item copyFrom) {
	    Item item = copyFrom.Clone();
		item.SetUp();
		return item;
    }

    /// <summary>
    /// The Inspector prefab must carry an ItemBag component; the bag is set up on the given tile.
    /// </summary>
    public ItemBag CreateEmptyBag(Tile location)
    {
        GameObject bagGameObject = Instantiate(itemBagPrefab);
	    ItemBag bag = bagGameObject.GetComponent<ItemBag>();
        bag.SetUp(location);
        return bag;
    }
}
