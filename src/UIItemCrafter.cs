/*
 * Keeps the list of items chosen to be crafted together. AddCraftable refuses duplicates. For a
 * new item it closes any open grouped category, clears the inventory view and shows the
 * combinations the repository finds for the whole list. RemoveCraftable only takes the item out of
 * the list and does not refresh the view.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using TMPro;

public class UIItemCrafter : MonoBehaviour
{
    public UIInventoryHolder inventoryHolder;

    public List<Item> itemsToCraftTogether;

    void Awake()
    {
        itemsToCraftTogether = new List<Item>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool AddCraftable(Item item)
    {
        // A false return tells the craft slot not to show the item.
        if (!itemsToCraftTogether.Contains(item))
        {
            itemsToCraftTogether.Add(item);
            // The open grouped category is closed first so the item list can show only the
            // combinations.
            UIInventoryGroupedCategory.ClearToggles();
            inventoryHolder.ClearItemsShowing();
            inventoryHolder.ShowSpecific(CraftableRepository.GetPosibleCombinations(itemsToCraftTogether));
            return true;
        }
        return false;
    }

    public void RemoveCraftable(Item item) {
        if (itemsToCraftTogether.Contains(item)) {
            itemsToCraftTogether.Remove(item);
        }
    }
}
