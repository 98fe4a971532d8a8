/*
 * Runs a trading window between the player and one NPC merchant, with three views: the merchant's
 * stock, items the player sold during this visit (which can be bought back), and the player's own
 * inventory. Open copies the merchant and player inventories into grouped maps. Each Show* method
 * points currentItemsInWindow at one map and rebuilds the list of holder widgets, whose callbacks
 * reach ShowDetailsFor, BuyItem and SellItem. Every trade moves gold and items on the live
 * entities, then reloads the copies and redraws the list while keeping the scroll position and the
 * traded group selected. Sold items stay only in the buy-back map until Close hands them to the
 * merchant, and Close also restores the game state that Open saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using SmartLocalization;

public class UIMerchantWindow : MonoBehaviour {

    public AudioClip sellBuyAudioClip;

    public Button originalItemsBtn;
    public Button soldToItemsBtn;
    public Button sellItemsBtn;
    public Button compareItemsBtn;
    public Button restockBtn;

    public Dropdown sortByDropDown;

    public GameObject compareGO;
    public Text compareTitle;
    public Text compareText;
    public UIItemDetailedInformation uiComparedItemDetailedInformation;

    public AudioSource audioSource;

    public Text amountOfGoldText;
    public Text amountOfGoldForMerchantText;

    /// <summary>
    /// These sprites are swapped onto the three tab buttons; the disabled sprite marks the view
    /// currently shown.
    /// </summary>
    public Sprite enabledButtonSprite, disabledButtonSprite;

    public UIItemDetailedInformation uiItemDetailedInformation;
    public Text itemValueText, feedbackText;
    public Button buyButton, sellButton;
    public Text restockPrice;
    public GameObject restockGO;

    /// <summary>
    /// Set by Open; every price, restock and trade method reads it, so those methods must only run
    /// after Open.
    /// </summary>
    private NPC merchant;
    /// <summary>
    /// Decides which of the three maps is shown, which price formula applies and which buttons the
    /// keyboard navigation links to.
    /// </summary>
    private Action currentAction;
    private static readonly string I18N_MERCHANT_HAS_NO_MORE_GOLD = "merchant.window.merchant.out.of.gold";
    private static readonly string I18N_PLAYER_HAS_NO_MORE_GOLD = "merchant.window.player.out.of.gold";

    private static readonly string I18N_SORTING_PREFIX = "sort.";

    /// <summary>
    /// Name of the counter kept on the merchant that counts paid restocks; GetRestockCost reads its
    /// count and UpdateRestockCost adds to it.
    /// </summary>
    private static readonly string MERCHANT_RESTOCK_COUNTER = "MRC";
    /// <summary>
    /// Each paid restock adds half of the base cost to every later restock.
    /// </summary>
    private static readonly float MERCHANT_PER_RESTOCK_PRICE_INC = 0.5f;

    public enum Action { BUYING = 0, BUYING_BACK = 1, SELLING = 2 };
    private enum SortOption { ByTypeAsc = 0, ByTypeDesc = 1, ByRarityAsc = 2, ByRarityDesc = 3 };
    /// <summary>
    /// Each map groups item instances under an Item key and stores them by unique id; the size of
    /// the inner map is the quantity a holder shows. merchantSoldToItems lives only in this window
    /// and is emptied by Open, not by Close. currentItemsInWindow is a reference to one of the
    /// other three, not a copy.
    /// </summary>
    private Dictionary<Item, Dictionary<int, Item>> merchantOriginalItems, merchantSoldToItems, currentItemsInWindow, playerItems;
    /// <summary>
    /// Holds the group key after ShowDetailsFor, then BuyItem or SellItem replaces it with one
    /// concrete instance.
    /// </summary>
    private Item itemDetailed;

    public GameObject uiMerchantItemHolderPrefab;
    public GameObject itemsContainer, sellForLessContainer;
    public ScrollRect scrollRect;
    /// <summary>
    /// Holders of the current list in display order, used to chain the keyboard navigation.
    /// </summary>
    public List<UIMerchantItemHolder> currentHolders;
    /// <summary>
    /// Game state that was active before Open, restored by Close.
    /// </summary>
    private GameState previusGameState;

    /// <summary>
    /// Maps the localized caption of each dropdown entry back to its sort option, because Show only
    /// finds the selected entry through its text.
    /// </summary>
    private Dictionary<string, SortOption> reverseDropDownSortOptionValue;
    /// <summary>
    /// Rank of each item type for type sorting; the last four types get ranks from 550 up, so they
    /// come after all the others in ascending order.
    /// </summary>
    private Dictionary<ItemType.Id, int> itemTypeSortId;

    public ButtonKeyboardNavegator cancelSellForLessBtnKeyboardNavigator;


    /// <summary>
    /// Builds only the three persistent maps; currentItemsInWindow and the sort tables are set
    /// later by Open. It also registers Close as the action the Cancel key runs in the merchant
    /// window state.
    /// </summary>
    void Awake() {
        this.merchantOriginalItems = new Dictionary<Item, Dictionary<int, Item>>();
        this.merchantSoldToItems = new Dictionary<Item, Dictionary<int, Item>>();
        this.playerItems = new Dictionary<Item, Dictionary<int, Item>>();
        this.currentHolders = new List<UIMerchantItemHolder>();
        feedbackText.text = string.Empty;
        ((CustomOutOfGameGS) GameState.MerchantWindow).SetCloseStateAction(Close, new InputValue(new KeyValue[] { KeyValue.Cancel }));
    }

    void Update() {
    }

    /// <summary>
    /// The compare panel is closed while the window is still active. Then the buy-back items go
    /// into the merchant's real inventory, so they count as stock on the next visit.
    /// </summary>
    public void Close() {
        CloseCompareWindowIfOpen();
        this.gameObject.SetActive(false);
        // SellItem already removed these items from the player; this is where the merchant first
        // receives them.
        foreach (Dictionary<int, Item> items in this.merchantSoldToItems.Values)
            foreach (Item item in items.Values)
                this.merchant.AddItemToEntity(item);
        GameManager.instance.stateInputHandler.SetCurrentGameState(previusGameState);
        ButtonKeyboardNavegator.DeactivateSelectionObject();
    }

    /// <summary>
    /// Must run before any other public method, since it sets the merchant and builds the sort
    /// tables that Show reads.
    /// </summary>
    public void Open(NPC merchant) {
        compareGO.SetActive(false);
        sellForLessContainer.SetActive(false);
        compareItemsBtn.gameObject.SetActive(false);
        compareItemsBtn.image.color = Color.white;

        this.merchant = merchant;
        // Saved before switching so that Close can return to it.
        this.previusGameState = GameManager.instance.stateInputHandler.GetCurrentGameState();
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.MerchantWindow);

        this.gameObject.SetActive(true);
        // Must come before ShowOriginalItems, because Show looks up the dropdown text in
        // reverseDropDownSortOptionValue and the type ranks in itemTypeSortId.
        SetUpSortOptions();
        // Drops the buy-back list of an earlier visit; Close handed those items to that merchant.
        this.merchantSoldToItems.Clear();
        this.ReloadItemsAvailable();
        this.ShowOriginalItems();
        // The opening sound is loaded per merchant from a Resources path built from the race id
        // and the template id.
        String path = "Monsters/" + merchant.race.id + "/Specific/" + merchant.GetTemplate().npcTemplateId + "/Sounds/MerchantWindow/openMerchantWindow";
        AudioClip newAudioClip = Resources.Load<AudioClip>(path);
        audioSource.clip = newAudioClip;
        audioSource.Play();

        // Shows the price without raising the counter; only UpdateRestockCost increments it.
        restockPrice.text = GetRestockCost().ToString();
        feedbackText.text = string.Empty;
    }

    /// <summary>
    /// Builds the options only while the dropdown is empty. After the first Open, the options, the
    /// chosen sort and both lookup tables persist across later openings. Dictionary.Add throws if
    /// two localized captions are the same text.
    /// </summary>
    private void SetUpSortOptions() {
        if (this.sortByDropDown.options == null || this.sortByDropDown.options.Count <= 0) {
            this.sortByDropDown.options = new List<Dropdown.OptionData>();
            this.reverseDropDownSortOptionValue = new Dictionary<string, SortOption>();
            this.sortByDropDown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetTextValue(I18N_SORTING_PREFIX + SortOption.ByTypeDesc)));
            this.sortByDropDown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetTextValue(I18N_SORTING_PREFIX + SortOption.ByTypeAsc)));
            this.sortByDropDown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetTextValue(I18N_SORTING_PREFIX + SortOption.ByRarityDesc)));
            this.sortByDropDown.options.Add(new Dropdown.OptionData(LanguageManager.Instance.GetTextValue(I18N_SORTING_PREFIX + SortOption.ByRarityAsc)));
            this.reverseDropDownSortOptionValue.Add(this.sortByDropDown.options[0].text, SortOption.ByTypeDesc);
            this.reverseDropDownSortOptionValue.Add(this.sortByDropDown.options[1].text, SortOption.ByTypeAsc);
            this.reverseDropDownSortOptionValue.Add(this.sortByDropDown.options[2].text, SortOption.ByRarityDesc);
            this.reverseDropDownSortOptionValue.Add(this.sortByDropDown.options[3].text, SortOption.ByRarityAsc);
            // Index 0 is ByTypeDesc, so type descending is the default sort.
            this.sortByDropDown.value = 0;
            this.sortByDropDown.captionText.text = this.sortByDropDown.options[0].text;
            this.itemTypeSortId = new Dictionary<ItemType.Id, int>();
            this.itemTypeSortId.Add(ItemType.Id.OneHandedWeapon, 0);
            this.itemTypeSortId.Add(ItemType.Id.TwoHandedWeapon, 1);
            this.itemTypeSortId.Add(ItemType.Id.RangedWeapon, 2);
            this.itemTypeSortId.Add(ItemType.Id.Shield, 3);
            this.itemTypeSortId.Add(ItemType.Id.BodyArmor, 4);
            this.itemTypeSortId.Add(ItemType.Id.Staff, 5);
            this.itemTypeSortId.Add(ItemType.Id.HeadGear, 6);
            this.itemTypeSortId.Add(ItemType.Id.Shoulders, 7);
            this.itemTypeSortId.Add(ItemType.Id.Wrist, 8);
            this.itemTypeSortId.Add(ItemType.Id.Hands, 9);
            this.itemTypeSortId.Add(ItemType.Id.Waist, 10);
            this.itemTypeSortId.Add(ItemType.Id.Legs, 11);
            this.itemTypeSortId.Add(ItemType.Id.Feet, 12);
            this.itemTypeSortId.Add(ItemType.Id.Ring, 13);
            this.itemTypeSortId.Add(ItemType.Id.Ammo, 14);
            this.itemTypeSortId.Add(ItemType.Id.Tool, 15);
            this.itemTypeSortId.Add(ItemType.Id.Potion, 16);
            this.itemTypeSortId.Add(ItemType.Id.Food, 17);
            this.itemTypeSortId.Add(ItemType.Id.GemsAndRunes, 18);
            this.itemTypeSortId.Add(ItemType.Id.Key, 19);
            this.itemTypeSortId.Add(ItemType.Id.Scroll, 20);
            this.itemTypeSortId.Add(ItemType.Id.Wand, 21);
            this.itemTypeSortId.Add(ItemType.Id.SpellBook, 22);
            this.itemTypeSortId.Add(ItemType.Id.TrapWeapon, 550);
            this.itemTypeSortId.Add(ItemType.Id.Coins, 551);
            this.itemTypeSortId.Add(ItemType.Id.EntityAtack, 552);
            this.itemTypeSortId.Add(ItemType.Id.Nothing, 553);
        }
    }

    /// <summary>
    /// Charges the current restock cost when the player can pay it, including paying it down to
    /// exactly 0 gold. The gold goes to the merchant, the stock is renewed, the counter is raised
    /// for the next price, and the copies and the open view are rebuilt. Otherwise only the
    /// feedback message changes.
    /// </summary>
    public void ReNewStockIfPossible() {
        Player player = GameManager.instance.player;
        int currentPrice = GetRestockCost();
        if (player.gold - currentPrice >= 0) {
            player.gold -= currentPrice;
            this.merchant.gold += currentPrice;
            this.merchant.ReNewStock();
            // The counter is raised after paying, so the price just paid used the old count.
            UpdateRestockCost();
            this.ReloadItemsAvailable();
            this.Show(currentItemsInWindow);
        }
        else
            feedbackText.text = LanguageManager.Instance.GetTextValue(I18N_PLAYER_HAS_NO_MORE_GOLD);
    }

    /// <summary>
    /// Cost is the level's base cost per danger level times (danger level + 1) times (restock count
    /// * 0.5 + 1), rounded to the nearest int. Example: base 10, danger level 2 and two earlier
    /// restocks give 10 * 3 * 2 = 60; with no restocks it is 30.
    /// </summary>
    private int GetRestockCost() {
        LevelMetaInfo levelMatInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
        float restockCounter = merchant.GetCounterCount(MERCHANT_RESTOCK_COUNTER) * MERCHANT_PER_RESTOCK_PRICE_INC + 1;
        return Mathf.RoundToInt(levelMatInfo.GetMerchantRestockCostPerDangerLevel() * (levelMatInfo.dungeonDangerLevel + 1) * restockCounter);
    }

    public void UpdateRestockCost() {
        merchant.AddCounter(new Counter(MERCHANT_RESTOCK_COUNTER));
        restockPrice.text = GetRestockCost().ToString();
    }

    /// <summary>
    /// Rebuilds the two copies from the merchant's and the player's live inventories and refreshes
    /// both gold labels. The buy-back map is not touched, because it has no live counterpart. A
    /// duplicate unique id within one group would make Dictionary.Add throw.
    /// </summary>
    private void ReloadItemsAvailable() {
        this.merchantOriginalItems.Clear();
        this.playerItems.Clear();
        foreach (Item it in merchant.items.Keys) {
            if (!this.merchantOriginalItems.ContainsKey(it))
                this.merchantOriginalItems.Add(it, new Dictionary<int, Item>());
            foreach (Item specificItem in merchant.items[it].Values)
                this.merchantOriginalItems[it].Add(specificItem.GetUniqueId(), specificItem);
        }

        Player player = GameManager.instance.player;
        foreach (Item it in player.items.Keys) {
            if (!this.playerItems.ContainsKey(it))
                this.playerItems.Add(it, new Dictionary<int, Item>());
            foreach (Item specificItem in player.items[it].Values)
                this.playerItems[it].Add(specificItem.GetUniqueId(), specificItem);
        }

        amountOfGoldText.text = GameManager.instance.player.gold.ToString();
        amountOfGoldForMerchantText.text = merchant.gold.ToString();
    }

    /// <summary>
    /// Shows the player's inventory; the sell button replaces the buy button and restock is hidden.
    /// </summary>
    public void ShowSellItems() {
        currentAction = Action.SELLING;
        originalItemsBtn.enabled = true;
        originalItemsBtn.image.sprite = enabledButtonSprite;
        soldToItemsBtn.enabled = true;
        soldToItemsBtn.image.sprite = enabledButtonSprite;
        sellItemsBtn.enabled = false;
        sellItemsBtn.image.sprite = disabledButtonSprite;
        this.currentItemsInWindow = this.playerItems;
        this.Show(this.currentItemsInWindow);
        buyButton.gameObject.SetActive(false);
        sellButton.gameObject.SetActive(true);
        restockGO.SetActive(false);
    }

    /// <summary>
    /// Default view chosen by Open, and the only view where restock is offered.
    /// </summary>
    public void ShowOriginalItems() {
        currentAction = Action.BUYING;
        originalItemsBtn.enabled = false;
        originalItemsBtn.image.sprite = disabledButtonSprite;
        soldToItemsBtn.enabled = true;
        soldToItemsBtn.image.sprite = enabledButtonSprite;
        sellItemsBtn.enabled = true;
        sellItemsBtn.image.sprite = enabledButtonSprite;
        this.currentItemsInWindow = this.merchantOriginalItems;
        this.Show(this.currentItemsInWindow);
        buyButton.gameObject.SetActive(true);
        sellButton.gameObject.SetActive(false);
        restockGO.SetActive(true);
    }

    /// <summary>
    /// Shows the items sold during this visit; they are priced with the buy margin, the same
    /// formula used when they were sold.
    /// </summary>
    public void ShowSoldToItems() {
        currentAction = Action.BUYING_BACK;
        originalItemsBtn.enabled = true;
        originalItemsBtn.image.sprite = enabledButtonSprite;
        soldToItemsBtn.enabled = false;
        soldToItemsBtn.image.sprite = disabledButtonSprite;
        sellItemsBtn.enabled = true;
        sellItemsBtn.image.sprite = enabledButtonSprite;
        this.currentItemsInWindow = this.merchantSoldToItems;
        this.Show(this.currentItemsInWindow);
        buyButton.gameObject.SetActive(true);
        sellButton.gameObject.SetActive(false);
        restockGO.SetActive(false);
    }

    /// <summary>
    /// Chains the holders into a vertical keyboard loop. The tab button leads down to the first
    /// holder, each holder points to its neighbours, the last holder leads down to the action
    /// button, and the action button leads down again to the tab button. With no holders nothing is
    /// relinked, and the buttons keep their old links.
    /// </summary>
    private void LinkHoldersButtonNavigators(ButtonKeyboardNavegator fromKeyboardNavegation, ButtonKeyboardNavegator toKeyboardNavegation) {
        if (this.currentHolders.Count > 0) {
            for (int i = 0; i < this.currentHolders.Count; i++)
                this.currentHolders[i].SetUpKeyboardNavegator(i == 0 ? fromKeyboardNavegation : this.currentHolders[i - 1].buttonKeyboardNavegator, i == this.currentHolders.Count - 1 ? toKeyboardNavegation : this.currentHolders[i + 1].buttonKeyboardNavegator, fromKeyboardNavegation, toKeyboardNavegation);
            fromKeyboardNavegation.downButton = this.currentHolders[0].GetKeyboardNavegator();
            fromKeyboardNavegation.upButton = toKeyboardNavegation;
            toKeyboardNavegation.upButton = this.currentHolders[this.currentHolders.Count - 1].GetKeyboardNavegator();
            toKeyboardNavegation.downButton = fromKeyboardNavegation;
            //Setting on the compare equipment.
            compareItemsBtn.GetComponent<ButtonKeyboardNavegator>().upButton = this.currentHolders[this.currentHolders.Count - 1].GetKeyboardNavegator();
            compareItemsBtn.GetComponent<ButtonKeyboardNavegator>().downButton = fromKeyboardNavegation;
            //Setting on the restock price.
            restockBtn.GetComponent<ButtonKeyboardNavegator>().upButton = this.currentHolders[this.currentHolders.Count - 1].GetKeyboardNavegator();
            restockBtn.GetComponent<ButtonKeyboardNavegator>().downButton = fromKeyboardNavegation;
        }
    }

    /// <summary>
    /// Returns a Comparison value in which a higher weight means rarer. The base weight is minus
    /// the template's distribution weight times the type's, so a smaller product ranks higher. Flag
    /// bonuses stack on top: 100,000,000 for modifiers, 150,000,000 for the rune template and
    /// 200,000,000 for uniques. Example: a base of -40 with modifiers gives 99,999,960, above a
    /// plain item at -5. asc puts the rarest last; otherwise the rarest come first.
    /// </summary>
    private static int OrderByRarity(Item x, Item y, bool asc) {
        int xWeight = 0;
        int yWeight = 0;

        // A failed template lookup is logged and leaves the weight at 0, so sorting goes on.
        try {
            xWeight = -ItemRepository.GetTemplateById(x.GetItemTemplateId()).GetDistributionWeight() * x.itemType.GetDistributionWeight();
        } catch (Exception e) {
            Debug.LogError("Item: " + x + "\n" + e);
        }

        try {

            yWeight = -ItemRepository.GetTemplateById(y.GetItemTemplateId()).GetDistributionWeight() * y.itemType.GetDistributionWeight();
        } catch (Exception e) {
            Debug.LogError("Item: " + y + "\n" + e);
        }

        if (x.HasModifiers())
            xWeight += 100000000;

        if (y.HasModifiers())
            yWeight += 100000000;

        if (x.GetItemTemplateId() == ItemRepository.AncientRuneOfPower.GetItemTemplateId())
            xWeight += 150000000;

        if (y.GetItemTemplateId() == ItemRepository.AncientRuneOfPower.GetItemTemplateId())
            yWeight += 150000000;

        if (x.IsUnique())
            xWeight += 200000000;

        if (y.IsUnique())
            yWeight += 200000000;

        if (asc)
            return xWeight - yWeight;
        else
            return yWeight - xWeight;
    }

    /// <summary>
    /// Runs when the sort option changes; it rebuilds the open view in the new order.
    /// </summary>
    public void RefreshOrder() {
        this.Show(this.currentItemsInWindow);
    }

    /// <summary>
    /// Plain redraw with nothing selected; it also closes the compare panel, which the two-argument
    /// overload leaves open.
    /// </summary>
    private void Show(Dictionary<Item, Dictionary<int, Item>> items) {
        this.Show(items, null);
        CloseCompareWindowIfOpen();
    }

    /// <summary>
    /// Rebuilds every holder from scratch. Buy and sell stay non-interactable until ShowDetailsFor
    /// enables them again.
    /// </summary>
    private void Show(Dictionary<Item, Dictionary<int, Item>> items, Item itemToSelect) {
        this.itemsContainer.transform.localPosition = new Vector3(0, 0, 0);
        this.currentHolders.Clear();
        buyButton.interactable = false;
        sellButton.interactable = false;
        // Unity's Destroy is deferred to the end of the frame, so old children still exist while
        // the new holders are added. currentHolders, cleared above, tracks only the new ones.
        foreach (Transform item in itemsContainer.transform)
            Destroy(item.gameObject);
        // The chosen option is found by its caption text through the reverse table built in
        // SetUpSortOptions.
        SortOption sortOption = reverseDropDownSortOptionValue[this.sortByDropDown.options[this.sortByDropDown.value].text];
        // Only group keys are sorted: one holder per group, showing the size of its inner map as
        // the quantity.
        List<Item> orderedListOfItems = new List<Item>(items.Keys);
        if (sortOption == SortOption.ByRarityAsc)
            orderedListOfItems.Sort((Item x, Item y) => { return OrderByRarity(x, y, true); });
        else if (sortOption == SortOption.ByRarityDesc)
            orderedListOfItems.Sort((Item x, Item y) => { return OrderByRarity(x, y, false); });
        else if (sortOption == SortOption.ByTypeAsc)
            orderedListOfItems.Sort((Item x, Item y) => { return this.itemTypeSortId[x.itemType.GetId()] - this.itemTypeSortId[y.itemType.GetId()]; });
        else if (sortOption == SortOption.ByTypeDesc)
            orderedListOfItems.Sort((Item x, Item y) => { return this.itemTypeSortId[y.itemType.GetId()] - this.itemTypeSortId[x.itemType.GetId()]; });

        foreach (Item item in orderedListOfItems) {
            GameObject itemHolderGO = Instantiate(uiMerchantItemHolderPrefab);
            itemHolderGO.transform.SetParent(itemsContainer.transform);
            itemHolderGO.transform.localScale = new Vector3(1, 1, 1);
            UIMerchantItemHolder itemHolder = itemHolderGO.GetComponent<UIMerchantItemHolder>();
            itemHolder.Setup(item, items[item].Count, this, this.currentAction);
            this.currentHolders.Add(itemHolder);
            // Reselects the group that was just traded, so the same trade can be repeated; Equals
            // on the group key decides the match.
            if (item.Equals(itemToSelect))
                itemHolder.Select();
        }
        // Each view loops through its own tab button and its own action button.
        if (this.currentAction == Action.BUYING)
            LinkHoldersButtonNavigators(originalItemsBtn.GetComponent<ButtonKeyboardNavegator>(), buyButton.GetComponent<ButtonKeyboardNavegator>());
        else if (this.currentAction == Action.BUYING_BACK)
            LinkHoldersButtonNavigators(soldToItemsBtn.GetComponent<ButtonKeyboardNavegator>(), buyButton.GetComponent<ButtonKeyboardNavegator>());
        else
            LinkHoldersButtonNavigators(sellItemsBtn.GetComponent<ButtonKeyboardNavegator>(), sellButton.GetComponent<ButtonKeyboardNavegator>());
        // With no item to select, focus moves to the tab button of the current view.
        if (itemToSelect == null) {
            if (this.currentAction == Action.BUYING)
                ButtonKeyboardNavegator.SetCurrent(originalItemsBtn.GetComponent<ButtonKeyboardNavegator>());
            else if (this.currentAction == Action.BUYING_BACK)
                ButtonKeyboardNavegator.SetCurrent(soldToItemsBtn.GetComponent<ButtonKeyboardNavegator>());
            else
                ButtonKeyboardNavegator.SetCurrent(sellItemsBtn.GetComponent<ButtonKeyboardNavegator>());
        }
    }

    /// <summary>
    /// Called with a holder's group key. Shows the item and its price for the current action,
    /// enables buy and sell, and offers compare only when the first body part of the type's first
    /// entry is not None.
    /// </summary>
    public void ShowDetailsFor(Item item) {
        CloseCompareWindowIfOpen();
        feedbackText.text = string.Empty;
        itemDetailed = item;
        this.uiItemDetailedInformation.SetUp(item);
        // Buying uses the merchant's sell margin, while buy-back and selling both use the buy
        // margin. A sold item is therefore bought back for the full price the merchant offered for
        // it.
        if (this.currentAction == Action.BUYING)
            this.itemValueText.text = MerchantSellValue(item).ToString();
        else if (this.currentAction == Action.BUYING_BACK)
            this.itemValueText.text = MerchantSellBackValue(item).ToString();
        else if (this.currentAction == Action.SELLING)
            this.itemValueText.text = MerchantBuyValue(item).ToString();
        buyButton.interactable = true;
        sellButton.interactable = true;
        compareItemsBtn.gameObject.SetActive(false);
        if (this.itemDetailed != null) {
            BodyPart[][] bpUsedBypItem = this.itemDetailed.itemType.GetBodyPartsUsed();
            if (bpUsedBypItem != null && bpUsedBypItem[0][0] != BodyPart.None)
                compareItemsBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Example: an item worth 100 with a margin of 1.25 costs 125. Mathf.RoundToInt rounds halves
    /// to even, so 12.5 becomes 12.
    /// </summary>
    private int MerchantSellValue(Item item) {
        return Mathf.RoundToInt(item.GetItemGoldValue() * this.merchant.SellMargin());
    }
    private int MerchantBuyValue(Item item) {
        return Mathf.RoundToInt(item.GetItemGoldValue() * this.merchant.BuyMargin());
    }

    private int MerchantSellBackValue(Item item) {
        return Mathf.RoundToInt(item.GetItemGoldValue() * this.merchant.BuyMargin());
    }

    /// <summary>
    /// Also resets the tint of the compare button, keeping the button colour in step with the
    /// panel.
    /// </summary>
    private void CloseCompareWindowIfOpen() {
        if (compareGO.activeSelf) {
            compareGO.SetActive(false);
            compareItemsBtn.image.color = Color.white;
        }
    }

    /// <summary>
    /// Toggles the compare panel. A ring shows how many ring slots are empty; any other type shows
    /// the item equipped on the first body part it uses, or a message that nothing is equipped.
    /// Errors are logged and leave the panel open.
    /// </summary>
    public void CompareItem() {
        if (compareGO.activeSelf) {
            CloseCompareWindowIfOpen();
        } else {
            try {
                compareGO.SetActive(true);
                compareItemsBtn.image.color = Color.grey;
                Dictionary<BodyPart, Item> currentBps = GameManager.instance.player.currentlyEquiped.currentlyEquiped;
                int freeSlots = 0;
                // Counts the ring options whose first body part has nothing equipped.
                if (itemDetailed.itemType == ItemType.Ring) {
                    foreach (BodyPart[] ringBodyParts in ItemType.Ring.GetBodyPartsUsed())
                        if (!currentBps.ContainsKey(ringBodyParts[0]))
                            freeSlots++;
                }
                // A free ring slot takes priority; an equipped ring is compared only when every
                // ring slot is filled.
                if (itemDetailed.itemType == ItemType.Ring && freeSlots > 0) {
                    uiComparedItemDetailedInformation.gameObject.SetActive(false);
                    compareTitle.text = string.Empty;
                    compareText.alignment = TextAnchor.MiddleCenter;
                    // The number of free slots is appended after the localized text.
                    compareText.text = LanguageManager.Instance.GetTextValue(I18N_HAS_RING_SLOTS_AVAILABLE) + freeSlots;
                } else if (currentBps.ContainsKey(itemDetailed.itemType.GetBodyPartsUsed()[0][0])) {//A single item always has the first body part
                    Item equipedItem = GameManager.instance.player.currentlyEquiped.currentlyEquiped[itemDetailed.itemType.GetBodyPartsUsed()[0][0]];
                    compareTitle.text = string.Empty;
                    compareText.text = string.Empty;
                    uiComparedItemDetailedInformation.gameObject.SetActive(true);
                    uiComparedItemDetailedInformation.SetUp(equipedItem);
                } else {
                    uiComparedItemDetailedInformation.gameObject.SetActive(false);
                    compareTitle.text = string.Empty;
                    compareText.alignment = TextAnchor.MiddleCenter;
                    compareText.text = LanguageManager.Instance.GetTextValue(I18N_NO_ITEM_EQUIPED);
                }
            } catch (Exception e) {
                Debug.LogError(e);
            }
        }
    }

    private static readonly string I18N_NO_ITEM_EQUIPED = "no.item.of.type.equiped";
    private static readonly string I18N_HAS_RING_SLOTS_AVAILABLE = "equiped.item.compare.ring.slots";
    /// <summary>
    /// Buys one instance of the selected group, from merchant stock or from the buy-back list
    /// depending on the view. The scroll position is saved first and restored after the list is
    /// rebuilt.
    /// </summary>
    public void BuyItem() {
        if (itemDetailed != null) {
            float verticalScroll = scrollRect.verticalNormalizedPosition;
            CloseCompareWindowIfOpen();
            Player player = GameManager.instance.player;
            // In any view other than the two buying ones, the price stays int.MaxValue, so the
            // gold check below fails for any non-negative gold.
            int itemPrice = int.MaxValue;
            if (this.currentAction == Action.BUYING) {
                // Replaces the group key with the first instance in the merchant's live group;
                // that exact instance is priced, removed and handed over.
                if (merchant.items[itemDetailed].Count > 0)
                    foreach (Item item in this.merchant.items[itemDetailed].Values) {//Buy one instance only
                        this.itemDetailed = item;
                        break;
                    }
                itemPrice = MerchantSellValue(itemDetailed);
            } else if (this.currentAction == Action.BUYING_BACK) {
                if (merchantSoldToItems[itemDetailed].Count > 0)
                    foreach (Item item in this.merchantSoldToItems[itemDetailed].Values) {//Sell back one instance only
                        this.itemDetailed = item;
                        break;
                    }
                itemPrice = MerchantSellBackValue(itemDetailed);
            }
            // Exact payment is allowed; the check passes when the player is left with 0.
            if (player.gold - itemPrice >= 0) {
                player.gold -= itemPrice;
                merchant.gold += itemPrice;
                // Buy-back items are removed from the window's own list, because the merchant
                // never received them.
                if (this.currentAction == Action.BUYING)
                    merchant.RemoveItem(itemDetailed);
                else if (this.currentAction == Action.BUYING_BACK)
                    RemoveSoldToItem(itemDetailed);
                player.AddItemToEntity(itemDetailed);
                Item oldItem = itemDetailed;
                // The copies must be reloaded before the check below, which asks whether the group
                // still has instances.
                ReloadItemsAvailable();

                // The instance is used as the key to find its group again. If some instances
                // remain, that group is reselected; otherwise the list redraws with nothing
                // selected.
                if (this.currentAction == Action.BUYING && merchantOriginalItems.ContainsKey(oldItem) && merchantOriginalItems[oldItem].Count > 0
                    || this.currentAction == Action.BUYING_BACK && merchantSoldToItems.ContainsKey(oldItem) && merchantSoldToItems[oldItem].Count > 0)
                    this.Show(this.currentItemsInWindow, oldItem);
                else
                    this.Show(this.currentItemsInWindow);
                // Restored after Show, which resets the container position.
                scrollRect.verticalNormalizedPosition = Mathf.Clamp(verticalScroll, 0, 1);
            } else
                feedbackText.text = LanguageManager.Instance.GetTextValue(I18N_PLAYER_HAS_NO_MORE_GOLD);
        }
    }

    /// <summary>
    /// Button entry point; it asks first when the merchant cannot pay in full.
    /// </summary>
    public void SellItem() {
        SellItem(true);
    }

    /// <summary>
    /// Confirmation from the sell-for-less panel: it sells for whatever gold the merchant has, then
    /// closes the panel and returns focus to the sell tab.
    /// </summary>
    public void SellItemForWhatIsLeft() {
        SellItem(false);
        sellForLessContainer.SetActive(false);
        ButtonKeyboardNavegator.SetCurrent(sellItemsBtn.GetComponent<ButtonKeyboardNavegator>());
    }

    public void CloseSellForWhatIsLeftWindow() {
        sellForLessContainer.SetActive(false);
        ButtonKeyboardNavegator.SetCurrent(sellItemsBtn.GetComponent<ButtonKeyboardNavegator>());
    }

    /// <summary>
    /// When askIfMerchantHasNoMoney is false, a merchant short of gold pays all it has. Example:
    /// with a price of 80 and 50 gold, the player gets 50 and the merchant keeps 0. A merchant with
    /// 0 gold never buys; only the message is shown.
    /// </summary>
    public void SellItem(bool askIfMerchantHasNoMoney) {
        if (itemDetailed != null) {
            float verticalScroll = scrollRect.verticalNormalizedPosition;
            CloseCompareWindowIfOpen();
            Player player = GameManager.instance.player;
            // As in BuyItem, the group key is replaced with its first instance from the player's
            // live inventory.
            if (player.items[itemDetailed].Count > 0)
                foreach (Item item in player.items[itemDetailed].Values) {//Get one instance only
                    this.itemDetailed = item;
                    break;
                }
            int itemPrice = MerchantBuyValue(itemDetailed);
            if (merchant.gold == 0) {
                feedbackText.text = LanguageManager.Instance.GetTextValue(I18N_MERCHANT_HAS_NO_MORE_GOLD);
            } else if (merchant.gold - itemPrice < 0 && askIfMerchantHasNoMoney) {
                // Opens the sell-for-less panel with focus on its cancel button. itemDetailed
                // keeps the instance, so SellItemForWhatIsLeft sells that same one.
                this.sellForLessContainer.SetActive(true);
                ButtonKeyboardNavegator.SetCurrent(cancelSellForLessBtnKeyboardNavigator);
            } else {
                if (merchant.gold - itemPrice >= 0) {
                    player.gold += itemPrice;
                    merchant.gold -= itemPrice;
                } else {
                    player.gold += merchant.gold;
                    merchant.gold -= merchant.gold;
                }
                // The item goes only into the buy-back list, not into merchant.items; Close hands
                // it over later.
                player.RemoveItem(itemDetailed);
                AddSoldToItem(itemDetailed);
                // Checked after the item has moved, so it counts the merchant's stock and buy-back
                // list after the trade. It only fires for that one merchant template once it holds enough apples.
                CheckAppleAchievement(merchant);
                Item oldItem = itemDetailed;
                ReloadItemsAvailable();
                // Reselects the group if the player still holds instances of it.
                if (playerItems.ContainsKey(oldItem) && playerItems[oldItem].Count > 0) {
                    this.Show(this.currentItemsInWindow, oldItem);
                } else
                    this.Show(this.currentItemsInWindow);
                scrollRect.verticalNormalizedPosition = Mathf.Clamp(verticalScroll, 0, 1);
            }
        }
    }

    /// <summary>
    /// Adds the merchant's live stock to this visit's buy-back list, because sold apples reach
    /// merchant.items only on Close.
    /// </summary>
    private void CheckAppleAchievement(NPC merchant) {
        bool isArensalMerchant = merchant.IsTemplate(NPCTemplate.Id.ArensalMerchant);
        int appleCount = (merchant.items.ContainsKey(ItemRepository.Apple) ? merchant.items[ItemRepository.Apple].Values.Count : 0)
            + (this.merchantSoldToItems.ContainsKey(ItemRepository.Apple) ? this.merchantSoldToItems[ItemRepository.Apple].Count : 0);
        bool merchantHasApples = appleCount >= AchievementManager.ENOUGH_APPLES_NUM;
        if (isArensalMerchant && merchantHasApples){
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.ENOUGH_APPLES); ;
        }
    }

    /// <summary>
    /// Plays the trade sound through the shared audio manager.
    /// </summary>
    public void PlaySound() {
        GameManager.instance.audioManager.PlaySFX(this.sellBuyAudioClip);
    }

    //PRIVATES
    private void AddSoldToItem(Item item) {
        // Groups a sold instance under its key; adding the same unique id twice would make
        // Dictionary.Add throw.
        if (!this.merchantSoldToItems.ContainsKey(item))
            this.merchantSoldToItems.Add(item, new Dictionary<int, Item>());
        this.merchantSoldToItems[item].Add(item.GetUniqueId(), item);
    }

    /// <summary>
    /// Removes one bought-back instance and drops the group once it is empty. The buy-back view
    /// then shows no holder with a quantity of 0, and BuyItem's ContainsKey check sees the group
    /// gone.
    /// </summary>
    private void RemoveSoldToItem(Item item) {
        if (this.merchantSoldToItems.ContainsKey(item)) {
            this.merchantSoldToItems[item].Remove(item.GetUniqueId());
            if (this.merchantSoldToItems[item].Count <= 0)
                this.merchantSoldToItems.Remove(item);
        } else
            Debug.LogError("Player should not be able to sbuy back something that isnt there! Item: " + item);
    }
}
