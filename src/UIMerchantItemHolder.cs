/*
 * Represents one item slot in the merchant window: it draws the item's sprite, amount and outline,
 * and turns clicks into window actions. The first click selects the slot and asks the window to
 * show the item's details. A second click within half a second runs the buy, sell or buy-back
 * action through the window. Selecting a slot clears the highlight and pending click on every
 * holder the window currently lists. Keyboard links to neighbouring slots are wired from outside
 * through SetUpKeyboardNavegator.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIMerchantItemHolder : MonoBehaviour
{
    public Image containerImage;
    public Image itemImage;
    public Text itemAmount;
    private Item item;
    private UIMerchantWindow merchantWindow;
    private UIMerchantWindow.Action action;
    public ButtonKeyboardNavegator buttonKeyboardNavegator;

    /// <summary>
    /// True between a first click and either the second click or the 0.5 s reset.
    /// </summary>
    private bool clicked;
    private static readonly Color ENCHANTED = new Color(0, 0, 1f);


    void Start()
    {

    }

    void Update()
    {

    }

    public void Setup(Item item, int amount, UIMerchantWindow merchantWindow, UIMerchantWindow.Action action)
    {
        this.item = item;
        this.itemImage.sprite = item.GetSprite();
        this.itemAmount.text = amount.ToString();
        this.merchantWindow = merchantWindow;
        this.action = action;
        // Enchanted items get a blue outline; the unique check below replaces it with the
        // legendary colour, so an item that is both unique and enchanted shows the legendary
        // colour. An item that is neither ends up with no outline.
        if (item.HasModifiers())
        {
            this.itemImage.GetComponent<UnityEngine.UI.Outline>().enabled = true;
            this.itemImage.GetComponent<UnityEngine.UI.Outline>().effectColor = ENCHANTED;
        }
        else
        {
            this.itemImage.GetComponent<UnityEngine.UI.Outline>().enabled = false;
        }
        //make sure that magic or enchanted weapons do not overlab with unique items border.
        if (item.IsUnique())
        {
            this.itemImage.GetComponent<UnityEngine.UI.Outline>().enabled = true;
            this.itemImage.GetComponent<UnityEngine.UI.Outline>().effectColor = ColorUtils.LegendaryItemColor;
        }
        else if (!item.HasModifiers())
        {
            this.itemImage.GetComponent<UnityEngine.UI.Outline>().enabled = false;
        }
    }

    /// <summary>
    /// A null argument leaves that direction with no neighbour. Left and right are copied as given,
    /// so null clears them as well.
    /// </summary>
    public void SetUpKeyboardNavegator(ButtonKeyboardNavegator previus, ButtonKeyboardNavegator next, ButtonKeyboardNavegator left, ButtonKeyboardNavegator right)
    {
        if (previus != null)
        {
            this.buttonKeyboardNavegator.upButton = previus;
        }
        else
        {
            this.buttonKeyboardNavegator.upButton = null;
        }
        if (next != null)
        {
            this.buttonKeyboardNavegator.downButton = next;
        }
        else
        {
            this.buttonKeyboardNavegator.downButton = null;
        }
        this.buttonKeyboardNavegator.leftButton = left;
        this.buttonKeyboardNavegator.rightButton = right;
    }


    public ButtonKeyboardNavegator GetKeyboardNavegator()
    {
        return this.buttonKeyboardNavegator;
    }

    public void Click()
    {
        if (this.clicked)
        {
            // Read before the action and written back clamped to the normalized 0..1 range, so the
            // list keeps its scroll position after the purchase or sale.
            float verticalPosition = merchantWindow.scrollRect.verticalNormalizedPosition;
            switch (this.action)
            {
                case UIMerchantWindow.Action.BUYING:
                    merchantWindow.BuyItem();
                    break;
                case UIMerchantWindow.Action.SELLING:
                    merchantWindow.SellItem();
                    break;
                // Buy-back uses the same window call as a normal purchase. Neither call takes an
                // item; this holder hands its item to the window only through ShowDetailsFor in
                // Select.
                case UIMerchantWindow.Action.BUYING_BACK:
                    merchantWindow.BuyItem();
                    break;
            }
            this.merchantWindow.PlaySound();
            this.clicked = false;
            ButtonKeyboardNavegator.PositionCorrectly();
            merchantWindow.scrollRect.verticalNormalizedPosition = Mathf.Clamp(verticalPosition, 0, 1f);
        }
        else
        {
            this.Select();
            // Set after Select, because Select clears the flag on every holder, including this
            // one.
            this.clicked = true;
            StartCoroutine(ResetClick(0.5f));
        }
    }
    private IEnumerator ResetClick(float time)
    {
        yield return new WaitForSeconds(time);
        this.clicked = false;
    }

    public void Select()
    {
        this.merchantWindow.ShowDetailsFor(this.item);
        // Resets each listed holder to white and clears its pending click, so a double click
        // cannot span two different slots.
        foreach (UIMerchantItemHolder h in this.merchantWindow.currentHolders)
        {
            h.containerImage.color = new Color(1f, 1f, 1f);
            h.clicked = false;
        }
        this.containerImage.color = new Color(0.3f, 0.3f, 0.3f);
        ButtonKeyboardNavegator.SetCurrent(this.buttonKeyboardNavegator, 0.2f);
    }

}
