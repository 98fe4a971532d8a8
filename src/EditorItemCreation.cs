/*
 * Drives an editor panel that places items on tiles. Start fills the type dropdown and calls
 * ItemTypeSet, which refills the template dropdown and the name-to-item map for the chosen type.
 * CreateItem reads both dropdowns and the level field, builds an item from the selected template
 * and adds it to a tile. ItemTypeSet must have run for the current type so the map matches the
 * listed names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditorItemCreation : MonoBehaviour {
    
    public Dropdown itemTypesDropdown;
    public Dropdown itemsTemplatesDropdown;
    public InputField itemLvlInput;

    /// <summary>
    /// Keyed by translated name, matching the template dropdown's option text, so CreateItem can
    /// turn the selected option back into an item.
    /// </summary>
    Dictionary<string, Item> itemsByName;

    private void Start() {
        itemTypesDropdown.ClearOptions();

        itemsByName = new Dictionary<string, Item>();

        List<ItemType> itemTypes = ItemType.GetGeneratedItemTypes();
        List<String> itemTypeNames = new List<string>();

        foreach (var itemType in itemTypes) {
            // Concatenating the enum id with an empty string gives its name, which ItemTypeSet
            // parses back case-insensitively.
            itemTypeNames.Add(itemType.GetId() + "");
        }

        itemTypesDropdown.AddOptions(itemTypeNames);

        ItemTypeSet();
    }

    public void ItemTypeSet() {
        itemsTemplatesDropdown.ClearOptions();
        itemsByName.Clear();

        ItemType.Id itemTypeId = (ItemType.Id) Enum.Parse(typeof(ItemType.Id), itemTypesDropdown.options[itemTypesDropdown.value].text, true);
        List<Item> itemList = ItemRepository.GetItemsByType(ItemType.GetById(itemTypeId));
        // Unique items of the same type are filtered from the in-game unique list and appended
        // after the type's regular items.
        itemList.AddRange(ItemRepository.GetUniqueItemsInGame().FindAll(item => { return item.itemType.GetId() == itemTypeId; }));

        List<string> itemNames = new List<string>();

        foreach (Item item in itemList) {
            try {
                itemNames.Add(item.GetTranslatedName());
                // A duplicate translated name makes the dictionary Add throw after the name is
                // already in itemNames; the catch logs it and the loop continues with the next
                // item.
                itemsByName.Add(item.GetTranslatedName(), item);
            } catch {
                Debug.LogError("Base Item names: " + item.GetTranslatedName() + "\n\nItem Name: " + item.GetTranslatedName());
            }
        }

        itemsTemplatesDropdown.AddOptions(itemNames);
    }

    public void CreateItem(Tile location) {
        Item selectedItem = itemsByName[itemsTemplatesDropdown.options[itemsTemplatesDropdown.value].text];

        // int.Parse throws on empty or non-numeric text, so no item is created in that case.
        int itemLvl = int.Parse(itemLvlInput.text);

        Item newlyCreatedItem = GameManager.instance.ig.CreateNewItemFromTemplate(selectedItem, itemLvl);

        location.AddItem(newlyCreatedItem);
    }

    void Update() {

    }
}
