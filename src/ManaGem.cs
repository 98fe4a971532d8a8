/*
 * Represents a gem that restores mana by rolling its recharge dice, and shows that dice range in
 * its name, description and detail panel. CopyInto and JsonManaGem hand the recharge dice array
 * across as the same reference. The usage sounds are loaded once into a static array shared by all
 * gems.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ManaGem : Item, ICraftable, IDraggable {

	private Dice[] rechargeDices;

	private static readonly string SOUND_FOLDER = "Items/GemsAndRunes/Sounds/";
	private static AudioClip[] useGemSounds;

	public ManaGem(int itemTemplateId, string i18nKey, Dice[] rechargeDices, string resourceName) : base(itemTemplateId, i18nKey, ItemType.GemsAndRunes, resourceName) {
		this.rechargeDices = rechargeDices;
	}

	public ManaGem() { }

	public ManaGem(JsonManaGem jsonManaGem) : base(jsonManaGem) {
		rechargeDices = jsonManaGem.rechargeDices;
	}

	public override void CopyInto(Item recipient) {
		ManaGem targetItem = recipient as ManaGem;
		if (targetItem == null) {
			throw new ArgumentException("target is not a ManaGem");
		}
		targetItem.rechargeDices = rechargeDices;
		base.CopyInto(targetItem);
	}

	/// <summary>
	/// Sums one roll of every recharge die and passes the total to the container. The returned
	/// number is whatever RecoverMana reports, which may differ from the rolled total.
	/// </summary>
	public int UseOn(IManaContainer manaContainer) {
		return manaContainer.RecoverMana(Dice.RollSeveral(rechargeDices));
	}

	public override Item Clone() {
		return DeepCopy(this);
	}

	/// <summary>
	/// Loads every clip in the folder on first use and caches the array for all later calls.
	/// </summary>
	public override AudioClip[] GetUsageAudios() {
		if (useGemSounds == null) {
			useGemSounds = Resources.LoadAll<AudioClip>(SOUND_FOLDER);
		}
		return useGemSounds;
	}

	public override ISmartJson<Item> GetJson() {
		JsonManaGem json = new JsonManaGem(this);
		return json;
	}

	public Sprite GetIcon() {
		return GetSprite();
	}

	/// <summary>
	/// The dice are written in parentheses after the name, and the enchanted initial is added to
	/// that whole string.
	/// </summary>
	public override string GetTranslatedName() {
		return AddEnchantedInitialIfNeeded(GetItemNameOnly() + " ( " + Dice.TranslateDices(rechargeDices) + " )");
	}

	/// <summary>
	/// After the base description, appends the lowest and highest possible totals of the recharge
	/// dice, joined by " - " and ended with a period. The empty set excludes no modifier types.
	/// </summary>
	public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation) {
		SetUpBaseItemDetailedInformation(uiItemDetailedInformation);
		uiItemDetailedInformation.itemCategory.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_USABLE);
		uiItemDetailedInformation.AddRegularInformation(GetTranslatedBaseDescription() + Dice.GetMinValuePosible(rechargeDices) + " - " + Dice.GetMaxValuePosible(rechargeDices) + ".");
		SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>());
	}

	public override string GetTranslatedDescription() {
		string description = GetTranslatedBaseDescription() + Dice.TranslateDices(rechargeDices) + ".";
		description += GetTranslatedModifiers();
		description += GetTranslatedWeight();
		return description;
	}

	public override string GetToolTip() {
		string toolTip = GetTranslatedName() + "\n\n";
		toolTip += GetTranslatedDescription();
		return toolTip;
	}

	public class JsonManaGem : Item.JsonItem {
		public Dice[] rechargeDices;

		public JsonManaGem(ManaGem manaGem) : base(manaGem) {
			if (manaGem != null) {
				rechargeDices = manaGem.rechargeDices;
			}
		}

		public override Item BuildOriginal() {
			var manaGem = new ManaGem(this);
			return manaGem;
		}
	}

}
