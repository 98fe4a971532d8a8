/*
 * Shows the item equipped on the body part named by typeId and handles its tooltip and its
 * drag-and-drop. ShowEquiped fills the slot. UnEquip tells the player to unequip, refreshes the
 * inventory UI and calls Hide to empty the slot. During a drag, the static draggingFromEquipedSlot
 * and the dragging flag tie the source slot to the target's OnDrop: the target clears the flag and
 * unequips the source silently, then equips through the inventory's item detail. On pointer enter
 * the tooltip is filled, Update shows it once hovering lasts past the threshold, and pointer exit
 * or Hide move it back under this slot and hide it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Assertions;

public class UIEquipedSlot : UIDragAndCopyHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{

    public UIHandler uiHandler;
    public UIInventoryInfo uiInventoryInfo;
    public BodyPart.Id typeId;

    public ItemToolTip itemsTooltip;

    public GameObject equipedGO;
    public Image itemImage;

    protected Item item;

    /// <summary>
    /// Another equipped slot; UnEquip also empties it when it shows the same item.
    /// </summary>
    public UIEquipedSlot helper;

    public UIItemDetailedInformation uiToolTipItemDetailedInformation;
    /// <summary>
    /// With 0 the tooltip still waits one frame: OnPointerEnter sets timeOverItem to 0, the first
    /// Update sees 0 &gt; 0 as false and then adds deltaTime, and the next Update shows it.
    /// </summary>
    private static readonly float TIME_TO_SHOW_TOOL_TIP = 0f;

    private float timeOverItem;
    private bool activateTooltip;

    /// <summary>
    /// True while this slot is the source of a drag; UnEquip does nothing while it is set.
    /// </summary>
    private bool dragging;

    /// <summary>
    /// Shared by all equipped slots: the slot a drag started from, or null when no drag from an
    /// equipped slot is active.
    /// </summary>
    private static UIEquipedSlot draggingFromEquipedSlot;

    /// <summary>
    /// Set from outside; when true, OnEndDrag skips the unequip once and then resets the flag.
    /// </summary>
    public bool draggedToActionBar = false;

    public BodyPart GetBodyPart() {
        return BodyPart.ById(typeId);
    }

    private void Awake()
    {
        // Registers with the inventory info and starts with the equipped visuals hidden.
        uiInventoryInfo.AttachUIEquipedSlot(this);

        equipedGO.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        timeOverItem = 0;

        activateTooltip = true;

        if (item != null && uiToolTipItemDetailedInformation != null)
        {
            uiToolTipItemDetailedInformation.SetUp(item);
        }
    }

    private void OnDisable()
    {
        uiToolTipItemDetailedInformation.transform.parent.gameObject.SetActive(false);
    }

    public virtual void Update()
    {
        if (activateTooltip && item != null && uiToolTipItemDetailedInformation != null && timeOverItem > TIME_TO_SHOW_TOOL_TIP)
        {
            // Moves the tooltip's parent under the UI handler, out of this slot's hierarchy.
            // Clearing activateTooltip then makes it appear only once per hover.
            uiToolTipItemDetailedInformation.transform.parent.SetParent(GameManager.instance.uiHandler.gameObject.transform);
            uiToolTipItemDetailedInformation.transform.parent.gameObject.SetActive(true);
            activateTooltip = false;
        }

        timeOverItem += Time.deltaTime;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (itemImage != null)
        {
            itemImage.color = new Color(itemImage.color.r, itemImage.color.g, itemImage.color.b, 1);
        }

        // Puts the tooltip's parent back under this slot and hides it; it assumes the tooltip
        // reference is set.
        uiToolTipItemDetailedInformation.transform.parent.SetParent(this.transform);
        uiToolTipItemDetailedInformation.transform.parent.gameObject.SetActive(false);
        activateTooltip = false;
    }

    public void UnEquip()
    {
        UnEquip(true);
    }

    public void UnEquip(bool playSound)
    {
        if (itemImage != null)
        {
            itemImage.color = new Color(itemImage.color.r, itemImage.color.g, itemImage.color.b, 1);
        }

        // Skipped while this slot is being dragged from. The drop target clears dragging before it
        // calls UnEquip(false).
        if (item != null && !dragging)
        {
            if (playSound)
            {
                GameManager.instance.audioManager.PlaySFX(item.itemType.GetUnEquipAudioClip());
            }

            BodyPart bpUnequiped = GetBodyPart();
            // The player unequips by body part, not by item.
            GameManager.instance.player.UnEquip(bpUnequiped);
            //not marking the object to dirty because when creating an item and droping it, this method is called and makes a data corruption
            uiInventoryInfo.UpdateInventoryUI(item);
            // The helper is only emptied when it holds an item equal to this one.
            if (helper != null && helper.item != null && helper.item.Equals(item)) {
                helper.Hide();
            }
            this.Hide();
        }
    }

    public void Hide()
    {
        if (item != null)
        {
            // The tooltip is only moved back when there is an item, since only then could it have
            // been shown.
            uiToolTipItemDetailedInformation.transform.parent.SetParent(this.transform);
            uiToolTipItemDetailedInformation.transform.parent.gameObject.SetActive(false);
        }
        itemImage.sprite = null;
        item = null;
        equipedGO.SetActive(false);
    }

    public void ShowEquiped(Item item)
    {
        equipedGO.SetActive(true);
        itemImage.sprite = item.GetSprite();
        this.item = item;
        //if you just equiped a weapon then show the attack tutorial
        if (item is Weapon) {
            GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.EQUIP_WEAPON);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        //if you're not dragging the same item that's already equipped

        if (item == null || (UIBaseDragEnabled.objectBeingDragged as Item).GetUniqueId() != item.GetUniqueId())
        {
            // Each inner array is a set of body parts the item type uses. IsIn accepts the drop if
            // any of them has this slot's id.
            BodyPart[][] droppedItemBodyParts = (UIBaseDragEnabled.objectBeingDragged as Item).itemType.GetBodyPartsUsed();
            //if the dropped item is applicable to this slot
            if (IsIn(droppedItemBodyParts))
            {

                //if we're dragging from other equiped slot
                if (draggingFromEquipedSlot != null)
                {
                    // The flag must be cleared first, or the guard in UnEquip would block the
                    // unequip; false means no sound plays.
                    draggingFromEquipedSlot.dragging = false;
                    draggingFromEquipedSlot.UnEquip(false);
                }
                //always equip with an inventory instance!!!!!
                uiInventoryInfo.uiInventoryHolder.itemDetail.EquipAction(GetBodyPart());
            }
        }

    }

    private bool IsIn(BodyPart[][] bodyPartsMatrix)
    {
        // Returns on the first match; an empty matrix or empty inner arrays give false.
        foreach (BodyPart[] bodyPartsArray in bodyPartsMatrix)
        {
            foreach (BodyPart bp in bodyPartsArray)
            {
                if (bp.id == typeId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected override Image GetImageToCopyAndDrag()
    {
        return itemImage;
    }

    public override IDraggable GetIDraggable()
    {
        if (item is IDraggable)
        {
            return item as IDraggable;
        }
        return null;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        dragging = true;
        // Records this slot so that an OnDrop on another equipped slot can find the source.
        draggingFromEquipedSlot = this;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        eventData.pointerDrag.GetComponent<UIActionBarSlot>();

        dragging = false;
        draggingFromEquipedSlot = null;

        if (eventData != null)
        {
            // Letting go anywhere but over this slot, including over nothing, unequips the item.
            // If a drop elsewhere already emptied this slot, UnEquip finds item null and does
            // nothing.
            if(eventData.pointerCurrentRaycast.gameObject != this.gameObject)
            {
                if (!draggedToActionBar)
                {
                    UnEquip();
                }
                else
                {
                    draggedToActionBar = false;
                }
            }
        }
    }
}
