/*
 * Keeps one item chosen for crafting and shows its icon. MapCraftable first registers the item
 * with the shared UIItemCrafter, and it only shows the icon if the crafter accepts the item. UnMap
 * does the reverse: it hides the icon, takes the item out of the crafter and clears the slot. A
 * drop copies the dragged craftable into this slot, and a drag that comes from another craft slot
 * empties that slot first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Assertions;


using TMPro;

public class UICraftSlot : UIDragAndMoveHandler, IDropHandler
{

    public UIItemCrafter itemCrafter;
    public Image mappedImage;

    public Sprite noCraftableSprite;

    /// <summary>
    /// The item in this slot, or null when the slot is empty; it is also what a drag from this slot
    /// carries.
    /// </summary>
    private ICraftable craftable;

    void Start()
    {
    }

    void Update()
    {
    }

    public void MapCraftable(ICraftable craftable)
    {
        // AddCraftable returns false for an item already in the crafter's list, so that item is
        // not shown here as well and the slot keeps its old state.
        if (craftable != null && itemCrafter.AddCraftable(craftable as Item))
        {
            this.craftable = craftable;
            mappedImage.sprite = craftable.GetIcon();
            // Alpha 1 makes the icon visible; UnMap sets alpha 0 to hide it again without clearing
            // the colour.
            mappedImage.color = new Color(mappedImage.color.r, mappedImage.color.g, mappedImage.color.b, 1);
        }
    }

    public bool HasCraftable(ICraftable craftable)
    {
        // An empty slot holds nothing, so it returns false.
        if (this.craftable != null && this.craftable.Equals(craftable))
        {
            return true;
        }
        return false;
    }

    public override IUsable UnMap()
    {
        // On an empty slot nothing happens, and the method returns null in every case.
        if (craftable != null)
        {
            mappedImage.sprite = noCraftableSprite;
            mappedImage.color = new Color(mappedImage.color.r, mappedImage.color.g, mappedImage.color.b, 0);
            // The item must leave the crafter before the field is cleared, because the field is
            // the only reference to it.
            itemCrafter.RemoveCraftable(craftable as Item);
            craftable = null;
        }
        return null;
    }

    public override IDraggable GetIDraggable()
    {
        return craftable;
    }

    protected override void RemoveOld()
    {
        UnMap();
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (UIBaseDragEnabled.objectBeingDragged is ICraftable)
        {
            UICraftSlot beingDraggedSlot = eventData.pointerDrag.GetComponent<UICraftSlot>();
            //only remove if dragging from other usable slot
            if (beingDraggedSlot != null)
            {
                // The source slot must be emptied first: the item is still in the crafter's list
                // until then, so MapCraftable's AddCraftable would return false and the drop would
                // do nothing.
                beingDraggedSlot.UnMap();
            }
            MapCraftable(UIBaseDragEnabled.objectBeingDragged as ICraftable);
        }
    }

    protected override GameObject GetDragedImageGO()
    {
        return mappedImage.gameObject;
    }
}
