/*
 * Indexes item templates in static collections that Register fills and the getters read. Register
 * creates every collection on its first call, then files each item in the full list, by template
 * id, by lowercased i18n key, and in either the unique list or its type's list. The getters need
 * at least one Register call first.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class ItemRepository {

	private static List<Item> itemsAvailable;
	private static Dictionary<ItemType, List<Item>> itemsAvailableByType;
	private static List<Item> uniqueItems;
	private static Dictionary<string, Item> itemsAvailableByName;
	private static Dictionary<int, Item> itemTemplatesById;

	public static List<Item> GetAllItemsAvailable() {
		return itemsAvailable;
	}
	public static Item GetTemplateById(int templateId) {
		if (itemTemplatesById.ContainsKey(templateId)) {
			return itemTemplatesById[templateId];
		}
		return null;
	}

	public static void Register(Item baseItem) {

		if(itemsAvailable == null || itemsAvailableByType == null || uniqueItems == null) {
			itemsAvailable = new List<Item>();
			itemsAvailableByType = new Dictionary<ItemType, List<Item>>();
			uniqueItems = new List<Item>();
			itemsAvailableByName = new Dictionary<string, Item>();
			itemTemplatesById = new Dictionary<int, Item>();
		}

		itemsAvailable.Add(baseItem);
		// A duplicate id only logs an error; the item is still indexed elsewhere, and id lookups
		// keep the first one.
		if(itemTemplatesById.ContainsKey(baseItem.GetItemTemplateId())) {
			Debug.LogError("Item template id " + baseItem.GetItemTemplateId() + " used more than once!");
		} else {
			itemTemplatesById.Add(baseItem.GetItemTemplateId(), baseItem);
		}
		// Names match case-insensitively; on a repeated key the first item stays.
		if(!itemsAvailableByName.ContainsKey(baseItem.i18nKey.ToLower())) {
			itemsAvailableByName.Add(baseItem.i18nKey.ToLower(), baseItem);
		}

		// Unique items skip the per-type lists, so GetItemsByType never returns them.
		if(baseItem.IsUnique()) {
			uniqueItems.Add(baseItem);
			ItemType.SetAsGenerableUniqueItemType(baseItem.itemType);
		} else {
			if(!itemsAvailableByType.ContainsKey(baseItem.itemType)) {
				List<Item> items = new List<Item>();
				itemsAvailableByType.Add(baseItem.itemType, items);
			}
			GetItemsByType(baseItem.itemType).Add(baseItem);
		}
	}

	public static List<Item> GetItemsByType(ItemType itemType) {
		if(itemsAvailableByType.TryGetValue(itemType, out List<Item> items)) {
			return items;
		}
		Debug.LogWarning("No items for type " + itemType);
		// A fresh empty list on a miss, so adding to it registers nothing.
		return new List<Item>();
	}

	public static List<Item> GetUniqueItemsInGame() {
		return uniqueItems;
	}

	public static Item GetItemByName(string name) {
		Item item = null;
		itemsAvailableByName.TryGetValue(name.ToLower(), out item);
		return item;
	}

}
