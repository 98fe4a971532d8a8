/*
 * Defines the base item shared by inventory objects: template data such as type, resource name,
 * weight, gold value and level range, a per-instance unique id, and modifiers kept one per
 * modifier type. Templates are built with the public constructor and tuned through chained
 * setters, and instances come from Clone, which subclasses implement with DeepCopy and CopyInto.
 * Saving goes through JsonItem, which stores modifiers by id; BuildOriginal feeds the protected
 * JSON constructor, which resolves them again and reloads the sprite. Equality rests on template
 * id and modifiers, and equipping, hitting and display hand off to each modifier in turn.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using System;

[Serializable]
public class Item : IJsonSmartSerializable<Item>, IHasTooltip, IWeightedRandomItem, IShowsItemDetailedInformation
{

	/// <summary>
	/// Resource name of the empty item; SetupDisplay and AttachForInGameRender load nothing for it.
	/// </summary>
	public static String NOTHING_NAME                               = "Nothing";
	public static readonly int ALL_LEVELS                           = -1;
	public static readonly int ALL_LEVELS_DOUBLE_CHANCE             = -2;
	public static readonly string I18N_WEIGHT                       = "weight";
	private static readonly string I18N_WEIGHT_UNIT                 = "weight.unit";
	protected static readonly string I18N_HAS_ABILITY               = "item.has.ability";
	/// <summary>
	/// int.MaxValue leaves the item level range open above.
	/// </summary>
	private static readonly int DEFAULT_MAX_ITEM_LVL                = int.MaxValue;
	/// <summary>
	/// Appended to i18nKey to find the base description text.
	/// </summary>
	protected const string I18N_ITEM_BASE_DESC_SUFIX                = ".baseDescription";


	[HideInInspector] protected Sprite sprite;
	public String resourceName;
	public string i18nKey;
	public ItemType itemType;
	private float weight;
	private int baseGoldValue;
	private int maxAmountOfModifiers;
	private bool isArtefact;

	protected	int itemTemplateId;
	public 		int baseMinItemLevel;
	public 		int baseMaxItemLevel;
	private 	int distributionWeight;
	private 	bool isUnique;
	/// <summary>
	/// Never assigned, so both hold the default 0 that the public constructor copies in.
	/// </summary>
	private static readonly int DEFAULT_MIN_ITEM_LVL;
	private static readonly int DEFAULT_DISTRIBUTION_WEIGHT;
	/// <summary>
	/// Assigned from the current game's counter by SetUp, or -1 in editor mode.
	/// </summary>
	protected int uniqueId;
	protected List<ItemModifierTemplate.ModifierType> acceptedModifierTypes;
	protected Dictionary<ItemModifierTemplate.ModifierType, ItemModifier> modifiersByType;                      //does not use the iModifier interface to display easily

	/// <summary>
	/// DateTime ticks written by ImprintTimeOfPickUp.
	/// </summary>
	private long timeItWasAddedToInventory;

	protected readonly string I18N_USABLE = "category.usable";
	protected readonly string I18N_EQUIPABLE = "category.equipable";

	/// <summary>
	/// Flat snapshot of an Item for saving; modifiers are stored only as ids, and the unique id is
	/// written as -1 in editor mode so loading hands out a fresh one.
	/// </summary>
	public class JsonItem : ISmartJson<Item> {
		public String resourceName ;
		public string i18nKey;
		public ItemType.Id itemTypeId ;
		public int itemId ;
		public int itemUniqueId ;
		public float weight ;
		public int baseGoldValue ;
		public int maxAmountOfModifiers;
		public long timeItWasAddedToInventory ;
		public List<int> modifiersId;
		public bool isArtefact;

		/// <summary>
		/// With a null item only the empty modifier list is set and every other field keeps its
		/// default.
		/// </summary>
		public JsonItem(Item item) {
			modifiersId = new List<int>();
			if (item != null) {
				resourceName = item.resourceName;
				i18nKey = item.i18nKey;
				itemTypeId = item.itemType.GetId();
				if (GameManager.instance.inEditorMode) {
					itemUniqueId = -1;
				} else {
					itemUniqueId = item.uniqueId;
				}
				itemId = item.itemTemplateId;
				weight = item.weight;
				baseGoldValue = item.baseGoldValue;
				maxAmountOfModifiers = item.maxAmountOfModifiers;
				timeItWasAddedToInventory = item.timeItWasAddedToInventory;
				isArtefact = item.isArtefact;
				foreach (ItemModifier modifier in item.modifiersByType.Values) {
					modifiersId.Add(modifier.GetId());
				}
			}
		}

		/// <summary>
		/// Subclasses override this to return their own type, as JsonAmmo does.
		/// </summary>
		public virtual Item BuildOriginal ()
		{
			Item ret = new Item(this);
			return ret;

		}
	}

	/// <summary>
	/// Every other constructor chains here, so the accepted type list and the modifier dictionary
	/// exist before anything else runs; the dictionary uses a dedicated comparer for its
	/// ModifierType keys.
	/// </summary>
	protected Item(){
		acceptedModifierTypes = new List<ItemModifierTemplate.ModifierType> () ;
		modifiersByType = new Dictionary<ItemModifierTemplate.ModifierType, ItemModifier>(new ItemModifierTemplate.ModifierTypeEnumComparer());
	}

	/**
	 * Not saved in json
	 */
	public Item(int itemTemplateId, string i18nKey, ItemType itemType, String resourceName) : this() {
		// Template defaults: weight 0, gold value 100, at most 2 modifiers, level range 0 up to
		// int.MaxValue and distribution weight 0, until the chained setters change them.
		this.resourceName = resourceName;
		this.i18nKey = i18nKey;
		this.itemType = itemType;
		this.weight = 0;
		this.itemTemplateId = itemTemplateId;
		baseGoldValue = 100;
		maxAmountOfModifiers = 2;
		baseMinItemLevel = DEFAULT_MIN_ITEM_LVL;
		baseMaxItemLevel = DEFAULT_MAX_ITEM_LVL;
		distributionWeight = DEFAULT_DISTRIBUTION_WEIGHT;
	}

	protected Item(JsonItem jsonItem) : this() {
		resourceName = jsonItem.resourceName;
		i18nKey = jsonItem.i18nKey;
		itemType = ItemType.GetById(jsonItem.itemTypeId);
		// Editor mode forces -1, a saved -1 draws a new id through SetUp, and any other saved id
		// is kept.
		if (GameManager.instance.inEditorMode) {
			uniqueId = -1;
		} else if (jsonItem.itemUniqueId == -1) {
			//each json item with id  -1 receives a new ID
			SetUp();
		} else {
			//in case of the player inventory we preserve the item's id, so we can compare it easily with some methods
			uniqueId = jsonItem.itemUniqueId;
		}
		itemTemplateId = jsonItem.itemId;
		weight = jsonItem.weight;
		baseGoldValue = jsonItem.baseGoldValue;
		maxAmountOfModifiers = jsonItem.maxAmountOfModifiers;
		timeItWasAddedToInventory = jsonItem.timeItWasAddedToInventory;
		isArtefact = jsonItem.isArtefact;
		// isUnique is not saved, so it comes from the registered template; it has to be set before
		// SetupDisplay below, which picks the sprite folder from it.
		Item template = ItemRepository.GetTemplateById(itemTemplateId);
		if (template != null) {
			isUnique = template.isUnique;
		}
			
		// Each loaded modifier's type is also added to the accepted types; two ids of the same
		// type would make AddModifier throw.
		foreach (int modifierId in jsonItem.modifiersId) {
			ItemModifier modifier = ItemModifierTemplate.GetById(modifierId);
			AddModifier( modifier );
			acceptedModifierTypes.Add(modifier.GetModifierType());
		}
		SetupDisplay();
		
	}

	public int GetUniqueId() {
		return uniqueId;
	}

	/// <summary>
	/// Hands this item to ItemGenerator once for each listed altar type and returns it for
	/// chaining.
	/// </summary>
	public Item SetAncientAltar( AncientAltarOfPower.AltarType[] altarTypes ) {
		foreach (AncientAltarOfPower.AltarType altarType in altarTypes) {
			ItemGenerator.AddItemToAltar(altarType, this);
		}
		return this;
	}

	public bool HasModifiers() {
		return modifiersByType.Count > 0;
	}

	public Item WithModifier( ItemModifier itemModifier ) {
		AddModifier (itemModifier);
		return this;
	}

	public ItemModifier GetModifier( ItemModifierTemplate.ModifierType modType ) {
		if (modifiersByType.ContainsKey (modType)) {
			return modifiersByType[modType];
		}
		return null;
	}

	public int GetItemTemplateId() {
		return itemTemplateId;
	}

	/// <summary>
	/// Outside editor mode this needs the current game info to hand out a fresh id; the JSON
	/// constructor calls it for items saved with -1.
	/// </summary>
	public virtual void SetUp() {
		
		if (GameManager.instance.inEditorMode) {
			uniqueId = -1;	
		} else {
			uniqueId = GameManager.instance.currentGameInfo.GetNewUniqueItemId();
		}
	}

	/// <summary>
	/// Gets the sprite.
	/// </summary>
	/// <returns>The sprite.</returns>
	public virtual Sprite GetSprite()
	{
		// Loads lazily; if loading fails the sprite stays null and the load is tried again on the
		// next call.
		if ( sprite == null ) {
			SetupDisplay();
		}
		return sprite;
	}

	public Item Register() {
		ItemRepository.Register(this);
		return this;
	}


	/// <summary>
	/// Each modifier reacts first; then, for set items, the set description is asked whether the
	/// entity's current equipment gains a set bonus, which is applied with the set flag true.
	/// </summary>
	public virtual void OnEquip(Entity e) {
		foreach (ItemModifier itemModifier in modifiersByType.Values) {
			itemModifier.OnEquip(this,e);
		}

		if (this is ICanBeSet) {
			ICanBeSet currentItemSet = this as ICanBeSet;
			ItemSetDescription itemSetDesc = currentItemSet.GetItemSetDescription();
			if (itemSetDesc != null) {
				ItemModifier newModifyingSetEquipped = itemSetDesc.GetIfNewItemSetModifier (e.currentlyEquiped);
				if (newModifyingSetEquipped != null) {
					newModifyingSetEquipped.OnEquip(this, e, true);
				}
			}
		}


	}

	/// <summary>
	/// Mirrors OnEquip: each modifier is removed, then any set bonus the set description reports as
	/// lost is removed.
	/// </summary>
	public virtual void OnUnEquip(Entity e) {
		foreach (ItemModifier itemModifier in modifiersByType.Values) {
			itemModifier.OnUnEquip(this,e);
		}

		if (this is ICanBeSet) {
			ICanBeSet currentItemSet = this as ICanBeSet;
			ItemSetDescription itemSetDesc = currentItemSet.GetItemSetDescription();
			if (itemSetDesc != null) {
				ItemModifier removingItemFromSetEquipped = itemSetDesc.GetIfRemovalOfItemOfSetRemovedModifier(e.currentlyEquiped);
				if (removingItemFromSetEquipped != null) {
					removingItemFromSetEquipped.OnUnEquip(this, e, true);
				}
			}
		}
	}

	public virtual void OnHit(Entity itemOwner, Entity target) {
		foreach (ItemModifier itemModifier in modifiersByType.Values) {
			itemModifier.OnHit(itemOwner, target);
		}
	}

	/// <summary>
	/// Appends without checking for duplicates and ignores a null array;
	/// WithAdditionalAcceptedModifiers below does the same.
	/// </summary>
	public Item SetAcceptedModifierTypes( ItemModifierTemplate.ModifierType[] modifierTypes  ) {
		if (modifierTypes != null) {
			foreach (ItemModifierTemplate.ModifierType type in modifierTypes) {
				acceptedModifierTypes.Add (type);
			}
		}
		return this;		
	}

	public int GetMaxAmountOfModifiers() {
		return maxAmountOfModifiers;
	}

	public Item SetMaxAmountOfModifiers(int maxAmountOfModifiers) {
		this.maxAmountOfModifiers = maxAmountOfModifiers;
		return this;
	}

	public Item SetItemGenerationDistribution(int baseMinItemLevel, int baseMaxItemLevel, int distributionWeight) {
		return SetItemGenerationDistribution(baseMinItemLevel, baseMaxItemLevel, distributionWeight, false);
	}
	/// <summary>
	/// The three-argument overload above passes isUnique false.
	/// </summary>
	public Item SetItemGenerationDistribution(int baseMinItemLevel, int baseMaxItemLevel, int distributionWeight, bool isUnique) {
		this.baseMinItemLevel = baseMinItemLevel;
		this.baseMaxItemLevel = baseMaxItemLevel;
		this.distributionWeight = distributionWeight;
		this.isUnique = isUnique;
		return this;
	}

	public Item SetBaseGoldValue( int goldValue ) {
		baseGoldValue = goldValue;
		return this;
	}

	public virtual int GetItemGoldValue() {
		// The floor is a third of the base value, using integer division before rounding: base 100
		// with modifiers worth -90 gives max(33, 10) = 33, while modifiers worth +50 give 150.
		return Mathf.Max (Mathf.RoundToInt(baseGoldValue/3), baseGoldValue + ModifiersUtils.GetGoldValue(modifiersByType.Values));
	}

	public Item SetWeight(float weight) {
		this.weight = weight;
		return this;
	}
	public virtual float GetWeight() {
		float weightModification = 0f;
		if (modifiersByType.ContainsKey (ItemModifierTemplate.ModifierType.ItemWeightChange)) {
			weightModification = (modifiersByType [ItemModifierTemplate.ModifierType.ItemWeightChange] as ChangeItemWeightModifier).GetValue();
		}

		// The registered template's weight takes precedence over this instance's own; the
		// weight-change modifier then scales it, e.g. template 2.0 with a 0.5 modifier gives 3.0
		// and with -0.25 gives 1.5.
		float baseItemWeight = weight;
		Item templateItem = ItemRepository.GetTemplateById (itemTemplateId);
		if (templateItem != null) {
			baseItemWeight = templateItem.weight;
		}
			
		return  baseItemWeight * (1 + weightModification);
	}

	public long GetTimeItWasAddedToInventory() {
		return timeItWasAddedToInventory;
	}

	public void ImprintTimeOfPickUp() {
		// Stores local time as DateTime ticks.
		timeItWasAddedToInventory = System.DateTime.Now.Ticks;
	}

	public Item WithAdditionalAcceptedModifiers( ItemModifierTemplate.ModifierType[] modifierTypes ) {
		if (modifierTypes != null) {
			foreach (ItemModifierTemplate.ModifierType type in modifierTypes) {
				acceptedModifierTypes.Add(type);
			}
		}
		return this;
	}

	/// <summary>
	/// Per incoming modifier: a new type is added, a higher level replaces the current one, and an
	/// equal or lower level instead raises the current one to its next level if that level exists.
	/// Example: current level 2 and incoming level 1 yield level 3 when it exists. Returns true if
	/// anything changed; an exception is logged and gives false, but changes made before it stay.
	/// </summary>
	public bool AddModifiers(HashSet<ItemModifier> modifiers) {
		bool value = false;
		try {
			foreach (ItemModifier itemMod in modifiers) {
				if (modifiersByType.ContainsKey(itemMod.GetModifierType())) {
					ItemModifier currentMod = modifiersByType [itemMod.GetModifierType()];
					if (currentMod.GetModifierLevel () < itemMod.GetModifierLevel()) {
						modifiersByType.Remove (itemMod.GetModifierType());
						modifiersByType.Add (itemMod.GetModifierType(), itemMod);
						value = true;
					} else {
						ItemModifier nextModLevel = ItemModifierTemplate.GetModifierOfNextLevel (currentMod.GetModifierType(), currentMod.GetModifierLevel());
						if (nextModLevel != null) {
							modifiersByType.Remove (itemMod.GetModifierType());
							modifiersByType.Add (nextModLevel.GetModifierType(), nextModLevel);
							value = true;
						}
					}
				} else {
					modifiersByType.Add (itemMod.GetModifierType(), itemMod);
					value = true;
				}
			}
		} catch (Exception e) {
			UnityEngine.Debug.LogWarning(e);
			return false;
		}

		return value;
	}

	/// <summary>
	/// Dictionary.Add throws if a modifier of that type is already present; AddModifiers handles
	/// that case instead.
	/// </summary>
	public Item AddModifier( ItemModifier modifier ) {
		modifiersByType.Add(modifier.GetModifierType(), modifier);
		return this;
	}

	public Item SetAsArtefact() {
		isArtefact = true;
		return this;
	}
	public bool IsArtefact( ) {
		return isArtefact;
	}

	/// <summary>
	/// True for every template id except that of the Nothing item.
	/// </summary>
	public bool IsGear() {
		return !itemTemplateId.Equals(ItemRepository.Nothing.itemTemplateId);
	}

	public virtual bool IsEquipable() {
		return false;
	}

	/// <summary>
	/// Built from the same fields Equals compares, template id and modifiers, so equal items hash
	/// alike; modifier hashes are summed, so their order does not matter.
	/// </summary>
	public override int GetHashCode() {
		int hash = 31 * itemTemplateId.GetHashCode();
		foreach (ItemModifier modifier in modifiersByType.Values) {
			hash += modifier.GetHashCode();
		}

		return hash;
	}

	/// <summary>
	/// Unique id, weight and pickup time are ignored, so separate copies of the same template with
	/// the same modifiers compare equal.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (obj is Item) {
			return (itemTemplateId == (obj as Item).itemTemplateId && HasSameModifiers(obj as Item));
		}

		return false;
	}

	public override string ToString ()
	{
		return GetTranslatedName();
	}


	public void SetupDisplay() {
		// Without a resource name, template ids 14000 to 14999 return silently, other ids above
		// 1499 log a warning, and the rest return silently.
		if (resourceName == null) {
			if (itemTemplateId >= 14000 && itemTemplateId<= 14999) {
				return;
			}
			if (itemTemplateId > 1499) {
				Debug.LogWarning ("Item with template id "+itemTemplateId+" has no resource name!");
			}
			return;
		}
		if (!resourceName.Equals (NOTHING_NAME)) {

			string itemResourcePath = string.Empty;
			// Unique items load from a shared folder, others from their item type's resource
			// location.
			if (this.IsUnique()) {
				itemResourcePath = "Items/ArtefactsAndUniques/" + resourceName;
			} else {
				itemResourcePath = itemType.resourceLocation + resourceName;
			}

			sprite = Resources.Load<Sprite>(itemResourcePath);
			if (sprite == null)
			{
				Debug.LogError("Could not load resource "+itemResourcePath);
			}
		}
	}

	/// <summary>
	/// Gets the accepted modifier types.
	/// </summary>
	/// <returns>The accepted modifier types.</returns>
	public List< ItemModifierTemplate.ModifierType > GetAcceptedItemModifierTypes()
	{
		return acceptedModifierTypes;
	}

	/// <summary>
	/// Gets the translated name.
	/// </summary>
	/// <returns>The translated name.</returns>
	public virtual String GetTranslatedName()
	{
		// ToString calls this, so it throws as well for any class that does not override it.
		throw new NotImplementedException("Needs to be overriden by childs");
	}

	protected void SetUpBaseItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation) {

		// Usable takes precedence over draggable; a draggable item is labelled equipable only when
		// its first body part slot is not None, otherwise the category text is left unchanged.
		if (this is IUsable) {
			uiItemDetailedInformation.itemCategory.text = LanguageManager.Instance.GetTextValue(I18N_USABLE);
		} else if (this is IDraggable) {
			if (itemType.GetBodyPartsUsed() != null && itemType.GetBodyPartsUsed()[0] != null && itemType.GetBodyPartsUsed()[0][0] != BodyPart.None) {
				uiItemDetailedInformation.itemCategory.text = LanguageManager.Instance.GetTextValue(I18N_EQUIPABLE);
			}
		}
	
		uiItemDetailedInformation.itemSubCategory.text = itemType.GetTranslatedName();
	}

	public virtual void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation) {
		
		SetUpBaseItemDetailedInformation(uiItemDetailedInformation);

		uiItemDetailedInformation.AddRegularInformation(GetTranslatedBaseDescription());
		SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>());
	}

	public virtual string GetTranslatedDescription() {

		// Base description, modifier lines, then weight; Ammo overrides this with its own layout.
		string desc = GetTranslatedBaseDescription();

		desc += GetTranslatedModifiers ();

		desc += GetTranslatedWeight ();
	
		return desc;
	}


	protected virtual string GetTranslatedBaseDescription() {
		return LanguageManager.Instance.GetTextValue (this.i18nKey + I18N_ITEM_BASE_DESC_SUFIX);
	}

	protected string AddEnchantedInitialIfNeeded( string name ) {
		// Adds the translated single-letter marker in braces when any modifier is present.
		if (modifiersByType.Values.Count > 0) {
			return name + " {" + LanguageManager.Instance.GetTextValue (TranslateUtils.I18N_ENCHANTED_SINGLE_LETTER) + "}";
		}
		return name;
	}


	protected string GetTranslatedModifiers() {
		string mod = string.Empty;
		// Returns an empty string for an item without modifiers; otherwise a header followed by
		// one line per modifier.
		if (modifiersByType.Values.Count > 0) {
			mod += "\n" + LanguageManager.Instance.GetTextValue (TranslateUtils.I18N_ENCHANTED_UPPER_CASE) + ":\n";
		}
		foreach (ItemModifier itemModifier in modifiersByType.Values) {
			mod += itemModifier.GetTranslatedDescription (this)+"\n";
		}

		return mod;
	}

	/// <summary>
	/// Needed for weapons
	/// </summary>
	/// <param name="uiItemDetailedInformation">Ui item detailed information.</param>
	/// <param name="ignoreModifiers">Ignore modifiers.</param>
	protected virtual void SetUpAdditionModifiersInformation(UIItemDetailedInformation uiItemDetailedInformation, HashSet<ItemModifierTemplate.ModifierType> ignoreModifiers ) {
		// The ignore set lets callers skip types they show themselves. Set bonuses follow in
		// piece-count order: the first N entries, N being how many the player's equipment enables,
		// are drawn cyan from the enabled list and the rest grey, e.g. 3 bonuses with 1 enabled
		// give one cyan and two grey lines.
		foreach (ItemModifier itemModifier in modifiersByType.Values) {
			if (!ignoreModifiers.Contains(itemModifier.GetModifierType())) {
				uiItemDetailedInformation.AddToAdditionalModifier(itemModifier.GetTranslatedDescription(this));
			}
		}

		if (this is ICanBeSet) {
			ICanBeSet currentItemSet = this as ICanBeSet;
			ItemSetDescription itemSetDescription = currentItemSet.GetItemSetDescription();
			if (itemSetDescription != null) {
				ItemModifier[] itemSetModifiers = itemSetDescription.GetAllModifiersOrderedByNumPieces();
				List<ItemModifier> modifiersEnabled = itemSetDescription.GetModifiersEnabledOrderedByNumPieces(GameManager.instance.player.currentlyEquiped);

				for (int i = 0; i < itemSetModifiers.Length; i++) {
					if (modifiersEnabled.Count > i) {
					    uiItemDetailedInformation.AddToAdditionalModifier(modifiersEnabled[i].GetTranslatedDescription(this), Color.cyan);
					} else {
						uiItemDetailedInformation.AddToAdditionalModifier(itemSetModifiers[i].GetTranslatedDescription(this), Color.grey);
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Does nothing for plain items; subclasses such as Ammo roll their values here.
	/// </summary>
	public virtual void RandomizeStats( int dungeonDangerLevel)
	{
	}
		
	protected string GetTranslatedWeight() {
		// Goes through GetWeight, so template weight and weight modifiers are reflected.
		string weightDesc = "\n\n" + LanguageManager.Instance.GetTextValue(I18N_WEIGHT)+ ": " + GetWeight() + LanguageManager.Instance.GetTextValue (I18N_WEIGHT_UNIT);

		return weightDesc;
	}

	protected virtual string GetItemNameOnly() {
		string translatedName = LanguageManager.Instance.GetTextValue (i18nKey);
		// A missing translation is logged but the value is still returned.
		if (translatedName == null || translatedName.Equals(string.Empty)) {
			Debug.LogError ("No translation found for "+i18nKey);
		}
		return translatedName;

	}

	/// <summary>
	/// Copy this instance into recipient. Used to make a deep copy of the item.
	/// </summary>
	/// <param name="recipient">Recipient.</param>
	public virtual void CopyInto(Item recipient) {

		// Sprite, item type and modifier objects are shared, not duplicated, and the unique id is
		// copied too. Accepted types and modifiers are appended, so the recipient should start
		// empty, as one from DeepCopy does; a modifier type already present would make AddModifier
		// throw.
		recipient.i18nKey = i18nKey;
		recipient.sprite = sprite;

		recipient.baseMinItemLevel = baseMinItemLevel;
		recipient.baseMaxItemLevel = baseMaxItemLevel;
		recipient.distributionWeight = distributionWeight;

		recipient.resourceName = resourceName;
		recipient.itemType = itemType;
		recipient.itemTemplateId = itemTemplateId;
		recipient.uniqueId = uniqueId;

		recipient.weight = weight;
		recipient.baseGoldValue = baseGoldValue;
		recipient.maxAmountOfModifiers = maxAmountOfModifiers;
		recipient.timeItWasAddedToInventory = timeItWasAddedToInventory;
		recipient.isArtefact = isArtefact;
		recipient.isUnique = isUnique;

		foreach (ItemModifierTemplate.ModifierType acceptedModType in acceptedModifierTypes) {
			recipient.acceptedModifierTypes.Add(acceptedModType);
		}

		foreach (ItemModifier modifier in modifiersByType.Values) {
			recipient.AddModifier(modifier);
		}


	}

	/// <summary>
	/// Clone this instance from the template to create the base item for selling/managing. Make a deep copy of the Item. 
	/// </summary>
	public virtual Item Clone() {
		throw new NotImplementedException("Needs to be overriden by childs");
	}

	/// <summary>
	/// Deeps the copy.
	/// </summary>
	/// <returns>The copy.</returns>
	/// <param name="item">Item.</param>
	protected static Item DeepCopy<T>( T item ) where T : Item,  new() {
		// T needs a public parameterless constructor; the fresh instance is filled by the source's
		// CopyInto.
		Item cloned = new T ();
		item.CopyInto (cloned);
		return cloned;
	}

	protected bool HasSameModifiers(Item anotherItem) {
		// A null item or a different number of types means not the same; otherwise every type must
		// exist in both with equal modifiers.
		if (anotherItem == null) {
			return false;
		}
		if (anotherItem.modifiersByType.Keys.Count != modifiersByType.Keys.Count) {
			return false;
		}
		foreach (ItemModifierTemplate.ModifierType key in modifiersByType.Keys) {
			if (anotherItem.modifiersByType.ContainsKey(key)) {
				if (!modifiersByType[key].Equals(anotherItem.modifiersByType[key])) {
					return false;
				}
			} else {
				return false;
			}
		}
		return true;
	}

	public virtual AudioClip[] GetUsageAudios() {
		// Plain items have no usage sounds, so GetUsageAudio below returns null for them.
		return new AudioClip[0] ;
	}

	public AudioClip GetUsageAudio() {
		AudioClip[] clips = GetUsageAudios();
		if (clips.Length > 0) {
			return clips [0];
		}
		return null;
	}

	public virtual ISmartJson<Item> GetJson() {
		JsonItem json = new JsonItem (this);
		return json;
	}

	/// <summary>
	/// Attachs item for ingame render.
	/// </summary>
	/// <returns>The attached object, or <c>null</c> if nothing was attached.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="subFolderPrefabLocation">Sub folder prefab location.</param>
	public GameObject AttachForInGameRender(GameObject parent, string subFolderPrefabLocation) {
		// Returns null when there is no resource name, for the Nothing item, or when the prefab
		// under the type's ForRender subfolder is missing. The instance is parented to the given
		// object and takes the prefab's scale, with the prefab's world position reused as its
		// local offset.
		if (resourceName == null) {
			Debug.LogError ("Item "+GetTranslatedName()+" has no resource!");
		} else
		if (!resourceName.Equals(NOTHING_NAME)) {

			GameObject prefab = Resources.Load(itemType.resourceLocation + "ForRender/"+subFolderPrefabLocation+"/"+resourceName) as GameObject;
			if (prefab != null) {
				GameObject vfxAttached =  MonoBehaviour.Instantiate(prefab, parent.transform.position, prefab.transform.rotation);
				if (vfxAttached != null) {
					vfxAttached.transform.SetParent (parent.transform);
					vfxAttached.transform.localScale = prefab.transform.localScale;
					vfxAttached.transform.localPosition = prefab.transform.position;
					return vfxAttached;
				}
			} else {
				Debug.LogWarning ("No Rendering prefab for at "+itemType.resourceLocation + "ForRender/"+subFolderPrefabLocation+"/"+resourceName);
			}
		}
		return null;
	}

	public virtual String GetToolTip() {
		return GetItemNameOnly();
	}

	/// <summary>
	/// Gets the tool tip.
	/// </summary>
	/// <returns>The tool tip.</returns>
	/// <param name="toolTipObject">Tool tip object.</param>
	public string GetToolTip( object toolTipObject ) {
		// The argument is ignored and the parameterless overload decides the text.
		return GetToolTip ();
	}

	/// <summary>
	/// Gets the min item level the item can appear.
	/// </summary>
	/// <returns>The level min.</returns>
	public int GetMinLevel() {
		return baseMinItemLevel;
	}

	/// <summary>
	/// Gets the max item level the item can appear.
	/// </summary>
	/// <returns>The level max.</returns>
	public int GetMaxLevel( ) {
		return baseMaxItemLevel;
	}

	/// <summary>
	/// Gets the distribution weight by item level variations.
	/// </summary>
	/// <returns>The distribution weight by item level.</returns>
	public int GetDistributionWeight( ) {
		return distributionWeight;
	}

	/// <summary>
	/// Determines whether this instance is unique.
	/// </summary>
	/// <returns><c>true</c> if this instance is unique; otherwise, <c>false</c>.</returns>
	public bool IsUnique() {
		// Set only by SetItemGenerationDistribution, CopyInto and the JSON constructor's template
		// lookup.
		return isUnique;
	}
}
