/*
 * Runs the window that lists the items on the player's tile and moves them into the player's
 * inventory. Open switches input to the PickUpDetails state, loads the tile's items into
 * itemsOnFloor, builds one holder per item with Show, and chains the holders' keyboard links
 * between the pick-up-all and pick-up buttons. After an item is picked, the list is rebuilt and a
 * neighbouring row is selected again. When the tile runs out of items or the window closes, input
 * returns to InGame and, if anything was taken, one PickUp action result is queued for the player.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SmartLocalization;
using UnityEngine.UI;

public class UIPickUpWindow : MonoBehaviour 
{
    private static readonly string I18N_NO_ITEM_EQUIPED = "no.item.of.type.equiped";
    private static readonly string I18N_HAS_RING_SLOTS_AVAILABLE = "equiped.item.compare.ring.slots";

	public AudioClip pickupSoundAudioClip;
    public Button compareItemsBtn;
    public GameObject compareGO;
    public Text compareTitle;
    public Text compareText;
    public UIItemDetailedInformation uiComparedItemDetailedInformation;
    public AudioSource audioSource;

	private Action currentAction;
	/// <summary>
	/// The outer key groups items by Item equality, and the inner key is each item's unique id, so
	/// equal items stay as separate entries; a repeated id makes Add throw.
	/// </summary>
	private Dictionary<Item, Dictionary<int, Item>> itemsOnFloor;

	public UIItemDetailedInformation uiItemDetailedInformation;
	public Button pickupButton;
	public Button pickupAllButton;
	private Item itemDetailed;
	
	public GameObject uiPickedItemItemHolderPrefab;
	public GameObject itemsContainer;
    public ScrollRect scrollRect;

	public List<UIPickUpItemHolder> currentHolders;

	/// <summary>
	/// Set by both pick-up methods and read by Close, which charges the pick-up cost once per
	/// opening of the window.
	/// </summary>
	private bool pickedSomethingUp;

    public GameObject selected;

	void Awake () 
	{
		itemsOnFloor = new Dictionary<Item, Dictionary<int, Item>> ();
		currentHolders = new List<UIPickUpItemHolder> ();
		((CustomOutOfGameGS)GameState.PickUpDetails).SetCloseStateAction (Close, new InputValue(KeyValue.Cancel));
	}

	void Update () 
	{

	}

	public void Close()
	{
        CloseCompareWindowIfOpen();
        gameObject.SetActive(false);
        GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.InGame);
        ButtonKeyboardNavegator.DeactivateSelectionObject();

        // One PickUp result with the base energy cost is queued however many items were taken
        // while the window was open.
        if (pickedSomethingUp)
        {
            pickedSomethingUp = false;
            GameManager.instance.player.EnqueueResult(new ActionResult(true, ActionType.PickUp.baseEnergyCost, ActionType.PickUp));
        }
    }

	public void Open(Tile floor)
	{
        pickedSomethingUp = false;
		// If the tile has no item groups, Show calls Close, which undoes the state switch and
		// activation done here.
		ClearHolders ();
        compareGO.SetActive(false);
        compareItemsBtn.image.color = Color.white;
        selected = null;
		GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.PickUpDetails);
        gameObject.SetActive(true);
		LoadItemsAvailable (floor);
		Show();

        LinkHoldersButtonNavigators(pickupAllButton.GetComponent<ButtonKeyboardNavegator>(), pickupButton.GetComponent<ButtonKeyboardNavegator>());
	}

	private void ClearHolders()
	{
		if (currentHolders != null) 
		{
			// Empties the holder list and destroys every child of the container, so rows from the
			// last list do not stay behind.
			currentHolders.Clear ();
			foreach (Transform child in itemsContainer.transform) 
			{
				GameObject.Destroy (child.gameObject);
			}
		}	
	}

	private void LoadItemsAvailable(Tile t)
	{
		itemsOnFloor.Clear();
		foreach(Item i in t.GetItemBag().ListAll())
		{
			if(!itemsOnFloor.ContainsKey(i))
			{
				itemsOnFloor.Add(i, new Dictionary<int, Item>());
			}
            itemsOnFloor[i].Add(i.GetUniqueId(), i);
		}
	}

    private void LinkHoldersButtonNavigators(ButtonKeyboardNavegator fromKeyboardNavegation, ButtonKeyboardNavegator toKeyboardNavegation)
    {
        if (currentHolders.Count > 0)
        {
            // With three holders, h0 links up to the pick-up-all button's holder component and
            // down to h1; h1 links to h0 and h2; h2 links up to h1 and down to the pick-up
            // button's holder component. Every holder's left target is pick-up-all and its right
            // target is pick-up. GetComponent gives null when those buttons carry no holder, which
            // clears the first row's up link and the last row's down link.
            for (int i = 0; i < currentHolders.Count; i++)
            {
                currentHolders[i].SetUpKeyboardNavegator(i == 0 ? fromKeyboardNavegation.GetComponent<UIPickUpItemHolder>() : currentHolders[i - 1], i == currentHolders.Count - 1 ? toKeyboardNavegation.GetComponent<UIPickUpItemHolder>() : currentHolders[i + 1], fromKeyboardNavegation, toKeyboardNavegation);
            }

            // The compare, pick-up and pick-up-all buttons then jump back to the last holder.
            compareItemsBtn.GetComponent<ButtonKeyboardNavegator>().leftButton = currentHolders[currentHolders.Count - 1].GetKeyboardNavegator();
            pickupButton.GetComponent<ButtonKeyboardNavegator>().leftButton = currentHolders[currentHolders.Count - 1].GetKeyboardNavegator();
            pickupAllButton.GetComponent<ButtonKeyboardNavegator>().rightButton = currentHolders[currentHolders.Count - 1].GetKeyboardNavegator();
        }
    }

	private void Show()
	{
		Show (null);
        CloseCompareWindowIfOpen ();
	}

	private void Show(Item itemToSelect)
	{
        Show(itemToSelect, false);
    }

    private void Show(Item itemToSelect, bool directlyFromItemButton)
	{
		// Moves the list back to the top before it is rebuilt.
		itemsContainer.transform.localPosition = new Vector3 (0f, 0f, 0f);

		ClearHolders ();
		foreach(Item i in itemsOnFloor.Keys)
		{
			foreach(int id in itemsOnFloor[i].Keys)
			{
				Item item = itemsOnFloor[i][id];
                
				GameObject go = GameObject.Instantiate (uiPickedItemItemHolderPrefab);
				go.transform.SetParent (itemsContainer.transform);
				go.transform.localScale = new Vector3 (1f, 1f, 1f);

                UIPickUpItemHolder h = go.GetComponent <UIPickUpItemHolder>();
                h.SetUp (this, item);

                // The first holder built becomes the selection when none is set, and a holder
                // whose item equals itemToSelect replaces it.
                if (selected == null)
                {
                    this.selected = go;
                }

                currentHolders.Add (h);

				if(item.Equals(itemToSelect))
				{
					selected = go;
				}
			}
		}

        if(selected != null)
        {
            // New holders start unselected, so this SelectItem only highlights the row and shows
            // its details.
            selected.GetComponent<UIPickUpItemHolder> ().SelectItem();
            if (directlyFromItemButton)
            {
                ButtonKeyboardNavegator.SetCurrent(selected.GetComponent<ButtonKeyboardNavegator>(), 0.2f);
            }
        }

        // Counts item groups, not single items.
        if (itemsOnFloor.Count <= 0)
        {
            Close();
        }
	}

	public void PickUpSelected()
	{
        PickUpSelected(false);
    }

    public void PickUpSelected(bool directlyFromItemButton)
	{
        pickedSomethingUp = true;

        if (selected != null)
        {
            // The scroll position is saved because Show rebuilds the list and resets the
            // container's position.
            float currentScroll = scrollRect.verticalNormalizedPosition;

            UIPickUpItemHolder selectedHolder = selected.GetComponent<UIPickUpItemHolder>();

            ButtonKeyboardNavegator kbn = selectedHolder.GetKeyboardNavegator();
            Item itemToSelectAfterInvalidation = null;
            // The row above is preferred, then the row below, as the one to select after the
            // rebuild.
            if(kbn.upButton != null && kbn.upButton.isActiveAndEnabled)
            {
                itemToSelectAfterInvalidation = kbn.upButton.GetComponent<UIPickUpItemHolder>().representativeItem;
            }
            else if(kbn.downButton != null && kbn.downButton.isActiveAndEnabled)
            {
                itemToSelectAfterInvalidation = kbn.downButton.GetComponent<UIPickUpItemHolder>().representativeItem;
            }
            // Keyboard focus moves to the pick-up button unless the pick-up came from the row
            // itself.
            if (!directlyFromItemButton)
            {
                ButtonKeyboardNavegator.SetCurrent(pickupButton.GetComponent<ButtonKeyboardNavegator>());
            }

            Tile floor = GameManager.instance.player.tile;
            Item itemPicked = floor.GetItemBag().PickSpecificItem (selectedHolder.representativeItem);
            if (itemPicked != null) {
                // Only the inner entry is removed; the group's outer key stays in itemsOnFloor.
                itemsOnFloor [itemPicked].Remove (itemPicked.GetUniqueId());
                GameManager.instance.player.AddItemToEntity (itemPicked);
            }

            // An empty tile loses its item bag and the window closes; otherwise the list is
            // rebuilt around the remembered neighbour and linked again.
            if(!floor.HasAnyItem() && floor.GetItemBag()!=null)
            {
                floor.GetItemBag().RemoveSelf();
                Close();
            }
            else
            {        
                Show(itemToSelectAfterInvalidation, directlyFromItemButton);
                LinkHoldersButtonNavigators(pickupAllButton.GetComponent<ButtonKeyboardNavegator>(), pickupButton.GetComponent<ButtonKeyboardNavegator>());
            }

            scrollRect.verticalNormalizedPosition = currentScroll;
        }
	}

	public void PickUpAll()
	{
        pickedSomethingUp = true;

        Tile floor = GameManager.instance.player.tile;
		// A null from PickSingleItem ends the loop even while HasAnyItem still reports items.
		while (floor.HasAnyItem ())
		{
			Item item = floor.GetItemBag().PickSingleItem();
			if (item != null){
				itemsOnFloor [item].Remove (item.GetUniqueId());
				GameManager.instance.player.AddItemToEntity (item);
			}
			else
			{
				break;
			}
		}
        // Close queues the PickUp result, since pickedSomethingUp was set above.
        Close();
    }

    public void ShowDetailsFor(Item item)
    {
        CloseCompareWindowIfOpen();

        itemDetailed = item;
        uiItemDetailedInformation.SetUp(item);
        pickupButton.interactable = true;
        pickupAllButton.interactable = true;

        compareItemsBtn.gameObject.SetActive (false);

        if (itemDetailed != null) 
        {
			// The compare button appears only when the first body-part entry is not None; a
			// non-null result must hold at least one non-empty row, or the indexing throws.
			BodyPart[][] mustBeFree = itemDetailed.itemType.GetBodyPartsUsed ();
			if (mustBeFree != null) 
			{
				if(mustBeFree [0] [0] != BodyPart.None)
				{
                    compareItemsBtn.gameObject.SetActive (true);
                }
            }
        }
    }

    private void CloseCompareWindowIfOpen()
    {
        if (compareGO.activeSelf)
        {
            compareGO.SetActive(false);
            compareItemsBtn.image.color = Color.white;
        }
    }

    public void CompareItem()
    {
        // A second press closes the panel and restores the button's color.
        if (compareGO.activeSelf)
        {
            CloseCompareWindowIfOpen();
        }
        else
        {
			try
			{

	            compareGO.SetActive(true);
	            compareItemsBtn.image.color = Color.grey;
				Dictionary<BodyPart,Item> equipedItems = GameManager.instance.player.currentlyEquiped.currentlyEquiped;

				int freeRingSlots = 0;
				// Counts the ring slots whose first body part has nothing equipped.
				if(itemDetailed.itemType == ItemType.Ring)
				{
					foreach(BodyPart[] bParts in ItemType.Ring.GetBodyPartsUsed())
					{
						if(!equipedItems.ContainsKey(bParts[0]))
						{
							freeRingSlots++;
						}
					}
				}

                // With two free slots, the localized text is shown followed by "2"; with no free
                // slot, a ring is compared with whatever is equipped on its first slot.
                if (itemDetailed.itemType == ItemType.Ring && freeRingSlots > 0)
                {
					uiComparedItemDetailedInformation.gameObject.SetActive (false);
					compareTitle.text = string.Empty;
					compareText.alignment = TextAnchor.MiddleCenter;
					compareText.text = LanguageManager.Instance.GetTextValue(I18N_HAS_RING_SLOTS_AVAILABLE) + freeRingSlots;
					return;
				}
	            else if (equipedItems.ContainsKey(itemDetailed.itemType.GetBodyPartsUsed()[0][0]))
	            {
	                Item item = GameManager.instance.player.currentlyEquiped.currentlyEquiped[itemDetailed.itemType.GetBodyPartsUsed()[0][0]];
	                compareTitle.text = string.Empty;
	                compareText.text = string.Empty;
	                uiComparedItemDetailedInformation.gameObject.SetActive (true);
	                uiComparedItemDetailedInformation.SetUp(item);
                }
                else
                {
                    uiComparedItemDetailedInformation.gameObject.SetActive (false);
                    compareTitle.text = string.Empty;
                    compareText.alignment = TextAnchor.MiddleCenter;
                    compareText.text = LanguageManager.Instance.GetTextValue(I18N_NO_ITEM_EQUIPED);
                }

				
			} 
			catch (Exception e) 
			{
				// Any exception is logged; the panel was already activated and stays open.
				Debug.LogError (e);
			}
        }
    }

    public void PlaySound()
    {
        GameManager.instance.audioManager.PlaySFX(pickupSoundAudioClip );
    }
}
