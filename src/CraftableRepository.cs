/*
 * Keeps a static index from item template ids to the crafting recipes that list that item as a
 * material. CraftingRecipie.Register feeds the index, and the lookups answer which recipes or
 * co-materials go with given items. The dictionary is created lazily on the first registration and
 * is shared by every caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftableRepository
{
    private static bool rechargablesRegitered;
    /// <summary>
    /// Keyed by material template id. A recipe with three materials appears under all three keys.
    /// </summary>
    private static Dictionary<int, HashSet<CraftingRecipie>> craftsByItem = null;

    public static void RegisterCraftable(CraftingRecipie cr)
    {
        if(craftsByItem == null)
        {
            craftsByItem = new Dictionary<int, HashSet<CraftingRecipie>>();
        }

        // Materials are already a set, so a recipe is filed once under each distinct material.
        HashSet<Item> items = cr.GetMaterials();
        foreach (Item i in items)
        {
            int itemTemplateId = i.GetItemTemplateId();
            if (!craftsByItem.ContainsKey(itemTemplateId))
            {
                craftsByItem.Add(itemTemplateId, new HashSet<CraftingRecipie>());
            }
            // Each bucket is a HashSet, so registering the same recipe twice leaves one entry.
            craftsByItem[itemTemplateId].Add(cr);
        }
    }

    /// <summary>
    /// Returns the stored set itself, so callers that modify it change the index. Unknown ids log
    /// an error and return null.
    /// </summary>
    public static HashSet<CraftingRecipie> GetRecipiesById(int itemTemplateId)
    {
        if (craftsByItem.ContainsKey(itemTemplateId))
        {
            return craftsByItem[itemTemplateId];
        }
        Debug.LogError("Item with templateId " + itemTemplateId + " is not registered as a craftable!");
        return null;
    }

    /// <summary>
    /// Returns the template ids of materials that share a recipe with every given item. The list
    /// must be non-empty, and each item must be registered, because the dictionary indexer throws
    /// otherwise. Example: A's recipes use {A,X} and {A,Y}, and B's recipe uses {B,X}. The result
    /// starts as {A,X,Y}, is intersected with {B,X}, and leaves {X}.
    /// </summary>
    public static HashSet<int> GetPosibleCombinations(List<Item> ItemsToCraftTogether)
    {
        HashSet<Item> result = new HashSet<Item>();
        HashSet<CraftingRecipie> recipies1 = craftsByItem[ItemsToCraftTogether[0].GetItemTemplateId()];
        foreach (CraftingRecipie r1 in recipies1)
        {
            HashSet<Item> items = r1.GetMaterials();
            result.UnionWith(items);
        }
        // Reused for each later item and cleared first, so each pass holds only that item's
        // co-materials.
        HashSet<Item> tempCrafts = new HashSet<Item>();
        for(int i = 1; i < ItemsToCraftTogether.Count; i++)
        {
            HashSet<CraftingRecipie> recipies2 = craftsByItem[ItemsToCraftTogether[i].GetItemTemplateId()];
            tempCrafts.Clear();
            foreach (CraftingRecipie r2 in recipies2)
            {
                HashSet<Item> items = r2.GetMaterials();
                tempCrafts.UnionWith(items);
            }
            result.IntersectWith(tempCrafts);
        }
        HashSet<int> resultTemplateIds = new HashSet<int>();
        foreach (Item item in result)
        {
            resultTemplateIds.Add(item.GetItemTemplateId());
        }
        return resultTemplateIds;
    }

    /// <summary>
    /// Makes one recipe for every mana gem and wand pair, which yields that same wand. The flag
    /// ensures the pairs are registered only once.
    /// </summary>
    private static void CheckRechargables()
    {
        if (!rechargablesRegitered)
        {
            List<Item> wands = ItemRepository.GetItemsByType(ItemType.Wand);
            List<Item> gems = ItemRepository.GetItemsByType(ItemType.GemsAndRunes);
            foreach (ManaGem gem in gems)
            {
                foreach (Wand wand in wands)
                {
                    new CraftingRecipie(new Item[] { gem, wand }, wand).Register();
                }
            }
            rechargablesRegitered = true;
        }
    }

}

/// <summary>
/// A set of required materials plus the item they craft into. Duplicate materials passed to the
/// constructor collapse into one.
/// </summary>
public class CraftingRecipie
{
    private HashSet<Item> neededMaterials;
    private Item craftsInto;

    public CraftingRecipie(Item[] neededMaterials, Item craftsInto)
    {
        this.neededMaterials = new HashSet<Item>(neededMaterials);
        this.craftsInto = craftsInto;
    }

    public HashSet<Item> GetMaterials()
    {
        return neededMaterials;
    }

    /// <summary>
    /// Returns itself so construction and registration can be chained.
    /// </summary>
    public CraftingRecipie Register()
    {
        CraftableRepository.RegisterCraftable(this);
        return this;
    }

    public Item GetCraftsInto()
    {
        return craftsInto;
    }
}
