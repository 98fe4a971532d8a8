/*
 * Runs the inventory's grouped category tabs. Each instance owns a container of
 * UIItemCategoryButton children, one per item type. On Awake, each instance maps every item type
 * in its container to itself, unless another group already has it, and links those types to one
 * shared set of related types. Static state holds these maps and at most one active group.
 * ToggleCategory either closes the active group and shows nothing, or hides all containers, opens
 * its own, shows the items of its types, selects the first item and rewires right-key navigation.
 * The static cycle methods move between groups by sibling index in steps of two, since the child
 * right after a group holds its item category buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using TMPro;

public class UIInventoryGroupedCategory : MonoBehaviour {

    /// <summary>
    /// The containers of all groups; each is hidden when this group opens.
    /// </summary>
    public GameObject[] groupedCategoryContainers;

    public GameObject groupedCategoryContainer;
    public UIInventoryHolder inventoryHolder;
    public int id;

    /// <summary>
    /// All ItemType.Id values, read once to seed relatedItemTypes.
    /// </summary>
    private static readonly ItemType.Id[] itemTypeIdsCache = (ItemType.Id[])Enum.GetValues(typeof(ItemType.Id));

    /// <summary>
    /// Maps an item type to the first group that registered it; later groups with the same type are
    /// ignored.
    /// </summary>
    private static Dictionary<ItemType.Id, UIInventoryGroupedCategory> groupedCategoriesByItemType;
    private static UIInventoryGroupedCategory currentlyActiveGroupedCategory;
    /// <summary>
    /// Every type of one group maps to the same HashSet object. Types in no group keep the empty
    /// set from CheckStaticStructure.
    /// </summary>
    private static Dictionary<ItemType.Id, HashSet<ItemType.Id>> relatedItemTypes;

    private void Awake() {
        // Each instance calls this so that the shared maps exist whichever Awake runs first.
        CheckStaticStructure();
        var currentGroupedTypeIds = new HashSet<ItemType.Id>();
        foreach (var uiItemCategory in groupedCategoryContainer.GetComponentsInChildren<UIItemCategoryButton>()) {
            // A type already held by another group is left out of this group's related set as
            // well.
            if (!groupedCategoriesByItemType.ContainsKey(uiItemCategory.itemTypeId)) {
                groupedCategoriesByItemType.Add(uiItemCategory.itemTypeId, this);
                currentGroupedTypeIds.Add(uiItemCategory.itemTypeId);
            }
        }

        foreach (var currentGroupedTypeId in currentGroupedTypeIds) {
            if (relatedItemTypes.ContainsKey(currentGroupedTypeId)) {
                // Replaces the empty seed set, because Dictionary.Add throws on a key that already
                // exists.
                relatedItemTypes.Remove(currentGroupedTypeId);
            }
            relatedItemTypes.Add(currentGroupedTypeId, currentGroupedTypeIds);
        }
    }

    public static HashSet<ItemType.Id> GetRelatedItemTypes(ItemType.Id iTypeId) {
        CheckStaticStructure();
        // Every enum value is seeded, so a valid id always finds a set, even an empty one.
        return relatedItemTypes[iTypeId];
    }

    /// <summary>
    /// Destroying any instance drops both shared maps. They are rebuilt empty on next access and
    /// refilled only by instances whose Awake runs after that.
    /// </summary>
    private void OnDestroy() {
        groupedCategoriesByItemType = null;
        relatedItemTypes = null;
    }

    void Update()
    {
    }

    private static void CheckStaticStructure() {
        if (groupedCategoriesByItemType == null) {
            groupedCategoriesByItemType = new Dictionary<ItemType.Id, UIInventoryGroupedCategory>();
        }
        // Each ItemType.Id gets an empty set here, so lookups never miss a key.
        if (relatedItemTypes == null) {
            relatedItemTypes = new Dictionary<ItemType.Id, HashSet<ItemType.Id>>();
            for (var i = 0; i < itemTypeIdsCache.Length; ++i) {
                relatedItemTypes.Add(itemTypeIdsCache[i], new HashSet<ItemType.Id>());
            }
        }
    }

    public static void CycleSubCategoryRight() {
        try {
            if (currentlyActiveGroupedCategory != null) {
                // Example with six children laid out group, categories, group, categories, group,
                // categories: the active group at index 2 moves to index 4. At index 4, 4 + 2
                // equals 6, so the last group toggles itself closed and does not wrap around.
                var currentlyActiveGroupedCategoryIndex = currentlyActiveGroupedCategory.transform.GetSiblingIndex();
                var numberOfSiblings = currentlyActiveGroupedCategory.transform.parent.childCount;
                if (currentlyActiveGroupedCategoryIndex + 2 == numberOfSiblings) {
                    //dont let it pass to the...
                    currentlyActiveGroupedCategory.ToggleCategory();
                } else { //...next category by moving 2 because of arrows that are always siblings of all the grouped categories
                    var nextCategory = currentlyActiveGroupedCategory.transform.parent.GetChild(ExtendedMath.Modulo(currentlyActiveGroupedCategoryIndex + 2, numberOfSiblings)).GetComponent<UIInventoryGroupedCategory>();
                    nextCategory.ToggleCategory();
                }
            }
            else {
                // With nothing active, the first child of the categories container opens.
                var uiInventoryGroupedCategory = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.categoriesContainer.transform.GetChild(0).GetComponent<UIInventoryGroupedCategory>();
                uiInventoryGroupedCategory.ToggleCategory();
            }
        }
        catch(Exception e) {
            // Errors are logged and not passed on, so input handling keeps going.
            Debug.LogError(e);
        }
    }

    public static void CycleSubCategoryLeft() {
        try {
            if (currentlyActiveGroupedCategory != null) {
                var currentlyActiveGroupedCategoryIndex = currentlyActiveGroupedCategory.transform.GetSiblingIndex();
                var numberOfSiblings = currentlyActiveGroupedCategory.transform.parent.childCount;
                // The first group toggles itself closed and does not wrap around to the last one.
                if (currentlyActiveGroupedCategoryIndex == 0) {
                    //dont let it pass to the...
                    currentlyActiveGroupedCategory.ToggleCategory();
                }
                else { //...previous category by moving 2 because of arrows that are always siblings of all the grouped categories
                    var previousCategory = currentlyActiveGroupedCategory.transform.parent.GetChild(ExtendedMath.Modulo(currentlyActiveGroupedCategoryIndex - 2, numberOfSiblings)).GetComponent<UIInventoryGroupedCategory>();
                    previousCategory.ToggleCategory();
                }
            }
            else {
                var categoriesContainer = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.categoriesContainer;
                // With nothing active, the child at count - 2 opens, which is the last group in
                // the alternating layout (index 4 of 6).
                var uiInventoryGroupedCategory = categoriesContainer.transform.GetChild(categoriesContainer.transform.childCount - 2).GetComponent<UIInventoryGroupedCategory>();
                uiInventoryGroupedCategory.ToggleCategory();
            }
        }
        catch (Exception e) {
            Debug.LogError(e);
        }
    }

    public static void SelectFirstCategoryOfCurrentlySelected() {
        try {
            var firstCategory = GetFirstCategoryOfCurrentlySelected();
            if (firstCategory != null) {
                firstCategory.ShowItemCategory();
            }
        } catch (Exception e) {
            Debug.LogError(e);
        }
    }

    public static UIItemCategoryButton GetFirstCategoryOfCurrentlySelected() {
        try {
            if (currentlyActiveGroupedCategory != null) {
                var categoriesContainer = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.categoriesContainer;
                // The child just after the active group holds its item category buttons; the first
                // of them is returned. The method returns null when no group is active or on
                // error.
                var itemCategories = categoriesContainer.transform.GetChild(currentlyActiveGroupedCategory.transform.GetSiblingIndex() + 1);
                return itemCategories.GetChild(0).GetComponent<UIItemCategoryButton>();
            }
            return null;
        } catch (Exception e) {
            Debug.LogError(e);
            return null;
        }
    }

    public static void ToggleByParticularItemTypeOff(ItemType itemType) {
        CheckStaticStructure();

        var itemTypeId = itemType.GetId();

        UIInventoryGroupedCategory groupedCategoryByItemType;
        groupedCategoriesByItemType.TryGetValue(itemTypeId, out groupedCategoryByItemType);

        // Closes the group only when it is the one currently active; the two are compared by their
        // id field.
        if (groupedCategoryByItemType != null && currentlyActiveGroupedCategory != null) {
            if (groupedCategoryByItemType.id == currentlyActiveGroupedCategory.id) {
                groupedCategoryByItemType.ToggleCategory();
            }
        }
    }

    public static Dictionary<ItemType.Id, UIInventoryGroupedCategory> GetCategoriesByItemType() {
        CheckStaticStructure();
        // Returns the shared dictionary itself, so any change to it is seen by every group.
        return groupedCategoriesByItemType;
    }

    public static UIInventoryGroupedCategory GetUIInventoryGroupedCategoryByItemType(ItemType itemType) {
        CheckStaticStructure();

        var itemTypeId = itemType.GetId();
        UIInventoryGroupedCategory groupedCategoryByItemType = null;
        // Null when the type belongs to no group.
        groupedCategoriesByItemType.TryGetValue(itemTypeId, out groupedCategoryByItemType);

        return groupedCategoryByItemType;
    }

    public static void ToggleByParticularItemTypeOn(ItemType itemType) {
        CheckStaticStructure();
        var itemTypeId = itemType.GetId();

        UIInventoryGroupedCategory groupedCategoryByItemType;
        groupedCategoriesByItemType.TryGetValue(itemTypeId, out groupedCategoryByItemType);

        if (groupedCategoryByItemType != null) {
            // Opens the type's group unless it is already the active one. A type with no group
            // changes nothing.
            if (currentlyActiveGroupedCategory == null || groupedCategoryByItemType.id != currentlyActiveGroupedCategory.id) {
                groupedCategoryByItemType.ToggleCategory();
            }
        }
    }

    /// <summary>
    /// Hides the container and clears currentlyActiveGroupedCategory.
    /// </summary>
    public static void ClearToggles() {
        CheckStaticStructure();
        if (currentlyActiveGroupedCategory != null) {
            if (currentlyActiveGroupedCategory.groupedCategoryContainer.activeSelf) {
                currentlyActiveGroupedCategory.groupedCategoryContainer.SetActive(false);
            }
            currentlyActiveGroupedCategory = null;
        }
    }

    public void ToggleCategory()
    {
        inventoryHolder.ClearItemCategoryButtonsHighlight();

        // Sets it to this item category next btn since if what activated the swap of the grouped categories container was an item of the same category, it calls toggleCategory
        inventoryHolder.leftKeyboardNavegation = this.GetComponent<ButtonKeyboardNavegator>();
        if (groupedCategoryContainer.activeSelf)
        {
            groupedCategoryContainer.SetActive(false);
            currentlyActiveGroupedCategory = null;
            // Closing leaves no group active and shows an empty item list.
            inventoryHolder.Show(UIInventoryHolder.Nothing);
        }
        else
        {
            currentlyActiveGroupedCategory = this;
            // Every container is hidden, this one included, before this one is shown, so at most
            // one is open.
            foreach (GameObject go in groupedCategoryContainers) {
                go.SetActive(false);
            }
            groupedCategoryContainer.SetActive(true);
            UIItemCategoryButton[] uiItemCategoryButtons = groupedCategoryContainer.GetComponentsInChildren<UIItemCategoryButton>();
            // The item types follow the order of the buttons in this container.
            ItemType[] itemTypes = new ItemType[uiItemCategoryButtons.Length];
            for (int i = 0; i < uiItemCategoryButtons.Length; i++)
            {
                itemTypes[i] = ItemType.GetById(uiItemCategoryButtons[i].itemTypeId);
            }
            inventoryHolder.Show(itemTypes, false);
            if (inventoryHolder.content.childCount > 0)
            {
                UIItemHolder firstUIItemHolder = inventoryHolder.content.GetChild(0).GetComponent<UIItemHolder>();
                // The first item is only selected when it is not selected already.
                if (!firstUIItemHolder.IsCurrentlySelected())
                {
                    firstUIItemHolder.SelectItem(true);
                }
            }
            SetUpChildRightKeyNavegationPointer();
        }
    }

    /// <summary>
    /// Makes the right key of every item category button in this group lead to the group's own
    /// right target.
    /// </summary>
    public void SetUpChildRightKeyNavegationPointer() {
        var uiItemCategoryButtons = groupedCategoryContainer.GetComponentsInChildren<UIItemCategoryButton>();
        //point the right key of every item category to the right key target of this grouped category
        var rightButton = this.GetComponent<ButtonKeyboardNavegator>().rightButton;            
        
        for (var i = 0; i < uiItemCategoryButtons.Length; ++i) {
            //this item category buttons left and right navigation values
            var leftRightButtonNav = uiItemCategoryButtons[i].GetComponent<ButtonKeyboardNavegator>();
            leftRightButtonNav.rightButton = rightButton;
        }
    }
}
