/*
 * Backs the item detail panel. SetUp takes the selected item and its list holder and decides which
 * of the use, equip, drop and learn buttons to show; the action methods then apply the choice to
 * the player and shrink the holder's stack through DecreaseOneAndChangeHoldersRepresentativeItem.
 * Mana charging spans two calls: using a ManaGem stores its holder in previusHolder and lists
 * highlighted wands, and a later DefaultAction carrying a wand and its holder performs the charge.
 * ClearState, which SetUp also calls, ends that mode. After the use, equip and drop actions, the
 * weight text and the active action bar are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UIItemDetail : MonoBehaviour {
	private static readonly string I18N_DROP = "drop";
	private static readonly string I18N_DESTROY = "destroy";
	public Item item;
	private UIHandler uiHandler;

	public UIInventoryHolder inventoryHolder;
	public UISpellLearning uiSpellLearning;
	public UIItemHolder holder;

	public Button useBtn;
	public Button equipBtn;
	public Button dropBtn;
	public Button learnBtn;

	private bool wasSetUp = false;
	/// <summary>
	/// Holder of the mana gem while a wand is being chosen. It is non-null only in charge mode (see
	/// HasPreviusItemHolder).
	/// </summary>
	private UIItemHolder previusHolder;
	public UIItemDetailedInformation uiItemDetailedInformation;

	/// <summary>
	/// Items displaced by the next equip. AddReplacedItems hands them in, and EquipAction uses them
	/// once and then sets this to null.
	/// </summary>
	private List<Item> replacedItems;

	// Use this for initialization
	void Start () {
		if (!wasSetUp) {
			this.DisableButtons ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public bool HasPreviusItemHolder(){
		return this.previusHolder != null;
	}

	private bool DoManaChargeIfNeeded(Item manaContainer, UIItemHolder itemHolder){
		// All three must be set. Outside charge mode previusHolder is null and the method returns
		// false, so DefaultAction runs the normal button action.
		if (manaContainer != null && itemHolder != null && previusHolder != null){
			Item representative = this.previusHolder.representativeItem;
			if (representative is ManaGem && manaContainer is IManaContainer){
				// UseOn returns the mana actually transferred, shown as a blue adding effect on
				// the wand's holder.
				int manaFilled = (representative as ManaGem).UseOn(manaContainer as IManaContainer);
				this.inventoryHolder.UnHighlightItems ();
				itemHolder.DoAddingEffect(manaFilled , Color.blue, (representative as ManaGem).GetUsageAudio());
				// The gem is spent: it is removed from the player and one is taken off the gem
				// stack, with the charged container passed along.
				this.uiHandler.player.RemoveItem(representative);
				this.previusHolder.DecreaseOne(false, manaContainer);
				return true;
			}
		}
		return false;
	}

	public void SetUp(UIHandler uiHandler, Item item, UIItemHolder holder){
		this.uiHandler = uiHandler;
		this.item = item;
		this.uiItemDetailedInformation.SetUp(item);
		this.holder = holder;
		wasSetUp = true;
		// Starts from all buttons hidden; drop is then always offered.
		this.DisableButtons ();
		this.EnableDropButton();
		if (this.CanBeUsed()){
			this.EnableUseButton();
		}
		// Equip is hidden here for gems, usables and spell books, but the equipable check below
		// can show it again, so an equipable usable item still gets an equip button.
		if (item is ManaGem || this.item is IUsable || item is SpellBook){
			this.DisableEquipButton();
		}
		if (item.IsEquipable()){
			// A Druid is not offered equip for ranged weapons or staves; EquipAction repeats the
			// same test.
			if (!(GameManager.instance.player.entityClass.id == EntityClass.Id.Druid && (item is RangedWeapon || item is Staff))){
				this.EnableEquipButton();
			}
		}

		if (item is ITeachesSpell){
			Player player = GameManager.instance.player;
			SpellTemplate spellToLearn = (item as ITeachesSpell).GetSpellToLearn(player).GetTemplate();
			// Learn appears only if the player's class can learn spells of the taught spell's
			// school.
			if (player.entityClass.CanLearnSpellsFromSchoolType(spellToLearn.GetSchoolType())){
				this.EnableLearnButton();
			}
		}
		// Selecting a new item leaves any pending mana charge.
		this.ClearState();
		GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.DOOR_LOCKED, item);
	}

	public void DefaultAction(){
		this.DefaultAction(null, null);
	}

	public void DefaultAction(Item representativeItem, UIItemHolder itemHolder){
		// A wand picked in charge mode is charged instead of acted on. Otherwise the first visible
		// button wins, in the order equip, use, learn, drop.
		bool justDidManaCharge = this.DoManaChargeIfNeeded(representativeItem, itemHolder);
		if (!justDidManaCharge){
			if (equipBtn.IsActive()){
				this.EquipAction();
			} else if (useBtn.IsActive()){
				this.UseAction();
			} else if (learnBtn.IsActive()){
				this.LearnAction();
			} else {
				this.DropAction();
			}
		}
	}

	public void SetButtonKeyboardNavigatorToDefault(){
		// Focus order differs from DefaultAction: learn, then use, then equip, then drop.
		if (learnBtn.IsActive()){
			ButtonKeyboardNavegator.SetCurrent(learnBtn.GetComponent<ButtonKeyboardNavegator>());
		} else if (useBtn.IsActive()){
			ButtonKeyboardNavegator.SetCurrent(useBtn.GetComponent<ButtonKeyboardNavegator>());
		} else if (equipBtn.IsActive()){
			ButtonKeyboardNavegator.SetCurrent(equipBtn.GetComponent<ButtonKeyboardNavegator>());
		} else {
			ButtonKeyboardNavegator.SetCurrent(dropBtn.GetComponent<ButtonKeyboardNavegator>());
		}
	}

	public void AddReplacedItems(List<Item> replacedItems){
		this.replacedItems = replacedItems;
	}

	public void LearnAction(){
		uiSpellLearning.gameObject.SetActive(true);
		uiSpellLearning.SetUp(this.item, GameManager.instance.player);
		GameManager.instance.GetCurrentlyActiveActionBar().UpdateInformation();
	}

	private bool CanBeUsed(){
		// && binds tighter than ||, so a ManaGem is always usable. Any other IUsable is usable
		// only if it works on the world map or the current level is not the world map.
		return (this.item is ManaGem || item is IUsable && (((item as IUsable).IsUsableInWorldmap()) || !GameManager.instance.GetCurrentLevel().IsWorldMap()));
	}

	public void UseAction(){
		if (this.CanBeUsed()){
			GameManager.instance.wasInInfoScreen = true;
			if (ItemType.Potion.Equals(this.item.itemType)){
				Potion potion = this.item as Potion;
				// An empty potion or a failed drink leaves the stack and the panel unchanged.
				if (!potion.IsEmpty()){
					bool drunk = uiHandler.player.Drink(potion);
					if (drunk){
						this.DecreaseOneAndChangeHoldersRepresentativeItem(potion);
						uiHandler.uiExtendedGUI.CloseExtendedGUI();
					}
				}
			} else if (this.item is Tool){
				// The extended GUI is closed before the tool is used.
				uiHandler.uiExtendedGUI.CloseExtendedGUI();
				uiHandler.player.UseToolAction(this.item as Tool);
			} else if (this.item is ManaGem){
				// Enters charge mode: only wands are listed and highlighted, and keyboard focus
				// moves to the wand list.
				previusHolder = holder;
				inventoryHolder.ClearItemsShowing();
				UIItemHolder wandHolder = inventoryHolder.Show(new ItemType[] {ItemType.Wand}, true);
				inventoryHolder.HighlightItems ();
				ButtonKeyboardNavegator.SetCurrent(wandHolder.GetKeyboardNavegator(), 0.3f);
			} else if (this.item is Food){
				Food food = this.item as Food;
				bool consumed = uiHandler.player.Eat(food);
				if (consumed){
					// The panel goes on showing the stack's new representative item, or null once
					// the last item of this type is eaten.
					this.item = this.DecreaseOneAndChangeHoldersRepresentativeItem(food);
				}
				GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.FOOD);
			} else if (this.item is IUsable){
				IUsable usableItem = this.item as IUsable;
				// UIActionButtonCallBack is empty, so nothing extra runs when the action calls
				// back.
				usableItem.DoActionWithUICallback(UIActionButtonCallBack);
				uiHandler.uiExtendedGUI.CloseExtendedGUI();
				GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.DOOR_LOCKED);
			}
			uiHandler.uiExtendedGUI.uiInventoryInfo.UpdateWeight();
			GameManager.instance.GetCurrentlyActiveActionBar().UpdateInformation();
		}
	}

	public void UIActionButtonCallBack(){
	}

	public void EquipAction(){
		this.EquipAction(null);
	}

	public void EquipAction(BodyPart bodyPart){
		Player player = GameManager.instance.player;
		if (!(player.entityClass.id == EntityClass.Id.Druid && (item is RangedWeapon || item is Staff))){
			BodyPart[] whereToEquip = null;
			if (bodyPart != null){
				// A given body part is turned by the item type into the set of parts to occupy;
				// without one, null is passed on.
				whereToEquip = item.itemType.GetBodyPartsFor(bodyPart);
			}
			// Equip returns the parts actually used, or null when the item could not be equipped,
			// which is logged below.
			whereToEquip = uiHandler.player.Equip(item, true, whereToEquip);
			// Read before the stack shrinks, so replaced items can be sorted back into the list
			// that was on screen.
			ItemType[] lastShownTypes = inventoryHolder.lastShownTypes;
			if (whereToEquip != null){
				MapItemTalentIfNeeded(item, player);
				ItemType itemType = item.itemType;
				uiHandler.uiExtendedGUI.uiInventoryInfo.UIEquip(item, whereToEquip);
				item = DecreaseOneAndChangeHoldersRepresentativeItem(item);
				GameManager.instance.audioManager.PlaySFX(itemType.GetEquipAudioClip());
			} else {
				Debug.Log("Item " + item.resourceName + " of type " +  this.item.itemType + " could not be equiped.");
			}
			uiHandler.uiExtendedGUI.uiInventoryInfo.UpdateWeight();
			GameManager.instance.GetCurrentlyActiveActionBar().UpdateInformation();
			if (this.replacedItems != null){
				foreach (Item iReplacedItem in this.replacedItems){
					// A replaced item whose type is among the last shown types goes back into the
					// visible list. Others are updated with null types and false as the last
					// argument.
					if (ArrayContainsItemType(lastShownTypes, iReplacedItem.itemType)){
						this.inventoryHolder.UpdateInventory(player, iReplacedItem, lastShownTypes);
					} else {
						this.inventoryHolder.UpdateInventory(player, iReplacedItem, null, false);
					}
					
				}
				this.replacedItems = null;
			}
		}
		// Runs even when a Druid was refused, so the equipped slots match the player after every
		// call.
		GameManager.instance.uiHandler.uiExtendedGUI.uiInventoryInfo.UpdateEquiped(player.currentlyEquiped);
		if (this.holder != null){
			// holder is null once the stack and its type are used up; focus was then already moved
			// by DecreaseOneAndChangeHoldersRepresentativeItem.
			ButtonKeyboardNavegator.SetCurrent(this.holder.GetKeyboardNavegator());
		}
	}

	private void MapItemTalentIfNeeded(Item item, Player player){
		if (item is IUsable){
			IUsable usable = item as IUsable;
			// An equipped usable gets a free action-bar slot only if it is not mapped yet, so it
			// is never mapped twice.
			if (!GameManager.instance.GetCurrentlyActiveActionBar().HasUsableMapped(usable)){
				GameManager.instance.GetCurrentlyActiveActionBar().MapToFreeSlot(usable);
			}
		}
	}

	private bool ArrayContainsItemType(ItemType[] array, ItemType specificItemType){
		if (array == null){
			return false;
		}
		foreach(ItemType type in array){
			if (specificItemType == (type)){
				return true;
			}
		}
		return false;
	}


	public void DropAction(){
		// The stack shrinks only if the player's drop succeeded. On the world map this button is
		// labelled destroy (see EnableDropButton).
		if (this.uiHandler.player.DropItem(item)){
			this.item = this.DecreaseOneAndChangeHoldersRepresentativeItem(this.item);
		}
		uiHandler.uiExtendedGUI.uiInventoryInfo.UpdateWeight();
		GameManager.instance.tutorialManager.PlayTutorialIfNeeded(GameManager.instance.player, TutorialManager.StepId.WEIGHT);
		GameManager.instance.GetCurrentlyActiveActionBar().UpdateInformation();
	}
	private Item DecreaseOneAndChangeHoldersRepresentativeItem(Item item){
		// DecreaseOne returns the holder's next representative item, and a null result keeps the
		// current item.
		Item newItem = this.holder.DecreaseOne(item);
		if (newItem == null){
			newItem = this.item;
		}
		// When the stack is empty and no item of that type remains, the panel is cleared and focus
		// returns to the category button stored as leftKeyboardNavegation. Every category's right
		// pointer is also rebuilt. In both empty-stack cases this.item is returned, which is null
		// after clearing.
		if (this.holder.Amount() <= 0){
			if (this.uiHandler.uiExtendedGUI.uiInventoryInfo.uiInventoryHolder.GetItemsInType(item.itemType).Count <= 0){
				this.DisableButtons();
				this.item = null;
				this.holder = null;
				ButtonKeyboardNavegator.SetCurrent(this.inventoryHolder.leftKeyboardNavegation);
				foreach (UIInventoryGroupedCategory cat in UIInventoryGroupedCategory.GetCategoriesByItemType().Values){
					if (cat != null){
						cat.GetComponent<ButtonKeyboardNavegator>().rightButton = null;
						cat.SetUpChildRightKeyNavegationPointer();
					}
				}
			}
			newItem = this.item;
		}
		return newItem;
	}

	public void DisableButtons(){
		useBtn.gameObject.SetActive(false);
		dropBtn.gameObject.SetActive(false);
		equipBtn.gameObject.SetActive(false);
		learnBtn.gameObject.SetActive(false);
	}
	public void EnableUseButton(){
		useBtn.gameObject.SetActive(true);
	}
	public void EnableLearnButton(){
		learnBtn.gameObject.SetActive(true);
	}
	public void EnableDropButton(){
		dropBtn.gameObject.SetActive(true);
		if (GameManager.instance.GetCurrentLevel().IsWorldMap()){
			dropBtn.GetComponentInChildren<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DESTROY);
		} else {
			dropBtn.GetComponentInChildren<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DROP);
		}
	}
	public void EnableEquipButton(){
		equipBtn.gameObject.SetActive(true);
	}

	public void DisableEquipButton(){
		equipBtn.gameObject.SetActive(false);
	}

	public void ClearState(){
		// Leaving charge mode also removes the wand highlighting.
		this.previusHolder = null;
		inventoryHolder.UnHighlightItems();
	}
}
