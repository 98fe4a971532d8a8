/*
 * Models food that restores satiation when eaten and may or may not spoil over time. Templates
 * hold a time-to-live (TTL) configuration, and each copy made through CopyInto rolls its own
 * remaining TTL and rotting threshold. DecreaseTTL then counts that TTL down by one per call. The
 * TTL relative to the threshold drives the name, description, detail panel and throw-up chance.
 * Perishable copies are compared by uniqueId so each keeps its own entry in item dictionaries,
 * while food that never rots uses Item's equality.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Food : Item, IUsable, IHasTTL, IDraggable, IHasTooltip {

	/// <summary>
	/// These are sentinel values. TTL_NOT_SET marks a template whose TTL has not been rolled yet,
	/// and DOES_NOT_ROT marks food that never counts down.
	/// </summary>
	private static int TTL_NOT_SET = -500;
	private static int DOES_NOT_ROT = -400;
	public static readonly Color RotingColor = new Color(120f / 255f, 255f / 255f, 150f / 255f);
	private static readonly string SOUND_FOLDER = "Items/Food/Sounds/";

	private Dice[] rechargeDices;
	private float rechargeMultiplier;
	private int ttl;
	/// <summary>
	/// The TTL at or below which the food counts as rotting. It is derived from
	/// startRootingPercentage when the TTL is rolled.
	/// </summary>
	private int startsRootingTTL;
	private float startRootingPercentage;
	private int baseStartingTTL;
	private Dice[] ttlVariation;

	private static readonly string I18N_PERISHABLE = "perishable";
	private static readonly string I18N_NON_PERISHABLE = "non.perishable";
	private static readonly string I18N_SATIATION = "increases.satiation";
	private static readonly string I18N_IS_ROTTING = "is.rotting";

	protected HashSet<int> actionBarSlotsUsed;
	private int usableMappedId;
	private static AudioClip[] useFoodSounds;

	/// <summary>
	/// A new template never rots until WithSpecificTTLConfiguration supplies a base TTL.
	/// </summary>
	public Food(int itemTemplateId, string i18nKey, Dice[] rechargeDices, float rechargeMultiplier, string resourceName) : base(itemTemplateId, i18nKey, ItemType.Food, resourceName) {
		this.rechargeDices = rechargeDices;
		this.rechargeMultiplier = rechargeMultiplier;
		ttl = TTL_NOT_SET;
		baseStartingTTL = DOES_NOT_ROT;
		startsRootingTTL = 0;
		ttlVariation = new Dice[0];
		actionBarSlotsUsed = new HashSet<int>();
	}

	public Food() { }

	public Food(JsonFood jsonFood) : base(jsonFood) {
		rechargeDices = jsonFood.rechargeDices;
		rechargeMultiplier = jsonFood.rechargeMultiplier;
		actionBarSlotsUsed = jsonFood.actionBarSlotsUsed;
		startsRootingTTL = jsonFood.startsRootingTTL;
		usableMappedId = jsonFood.usableMappedId;
		ttl = jsonFood.ttl;
	}

	public Food WithSpecificTTLConfiguration(int baseStartingTTL, Dice[] ttlVariation, float startRootingPercentage) {
		this.baseStartingTTL = baseStartingTTL;
		this.ttlVariation = ttlVariation;
		this.startRootingPercentage = startRootingPercentage;
		return this;
	}

	/// <summary>
	/// Rolls all recharge dice, then scales the total by the multiplier and by the eater's fate
	/// influence. The min and max variants use the dice bounds instead of a roll.
	/// </summary>
	public float GetNutritionalValue(Entity e) {
		return Dice.RollSeveral(rechargeDices) * rechargeMultiplier * Formulas.GetFateRateInfluence(e.GetCurrentAttributes().fate);
	}

	public float GetMinNutritionalValue(Entity e) {
		return Dice.GetMinValuePosible(rechargeDices) * rechargeMultiplier * Formulas.GetFateRateInfluence(e.GetCurrentAttributes().fate);
	}

	public float GetMaxNutritionalValue(Entity e) {
		return Dice.GetMaxValuePosible(rechargeDices) * rechargeMultiplier * Formulas.GetFateRateInfluence(e.GetCurrentAttributes().fate);
	}

	public bool IsRotting() {
		return ttl != DOES_NOT_ROT && ttl <= startsRootingTTL;
	}

	/// <summary>
	/// Grows linearly from 0 at the rotting threshold toward 1 at zero TTL. With startsRootingTTL
	/// 36, a ttl of 18 gives 1 - 18/36 = 0.5, and any ttl above 36 gives a negative value that is
	/// clamped to 0.
	/// </summary>
	public float GetThrowUpChance() {
		if (ttl == DOES_NOT_ROT) {
			return 0;
		}
		return Mathf.Max(0, 1 - (float)ttl / startsRootingTTL);
	}


	public bool IsUsableInWorldmap() {
		return true;
	}

	public int GetUsableMappedId() {
		return usableMappedId;
	}
	
	public void SetUsableMappedId(int mappedId) {
		usableMappedId = mappedId;
	}

	/// <summary>
	/// Eats the food immediately, with no targeting step, then unmaps it from the active action bar
	/// once no copies remain. It returns false on every path.
	/// </summary>
	public bool DoActionWithUICallback(Action UIActionButtonCallBack) {
		if (!IsUsableInWorldmap() && GameManager.instance.GetCurrentLevel().IsWorldMap()) {
			return false;
		}
		UIActionButtonCallBack.Invoke();
		Player player = GameManager.instance.player;
		player.Eat(this);
		if (!player.items.ContainsKey(this) || player.items[this].Count <= 0) {
			GameManager.instance.GetCurrentlyActiveActionBar().UnMap(this, true);
		}
		return false;
	}

	public void TargetingCallBack() { }

	public void ActionCanceled() { }

	public int GetCurrentCooldown() {
		return 0;
	}

	public void SetCurrentCooldown(int cooldown) { }


	public void AddActionBarSlotUsed(int slotPos) {
		actionBarSlotsUsed.Add(slotPos);
	}

	public void RemoveActionBarSlotUsed(int slotPos) {
		if (actionBarSlotsUsed.Contains(slotPos)) {
			actionBarSlotsUsed.Remove(slotPos);
		}
	}

	public HashSet<int> GetActionBarSlotsUsed() {
		return actionBarSlotsUsed;
	}

	public override void CopyInto(Item recipient) {
		Food targetItem = recipient as Food;
		if (targetItem == null) {
			throw new ArgumentException("target is not Food");
		}
		// The slot set and dice array are shared with the copy, not duplicated.
		targetItem.actionBarSlotsUsed = actionBarSlotsUsed;
		targetItem.usableMappedId = usableMappedId;
		targetItem.rechargeDices = rechargeDices;
		targetItem.rechargeMultiplier = rechargeMultiplier;
		// Copying a template rolls the TTL. With baseStartingTTL 100, a variation roll of 20 and
		// startRootingPercentage 0.3, the copy gets ttl 120 and starts rotting at RoundToInt(36.0)
		// = 36. Copying an instance that already has a TTL keeps its remaining TTL and threshold.
		if (ttl == TTL_NOT_SET) {
			if (baseStartingTTL == DOES_NOT_ROT) {
				targetItem.ttl = DOES_NOT_ROT;
			} else {
				targetItem.ttl = baseStartingTTL + Dice.RollSeveral(ttlVariation);
				targetItem.startsRootingTTL = Mathf.RoundToInt(startRootingPercentage * targetItem.ttl);
			}
		} else {
			targetItem.ttl = ttl;
			targetItem.startsRootingTTL = startsRootingTTL;
		}
		base.CopyInto(targetItem);
	}

	public override Item Clone() {
		return DeepCopy(this);
	}

	public override AudioClip[] GetUsageAudios() {
		if (useFoodSounds == null) {
			useFoodSounds = Resources.LoadAll<AudioClip>(SOUND_FOLDER);
		}
		return useFoodSounds;
	}

	public override ISmartJson<Item> GetJson() {
		JsonFood json = new JsonFood(this);
		return json;
	}

	public Sprite GetIcon() {
		return GetSprite();
	}

	/// <summary>
	/// Rotting food uses the text for i18nKey plus ".rotting", except in editor mode, where the
	/// normal name always shows.
	/// </summary>
	public override string GetTranslatedName() {
		if (!IsRotting() || GameManager.instance.inEditorMode) {
			return AddEnchantedInitialIfNeeded(GetItemNameOnly());
		} else {
			return AddEnchantedInitialIfNeeded(SmartLocalization.LanguageManager.Instance.GetTextValue(i18nKey + ".rotting"));
		}
	}

	public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation) {
		SetUpBaseItemDetailedInformation(uiItemDetailedInformation);
		// Shows satiation as the minimum and maximum nutritional value, each divided by the
		// maximum food value of the Full hunger level and formatted as a percentage.
		float totalSatiation = GameManager.instance.player.race.metabolism.GetMaximumFoodValueForHungryLevel(Metabolism.HungerLevel.Full);
		uiItemDetailedInformation.AddRegularInformation(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SATIATION) + 
			TranslateUtils.FormatAsPercentage(GetMinNutritionalValue(GameManager.instance.player) / totalSatiation) + " - "
			+ TranslateUtils.FormatAsPercentage(GetMaxNutritionalValue(GameManager.instance.player) / totalSatiation));
		if (ttl == DOES_NOT_ROT) {
			uiItemDetailedInformation.AddRegularInformation(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_NON_PERISHABLE));
		} else {
			uiItemDetailedInformation.AddRegularInformation(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_PERISHABLE));
		}
		if (IsRotting()) {
			uiItemDetailedInformation.AddToAdditionalModifier(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_IS_ROTTING), ColorUtils.DarkRed);
		}
		SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>());
	}

	protected override string GetTranslatedBaseDescription() {
		if (!IsRotting()) {
			return base.GetTranslatedBaseDescription();
		} else {
			return SmartLocalization.LanguageManager.Instance.GetTextValue(i18nKey + ".baseDescription.rotting");
		}
	}

	public override string GetToolTip() {
		string toolTip = GetTranslatedName() + "\n\n";
		toolTip += GetTranslatedDescription();
		return toolTip;
	}

	/// <summary>
	/// Food that does not rot is never counted down. Otherwise the owner, if it is the player, is
	/// told once, on the step where ttl exactly reaches the rotting threshold. The method returns
	/// true once ttl reaches 0 or below.
	/// </summary>
	public bool DecreaseTTL(Entity owner) {
		if (ttl != DOES_NOT_ROT) {
			ttl--;
			if (owner != null && owner is Player && ttl == startsRootingTTL) {
				owner.uiDynamicWorldTextGroup.GenericInform(i18nKey + ".foodRotting");
			}
			if (ttl <= 0) {
				return true;
			}
		}
		return false;
	}

	public string I18NKeyWhenEnd() {
		return i18nKey + ".foodRotted";
	}

	/// <summary>
	/// Must stay consistent with Equals: both key perishable food on uniqueId and fall back to Item
	/// for food that does not rot.
	/// </summary>
	public override int GetHashCode() {
		if (ttl != DOES_NOT_ROT) {
			return uniqueId.GetHashCode();
		}
		return base.GetHashCode();
	}

	public override bool Equals(object obj) {
		if (obj is Food) {
			if (ttl != DOES_NOT_ROT) {
				return uniqueId == (obj as Food).uniqueId;
			} else {
				return base.Equals(obj);
			}
		}
		return false;
	}

	public class JsonFood : Item.JsonItem {
		public Dice[] rechargeDices;
		public float rechargeMultiplier;
		public HashSet<int> actionBarSlotsUsed;
		public int usableMappedId;
		public int startsRootingTTL;
		public int ttl;

		public JsonFood(Food food) : base(food) {
			if (food != null) {
				rechargeDices = food.rechargeDices;
				rechargeMultiplier = food.rechargeMultiplier;
				actionBarSlotsUsed = food.actionBarSlotsUsed;
				startsRootingTTL = food.startsRootingTTL;
				ttl = food.ttl;
				usableMappedId = food.usableMappedId;
			}
		}

		public override Item BuildOriginal() {
			var food = new Food(this);
			return food;
		}
	}

}
