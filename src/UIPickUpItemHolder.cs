/*
 * One row in the pick-up list: it shows an item's name, icon, weight and text color, and holds
 * keyboard navigation links to the rows around it. A first click selects the row, deselects the
 * others and shows the item's details in the owning window. Clicking an already selected row, or
 * clicking again within half a second, asks the window to pick the item up. SetUp must run before
 * Select, because Select uses the window reference that SetUp stores.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections;

public class UIPickUpItemHolder : MonoBehaviour {
    private static readonly string I18N_STONES_SHORT = "stones.short";

	public Text description;
	public Text weightText;
	public Image icon;
	public Item representativeItem;
	private UIPickUpWindow uiPickUpWindow;
	public Button btn;
	private bool isSelected;

	public ButtonKeyboardNavegator buttonKeyboardNavegator;

	void Awake()
	{
	}

	void Start () 
	{
	}

	public void SetUp(UIPickUpWindow uiPickUpWindow, Item item)
	{
		this.uiPickUpWindow = uiPickUpWindow;
		representativeItem = item;
		description.text = item.GetTranslatedName();
		icon.sprite = item.GetSprite();
		isSelected = false;

		if(item is Food)
		{
			// Rotting food gets the rotting tint; other food keeps the icon's current color, and
			// non-food items are reset to white.
			if((item as Food).IsRotting())
			{
                icon.color = Food.RotingColor;
			}
		}
		else
		{
			icon.color = Color.white;
		}

		description.color = Formulas.GetItemTextColor (item);

        weightText.text = item.GetWeight() + " " + LanguageManager.Instance.GetTextValue(I18N_STONES_SHORT);
	}

	public void SetUpKeyboardNavegator(UIPickUpItemHolder previus, UIPickUpItemHolder next, ButtonKeyboardNavegator left, ButtonKeyboardNavegator right)
	{
		// A null neighbour clears the link, so an end row gets no up or down target.
		if(previus != null)
		{
			buttonKeyboardNavegator.upButton = previus.buttonKeyboardNavegator;
		}
		else
		{
			buttonKeyboardNavegator.upButton = null;
		}

		if(next != null)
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

	private bool clicked;

	public void SelectItem()
	{
		// clicked is only true after a Select has marked this row selected, so this Select picks
		// the item up; the navigator is then repositioned.
		if(clicked)
		{
			clicked = false;
			Select();	
			ButtonKeyboardNavegator.PositionCorrectly();	
		}
		else
		{
			Select();
			// Coroutines cannot start on an inactive object, so the half-second double-click
			// window opens only while the row is active.
			if(isActiveAndEnabled)
			{
				clicked = true;
				StartCoroutine(ResetClick(0.5f));
			}
			else
			{
				clicked = false;
			}
		}
	}

	IEnumerator ResetClick(float time)
	{
        yield return new WaitForSeconds(time);
        clicked = false;
    }

    public void Select()
    {
		foreach(UIPickUpItemHolder h in uiPickUpWindow.currentHolders)
        {
			if(h!=this)
			{
				h.DeselectItem();
			}
			// Every row's click state is cleared, this one included, so a pending double click on
			// another row cannot fire.
			h.clicked = false;
        }

        uiPickUpWindow.ShowDetailsFor(representativeItem);
        uiPickUpWindow.selected = gameObject;

        uiPickUpWindow.compareGO.SetActive(false);

        // isSelected toggles: the first Select highlights the row, and the next one picks the item
        // up through the window.
        if (isSelected)
        {
            isSelected = false;
            uiPickUpWindow.PickUpSelected(true);
        }
        else
        {
            isSelected = true;
            btn.GetComponent<Image>().color = Color.white;
            if (buttonKeyboardNavegator.rightButton != null)
            {
                // Links the right-hand button back to this row so moving left from it returns
                // here.
                buttonKeyboardNavegator.rightButton.leftButton = buttonKeyboardNavegator;
            }
        }
    }

	public void DeselectItem()
	{
		isSelected = false;
		btn.GetComponent<Image>().color = ColorUtils.ButtonGrey;
	}

    public void Enable(bool enable)
    {
        // SetActive and enabled are changed only when the requested state differs from activeSelf.
        if ((enable && !gameObject.activeSelf) || (!enable && gameObject.activeSelf))
        {
            gameObject.SetActive(enable);
            enabled = enable;
        }
    }
}
