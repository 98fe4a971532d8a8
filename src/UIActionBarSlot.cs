/*
 * A Unity action-bar slot that holds one usable action, shows its icon, cooldown, charge fill and
 * item count, and runs it on request. MapUsable gives the usable a mapped id if it has none,
 * unmaps the previous occupant and returns it, which lets OnDrop swap that occupant back into the
 * slot the drag came from. UnMap clears the visuals and removes this slot from the usable's
 * registered slots. Execute runs the usable with a callback that hides the active marker and
 * refreshes counts. SetUp must run first, because the slot index and the owning bar are used
 * everywhere. Hovering starts a timer that Update uses to show the tooltip.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIActionBarSlot : UIDragAndMoveHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// The slot index is appended to form the hotkey label key, so slot 3 reads
    /// "ActionBar.HotKey.3".
    /// </summary>
    static readonly string I18N_SLOT_HOTKE_PREFIX = "ActionBar.HotKey.";
    /// <summary>
    /// Seconds the pointer must stay over the slot before the tooltip appears.
    /// </summary>
    static readonly float TIME_TO_SHOW_TOOL_TIP = 1f;

    public Sprite noActionSprite;
    public Image mappedImage;
    public GameObject active;
    public GameObject onCooldown;
    public GameObject charge;
    public Image chargeImage;
    public UnityEngine.UI.Outline frameOutline;
    public Text onCooldownValue;
    public Text hotKeyText;
    public Text amountText;

    IUsable usable;
    UIActionBar actionBar;
    int slot;
    /// <summary>
    /// Mapped id of the current usable; UnMap sets it back to 0 when the slot is cleared.
    /// </summary>
    public int usableMappedId;
    public ToolTip tooltip;
    /// <summary>
    /// Reset to 0 on pointer enter and grown every frame, so it measures hover time.
    /// </summary>
    float timeOverItem;
    bool activateTooltip;

    private void Awake()
    {
        amountText.text = string.Empty;
    }

    void Update()
    {
        // activateTooltip is cleared once the tooltip shows, so it appears at most once per hover.
        if (activateTooltip && tooltip.HasItemToDescribe())
        {
            if (timeOverItem > TIME_TO_SHOW_TOOL_TIP)
            {
                // Moved under the UI handler while shown; OnPointerExit hides it and moves it back
                // under this slot.
                tooltip.gameObject.transform.SetParent(GameManager.instance.uiHandler.gameObject.transform);
                tooltip.ShowIfPosible();
                activateTooltip = false;
            }
        }
        timeOverItem += Time.deltaTime;
    }

    public void Click()
    {
        GameState state = GameManager.instance.stateInputHandler.GetCurrentGameState();
        // In any other game state the click is ignored.
        if (state == GameState.InGame || state == GameState.InGameNeedsTarget)
        {
            this.actionBar.SetActionSlotToExecute(slot);
        }
    }

    public void SetUp(UIActionBar actionBar, int slot)
    {
        this.actionBar = actionBar;
        this.slot = slot;
        hotKeyText.text = LanguageManager.Instance.GetTextValue(I18N_SLOT_HOTKE_PREFIX + slot);
        charge.gameObject.SetActive(false);
    }

    public IUsable MapUsable(IUsable usable)
    {
        IUsable oldUsable = null;
        if (usable != null)
        {
            // An id of 0 means none has been assigned, so a new one is taken from the current game
            // info before mapping.
            if (usable.GetUsableMappedId() == 0)
            {
                usable.SetUsableMappedId(GameManager.instance.currentGameInfo.GetNewMappedUsableId());
            }
            // The previous occupant is cleared here and returned, so a caller can put it in
            // another slot.
            oldUsable = UnMap();
            this.usable = usable;
            mappedImage.sprite = usable.GetIcon();
            // UnMap leaves the icon at alpha 0, so alpha is restored to 1 while keeping the
            // colour.
            mappedImage.color = new Color(mappedImage.color.r, mappedImage.color.g, mappedImage.color.b, 1);
            UpdateUsableState();
            // Registers this slot on the usable; UnMap removes it again.
            usable.AddActionBarSlotUsed(slot);
            if (usable is ICharged)
            {
                charge.SetActive(true);
                ICharged charged = usable as ICharged;
                chargeImage.color = charged.GetChargeColor();
                chargeImage.fillAmount = charged.GetFillAmount();
            }
            else
            {
                charge.SetActive(false);
            }
            UpdateItemAmounts();
            tooltip.RemoveAll();
            tooltip.AddItemToDescribe(usable);
            usableMappedId = usable.GetUsableMappedId();
        }
        // A null argument changes nothing and returns null; it does not clear the slot.
        return oldUsable;
    }

    /// <summary>
    /// player.items maps an item to its stacked copies, and the label shows their count, so three
    /// copies give "x3". With no copies the label is left as it was.
    /// </summary>
    private void UpdateInventoryItems(Item usableItem)
    {
        Dictionary<Item, Dictionary<int, Item>> inventoryItems = GameManager.instance.player.items;
        
        if (inventoryItems.ContainsKey(usableItem) && inventoryItems[usableItem].Count > 0)
        {
            amountText.text = "x" + inventoryItems[usableItem].Count;
            
            //Need to copy the new items id so the actionbarslot is keept mapped
            int id = usable.GetUsableMappedId();
            // The slot switches to the first copy in the stack's value order and carries the old
            // mapped id over to it.
            usable = new List<Item>(inventoryItems[usableItem].Values)[0] as IUsable;
            usable.SetUsableMappedId(id);
        }
    }

    /// <summary>
    /// Each equipped item equal to the mapped one receives this slot's registered action-bar slots.
    /// Any exception is logged and swallowed.
    /// </summary>
    private void UpdateEquipedItems(Item usableItem)
    {
        try 
        {
            foreach (KeyValuePair<BodyPart, Item> item in GameManager.instance.player.currentlyEquiped.currentlyEquiped)
            {
                if (item.Value.Equals(usableItem))
                {
                    IUsable iUsable = item.Value as IUsable;
                    foreach (int slot in usable.GetActionBarSlotsUsed())
                    {
                        iUsable.AddActionBarSlotUsed(slot);
                    }
                }
            }
        }
        catch(Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    public void UpdateItemAmounts()
    {
        if (usable != null && usable is Item)
        {
            Item usableItem = usable as Item;
            UpdateInventoryItems(usableItem);
            UpdateEquipedItems(usableItem);
        }
        else
        {
            // An empty slot, or a usable that is not an Item, has no count to show.
            amountText.text = string.Empty;
        }
    }

    /// <summary>
    /// A usable must be mapped, since Equals is called on it.
    /// </summary>
    public bool HasUsable(IUsable usable)
    {
        if (this.usable.Equals(usable))
        {
            return true;
        }
        return false;
    }

    public override IUsable UnMap()
    {
        return UnMap(false, 0);
    }

    /// <summary>
    /// With itemsLeft above zero the mapping stays and only the count is refreshed. At zero or
    /// below the slot is cleared. The previous usable is returned either way, or null if the slot
    /// was empty.
    /// </summary>
    public IUsable UnMap(bool greyOutInsteadOfRemove, int itemsLeft)
    {
        if (usable != null)
        {
            IUsable oldUsable = usable;
            if (itemsLeft <= 0)
            {
                usableMappedId = 0;
                usable = null;
                charge.gameObject.SetActive(false);
                mappedImage.sprite = noActionSprite;
                mappedImage.color = new Color(mappedImage.color.r, mappedImage.color.g, mappedImage.color.b, 0);
                onCooldown.SetActive(false);
                oldUsable.RemoveActionBarSlotUsed(slot);
                tooltip.RemoveAll();
            }
            // After clearing, usable is null, so this empties the amount label.
            UpdateItemAmounts();
            return oldUsable;
        }
        return null;
    }

    /// <summary>
    /// A usable must be mapped, since its cooldown is read. A positive cooldown shows the overlay
    /// with the number. A talent or spell that is not enabled for the player shows the overlay
    /// without a number.
    /// </summary>
    public void UpdateUsableState()
    {
        if (!(usable is ICharged))
        {
            try
            {
                charge.gameObject.SetActive(false);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        int value = usable.GetCurrentCooldown();
        if (value > 0)
        {
            if (!onCooldown.activeSelf)
            {
                onCooldown.SetActive(true);
            }
            onCooldownValue.text = value.ToString();
        }
        else if (usable is Talent && !(usable as Talent).IsTalentEnabled(GameManager.instance.player))
        {
            onCooldownValue.text = string.Empty;
            onCooldown.SetActive(true);
        }
        else if (usable is Spell && !(usable as Spell).IsSpellEnabled(GameManager.instance.player))
        {
            onCooldownValue.text = string.Empty;
            onCooldown.SetActive(true);
        }
        else
        {
            onCooldown.SetActive(false);
        }

        // The charge widget is only activated for ICharged usables in MapUsable, so the cast holds
        // here.
        if (charge.activeSelf)
        {
            chargeImage.fillAmount = (usable as ICharged).GetFillAmount();
        }
        
        // On the world map, a usable that cannot be used there is drawn partly transparent, unless
        // the cooldown overlay already marks it.
        if (!onCooldown.activeSelf && !usable.IsUsableInWorldmap() && GameManager.instance.GetCurrentLevel().IsWorldMap())
        {
            mappedImage.color = new Color(1,1,1,0.39215687f);
        }
        else
        {
            mappedImage.color = new Color(1, 1, 1, 1);
        }
    }

    public bool HasMapping()
    {
        return usable != null;
    }

    public void Execute()
    {
        if (this.HasMapping())
        {
            // A charged usable with no charges left shows its no-more-left message and refreshes
            // the bar instead of acting.
            if (charge.activeSelf && !(usable as ICharged).HasChargesLeft())
            {
                GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform((usable as ICharged).GetNoMoreLeftI18N());
                this.actionBar.UpdateInformation();
                return;
            }
            // A true result keeps the active marker on until UIActionButtonCallBack or
            // CancelAction hides it. A false result refreshes the bar at once.
            bool showInfoBetweenActionsNeeded = this.usable.DoActionWithUICallback(UIActionButtonCallBack);
            if (showInfoBetweenActionsNeeded)
            {
                active.SetActive(true);
            }
            else
            {
                this.actionBar.UpdateInformation();
            }
        }
    }

    public void UIActionButtonCallBack()
    {
        active.SetActive(false);
        UpdateItemAmounts();//the icon depends if we have mapped another item and also how many items we have left
    }

    public void CancelAction()
    {
        active.SetActive(false);
        if (usable != null)
        {
            usable.ActionCanceled();
        }
    }

    /// <summary>
    /// Previews the area-of-effect tiles of an IAOEAction that is not on cooldown. OnPointerExit
    /// clears them with Tile.CleanPath.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        timeOverItem = 0;
        activateTooltip = true;

        if (usable != null)
        {
            if (!onCooldown.activeSelf)
            {
                if (usable is IAOEAction)
                {
                    IEnumerable<Tile> path = (usable as IAOEAction).GetAreaOfEffect(GameManager.instance.player);
                    foreach (Tile tile in path)
                    {
                        tile.ShowValidPathFX();
                        Tile.AddToPathFX(tile);
                    }
                }
            }
        }
        frameOutline.enabled = true;
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        // Undoes Update's reparenting so the tooltip travels with this slot again.
        tooltip.gameObject.SetActive(false);
        tooltip.gameObject.transform.SetParent(this.transform);
        activateTooltip = false;
        Tile.CleanPath();
        frameOutline.enabled = false;
    }

    /// <summary>
    /// A drag from another action-bar slot unmaps that source first. This slot then maps the
    /// dragged usable, and its previous occupant goes to the source, which swaps the two.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (UIBaseDragEnabled.objectBeingDragged is IUsable)
        {
            UIActionBarSlot oldSlot = eventData.pointerDrag.GetComponent<UIActionBarSlot>();
            if (oldSlot != null)
            {
                oldSlot.UnMap();
            }
            UIEquipedSlot equippedSlot = eventData.pointerDrag.GetComponent<UIEquipedSlot>();
            if (equippedSlot != null)
            {
                // Marks the equipped slot so it knows its item went to the action bar.
                equippedSlot.draggedToActionBar = true;
            }
            IUsable usable = MapUsable(UIBaseDragEnabled.objectBeingDragged as IUsable);
            if (usable != null && oldSlot != null)
            {
                oldSlot.MapUsable(usable);
            }
        }
    }

    public override IDraggable GetIDraggable()
    {
        return usable;
    }

    protected override void RemoveOld()
    {
        this.UnMap();
    }

    public int getSlotIndex()
    {
        return slot;
    }

    protected override GameObject GetDragedImageGO()
    {
        return this.gameObject;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (UIBaseDragEnabled.draggedImageGO != null)
        {
            // A drop more than one image height above or below the start unmaps the slot. For
            // example, with a height of 40, a move of 50 removes the mapping. Either way the image
            // snaps back.
            if (Mathf.Abs(startPosition.y - UIBaseDragEnabled.draggedImageGO.transform.position.y) > (UIBaseDragEnabled.draggedImageGO.transform as RectTransform).sizeDelta.y)
            {
                UnMap();
            }
            UIBaseDragEnabled.draggedImageGO.transform.position = startPosition;
        }
        // Restores raycasts and clears the shared drag state so later drags start fresh.
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        UIBaseDragEnabled.objectBeingDragged = null;
        UIBaseDragEnabled.draggedImageGO = null;
    }
}
