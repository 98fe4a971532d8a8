/*
 * Drives the inventory screen. It keeps equipped-slot widgets keyed by body part and refreshes
 * gold, item lists, equipped slots and weight totals from the player held by GameManager. It also
 * lets the item shown in the detail panel be bound to action-bar slots. Slots register through
 * AttachUIEquipedSlot, and that must happen before UIEquip or UpdateEquiped, because the map is
 * only created there. Open resets the spell-learning panel and the item-detail state, shows the
 * default list, runs the full refresh and switches input to the Inventory state. UpdateInventoryUI
 * is the single refresh path, and actions such as ChangeWeaponSet reuse it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInventoryInfo : UIBaseInfo{
	[SerializeField]
	public UIInventoryHolder uiInventoryHolder;
	public UISpellLearning uiSpellLearning;

	public UIGold uiGold;

	public Text equipedWeightTxt;
	public Text inventoryWeightTxt;
	public Text totalWeightTxt;

	public Image character;


	/// <summary>
	/// Filled lazily by AttachUIEquipedSlot and holds at most one slot per body part, because
	/// Dictionary.Add throws on a repeated key.
	/// </summary>
	private Dictionary<BodyPart, UIEquipedSlot> slotsByType;

	public ButtonKeyboardNavegator initialButtonKeyboardNavegator;

	void Awake () {
	}
	// Use this for initialization
	void Start () {
		// Copies the player's current sprite once at Start, so this image does not follow later
		// sprite changes.
		character.sprite = GameManager.instance.player.GetRenderer().sprite;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable(){
		// Re-enabling the object puts input handling back into the Inventory state even when Open
		// is not called.
		GameManager.instance.stateInputHandler.SetCurrentGameState(GameState.Inventory);
	}

	public void AttachUIEquipedSlot(UIEquipedSlot slot){
		if (slotsByType == null){
			this.slotsByType = new Dictionary<BodyPart, UIEquipedSlot>();
		}
		// A second slot that reports the same body part makes Add throw ArgumentException.
		this.slotsByType.Add(slot.GetBodyPart(), slot);
	}

	public void UIEquip(Item item, BodyPart[] whereToEquip){
		// Every body part in whereToEquip needs a registered slot, or the indexer throws
		// KeyNotFoundException. An item covering two parts is drawn in both slots.
		foreach(BodyPart bodyPart in whereToEquip){
			slotsByType[bodyPart].ShowEquiped(item);
		}
	}

	public void UpdateCoins(int gold){
		uiGold.UpdateCoins(gold);
	}

	public void UpdateEquiped(CurrentlyEquiped currentlyEquiped){

		Dictionary<BodyPart, Item> equipedInBody = currentlyEquiped.currentlyEquiped;

		// Walks the registered slots, not the equipped items, so each slot is either shown with
		// its item or hidden. An equipped item on a body part that has no slot is ignored.
		foreach(BodyPart bodyPart in slotsByType.Keys){
			if (equipedInBody.ContainsKey(bodyPart)){
				slotsByType[bodyPart].ShowEquiped(equipedInBody[bodyPart]);
			} else {
				slotsByType[bodyPart].Hide();
			}
		}
	}

	public override void Open(){
		base.Open();
		// The spell panel is closed and the detail's mana-charge state is cleared before the
		// default list is shown and refreshed, so wand highlighting from an earlier visit does not
		// carry over.
		this.uiSpellLearning.Close();
		this.uiInventoryHolder.itemDetail.ClearState();
		this.uiInventoryHolder.ShowDefault();
		this.UpdateInventoryUI();
		// Unlike OnEnable, this call also tells the state handler to ignore the next state coming
		// from an action.
		GameManager.instance.stateInputHandler.SetCurrentGameStateAndIgnoreNewStateFromAction(GameState.Inventory);
		// All four tutorial steps are requested on every open, each checked on its own against the
		// player.
		GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.EQUIP_WEAPON);
		GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.FOOD);
		GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.WEIGHT);
		GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.DOOR_LOCKED);
	}

	public void UpdateInventoryUI(){
		// Passes a null item through to the overload below, which hands it to the holder's
		// UpdateInventory.
		this.UpdateInventoryUI(null);
	}
	public void UpdateInventoryUI(Item item){
		// Refreshes gold, lists, equipped slots and weights in that order, all read from the live
		// player.
		UpdateCoins(GameManager.instance.player.gold);
		uiInventoryHolder.UpdateInventory(GameManager.instance.player, item);
		this.UpdateEquiped(GameManager.instance.player.currentlyEquiped);
		this.UpdateWeight();
	}

	public void UpdateWeight(){
		// Casting to int truncates. With equipment 12.4, current weight 37.8 and max 50.9, the
		// texts read 12, 25 and 37/50, since the inventory figure is (int)(37.8 - 12.4) = 25.
		this.equipedWeightTxt.text = ((int)GameManager.instance.player.GetEquipementWeight()).ToString();
		this.inventoryWeightTxt.text = ((int)(GameManager.instance.player.GetCurrentWeight() - GameManager.instance.player.GetEquipementWeight())).ToString();
		this.totalWeightTxt.text = (int)GameManager.instance.player.GetCurrentWeight() + "/" + (int)GameManager.instance.player.GetMaxWeight();
	}



	public void ChangeWeaponSet(){
		// Swapping changes the equipped items and the weights, so the full refresh follows.
		GameManager.instance.player.SwapWeaponSet();
		this.UpdateInventoryUI();
	}

	/// <summary>
	/// Binds the item shown in the detail panel to action-bar slot 0. The sibling methods differ
	/// only by index: Action1 to Action9 and Action0 cover 0 to 9, and ActionF1 to ActionF10 cover
	/// 10 to 19. Being static, each one reaches the inventory through GameManager.
	/// </summary>
	public static void Action1 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		// The is test is false for null and for any item that is not IUsable, so nothing is mapped
		// when the panel is empty or the item can't be used.
		if (item is IUsable){
			// Needs the active bar to have a button at this index; the F variants need 20 buttons.
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[0].MapUsable(item as IUsable);
		}
	}
	public static void Action2 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[1].MapUsable(item as IUsable);
		}
	}
	public static void Action3 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[2].MapUsable(item as IUsable);
		}
	}
	public static void Action4 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[3].MapUsable(item as IUsable);
		}
	}
	public static void Action5 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[4].MapUsable(item as IUsable);
		}
	}
	public static void Action6 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[5].MapUsable(item as IUsable);
		}
	}
	public static void Action7 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[6].MapUsable(item as IUsable);
		}
	}
	public static void Action8 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[7].MapUsable(item as IUsable);
		}
	}
	public static void Action9 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[8].MapUsable(item as IUsable);
		}
	}
	public static void Action0 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[9].MapUsable(item as IUsable);
		}
	}
	public static void ActionF1 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[10].MapUsable(item as IUsable);
		}
	}
	public static void ActionF2 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[11].MapUsable(item as IUsable);
		}
	}
	public static void ActionF3 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[12].MapUsable(item as IUsable);
		}
	}
	public static void ActionF4 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[13].MapUsable(item as IUsable);
		}
	}
	public static void ActionF5 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[14].MapUsable(item as IUsable);
		}
	}
	public static void ActionF6 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[15].MapUsable(item as IUsable);
		}
	}
	public static void ActionF7 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[16].MapUsable(item as IUsable);
		}
	}
	public static void ActionF8 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[17].MapUsable(item as IUsable);
		}
	}
	public static void ActionF9 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[18].MapUsable(item as IUsable);
		}
	}
	public static void ActionF10 (){
		Item item = GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.itemDetail.item;
		if (item is IUsable){
			GameManager.instance.GetCurrentlyActiveActionBar().actionButtons[19].MapUsable(item as IUsable);
		}
	}
}
