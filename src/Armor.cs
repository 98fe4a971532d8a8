/*
 * Models wearable armor as an Item with a coverage fraction, flat armor points, an optional
 * per-level armor bonus and an optional item-set link. Builder-style setters configure templates,
 * and CopyInto and Clone produce instances from them. JsonArmor carries the numeric fields through
 * save data, and on load the set link is restored from the item template. Wearer-dependent getters
 * combine the fields with item modifiers, the wearer's level and temporary multipliers, and the
 * display methods turn the results into localized text.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

[Serializable]
public class Armor : Item, IShowsItemDetailedInformation, ICanBeSet
{
    /// <summary>
    /// The "_OLD" stat keys label the plain description and tooltip, while the ".item" keys are
    /// appended as suffixes in the detailed information panel.
    /// </summary>
    private static readonly string I18N_ARMOR = "inventory.categories.armor";
    public static readonly string I18N_ARMOR_COVERAGE_OLD = "stat.armorCoverage";
    public static readonly string I18N_ARMOR_POINTS_OLD = "stat.armorPoints";
    public static readonly string I18N_ARMOR_COVERAGE = "stat.armorCoverage.item";
    public static readonly string I18N_ARMOR_POINTS = "stat.armorPoints.item";
    
    /// <summary>
    /// Three text fragments joined around the two per-level numbers to describe the bonus that
    /// grows with the wearer's level.
    /// </summary>
    private static readonly string I18N_ARMOR_LEVEL_WITH_WIELDER_PREFIX = "armor.level.with.wielder.prefix";
    protected static readonly string I18N_ARMOR_LEVEL_WITH_WIELDER_EVERY = "armor.level.with.wielder.every";
    protected static readonly string I18N_ARMOR_LEVEL_WITH_WIELDER_SUFIX = "armor.level.with.wielder.sufix";
    
    /// <summary>
    /// Save-data form of an armor; beyond the base item data it holds only the four numeric armor
    /// fields, not the item-set link.
    /// </summary>
    public class JsonArmor : Item.JsonItem {
        public float coverage;
        public int armorPoints;
        public int numLevelsForArmorPointsIncrease;
        public int armorPointsIncreasePerNumLevels;

        public JsonArmor(Armor armor) : base(armor)
        {
            // A null armor leaves all four fields at zero.
            if (armor != null)
            {
                coverage = armor.coverage;
                armorPoints = armor.armorPoints;
                numLevelsForArmorPointsIncrease = armor.numLevelsForArmorPointsIncrease;
                armorPointsIncreasePerNumLevels = armor.armorPointsIncreasePerNumLevels;
            }
        }

        /// <summary>
        /// Rebuilds a plain Armor through the protected JSON constructor.
        /// </summary>
        public override Item BuildOriginal()
        {
            Armor armor = new Armor(this);
            return armor;
        }
    }

    /// <summary>
    /// Coverage is shown as a percentage and scaled by the wearer's multipliers; a
    /// numLevelsForArmorPointsIncrease of zero or less turns the per-level bonus off.
    /// </summary>
    protected float coverage;
    protected int armorPoints;
    protected int numLevelsForArmorPointsIncrease;
    protected int armorPointsIncreasePerNumLevels;
    
    /// <summary>
    /// Null unless the item belongs to a set, which is what IsItemSet reports.
    /// </summary>
    private ItemSetDescription itemSetDescription;

    public Armor(int itemTemplateId, string i18nKey, ArmorType armorType, string resourceName) : base(itemTemplateId, i18nKey, armorType, resourceName) { }
    
    public Armor()
    {
    }

    protected Armor(JsonArmor jsonArmor) : base(jsonArmor)
    {
        coverage = jsonArmor.coverage;
        armorPoints = jsonArmor.armorPoints;
        numLevelsForArmorPointsIncrease = jsonArmor.numLevelsForArmorPointsIncrease;
        armorPointsIncreasePerNumLevels = jsonArmor.armorPointsIncreasePerNumLevels;
        
        // The set link is not saved, so it is read again from the template that shares this item's
        // template id.
        Item itemTemplate = ItemRepository.GetTemplateById(GetItemTemplateId());
        if (itemTemplate != null)
        {
            itemSetDescription = (itemTemplate as Armor).GetItemSetDescription();
        }
    }
    
    /// <summary>
    /// Also clears both per-level fields, so SetPerLevelArmor has to be called after this method,
    /// not before it.
    /// </summary>
    public Armor SetCoverageAndArmorPoints(float coverage, int armorPoints)
    {
        this.coverage = coverage;
        this.armorPoints = armorPoints;
        this.numLevelsForArmorPointsIncrease = 0;
        this.armorPointsIncreasePerNumLevels = 0;
        return this;
    }

    public Armor SetPerLevelArmor(int numLevelsForArmorPointsIncrease, int armorPointsIncreasePerNumLevels)
    {
        this.numLevelsForArmorPointsIncrease = numLevelsForArmorPointsIncrease;
        this.armorPointsIncreasePerNumLevels = armorPointsIncreasePerNumLevels;
        return this;
    }

    public Armor SetAsItemSet(ItemSetDescription itemSetDescription)
    {
        this.itemSetDescription = itemSetDescription;
        return this;
    }

    public ItemSetDescription GetItemSetDescription()
    {
        return itemSetDescription;
    }

    public bool IsItemSet()
    {
        return itemSetDescription != null;
    }

    public override bool IsEquipable()
    {
        return true;
    }
    
    /// <summary>
    /// With a wearer, the stored coverage is scaled by the combined value of the wearer's temporary
    /// coverage multipliers; without a wearer the raw value is returned.
    /// </summary>
    public float GetCoverage(Entity wearer)
    {
        if (wearer != null)
        {
            float valueToMultiply = ModifiersUtils.GetValueToMultiply(wearer, wearer.GetTemporalModifiers(TemporalModifierType.ChangeItemArmorCoverageMultiplicative));
            return coverage * valueToMultiply;
        }
	    return coverage;
    }

    /// <summary>
    /// Grants armorPointsIncreasePerNumLevels for every full block of
    /// numLevelsForArmorPointsIncrease owner levels, using integer division. For example, 2 points
    /// every 5 levels at level 12 gives 12 / 5 = 2 blocks, so 4 points. A block size of zero or
    /// less returns 0 without dividing.
    /// </summary>
    public int GetAdditionalPerLevelArmor(Entity armorOwner)
    {
        if (numLevelsForArmorPointsIncrease > 0)
	    {
	        int numArmorIncrease = armorOwner.level / numLevelsForArmorPointsIncrease;
	        return numArmorIncrease * armorPointsIncreasePerNumLevels;
	    }
        return 0;
    }

    public int GetBaseItemArmorPoints(Entity wearer)
    {
        return armorPoints + GetAdditionalPerLevelArmor(wearer);
    }

    /// <summary>
    /// Adds the ArmorAmount modifier value, if the item has one, to the base and per-level armor,
    /// then scales the sum by the wearer's temporary armor multipliers and rounds up. For example,
    /// 10 base, 4 per-level and 3 from the modifier give 17, and a 1.1 multiplier gives 18.7,
    /// returned as 19. With no wearer the sum is returned unchanged.
    /// </summary>
    public int GetArmorPoints(Entity wearer)
    {
        int armorValueToAdd = 0;
        if (modifiersByType.ContainsKey(ItemModifierTemplate.ModifierType.ArmorAmount))
        {
            ArmorItemModifier bleedingDamage = modifiersByType[ItemModifierTemplate.ModifierType.ArmorAmount] as ArmorItemModifier;
            armorValueToAdd += bleedingDamage.GetValue(wearer, this);
        }
        
	    int value = GetBaseItemArmorPoints(wearer) + armorValueToAdd;

	    if (wearer != null)
        {
             float valueToMultiply = ModifiersUtils.GetValueToMultiply(wearer, wearer.GetTemporalModifiers(TemporalModifierType.ChangeItemArmorValueMultiplicative));
             return Mathf.CeilToInt(value * valueToMultiply);
        }
        return Mathf.CeilToInt(value);
    }

    /// <summary>
    /// The recipient must be an Armor. Copies the armor fields and the set link, then lets the base
    /// class copy the shared item data; each subclass checks its own type and then calls this
    /// method.
    /// </summary>
    public override void CopyInto(Item recipient)
    {
        Armor armorRecipient = recipient as Armor;
        if (armorRecipient == null)
        {
            throw new ArgumentException("target is not an Armor");
        }
        
        armorRecipient.coverage = coverage;
        armorRecipient.armorPoints = armorPoints;
        armorRecipient.numLevelsForArmorPointsIncrease = numLevelsForArmorPointsIncrease;
        armorRecipient.armorPointsIncreasePerNumLevels = armorPointsIncreasePerNumLevels;

        armorRecipient.itemSetDescription = itemSetDescription;
        
        base.CopyInto(armorRecipient);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonArmor jsonArmor = new JsonArmor(this);
        return jsonArmor;
    }

    /// <summary>
    /// Unique artefacts show only their name. Other armor adds a second line with the stored
    /// coverage and armor points, not the wearer-adjusted values.
    /// </summary>
    public override string GetTranslatedName()
    {
        if (IsArtefact() && IsUnique())
        {
            return GetItemNameOnly();
        }
        string stats = "[" + TranslateUtils.FormatAsPercentage(coverage) + ", " + armorPoints + "]";
        string itemName = GetItemNameOnly() + "\n" + stats;
        itemName = AddEnchantedInitialIfNeeded(itemName);
        return itemName;
    }

    /// <summary>
    /// Builds the text from the base description, the stored coverage and points under the older
    /// stat keys, any translated modifiers, and the weight.
    /// </summary>
    public override string GetTranslatedDescription()
    {
        string description = base.GetTranslatedBaseDescription();
        description += "\n\n";
        description += LanguageManager.Instance.GetTextValue(I18N_ARMOR_COVERAGE_OLD) + " " + TranslateUtils.FormatAsPercentage(coverage);
        description += "\n";
        description += LanguageManager.Instance.GetTextValue(I18N_ARMOR_POINTS_OLD) + " " + armorPoints;
        description += "\n\n";
        
        if (!GetTranslatedModifiers().Equals(string.Empty))
        {
            description += GetTranslatedModifiers() + "\n";
        }
        
        description += GetTranslatedWeight();

        return description;
    }

    /// <summary>
    /// Fills the detailed panel with values computed for the current player, unlike the name,
    /// description and tooltip, which show the stored values.
    /// </summary>
    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        uiItemDetailedInformation.itemCategory.text = LanguageManager.Instance.GetTextValue(I18N_ARMOR);
        uiItemDetailedInformation.itemSubCategory.text =
            LanguageManager.Instance.GetTextValue(ItemType.I18N_ITEM_SUBTYPE_PREFIX + itemType.GetId().ToString());
        
        uiItemDetailedInformation.AddRegularInformation(TranslateUtils.FormatAsPercentage(GetCoverage(GameManager.instance.player)) + LanguageManager.Instance.GetTextValue(I18N_ARMOR_COVERAGE));
        uiItemDetailedInformation.AddRegularInformation(GetArmorPoints(GameManager.instance.player) + LanguageManager.Instance.GetTextValue(I18N_ARMOR_POINTS));
        // Shown only while the per-level bonus is active. With 2 points every 5 levels, the line
        // reads: prefix, "2", every-fragment, "5", suffix.
        if (numLevelsForArmorPointsIncrease > 0)
        {
            uiItemDetailedInformation.AddToAdditionalModifier(LanguageManager.Instance.GetTextValue(I18N_ARMOR_LEVEL_WITH_WIELDER_PREFIX) + armorPointsIncreasePerNumLevels +
                                                              LanguageManager.Instance.GetTextValue(I18N_ARMOR_LEVEL_WITH_WIELDER_EVERY) + numLevelsForArmorPointsIncrease +
                                                              LanguageManager.Instance.GetTextValue(I18N_ARMOR_LEVEL_WITH_WIELDER_SUFIX));
        }
        
        // The set handed to the shared modifier display contains ChangeFlatDamage as its only
        // modifier type.
        SetUpAdditionModifiersInformation(uiItemDetailedInformation, new HashSet<ItemModifierTemplate.ModifierType>() {
            ItemModifierTemplate.ModifierType.ChangeFlatDamage
        });
    }

    public override string GetToolTip()
    {
        string tooltip = base.GetToolTip();

        tooltip += "\n\n";
        tooltip += LanguageManager.Instance.GetTextValue(I18N_ARMOR_COVERAGE_OLD) + " " + TranslateUtils.FormatAsPercentage(coverage);
        tooltip += "\n";
        tooltip += LanguageManager.Instance.GetTextValue(I18N_ARMOR_POINTS_OLD) + " " + armorPoints;
        tooltip += "\n\n";
        
        if (!GetTranslatedModifiers().Equals(string.Empty))
        {
            tooltip += GetTranslatedModifiers() + "\n";
        }
        
        // Drops the last two characters before the weight is appended. With no modifiers those are
        // the two line breaks added after the armor points, so the weight lands on the next line.
        tooltip = tooltip.Remove(tooltip.Length - 2);
        tooltip += "\n" + GetTranslatedWeight();
        
        return tooltip;
    }
}
