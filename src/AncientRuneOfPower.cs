/*
 * Models a rune item that keeps no state of its own beyond Item. It is sorted under gems and
 * runes, but its detail panel labels it as special currency. Cloning goes through DeepCopy and
 * CopyInto. Saving goes through JsonAncientRuneOfPower, whose BuildOriginal rebuilds the rune with
 * the JSON constructor, so both paths rest entirely on the base Item fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AncientRuneOfPower : Item, ICraftable, IDraggable {

	private static readonly string I18N_SPECIAL_CURRENCY = "category.special.currency";

	public AncientRuneOfPower(int itemTemplateId, string i18nKey, string resourceName) : base(itemTemplateId, i18nKey, ItemType.GemsAndRunes, resourceName) { }

	public AncientRuneOfPower() {}

	public AncientRuneOfPower(JsonAncientRuneOfPower jsonAncientRuneOfPower) : base(jsonAncientRuneOfPower) { }

	/// <summary>
	/// Throws ArgumentException for any recipient that is not a rune. The rune has no fields of its
	/// own, so the base copy does all the work.
	/// </summary>
	public override void CopyInto(Item recipient) {
		AncientRuneOfPower targetItem = recipient as AncientRuneOfPower;
		if (targetItem == null) {
			throw new ArgumentException("target is not a AncientRuneOfPower");
		}
		base.CopyInto(targetItem);
	}

	public override Item Clone() {
		return DeepCopy(this);
	}

	public override ISmartJson<Item> GetJson() {
		JsonAncientRuneOfPower json = new JsonAncientRuneOfPower(this);
		return json;
	}

	public Sprite GetIcon() {
		return GetSprite();
	}
	
	/// <summary>
	/// Unlike keys and mana gems, the name gets no enchanted initial added.
	/// </summary>
	public override string GetTranslatedName() {
		return GetItemNameOnly();
	}

	/// <summary>
	/// Sets both category labels directly instead of calling the base setup, then shows the base
	/// description in the gold level-up colour. The empty set passed last excludes no modifier
	/// types.
	/// </summary>
	public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation) {
		uiItemDetailedInformation.itemSubCategory.text = itemType.GetTranslatedName();
		uiItemDetailedInformation.itemCategory.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SPECIAL_CURRENCY);
		uiItemDetailedInformation.AddRegularInformation(GetTranslatedBaseDescription(), ColorUtils.GoldLevelUp);
		SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>());
	}
	
	public override string GetTranslatedDescription() {
		string description = GetTranslatedBaseDescription();
		description += GetTranslatedModifiers();
		description += GetTranslatedWeight();
		return description;
	}

	public override string GetToolTip() {
		string toolTip = GetTranslatedName() + "\n\n";
		toolTip += GetTranslatedDescription();
		return toolTip;
	}

	public class JsonAncientRuneOfPower: Item.JsonItem {

		public JsonAncientRuneOfPower(AncientRuneOfPower ancientRuneOfPower) : base(ancientRuneOfPower) { }

		public override Item BuildOriginal() {
			AncientRuneOfPower ancientRuneOfPower = new AncientRuneOfPower(this);
			return ancientRuneOfPower;
		}
	}

	
}
