/*
 * Category button on the inventory screen. It registers itself with the inventory holder, filters
 * the item list to its own item type when pressed, and shows a localized tooltip after the pointer
 * rests on it. Awake resolves the type from itemTypeId and prepares the hidden tooltip, and Update
 * counts hover time and shows the tooltip once per pointer entry.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class UIItemCategoryButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IEventSystemHandler{
	
	private static readonly float TIME_TO_SHOW_TOOL_TIP = 0.5f;
	public UIInventoryHolder inventoryHolder;
	public ItemType.Id itemTypeId;
	private ItemType itemType;

	private ToolTip tooltip;
	private string tooltipText;
	private float timeOverItem;
	private bool activateTooltip;


	void Awake () {
		itemType = ItemType.GetById(itemTypeId);

		inventoryHolder.AttachCategoryType(itemType, this.GetComponent<Button>());
		tooltip = this.GetComponentInChildren<ToolTip>();
		tooltip.SetUp(null, GameState.Inventory);
		tooltip.gameObject.SetActive(false);
		tooltipText = SmartLocalization.LanguageManager.Instance.GetTextValue (ItemType.I18N_ITEM_SUBTYPE_PREFIX + itemType.GetId());
		tooltip.SetTooltipText (tooltipText);

	}

	
	// Use this for initialization
	void Start () {
		
	}
	
	public void ShowItemCategory(){
		// Recording this button as the holder's left navigation target is what lets UIItemDetail
		// return focus here when the last item of the shown type is used up.
		inventoryHolder.leftKeyboardNavegation = this.GetComponent<ButtonKeyboardNavegator>();
		inventoryHolder.Show(new ItemType[]{itemType});
		UIInventoryGroupedCategory uiInventoryGroupedCategory = UIInventoryGroupedCategory.GetUIInventoryGroupedCategoryByItemType(itemType);
		if (uiInventoryGroupedCategory != null){
			uiInventoryGroupedCategory.SetUpChildRightKeyNavegationPointer();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Shows the tooltip only after more than 0.5 seconds of hover. activateTooltip is then
		// cleared, so it appears once per pointer entry.
		if (activateTooltip && timeOverItem > TIME_TO_SHOW_TOOL_TIP && tooltip.tooltipText.text != null){
			tooltip.gameObject.transform.SetParent(GameManager.instance.uiHandler.gameObject.transform);
			tooltip.ShowIfPosible();
			activateTooltip = false;
		}
		// Grows every frame even when the pointer is elsewhere. OnPointerEnter resets it to zero,
		// so only the current hover counts.
		timeOverItem += Time.deltaTime;
	}

	public void OnPointerEnter (PointerEventData eventData) {
		timeOverItem = 0;
		activateTooltip = true;
	}
		
	public void OnPointerExit(PointerEventData eventData) {
		tooltip.gameObject.SetActive(false);
		activateTooltip = false;
	}

}
