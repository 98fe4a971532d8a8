/*
 * Builds and maintains a scrolling inventory list in which items that compare equal share one
 * UIItemHolder, filed per ItemType in itemsPerType. UpdateInventory destroys every holder and
 * rebuilds them from a Player, and AddItem and RemoveItem change single entries. Show is the
 * central path: it parks every holder under noneUsedUIItemHolder, gathers the holders of the
 * requested types (or of all types for a lone Nothing), sorts them, sizes content at 90 units per
 * row and wires circular keyboard navigation. The sort buttons swap a static comparer, and the
 * flash methods toggle tutorial outlines on category tabs and holders.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIInventoryHolder : MonoBehaviour {

    /// <summary>
    /// A lone Nothing is the "show everything" request: Show gathers holders from every list when
    /// it gets this array.
    /// </summary>
    public static readonly ItemType[] Nothing = { ItemType.Nothing };

    /// <summary>
    /// Instantiated once per distinct item by BuildHolder, so the prefab must carry a UIItemHolder
    /// component.
    /// </summary>
    public GameObject uiItemHolderPrefab;
    /// <summary>
    /// Parent of the visible holders; Show resets its height to 0 and adds 90 per shown holder.
    /// </summary>
    public RectTransform content;
    /// <summary>
    /// Parking parent for hidden holders; ClearItemsShowing moves every holder here before a new
    /// view is built.
    /// </summary>
    public RectTransform noneUsedUIItemHolder;
    public UIHandler uiHandler;
    public UIItemDetail itemDetail;
    /// <summary>
    /// Created lazily by CheckStructure or ShowDefault. Keys are added but never removed in this
    /// class, so a type can map to an empty list after UpdateInventory clears it.
    /// </summary>
    private Dictionary<ItemType, List<UIItemHolder>> itemsPerType;
    /// <summary>
    /// Mirrors itemsShowing so that PopulateAndDeselectItems and ShowSpecific add any holder at
    /// most once.
    /// </summary>
    private HashSet<UIItemHolder> itemsShowingRepetitionCheck;
    /// <summary>
    /// Holders of the current view in display order. After SortItemsShowing their sibling order
    /// under content matches this list, and the scroll helpers rely on that.
    /// </summary>
    private List<UIItemHolder> itemsShowing;
    public ItemType[] lastShownTypes;
    public Button sortByNameBtn;
    public Text sortByNameLabel;
    public Button sortByTimeAddedBtn;
    public Text sortByTimeAddedLabel;
    public ButtonKeyboardNavegator leftKeyboardNavegation;
    public ButtonKeyboardNavegator rightKeyboardNavegation;

    /// <summary>
    /// Filled by AttachCategoryType; SetItemCategoryButtonsHighlight colours these buttons.
    /// </summary>
    private Dictionary<ItemType, Button> categoryButtons;

    /// <summary>
    /// Only this initializer and SetCurrentlyShowing assign this field, and the setter rejects null
    /// and empty arrays, so element 0 can be read.
    /// </summary>
    private ItemType[] currentlyShowing = new ItemType[] { ItemType.Nothing };

    /// <summary>
    /// The action field holds one of these codes; each sort button flips between its pair.
    /// </summary>
    private static int SORT_BY_NAME_ASC = 1;
    private static int SORT_BY_NAME_DESC = 2;
    private static int SORT_BY_NEWEST = 3;
    private static int SORT_BY_OLDEST = 4;
    /// <summary>
    /// Localization keys for the sort button labels, resolved through LanguageManager.
    /// </summary>
    private static readonly string I18N_BY_NAME_DESC = "sort.by.name.desc";
    private static readonly string I18N_BY_NAME_ASC = "sort.by.name.asc";
    private static readonly string I18N_BY_NEWEST = "sort.by.newest";
    private static readonly string I18N_BY_OLDEST = "sort.by.oldest";

    /// <summary>
    /// Starts at name ascending, so the first SortByName call switches to descending.
    /// </summary>
    private int action = SORT_BY_NAME_ASC;
    /// <summary>
    /// Static, so every instance shares one sort order. It stays null until the first sort, and
    /// then SortItemsShowing installs newest-first.
    /// </summary>
    private static IComparer<UIItemHolder> currentComparer;

    //BubbleInfos when AS starts
    public UIFlashingOutline weaponsFlashingOutline;
    public UIFlashingOutline oneHandWeaponsFlashingOutline;
    public UIFlashingOutline twoHandedWeaponsFlashingOutline;
    public UIFlashingOutline rangeWeaponFlashingOutline;
    public UIFlashingOutline staffFlashingOutline;
    public UIFlashingOutline otherFlashingOutline;
    public UIFlashingOutline keyFlashingOutline;
    public UIFlashingOutline ammoFlashingOutline;
    public UIFlashingOutline foodFlashingOutline;

    //Bubbleinfos when tutorial guardian
    public UIFlashingOutline weight;
    /// <summary>
    /// FlashWeightUI and StopFlashingWeightUI toggle weight and dropButton together.
    /// </summary>
    public UIFlashingOutline dropButton;
    public UIFlashingOutline useButtonFlashingOutline;
    /// <summary>
    /// CheckStructure sets both to 1 to return the list to its start.
    /// </summary>
    public Scrollbar scrollBar;
    public ScrollRect scrollRect;

    public GameObject categoriesContainer;
    /// <summary>
    /// Set only when a single registered type is shown. While non-null, the cycle methods move
    /// between sibling buttons of this one; otherwise they defer to UIInventoryGroupedCategory.
    /// </summary>
    private GameObject categoryButtonHighlighted;
    public GameObject highlightItems;

    // Use this for initialization
    void Start () {
		
	}

    private void Awake()
    {

    }
    
    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Same as the two-argument version with no ammo.
    /// </summary>
    public void FlashPathToWeapon(Weapon w)
    {
        FlashPathToWeapon(w, null);
    }

    public void StopFlashPathToWeapon(Weapon w)
    {
        StopFlashPathToWeapon(w, null);
    }

    /// <summary>
    /// Stops the outlines lit by FlashPathToWeapon. Only the first matching weapon subclass branch
    /// runs. Any exception during the holder lookups is logged and not rethrown, so the tab
    /// outlines above are stopped even if a holder has gone.
    /// </summary>
    public void StopFlashPathToWeapon(Weapon w, Ammo ammo)
    {
        weaponsFlashingOutline.StopFlashingOutline();
        if (w is OneHandedWeapon)
        {
            oneHandWeaponsFlashingOutline.StopFlashingOutline();
        }
        else if (w is TwoHandedWeapon)
        {
            twoHandedWeaponsFlashingOutline.StopFlashingOutline();
        }
        else if (w is Staff)
        {
            staffFlashingOutline.StopFlashingOutline();

        }
        else if (w is RangedWeapon)
        {
            rangeWeaponFlashingOutline.StopFlashingOutline();
        }

        //find item holder for weapon
        try
        {
            if (itemsPerType.ContainsKey(w.itemType))
            {
                // Every holder in this list was filed under the weapon's type, so this returns the
                // first holder whose top item still has it.
                UIItemHolder holder = itemsPerType[w.itemType].Find(ih => ih.items.Peek().itemType == w.itemType);
                if (holder != null)
                {
                    holder.flashingOutline.StopFlashingOutline();
                }
            }

            // Ammo adds the "other" and ammo tabs plus the ammo's own holder.
            if (ammo != null)
            {
                otherFlashingOutline.StopFlashingOutline();
                ammoFlashingOutline.StopFlashingOutline();

                if (itemsPerType.ContainsKey(ammo.itemType))
                {
                    UIItemHolder ammoHolder = itemsPerType[ammo.itemType].Find(ih => ih.items.Peek().itemType == ammo.itemType);
                    if (ammoHolder != null)
                    {
                        ammoHolder.flashingOutline.StopFlashingOutline();
                    }
                }
            }
        }
        catch
        {
            Debug.LogError("Some flashing objects not found anymore");
        }
    }

    /// <summary>
    /// Lights the path to a weapon: the weapons tab, the subtab picked by the weapon's runtime
    /// class, then its holder. Unlike the stop version this has no guard: the weapon's type (and
    /// the ammo's, if given) must already have a list with a matching holder, or the lookup throws.
    /// </summary>
    public void FlashPathToWeapon(Weapon w, Ammo ammo)
    {
        weaponsFlashingOutline.FlashOutline();
        if (w is OneHandedWeapon)
        {
            oneHandWeaponsFlashingOutline.FlashOutline();
        }
        else if (w is TwoHandedWeapon)
        {
            twoHandedWeaponsFlashingOutline.FlashOutline();
        }
        else if (w is Staff)
        {
            staffFlashingOutline.FlashOutline();

        }
        else if (w is RangedWeapon)
        {
            rangeWeaponFlashingOutline.FlashOutline();
        }

        //find item holder for weapon
        UIItemHolder holder = itemsPerType[w.itemType].Find(ih => ih.items.Peek().itemType == w.itemType);
        holder.flashingOutline.FlashOutline();

        if (ammo != null)
        {
            otherFlashingOutline.FlashOutline();
            ammoFlashingOutline.FlashOutline();
            UIItemHolder ammoHolder = itemsPerType[ammo.itemType].Find(ih => ih.items.Peek().itemType == ammo.itemType);
            ammoHolder.flashingOutline.FlashOutline();
        }
    }

    /// <summary>
    /// True once a list exists for the type, even an empty one left after UpdateInventory cleared
    /// it.
    /// </summary>
    public bool HasItemType(ItemType itemType) {
        return this.itemsPerType.ContainsKey(itemType);
    }

    /// <summary>
    /// Unlike the weapon path, this flashes every food holder, not just one; with no food list only
    /// the two tabs light.
    /// </summary>
    public void FlashPathToFood()
    {
        otherFlashingOutline.FlashOutline();
        foodFlashingOutline.FlashOutline();
        if (HasItemType(ItemType.Food))
        {
            foreach (UIItemHolder holder in itemsPerType[ItemType.Food])
            {
                holder.flashingOutline.FlashOutline();
            }
        }
    }

    public void StopFlashPathToFood()
    {
        otherFlashingOutline.StopFlashingOutline();
        foodFlashingOutline.StopFlashingOutline();
        if (itemsPerType.ContainsKey(ItemType.Food))
        {
            foreach (UIItemHolder holder in itemsPerType[ItemType.Food])
            {
                holder.flashingOutline.StopFlashingOutline();
            }
        }
    }

    public void UpdateButtonKeyboardNavegatorPosition()
    {
        ButtonKeyboardNavegator.PositionCorrectly();
    }

    /// <summary>
    /// Picks the first holder whose top item has the same key type, so keys of different kinds
    /// within one type list are told apart. With a null key only the tabs flash; otherwise a
    /// matching holder must exist.
    /// </summary>
    public void FlashKeyUI(Key keyToFlash) {
        otherFlashingOutline.FlashOutline();
        keyFlashingOutline.FlashOutline();
        if (keyToFlash != null) {
            UIItemHolder holder = itemsPerType[keyToFlash.itemType].Find(ih => (ih.items.Peek() as Key).GetKeyType() == keyToFlash.GetKeyType());
            holder.flashingOutline.FlashOutline();
        }
    }

    /// <summary>
    /// Mirrors FlashKeyUI with the same lookup and precondition.
    /// </summary>
    public void StopFlashingKeyUI(Key keyToStopFlashing) {
        otherFlashingOutline.StopFlashingOutline();
        keyFlashingOutline.StopFlashingOutline();
        if (keyToStopFlashing != null) {
            UIItemHolder holder = itemsPerType[keyToStopFlashing.itemType].Find(ih => (ih.items.Peek() as Key).GetKeyType() == keyToStopFlashing.GetKeyType());
            holder.flashingOutline.StopFlashingOutline();
        }
    }

    public void FlashUseButton()
    {
        useButtonFlashingOutline.FlashOutline();
    }

    public void StopFlashingUseButton()
    {
        useButtonFlashingOutline.StopFlashingOutline();
    }


    public void FlashWeightUI()
    {
        weight.FlashOutline();
        dropButton.FlashOutline();
    }

    public void StopFlashingWeightUI()
    {
        weight.StopFlashingOutline();
        dropButton.StopFlashingOutline();
    }

    /// <summary>
    /// Greys the name button and whitens the time button. Name ascending becomes descending; any
    /// other state, including a time sort, becomes ascending. The label is updated and the visible
    /// list re-sorted.
    /// </summary>
    public void SortByName()
    {
        sortByNameBtn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
        sortByTimeAddedBtn.GetComponent<Image>().color = Color.white;

        if (this.action == SORT_BY_NAME_ASC)
        {
            this.action = SORT_BY_NAME_DESC;
            this.sortByNameLabel.text = LanguageManager.Instance.GetTextValue(I18N_BY_NAME_DESC);
            currentComparer = new ByNameComparerDesc();

        }
        else
        {
            this.action = SORT_BY_NAME_ASC;
            this.sortByNameLabel.text = LanguageManager.Instance.GetTextValue(I18N_BY_NAME_ASC);
            currentComparer = new ByNameComparerAsc();

        }

        SortItemsShowing();
    }

    /// <summary>
    /// Newest becomes oldest; any other state, including a name sort, becomes newest.
    /// </summary>
    public void SortByTimeOfAddition()
    {
        sortByNameBtn.GetComponent<Image>().color = Color.white;
        sortByTimeAddedBtn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
        if (this.action == SORT_BY_NEWEST)
        {
            this.action = SORT_BY_OLDEST;
            this.sortByTimeAddedLabel.text = LanguageManager.Instance.GetTextValue(I18N_BY_OLDEST);
            currentComparer = new OldestFirst();

        }
        else
        {
            this.action = SORT_BY_NEWEST;
            this.sortByTimeAddedLabel.text = LanguageManager.Instance.GetTextValue(I18N_BY_NEWEST);
            currentComparer = new NewestFirst();

        }

        SortItemsShowing();

    }

    /// <summary>
    /// True only in the name-ascending state.
    /// </summary>
    public bool SortByNameSelected() {
        return this.action == SORT_BY_NAME_ASC;
    }

    /// <summary>
    /// True only in the newest-first state.
    /// </summary>
    public bool SortByWeightSelected() {
        return this.action == SORT_BY_NEWEST;
    }

    /// <summary>
    /// Lazily creates the dictionary and an empty list for iType. With the flag set it also moves
    /// both scroll controls to 1.
    /// </summary>
    private void CheckStructure(ItemType iType, bool adjustScrollToStart) {
        if (itemsPerType == null) {
            itemsPerType = new Dictionary<ItemType, List<UIItemHolder>>();
        }

        if (!itemsPerType.ContainsKey(iType)) {
            itemsPerType.Add(iType, new List<UIItemHolder>());

        }

        if (adjustScrollToStart) {
            scrollBar.value = 1;
            scrollRect.verticalNormalizedPosition = 1;
        }
    }

    /// <summary>
    /// Parents the new holder under content with worldPositionStays false, so it keeps the prefab's
    /// local layout. The component is left disabled until a Show enables it.
    /// </summary>
    private UIItemHolder BuildHolder(Item item) {
        GameObject go = Instantiate(uiItemHolderPrefab);
        UIItemHolder ui = go.GetComponent<UIItemHolder>();
        ui.SetUp(uiHandler, item);
        RectTransform t = ui.transform as RectTransform;
        t.SetParent(content.transform, false);
        ui.enabled = false;
        return ui;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a type without a list; callers run CheckStructure first.
    /// </summary>
    public List<UIItemHolder> GetItemsInType(ItemType itemType) {
        return itemsPerType[itemType];
    }

    /// <summary>
    /// Stacks equal items: a holder whose representativeItem Equals the new item receives it,
    /// otherwise a new holder is built. It does not redraw. It only switches the current view to
    /// the item's type when that view is Coins.
    /// </summary>
    public void AddItem(Item item) {

        CheckStructure(item.itemType, false);
        List<UIItemHolder> holders = GetItemsInType(item.itemType);


        //Find already used holders
        UIItemHolder holder = FindAlreadyUsedHolderFor(holders, item);

        if (holder == null) {
            holder = BuildHolder(item);
            GetItemsInType(item.itemType).Add(holder);
        }

        holder.AddItem(item);

        if (currentlyShowing == null || (currentlyShowing.Length>0 && currentlyShowing[0].Equals(ItemType.Coins))) {
            SetCurrentlyShowing(new ItemType[] { item.itemType });
        }

    }

    /// <summary>
    /// Shows the current types and scrolls to the start.
    /// </summary>
    public void UpdateInventory(Player p, Item item) {
        UpdateInventory(p, item, null );
    }

    public void UpdateInventory(Player p, Item item, ItemType[] showSpecificItemTypes )
    {
        UpdateInventory(p, item, showSpecificItemTypes, true);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, but the lists are cleared at once, so AddItem
    /// below never finds a stale holder. The dictionary must already exist.
    /// </summary>
    public void UpdateInventory(Player p, Item item, ItemType[] showSpecificItemTypes, bool adjustScrollToStart) {
        //Structure should already exist -> Probably
        foreach (ItemType itemType in itemsPerType.Keys) {
            List<UIItemHolder> itemsPerTypes = GetItemsInType(itemType);
            foreach (UIItemHolder holder in itemsPerTypes) {
                Destroy(holder.gameObject);
            }
            itemsPerTypes.Clear();
        }

        // p.items maps each item to a collection whose values are re-added one by one, so equal
        // items regroup into one holder.
        foreach (Item i in p.items.Keys) {
            if (p.items[i].Count > 0) {
                foreach (Item i2 in p.items[i].Values) {
                    AddItem(i2);
                }
            }
        }
        
        // A given item pulls the view to its type, unless the view is the show-everything Nothing.
        if(item!=null && currentlyShowing[0] != ItemType.Nothing) {
            SetCurrentlyShowing(new ItemType[] { item.itemType });
        }

        // Explicit types replace the stored view and get selection on; otherwise the stored view
        // is redrawn with the item selected if found.
        if (showSpecificItemTypes != null) {
            Show(showSpecificItemTypes, true, item, adjustScrollToStart);
        } else {
            Show(this.currentlyShowing, item, adjustScrollToStart);
        }
    }

    /// <summary>
    /// Linear search by Equals on representativeItem, returning the first match or null.
    /// </summary>
    private UIItemHolder FindAlreadyUsedHolderFor(List<UIItemHolder> itemHolders, Item newItem) {
        foreach (UIItemHolder holder in itemHolders) {
            if (holder.representativeItem.Equals(newItem)) {
                return holder;
            }
        }
        return null;
    }

    public void RemoveItem(Item item) {
        RemoveItem(item, true);
    }

    /// <summary>
    /// The item must have a holder in its type's list, or holder is null and the transform read
    /// throws.
    /// </summary>
    public void RemoveItem(Item item, bool updateItems) {
        List<UIItemHolder> holders = GetItemsInType(item.itemType);
        UIItemHolder holder = FindAlreadyUsedHolderFor(holders, item);
        int siblingIndexOfHolder = holder.transform.GetSiblingIndex();
        Transform parent = holder.transform.parent;
        // The neighbour is the next sibling, or the previous one when the holder is last: with 5
        // children, index 4 gives 3 and index 1 gives 2. A lone child gives -1, which the bounds
        // check rejects.
        if (siblingIndexOfHolder + 1 == parent.childCount) {
            siblingIndexOfHolder--;
        } else {
            siblingIndexOfHolder++;
        }

        Item itemToSelect = null;
        if (siblingIndexOfHolder >=0 && parent.childCount > siblingIndexOfHolder) {
            UIItemHolder itemHolderNextToHolder = parent.GetChild(siblingIndexOfHolder).GetComponent<UIItemHolder>();
            if(itemHolderNextToHolder != null) {
                itemToSelect = itemHolderNextToHolder.representativeItem;
            }
        }

        // Removed from the list before Destroy, so a following Show cannot gather it.
        holders.Remove(holder);
        Destroy(holder.gameObject);

        // Redraws the current view without scrolling back to the start.
        if (updateItems) {
            Show(this.currentlyShowing, false, itemToSelect, false);
        }
    }

    /// <summary>
    /// Runs when keyboard focus moves down. It scrolls so the holder below the selected one is in
    /// view, using the selected holder's sibling index as its position in itemsShowing.
    /// </summary>
    public void CheckScrollItemDown(ButtonKeyboardNavegator buttonKeyboardNavegator)
    {
        if(itemsShowing != null && itemsShowing.Count > 1)
        {
            int index = itemDetail.holder.transform.GetSiblingIndex();
            if(index + 1 < itemsShowing.Count)
            {
                UIItemHolder holderBelow = content.transform.GetChild(index + 1).GetComponent<UIItemHolder>() ;
                float contentHeight = this.content.rect.height;
                float itemPosition = Mathf.Abs((holderBelow.transform as RectTransform).localPosition.y);
                // Content height minus the parent viewport height is the scrollable range.
                // Example: content 900, viewport 450, holder at y = -180 gives 180/450 = 0.4, so
                // the bar value is 1 - 0.4 - 0.4/900 ≈ 0.5996.
                float relativeItemPosition =  itemPosition / (contentHeight - (content.transform.parent.transform as RectTransform).rect.height);
                this.scrollBar.value = 1 - relativeItemPosition - (relativeItemPosition / contentHeight) ;
            }
        }
    }
    
    /// <summary>
    /// Same calculation as CheckScrollItemDown, aimed at the sibling one above the selected holder.
    /// </summary>
    public void CheckScrollItemUp(ButtonKeyboardNavegator buttonKeyboardNavegator)
    {
        if (itemsShowing != null && itemsShowing.Count > 1 )
        {
            int index = itemDetail.holder.transform.GetSiblingIndex();
            if (index - 1 >= 0)
            {
                UIItemHolder holderBelow = content.transform.GetChild(index - 1).GetComponent<UIItemHolder>();
                float contentHeight = this.content.rect.height;
                float itemPosition = Mathf.Abs((holderBelow.transform as RectTransform).localPosition.y);
                float relativeItemPosition = itemPosition / (contentHeight - (content.transform.parent.transform as RectTransform).rect.height);
                this.scrollBar.value = 1 - relativeItemPosition - (relativeItemPosition / contentHeight);
            }
        }
    }

    /// <summary>
    /// Picks a view without being given one. It keeps the current types if any of them still has
    /// holders. A current Nothing shows everything. Otherwise it tries types related to the first
    /// current type, then every known type in dictionary order. If none has holders, nothing is
    /// redrawn.
    /// </summary>
    public void ShowDefault() {
        //If there's nothing, keep showing nothing.
        if(itemsPerType == null) {
            itemsPerType = new Dictionary<ItemType, List<UIItemHolder>>();
        }
        bool thereAreItemsInFormerCategory = false;
        if(currentlyShowing != null) {
            // Show registers a Nothing key with an empty list, so a current Nothing never counts
            // as having items here and falls through to Show(Nothing).
            foreach(var category in this.itemsPerType) {
                for (int i = 0; i < currentlyShowing.Length; i++) {
                    if (currentlyShowing[i] == category.Key) {
                        if (GetItemsInType(category.Key).Count > 0) {
                            thereAreItemsInFormerCategory = true;
                            break;
                        }
                    }
                }
                if (thereAreItemsInFormerCategory) {
                    break;
                }
            }
        }
        if(thereAreItemsInFormerCategory) {
            Show(currentlyShowing);
        } else {
            //Show first one
            if (currentlyShowing != null) {
                if (currentlyShowing[0].Equals(ItemType.Nothing))
                {
                    Show(UIInventoryHolder.Nothing);
                    return;
                }
                // Related types come from UIInventoryGroupedCategory, so the view stays within the
                // same tab group when possible.
                HashSet<ItemType.Id> otherItemsOfSameGroupToTryFirst = UIInventoryGroupedCategory.GetRelatedItemTypes(currentlyShowing[0].GetId());
                foreach (ItemType.Id itemTypeId in otherItemsOfSameGroupToTryFirst)
                {
                    if (TryToShow(ItemType.GetById(itemTypeId)))
                    {
                        return;
                    }
                }
            }
            //If we could not show here anything
            foreach (ItemType itemType in itemsPerType.Keys) {
                if (TryToShow(itemType)) {
                    return;
                }
            }
        }
    }

    public void HighlightWeaponsForTutorial() {
        
    }
    

    /// <summary>
    /// Shows the type alone only if it has at least one holder, and reports whether it did.
    /// </summary>
    private bool TryToShow(ItemType itemType) {
        if (itemsPerType.ContainsKey(itemType) && GetItemsInType(itemType).Count > 0) {
            SetCurrentlyShowing(new ItemType[] { itemType });
            Show(new ItemType[] { itemType });
            return true;
        }
        return false;
    }

    public void DoDefaultAction() {
        if (itemDetail != null) {
            itemDetail.DefaultAction();
        }
    }

    /// <summary>
    /// With a subcategory button highlighted, turns that grouping off and drops the highlight so
    /// focus returns to the groups. Otherwise it enters the first category of the current group.
    /// </summary>
    public void ToggleItemCategory() {
        if (categoryButtonHighlighted != null) {
            if(currentlyShowing != null) {
                UIInventoryGroupedCategory.ToggleByParticularItemTypeOff(currentlyShowing[0]);
                this.categoryButtonHighlighted = null;
            }
        } else {
            UIInventoryGroupedCategory.SelectFirstCategoryOfCurrentlySelected();
        }
    }

    /// <summary>
    /// Moves to the next sibling button, wrapping through ExtendedMath.Modulo: in 4 siblings, index
    /// 3 goes to 0. A sibling without UIItemCategoryButton makes this a no-op. With no highlight
    /// the grouped categories cycle instead.
    /// </summary>
    public void CycleSubCategoryRight() {
        if (categoryButtonHighlighted != null) {
            int thisObjectIndex = categoryButtonHighlighted.transform.GetSiblingIndex();
            int totalChilds = categoryButtonHighlighted.transform.parent.childCount;
            if (categoryButtonHighlighted != null) {
                UIItemCategoryButton itemCategoryButton = 
                    categoryButtonHighlighted
                    .transform.parent.GetChild(ExtendedMath.Modulo( thisObjectIndex +1 , totalChilds)).GetComponent<UIItemCategoryButton>();
                if (itemCategoryButton != null) {
                    itemCategoryButton.ShowItemCategory();
                }
            }
        } else {
            UIInventoryGroupedCategory.CycleSubCategoryRight();
        }
    }

    /// <summary>
    /// Mirror of CycleSubCategoryRight, stepping one sibling back.
    /// </summary>
    public void CycleSubCategoryLeft() {
       if(categoryButtonHighlighted != null) {
            int thisObjectIndex = categoryButtonHighlighted.transform.GetSiblingIndex();
            int totalChilds = categoryButtonHighlighted.transform.parent.childCount;
            if (categoryButtonHighlighted != null) {
                UIItemCategoryButton itemCategoryButton =
                    categoryButtonHighlighted
                    .transform.parent.GetChild(ExtendedMath.Modulo(thisObjectIndex - 1, totalChilds)).GetComponent<UIItemCategoryButton>();
                if (itemCategoryButton != null) {
                    itemCategoryButton.ShowItemCategory();
                }
            }
        } else {
            UIInventoryGroupedCategory.CycleSubCategoryLeft();
        }
    }
    

    /// <summary>
    /// Dictionary.Add throws on a type registered twice.
    /// </summary>
    public void AttachCategoryType(ItemType itemType, Button button) {
        if(categoryButtons == null) {
            categoryButtons = new Dictionary<ItemType, Button>();
        }

        this.categoryButtons.Add(itemType,  button);
    }

    /// <summary>
    /// Grey marks every registered category button as off.
    /// </summary>
    public void ClearItemCategoryButtonsHighlight() {
        if(categoryButtons != null) {

            foreach (Button button in categoryButtons.Values) {
                button.GetComponent<Image>().color = ColorUtils.ButtonGrey; //Button off.
            }

        }
    }

    /// <summary>
    /// Nothing and Coins return early and leave the previous highlight untouched. For any other
    /// type categoryButtons must exist, i.e. AttachCategoryType has run. An unregistered type
    /// clears the highlight and sets categoryButtonHighlighted to null.
    /// </summary>
    private void SetItemCategoryButtonsHighlight(ItemType iType) {
        if (iType.Equals(ItemType.Nothing) || iType.Equals(ItemType.Coins)) //When nothing to show the category is NOTHING
        {
            return;
        }

        ClearItemCategoryButtonsHighlight();

        if (iType != null && !ItemType.Nothing.Equals(iType) && !ItemType.Coins.Equals(iType) && categoryButtons.ContainsKey(iType)) {
            categoryButtons[iType].GetComponent<Image>().color = Color.white;
            categoryButtonHighlighted = categoryButtons[iType].gameObject;

        } else {
            categoryButtonHighlighted = null;


        }
    }

    /// <summary>
    /// Hides every holder of every type, not only those shown, and parks it under
    /// noneUsedUIItemHolder. The dictionary must exist.
    /// </summary>
    public void ClearItemsShowing() {
        foreach (ItemType itemType in itemsPerType.Keys) {
            foreach (UIItemHolder holder in itemsPerType[itemType]) {
                holder.Enable(false);
                holder.transform.SetParent(noneUsedUIItemHolder);
            }
        }
    }

    /// <summary>
    /// Extends the current view with holders whose representative template id is in the set, then
    /// re-sorts. It relies on the lists a previous Show created; the set skips holders already
    /// shown.
    /// </summary>
    public void ShowSpecific(HashSet<int> itemTemplateIds) {
        foreach (List<UIItemHolder> holders in itemsPerType.Values) {
            foreach (UIItemHolder holder in holders) {
                if (itemTemplateIds.Contains(holder.representativeItem.GetItemTemplateId())) {
                    if (itemsShowingRepetitionCheck.Add(holder))
                    {
                        itemsShowing.Add(holder);
                    }
                }
            }
        }

        SortItemsShowing();

        foreach (UIItemHolder holder in itemsShowing)
        {
            this.content.sizeDelta += new Vector2(0, 90);
            holder.Enable(true);
            holder.transform.SetParent(content);
        } 
    }

    /// <summary>
    /// Toggles the highlightItems object.
    /// </summary>
    public void HighlightItems() {
        this.highlightItems.SetActive(true);
    }

    public void UnHighlightItems() {
        this.highlightItems.SetActive(false);
    }

    public ItemType[] GetCurrentlyShowing() {
        return this.currentlyShowing;
    }

    /// <summary>
    /// Rejects null or empty input with a logged error and keeps the previous view. The array
    /// reference is stored as given.
    /// </summary>
    public void SetCurrentlyShowing(ItemType[] itemTypes) {
        if(itemTypes != null && itemTypes.Length > 0) {
            this.currentlyShowing = itemTypes;
        } else {
            Debug.LogError("Invalid Item Types! \n\n" + itemTypes);
        }
    }

    /// <summary>
    /// Selection on or off as requested, no preferred item, scroll reset.
    /// </summary>
    public UIItemHolder Show(ItemType[] itemTypes, bool selectItemIfPosible) {
        return Show(itemTypes, selectItemIfPosible, null);
    }

    public UIItemHolder Show(ItemType[] itemTypes, bool selectItemIfPosible, Item item) {
        return Show(itemTypes, selectItemIfPosible, item, true);
    }

    /// <summary>
    /// Builds a view from scratch. itemTypes must be non-empty, because element 0 is read below. It
    /// returns the holder this call selected, or null.
    /// </summary>
    public UIItemHolder Show(ItemType[] itemTypes, bool selectItemIfPosible, Item item, bool adjustScrollToStart) {
        // Parks every holder first, so content ends up holding only the requested ones.
        ClearItemsShowing();

        lastShownTypes = itemTypes;

        // Every requested type gets a list (empty on first request), and the scroll moves to the
        // start.
        foreach (ItemType itemType in itemTypes) {
            CheckStructure(itemType, true);
        }

        // A single type also switches its grouped category on.
        if (itemTypes.Length == 1) {
            UIInventoryGroupedCategory.ToggleByParticularItemTypeOn(itemTypes[0]);
        }

        // Height restarts at 0; each shown holder adds 90, so 7 holders give 630.
        content.sizeDelta = new Vector2(content.sizeDelta.x, 0);

        itemsShowing = new List<UIItemHolder>();
        itemsShowingRepetitionCheck = new HashSet<UIItemHolder>();

        // Only a lone Nothing reaches the else branch and gathers every list.
        if(itemTypes.Length > 1 || itemTypes[0] != ItemType.Nothing) {
            foreach(ItemType iType in itemTypes) {
                itemsShowing.AddRange(GetItemsInType(iType));
            }
        } else {
            foreach(List<UIItemHolder> holders in itemsPerType.Values) {
                itemsShowing.AddRange(holders);
            }
        }
        // Seeding the set now stops PopulateAndDeselectItems below from adding these holders a
        // second time.
        itemsShowingRepetitionCheck.UnionWith(itemsShowing);

        UIItemHolder holderForSelectedItem = null; //Old selected item should not be selected anymore

        if (itemsShowing.Count > 0) {
            // Hides whatever is under content before the sorted holders are reattached.
            foreach (Transform t in content) {
                t.gameObject.SetActive(false);   //No-Destruida (Quizas ahora no est usada).  
            }

            SortItemsShowing();

            if (itemsShowing.Count > 0)
            {

                // Neighbours wrap: with 3 holders, row 0 gets row 2 as up and row 1 as down. A
                // single holder gets null for both.
                for (int i=0; i < itemsShowing.Count; i++)
                {
                    this.content.sizeDelta += new Vector2(0, 90);
                    itemsShowing[i].Enable(true);
                    itemsShowing[i].transform.SetParent(content);
                    itemsShowing[i].SetUpKeyboardNavegator(
                        CircularGetItemHolder(itemsShowing, i - 1),
                        CircularGetItemHolder(itemsShowing,  i + 1),
                        leftKeyboardNavegation,
                        rightKeyboardNavegation);
                    // Keyboard moves up or down re-run the scroll helpers so the new selection
                    // stays in view.
                    itemsShowing[i].GetKeyboardNavegator().SetOnMoveActions(CheckScrollItemUp, CheckScrollItemDown, null, null);
                }

                // Moving right from the left navigation panel lands on the first row.
                leftKeyboardNavegation.rightButton = itemsShowing[0].GetKeyboardNavegator();
            }

            // Deselects everything shown and, when not adjusting, restores the saved scroll
            // position.
            foreach (ItemType iType in itemTypes) {
                PopulateAndDeselectItems(iType, adjustScrollToStart);
            }
            // The requested item's holder wins; otherwise the first row is selected unless it
            // already is, in which case null is returned.
            if (selectItemIfPosible) {
                //Try to select item
                if(item != null) {
                    holderForSelectedItem = itemsShowing.Find(x => x.representativeItem.Equals(item));
                }
                //Check if we want who came or the first one
                if (holderForSelectedItem != null) {
                    holderForSelectedItem.SelectItem(false);
                } else if (!itemsShowing[0].IsCurrentlySelected()) {
                    holderForSelectedItem = itemsShowing[0];
                    holderForSelectedItem.SelectItem(true);
                }
            }
        } else {

            // Empty view: focus goes to the left navigator, and each grouped category drops its
            // right pointer before resetting its child pointers.
            ButtonKeyboardNavegator.SetCurrent(this.leftKeyboardNavegation);
            foreach (UIInventoryGroupedCategory itemTypeGroup in UIInventoryGroupedCategory.GetCategoriesByItemType().Values) {
                if (itemTypeGroup != null)
                {
                    itemTypeGroup.GetComponent<ButtonKeyboardNavegator>().rightButton = null;
                    itemTypeGroup.SetUpChildRightKeyNavegationPointer();
                }
            }
        }


        // A single type highlights its category button; the types become the stored view.
        if (itemTypes.Length >= 1)
        {
            if (itemTypes.Length == 1)
            {
                this.SetItemCategoryButtonsHighlight(itemTypes[0]);
            }
            SetCurrentlyShowing(itemTypes);
        }


        return holderForSelectedItem;
    }

    /// <summary>
    /// Returns null for lists of 0 or 1 holders, so a lone row gets no up or down links.
    /// </summary>
    private UIItemHolder CircularGetItemHolder(List<UIItemHolder> itemsShowing, int index)
    {
        int size = itemsShowing.Count;
        if(size > 1)
        {
            int trueIndex = ExtendedMath.Modulo(index,itemsShowing.Count);
            return itemsShowing[trueIndex];
        }else
        {
            return null;
        }
    }

    /// <summary>
    /// Always selects, with no preferred item and a scroll reset.
    /// </summary>
    public void Show(ItemType[] itemType) {
        Show(itemType, null, true);
    }

    public void Show(ItemType[] itemType, Item item, bool adjustScrollToStart) {
        Show(itemType, true, item, adjustScrollToStart);
    }

    /// <summary>
    /// The scroll position is read before CheckStructure can reset it. When adjustScrollToStart is
    /// false it is restored, clamped to 0..1.
    /// </summary>
    public void PopulateAndDeselectItems(ItemType itemType, bool adjustScrollToStart) {
        float verticalNormalizedPositionBeforeChange = scrollRect.verticalNormalizedPosition; 
        CheckStructure(itemType, adjustScrollToStart);
        if (itemType != ItemType.Nothing) {
            // Only holders not yet in the set are appended; Nothing adds none.
            foreach (UIItemHolder holder in GetItemsInType(itemType)) {
                if (itemsShowingRepetitionCheck.Add(holder))
                {
                    itemsShowing.Add(holder);
                }
            }
        } else {
            //Do nothing
        }

        DeselectItems(itemType);
        if (!adjustScrollToStart) {
            scrollRect.verticalNormalizedPosition = Mathf.Clamp(verticalNormalizedPositionBeforeChange, 0, 1);
        }
    }

    /// <summary>
    /// Deselects every holder currently shown, whatever its type.
    /// </summary>
    public void DeselectItems(ItemType itemType) {
        foreach (UIItemHolder h in itemsShowing) {
            h.DeselectItem();
        }
    }

    /// <summary>
    /// This ALso refills the children
    /// </summary>
    void SortItemsShowing() {
        // First sort: with no comparer, SortByTimeOfAddition moves action to newest-first,
        // installs NewestFirst and re-enters this method to sort. The name label is then reset to
        // its ascending text.
        if (currentComparer == null) {
            SortByTimeOfAddition();
            this.sortByNameLabel.text = LanguageManager.Instance.GetTextValue(I18N_BY_NAME_ASC);
        } else {
            // List.Sort is not stable, so holders with equal keys may swap places between sorts.
            itemsShowing.Sort(currentComparer);
        }

        // Detaching to null before reattaching puts each holder last under content, so the sibling
        // order ends up the same as the list order.
        foreach (UIItemHolder holder in itemsShowing) {
            holder.transform.SetParent(null);
            holder.transform.SetParent(content);
        }
    }

    /// <summary>
    /// Orders holders A to Z by translated name using string.CompareTo, which follows the current
    /// culture.
    /// </summary>
    private class ByNameComparerAsc : IComparer<UIItemHolder> {
        public int Compare(UIItemHolder holderA, UIItemHolder holderB) {
            return holderA.representativeItem.GetTranslatedName().CompareTo(holderB.representativeItem.GetTranslatedName());
        }
    }

    /// <summary>
    /// Negates the ascending comparison for Z to A.
    /// </summary>
    private class ByNameComparerDesc : IComparer<UIItemHolder> {
        public int Compare(UIItemHolder holderA, UIItemHolder holderB) {
            return -holderA.representativeItem.GetTranslatedName().CompareTo(holderB.representativeItem.GetTranslatedName());
        }
    }

    /// <summary>
    /// Lightest representative item first.
    /// </summary>
    private class ByWeightComparerAsc : IComparer<UIItemHolder> {
        public int Compare(UIItemHolder holderA, UIItemHolder holderB) {
            return holderA.representativeItem.GetWeight().CompareTo(holderB.representativeItem.GetWeight());
        }
    }

    /// <summary>
    /// Heaviest representative item first.
    /// </summary>
    private class ByWeightComparerDesc : IComparer<UIItemHolder> {
        public int Compare(UIItemHolder holderA, UIItemHolder holderB) {
            return -holderA.representativeItem.GetWeight().CompareTo(holderB.representativeItem.GetWeight());
        }
    }

    /// <summary>
    /// Larger GetTimeItWasAddedToInventory values first, by negating the comparison.
    /// </summary>
    private class NewestFirst : IComparer<UIItemHolder> {
        public int Compare(UIItemHolder holderA, UIItemHolder holderB) {
            return -holderA.representativeItem.GetTimeItWasAddedToInventory().CompareTo(holderB.representativeItem.GetTimeItWasAddedToInventory());
        }
    }

    /// <summary>
    /// Smaller GetTimeItWasAddedToInventory values first.
    /// </summary>
    private class OldestFirst : IComparer<UIItemHolder> {
        public int Compare(UIItemHolder holderA, UIItemHolder holderB) {
            return holderA.representativeItem.GetTimeItWasAddedToInventory().CompareTo(holderB.representativeItem.GetTimeItWasAddedToInventory());
        }
    }



}
