/*
 * Represents one inventory row that stands for a stack of like items. SetUp binds it to a
 * representative item and sets name, icon colour and enchantment outline. AddItem and DecreaseOne
 * keep the stack and its count label in step, and DoAddingEffect fades a "+n" text in and out.
 * Left clicks select the row, and a second click within 0.5 s on a selected row runs the item
 * detail's default action; right clicks drop the item. Both paths go through the inventory
 * holder's item detail panel and rewire keyboard navigation so every category's right key leads
 * back to this row. SetUp must run before AddItem, since it creates the stack.
 */
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIItemHolder : UIDragAndCopyHandler, System.IComparable<UIItemHolder>, IPointerClickHandler
{
    public Text description;
    public Text amountText;
    public Text weightText;
    public Image icon;

    /// <summary>
    /// Item whose name, sprite and modifiers the row shows; DecreaseOne swaps it when it is the
    /// item removed and sets it to null once the stack empties.
    /// </summary>
    public Item representativeItem;
    /// <summary>
    /// Created empty by SetUp; its Count is the amount shown.
    /// </summary>
    public Stack<Item> items;

    private UIHandler uiHandler;
    public Button btn;
    bool isSelected;

    public UIFlashingOutline flashingOutline;

    private ButtonKeyboardNavegator buttonKeyboardNavegator;

    public Text addFX;

    /// <summary>
    /// Set by a first click and cleared after 0.5 s by ResetClick or by a second click, which turns
    /// two quick clicks into one default action.
    /// </summary>
    private bool clicked;

    /// <summary>
    /// Outline colour used for items with modifiers.
    /// </summary>
    private static readonly Color ENCHANTED = new Color(0.0f, 0.0f, 1.0f);

    private static readonly string I18N_ITEM_AMOUNT_LABEL = "item.amount.label";
    private static readonly string I18N_STONES_SHORT = "stones.short";

    private void Awake()
    {
        buttonKeyboardNavegator = GetComponent<ButtonKeyboardNavegator>();
    }

    private void Start()
    {

        // Hides the popup text at start by zeroing its alpha while keeping its colour.
        addFX.color = new Color(addFX.color.r, addFX.color.g, addFX.color.b, 0);
    }

    /// <summary>
    /// The icon must carry an Outline component, since every branch below calls GetComponent on it.
    /// </summary>
    public void SetUp(UIHandler uiHandler, Item item)
    {
        this.uiHandler = uiHandler;

        this.representativeItem = item;
        this.items = new Stack<Item>();
        description.text = item.GetTranslatedName();
        icon.sprite = item.GetSprite();
        if (item is Food)
        {
            if ((item as Food).IsRotting())
            {
                icon.color = Food.RotingColor;
            }
        }
        else
        {
            icon.color = Color.white;
        }

        description.color = Formulas.GetItemTextColor(item);

        // The outline is shown only for items with modifiers.
        if (item.HasModifiers())
        {
            icon.GetComponent<UnityEngine.UI.Outline>().enabled = true;
            icon.GetComponent<UnityEngine.UI.Outline>().effectColor = ENCHANTED;
        }
        else
        {
            icon.GetComponent<UnityEngine.UI.Outline>().enabled = false;
        }

        if (item.IsUnique())
        {
        }
        else if (!item.HasModifiers())
        {
            icon.GetComponent<UnityEngine.UI.Outline>().enabled = false;
        }
    }

    /// <summary>
    /// Up and down link to the neighbouring rows' navigators, or to nothing at either end; left and
    /// right are taken as given, null included.
    /// </summary>
    public void SetUpKeyboardNavegator(UIItemHolder previus, UIItemHolder next, ButtonKeyboardNavegator left, ButtonKeyboardNavegator right)
    {
        if (previus != null)
        {
            buttonKeyboardNavegator.upButton = previus.buttonKeyboardNavegator;
        }
        else
        {
            buttonKeyboardNavegator.upButton = null;
        }

        if (next != null)
        {
            buttonKeyboardNavegator.downButton = next.buttonKeyboardNavegator;
        }
        else
        {
            buttonKeyboardNavegator.downButton = null;
        }

        buttonKeyboardNavegator.leftButton = left;
        buttonKeyboardNavegator.rightButton = right;
    }

    public ButtonKeyboardNavegator GetKeyboardNavegator()
    {
        return buttonKeyboardNavegator;
    }

    public void DoAddingEffect(int amount, Color color)
    {
        DoAddingEffect(amount, color, null);
    }

    /// <summary>
    /// The clip replaces whatever the handler's shared UI audio source held. The text gets a sign
    /// only for positive amounts: 3 shows "+3", -2 shows "-2", 0 shows "0".
    /// </summary>
    public void DoAddingEffect(int amount, Color color, AudioClip ac)
    {
        if (ac != null)
        {
            uiHandler.uiSFXAudioSource.clip = ac;
            uiHandler.uiSFXAudioSource.Play();
        }

        addFX.text = (amount > 0 ? "+" : "") + amount;
        addFX.color = color;
        // Fades in over 0.07 s and out over 0.5 s.
        StartCoroutine(SmothAddingFX(0.07f, 0.5f));
    }

    /// <summary>
    /// Alpha grows by each frame's Time.deltaTime divided by appearTime until it reaches
    /// appearTime. The name is then refreshed and alpha falls back the same way over disapearTime.
    /// The short waits only space out the steps; progress is counted with deltaTime.
    /// </summary>
    IEnumerator SmothAddingFX(float appearTime, float disapearTime)
    {

        addFX.color = new Color(addFX.color.r, addFX.color.g, addFX.color.b, 0.0f);
        float currentAppearTime = 0.0f;
        while (currentAppearTime < appearTime)
        {
            currentAppearTime += Time.deltaTime;
            // The last step can overshoot 1, so alpha is pinned to exactly 1 after the loop.
            addFX.color = new Color(addFX.color.r, addFX.color.g, addFX.color.b, (currentAppearTime / appearTime));
            yield return new WaitForSeconds(0.01f);
        }

        addFX.color = new Color(addFX.color.r, addFX.color.g, addFX.color.b, 1.0f);
        // Re-read here so the name matches the representative item as it is at this point.
        description.text = representativeItem.GetTranslatedName();

        float currentdisapearTime = disapearTime;
        while (currentdisapearTime > 0.0f)
        {
            currentdisapearTime -= Time.deltaTime;
            addFX.color = new Color(addFX.color.r, addFX.color.g, addFX.color.b, (currentdisapearTime / disapearTime));
            yield return new WaitForSeconds(0.02f);
        }
        addFX.color = new Color(addFX.color.r, addFX.color.g, addFX.color.b, 0.0f);
    }

    /// <summary>
    /// The weight label shows the weight of the item just added, not a total for the stack.
    /// </summary>
    public void AddItem(Item item)
    {
        items.Push(item);
        amountText.text = LanguageManager.Instance.GetTextValue(I18N_ITEM_AMOUNT_LABEL) + " " + items.Count.ToString();
        weightText.text = "" + item.GetWeight() + " " + LanguageManager.Instance.GetTextValue(I18N_STONES_SHORT);
    }

    /// <summary>
    /// Stack.Pop throws InvalidOperationException on an empty stack, so a row must never be
    /// decreased below zero.
    /// </summary>
    private Item DecAmount()
    {
        Item current = items.Pop();
        amountText.text = LanguageManager.Instance.GetTextValue(I18N_ITEM_AMOUNT_LABEL) + " " + items.Count.ToString();
        return current;
    }

    public int Amount()
    {
        return items.Count;
    }

    /// <summary>
    /// Buttons other than left and right are ignored.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            flashingOutline.StopFlashingOutline();
            SelectItem();
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            DropItem();
        }
    }

    /// <summary>
    /// If the detail panel has no holder yet, the list is repopulated with everything deselected
    /// and the panel is bound to this row before its drop action runs. The scroll position is saved
    /// first and put back at the end, because repopulating can move it.
    /// </summary>
    public void DropItem()
    {
        UIInventoryHolder uiInventoryHolder = uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder;
        UIItemDetail itemDetail = uiInventoryHolder.itemDetail;
        float scrollPosition = uiInventoryHolder.scrollRect.verticalNormalizedPosition;

        if (!itemDetail.HasPreviusItemHolder())
        {
            uiInventoryHolder.PopulateAndDeselectItems(uiInventoryHolder.GetCurrentlyShowing()[0], false);
            itemDetail.SetUp(uiHandler, representativeItem, this);
        }

        itemDetail.DropAction();
        btn.GetComponent<Image>().color = Color.white;

        // Requires a right neighbour; its left key is pointed back here, then every category's
        // right key is pointed at this row and passed on to its children.
        buttonKeyboardNavegator.rightButton.leftButton = buttonKeyboardNavegator;
        foreach (UIInventoryGroupedCategory cat in UIInventoryGroupedCategory.GetCategoriesByItemType().Values)
        {
            if (cat != null)
            {
                cat.GetComponent<ButtonKeyboardNavegator>().rightButton = buttonKeyboardNavegator;
                cat.SetUpChildRightKeyNavegationPointer();
            }
        }
        uiInventoryHolder.scrollRect.verticalNormalizedPosition = scrollPosition;
    }

    /// <summary>
    /// First click: selects the row if it was not selected, then arms the 0.5 s window. A second
    /// click inside the window calls SelectItem on an already selected row, which runs the default
    /// action.
    /// </summary>
    public void SelectItem()
    {
        if (clicked)
        {
            clicked = false;
            SelectItem(false);
        }
        else
        {
            if (!isSelected)
            {
                SelectItem(false);
            }

            clicked = true;
            StartCoroutine(ResetClick(0.5f));
        }
    }

    private IEnumerator ResetClick(float time)
    {
        yield return new WaitForSeconds(time);
        clicked = false;
    }

    /// <summary>
    /// A selected row runs the detail panel's default action on its representative item. An
    /// unselected row repopulates the list and binds the panel, if the panel has no holder yet.
    /// When adjustScrollToStart is true the list stays where repopulation put it; otherwise the
    /// earlier scroll position is restored.
    /// </summary>
    public void SelectItem(bool adjustScrollToStart)
    {
        UIInventoryHolder uiInventoryHolder = uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder;
        UIItemDetail itemDetail = uiInventoryHolder.itemDetail;
        float scrollPosition = uiInventoryHolder.scrollRect.verticalNormalizedPosition;
        if (isSelected)
        {
            itemDetail.DefaultAction(representativeItem, this);
        }
        else
        {
            if (!itemDetail.HasPreviusItemHolder())
            {
                uiInventoryHolder.PopulateAndDeselectItems(uiInventoryHolder.GetCurrentlyShowing()[0], adjustScrollToStart);
                itemDetail.SetUp(uiHandler, representativeItem, this);
            }
        }

        isSelected = true;
        btn.GetComponent<Image>().color = Color.white;

        buttonKeyboardNavegator.rightButton.leftButton = buttonKeyboardNavegator;
        foreach (UIInventoryGroupedCategory cat in UIInventoryGroupedCategory.GetCategoriesByItemType().Values)
        {
            if (cat != null)
            {
                cat.GetComponent<ButtonKeyboardNavegator>().rightButton = buttonKeyboardNavegator;
                cat.SetUpChildRightKeyNavegationPointer();
            }
        }

        if (!adjustScrollToStart)
        {
            uiInventoryHolder.scrollRect.verticalNormalizedPosition = scrollPosition;
        }
    }

    public void DeselectItem()
    {
        isSelected = false;
        // Grey marks unselected rows; selecting turns the button white again.
        btn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
    }

    public bool IsCurrentlySelected()
    {
        return isSelected;
    }

    public Item DecreaseOne(Item itemRemoved)
    {
        return DecreaseOne(true, itemRemoved);
    }

    /// <summary>
    /// Pops one item and returns the representative afterwards. When the stack empties, the row is
    /// removed from the inventory holder and null is returned. Otherwise, if the removed item was
    /// the representative, another one is picked. Example: three swords with the shown one removed
    /// leaves two, and one of those becomes the representative.
    /// </summary>
    public Item DecreaseOne(bool updateItems, Item itemRemoved)
    {
        DecAmount();

        if (Amount() <= 0)
        {
            uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.RemoveItem(representativeItem, updateItems);
            representativeItem = null;
        }
        else
        {
            if (representativeItem == itemRemoved)
            {
                // The player's items are indexed by an Item and hold entries by int key; the first
                // whose unique id differs from the removed one is picked, and if none differs the
                // old representative stays.
                Dictionary<int, Item> items = GameManager.instance.player.items[representativeItem];
                foreach (Item item in items.Values)
                {
                    if (item.GetUniqueId() != itemRemoved.GetUniqueId())
                    {
                        representativeItem = item;
                        break;
                    }
                }
            }
        }
        return representativeItem;
    }

    public void Enable(bool enable)
    {
        // SetActive and enabled change only when the requested state differs from the current one.
        if ((enable && !gameObject.activeSelf) || (!enable && gameObject.activeSelf))
        {
            gameObject.SetActive(enable);
            enabled = enable;
        }
    }

    /// <summary>
    /// Peek returns the most recently added item still in the stack and throws on an empty stack.
    /// </summary>
    public Item ChangeRepresentativeItem()
    {
        representativeItem = items.Peek();
        return representativeItem;
    }

    /// <summary>
    /// Sorts by the representatives' resource names, so both rows must still have a representative.
    /// </summary>
    public int CompareTo(UIItemHolder other)
    {
        return representativeItem.resourceName.CompareTo(other.representativeItem.resourceName);
    }

    protected override Image GetImageToCopyAndDrag()
    {
        return icon;
    }

    /// <summary>
    /// Items that do not implement IDraggable give null.
    /// </summary>
    public override IDraggable GetIDraggable()
    {
        if (representativeItem is IDraggable)
        {
            return representativeItem as IDraggable;
        }
        return null;
    }

    /// <summary>
    /// Dragging an unselected row selects it first without moving the scroll to the start.
    /// </summary>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (!IsCurrentlySelected())
        {
            SelectItem(false);
        }
    }
}
