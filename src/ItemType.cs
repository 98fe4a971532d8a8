/*
 * Defines the item categories as static instances, each with an id, display name, resource folder,
 * allowed equipment slot groups and a weight for random generation. Every constructor call
 * registers the instance in the static byId map and, when generable, in generableItems, so the
 * static constructor fills the whole registry and a repeated id throws. bodyPartsUsed lists
 * alternative slot groups; the constructor maps each slot to its group so GetBodyPartsFor tells
 * which slots an item occupies together. Sound clips are loaded lazily from Resources with a
 * generic fallback and cached per instance. Equality and hashing use only the id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ItemType : IWeightedRandomItem
{
	/// <summary>
	/// Member names double as resource and localization keys, since concatenating an id with a
	/// string yields its name: Id.Shield gives "Audio/ItemTypes/EquipSounds/Shield" and
	/// "item.subcategory.Shield". Renaming a member changes those keys.
	/// </summary>
	[Serializable]
	public enum Id
	{
		OneHandedWeapon,
		RangedWeapon,
		Potion,
		Tool,
		Shield,
		BodyArmor,
		HeadGear,
		Hands,
		Wrist,
		Shoulders,
		Legs,
		Feet,
		Waist,
		Coins,
		EntityAtack,
		Nothing,
		Ammo,
		TwoHandedWeapon,
		TrapWeapon,
		Wand,
		GemsAndRunes,
		Food,
		Key,
		Scroll,
		Ring,
		Staff,
		SpellBook
	}

	public static readonly string I18N_ITEM_SUBTYPE_PREFIX;

	public static readonly ItemType OneHandedWeapon;

	public static readonly ItemType TwoHandedWeapon;

	public static readonly ItemType RangedWeapon;

	public static readonly ItemType Potion;

	public static readonly ItemType Coins;

	public static readonly ItemType Tool;

	public static readonly ItemType Ammo;

	public static readonly ItemType Wand;

	public static readonly ItemType Scroll;

	public static readonly ItemType GemsAndRunes;

	public static readonly ItemType SpellBook;

	public static readonly ItemType Food;

	public static readonly ItemType Key;

	public static readonly ItemType Ring;

	public static readonly ItemType Shield;

	public static readonly ItemType BodyArmor;

	public static readonly ItemType HeadGear;

	public static readonly ItemType Hands;

	public static readonly ItemType Wrists;

	public static readonly ItemType Shoulders;

	public static readonly ItemType Legs;

	public static readonly ItemType Feet;

	public static readonly ItemType Waist;

	public static readonly ItemType EntityAtack;

	public static readonly ItemType TrapWeapon;

	public static readonly ItemType Staff;

	public static readonly ItemType Nothing;

	private static readonly string SPECIFIC_PICK_UP_SOUND_LOCATION_PREFIX;

	private static readonly string GENERIC_PICK_UP_SOUND_LOCATION;

	private static readonly string SPECIFIC_EQUIP_SOUND_LOCATION_PREFIX;

	private static readonly string GENERIC_EQUIP_SOUND_LOCATION;

	private static readonly string SPECIFIC_UNEQUIP_SOUND_LOCATION_PREFIX;

	private static readonly string GENERIC_UNEQUIP_SOUND_LOCATION;

	private static readonly int DEFAULT_DISTRIBUTION_WEIGHT;

	private static readonly string I18N_ITEM_SUB_CATEGORY;

	public static readonly ItemType[] ARMOR_ITEM_TYPES;

	public static readonly ItemType[] WEAPON_ITEM_TYPES;

	private static readonly string I18N_DEFAULT_INVENTORY_ACTION_TOOLTIP_TEXT;

	/// <summary>
	/// Created lazily in the constructor because the first instances are built inside the static
	/// constructor while this field is still null.
	/// </summary>
	protected static Dictionary<Id, ItemType> byId;

	protected static List<ItemType> generableItems;

	/// <summary>
	/// Created together with generableItems but filled only through SetAsGenerableUniqueItemType.
	/// </summary>
	protected static List<ItemType> generableUniqueItems;

	protected AudioClip specificPickUpSound;

	protected AudioClip equipSound;

	protected AudioClip unEquipSound;

	/// <summary>
	/// Maps each slot to the group it belongs to; e.g. for TwoHandedWeapon LeftHand maps to
	/// {RightHand, LeftHand}.
	/// </summary>
	protected Dictionary<BodyPart, BodyPart[]> linkedBodyParts;

	private readonly string name;

	private readonly Id id;

	private readonly BodyPart[][] bodyPartsUsed;

	/// <summary>
	/// Union of the slots across all alternative groups.
	/// </summary>
	private readonly HashSet<BodyPart> allPossibleBodyPartsUsed;

	private int distributionWeight;

	public readonly string resourceLocation;

	static ItemType()
	{
		I18N_ITEM_SUBTYPE_PREFIX = "inventory.subcategory.";
		// Each instance gets its weight from the chained SetDistributionWeight;
		// DEFAULT_DISTRIBUTION_WEIGHT is assigned further down, so the constructor stores 0 here.
		// Four single-slot groups let a one-handed weapon go in either hand or either offset slot.
		OneHandedWeapon = new ItemType(Id.OneHandedWeapon, "OneHandedWeapon", "Items/Weapons/", new BodyPart[4][]
		{
			new BodyPart[1] { BodyPart.RightHand },
			new BodyPart[1] { BodyPart.LeftHand },
			new BodyPart[1] { BodyPart.RightHandOffSet },
			new BodyPart[1] { BodyPart.LeftHandOffset }
		}).SetDistributionWeight(290);
		// Two-slot groups: a two-handed weapon occupies both hands together, or both offset slots
		// together.
		TwoHandedWeapon = new ItemType(Id.TwoHandedWeapon, "TwoHandedWeapon", "Items/Weapons/", new BodyPart[2][]
		{
			new BodyPart[2]
			{
				BodyPart.RightHand,
				BodyPart.LeftHand
			},
			new BodyPart[2]
			{
				BodyPart.RightHandOffSet,
				BodyPart.LeftHandOffset
			}
		}).SetDistributionWeight(135);
		RangedWeapon = new ItemType(Id.RangedWeapon, "RangedWeapons", "Items/RangedWeapons/", new BodyPart[2][]
		{
			new BodyPart[2]
			{
				BodyPart.RightHand,
				BodyPart.LeftHand
			},
			new BodyPart[2]
			{
				BodyPart.RightHandOffSet,
				BodyPart.LeftHandOffset
			}
		}).SetDistributionWeight(165);
		Potion = new ItemType(Id.Potion, "Potions", "Items/Potions/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(2000);
		Coins = new ItemType(Id.Coins, "Coins", "Items/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(1250);
		Tool = new ItemType(Id.Tool, "Tool", "Items/Tools/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Tool }
		}).SetDistributionWeight(55);
		Ammo = new ItemType(Id.Ammo, "Ammo", "Items/Ammo/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Ammo }
		}).SetDistributionWeight(650);
		Wand = new ItemType(Id.Wand, "Wands", "Items/Wands/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(195);
		Scroll = new ItemType(Id.Scroll, "Scrolls", "Items/Scrolls/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(390);
		GemsAndRunes = new ItemType(Id.GemsAndRunes, "GemsAndRunes", "Items/GemsAndRunes/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(160);
		SpellBook = new ItemType(Id.SpellBook, "SpellBooks", "Items/SpellBooks/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(35);
		Food = new ItemType(Id.Food, "Food", "Items/Food/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(650);
		Key = new ItemType(Id.Key, "Keys", "Items/Keys/", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(163);
		Ring = new ItemType(Id.Ring, "Rings", "Items/Rings/", new BodyPart[10][]
		{
			new BodyPart[1] { BodyPart.Finger1 },
			new BodyPart[1] { BodyPart.Finger2 },
			new BodyPart[1] { BodyPart.Finger3 },
			new BodyPart[1] { BodyPart.Finger4 },
			new BodyPart[1] { BodyPart.Finger5 },
			new BodyPart[1] { BodyPart.Finger6 },
			new BodyPart[1] { BodyPart.Finger7 },
			new BodyPart[1] { BodyPart.Finger8 },
			new BodyPart[1] { BodyPart.Finger9 },
			new BodyPart[1] { BodyPart.Finger10 }
		}).SetDistributionWeight(100);
		// An ArmorType with coverage 0.2, limited to the left hand or its offset slot.
		Shield = new ArmorType(Id.Shield, "Shields", "Items/Shields/", 0.2f, new BodyPart[2][]
		{
			new BodyPart[1] { BodyPart.LeftHand },
			new BodyPart[1] { BodyPart.LeftHandOffset }
		}).SetDistributionWeight(145);
		BodyArmor = new ArmorType(Id.BodyArmor, "BodyArmor", "Items/BodyArmor/", 0.15f, new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Body }
		}).SetDistributionWeight(110);
		HeadGear = new ArmorType(Id.HeadGear, "HeadGear", "Items/HeadGear/", 0.12f, new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Head }
		}).SetDistributionWeight(110);
		Hands = new ArmorType(Id.Hands, "Hands", "Items/Hands/", 0.07f, new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Hands }
		}).SetDistributionWeight(110);
		Wrists = new ArmorType(Id.Wrist, "Wrists", "Items/Wrists/", 0.07f, new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Wrists }
		}).SetDistributionWeight(110);
		Shoulders = new ArmorType(Id.Shoulders, "Shoulders", "Items/Shoulders/", 0.07f, new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Shoulders }
		}).SetDistributionWeight(110);
		Legs = new ArmorType(Id.Legs, "Legs", "Items/Legs/", 0.07f, new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Legs }
		}).SetDistributionWeight(110);
		Feet = new ArmorType(Id.Feet, "Feet", "Items/Feet/", 0.07f, new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Feet }
		}).SetDistributionWeight(110);
		Waist = new ArmorType(Id.Waist, "Waist", "Items/Waist/", 0.03f, new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.Waist }
		}).SetDistributionWeight(100);
		// EntityAtack, TrapWeapon and Nothing go through the public constructor: null resource
		// folder, kept out of generableItems, weight 0.
		EntityAtack = new ItemType(Id.EntityAtack, "MonsterAtack", new BodyPart[2][]
		{
			new BodyPart[1] { BodyPart.RightHand },
			new BodyPart[1] { BodyPart.LeftHand }
		}).SetDistributionWeight(0);
		TrapWeapon = new ItemType(Id.TrapWeapon, "TrapWeapon", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(0);
		Staff = new ItemType(Id.Staff, "Staff", "Items/Staffs/", new BodyPart[2][]
		{
			new BodyPart[2]
			{
				BodyPart.RightHand,
				BodyPart.LeftHand
			},
			new BodyPart[2]
			{
				BodyPart.RightHandOffSet,
				BodyPart.LeftHandOffset
			}
		}).SetDistributionWeight(60);
		Nothing = new ItemType(Id.Nothing, "Nothing", new BodyPart[1][]
		{
			new BodyPart[1] { BodyPart.None }
		}).SetDistributionWeight(0);
		SPECIFIC_PICK_UP_SOUND_LOCATION_PREFIX = "Audio/ItemTypes/PickUpSounds/";
		GENERIC_PICK_UP_SOUND_LOCATION = "Audio/ItemTypes/GenericPickup";
		SPECIFIC_EQUIP_SOUND_LOCATION_PREFIX = "Audio/ItemTypes/EquipSounds/";
		GENERIC_EQUIP_SOUND_LOCATION = "Audio/ItemTypes/GenericEquip";
		SPECIFIC_UNEQUIP_SOUND_LOCATION_PREFIX = "Audio/ItemTypes/UnEquipSounds/";
		GENERIC_UNEQUIP_SOUND_LOCATION = "Audio/ItemTypes/GenericUnEquip";
		// Assigned after the instances above, so it applies only to instances constructed after
		// this point.
		DEFAULT_DISTRIBUTION_WEIGHT = 100;
		I18N_ITEM_SUB_CATEGORY = "item.subcategory.";
		// Built after the instances so the arrays hold them; moving these lines above the
		// instances would fill them with nulls.
		ARMOR_ITEM_TYPES = new ItemType[10] { Shield, BodyArmor, HeadGear, Hands, Wrists, Shoulders, Legs, Feet, Waist, Ring };
		WEAPON_ITEM_TYPES = new ItemType[4] { TwoHandedWeapon, OneHandedWeapon, RangedWeapon, Staff };
		I18N_DEFAULT_INVENTORY_ACTION_TOOLTIP_TEXT = "default.inventory.action.tooltip.text.";
	}

	protected ItemType(Id id, string name, string resourceLocation, BodyPart[][] bodyPartsUsed)
		: this(id, name, resourceLocation, bodyPartsUsed, true)
	{
	}

	protected ItemType(Id id, string name, string resourceLocation, BodyPart[][] bodyPartsUsed, bool canBeGenerated)
	{
		this.id = id;
		this.name = name;
		this.resourceLocation = resourceLocation;
		this.bodyPartsUsed = bodyPartsUsed;
		if (byId == null)
		{
			byId = new Dictionary<Id, ItemType>();
		}
		// Dictionary.Add throws ArgumentException on a repeated id, so each Id can be constructed
		// only once.
		byId.Add(id, this);
		if (canBeGenerated)
		{
			// Both lists are created together the first time a generable type is built.
			if (generableItems == null || generableUniqueItems == null)
			{
				generableItems = new List<ItemType>();
				generableUniqueItems = new List<ItemType>();
			}
			generableItems.Add(this);
		}
		linkedBodyParts = new Dictionary<BodyPart, BodyPart[]>();
		allPossibleBodyPartsUsed = new HashSet<BodyPart>();
		foreach (BodyPart[] arrayBodyPart in bodyPartsUsed)
		{
			foreach (BodyPart key in arrayBodyPart)
			{
				// A slot listed in two groups of the same type makes this Add throw
				// ArgumentException.
				linkedBodyParts.Add(key, arrayBodyPart);
				allPossibleBodyPartsUsed.Add(key);
			}
		}
		distributionWeight = DEFAULT_DISTRIBUTION_WEIGHT;
	}

	/// <summary>
	/// Entry point for non-generable types: resourceLocation is null and the type stays out of
	/// generableItems.
	/// </summary>
	public ItemType(Id id, string name, BodyPart[][] bodyPartsUsed)
		: this(id, name, null, bodyPartsUsed, false)
	{
	}

	public AudioClip GetEquipAudioClip()
	{
		// Loads once and caches: first the id-specific clip, e.g.
		// "Audio/ItemTypes/EquipSounds/Shield", then the generic one. Resources.Load returns null
		// for a missing asset, so if both are missing the field stays null and the lookup repeats
		// on the next call.
		if (equipSound == null)
		{
			equipSound = Resources.Load<AudioClip>(SPECIFIC_EQUIP_SOUND_LOCATION_PREFIX + id);
			if (equipSound == null)
			{
				equipSound = Resources.Load<AudioClip>(GENERIC_EQUIP_SOUND_LOCATION);
			}
		}
		return equipSound;
	}

	public AudioClip GetUnEquipAudioClip()
	{
		// Same lazy lookup as GetEquipAudioClip, using the unequip folders.
		if (unEquipSound == null)
		{
			unEquipSound = Resources.Load<AudioClip>(SPECIFIC_UNEQUIP_SOUND_LOCATION_PREFIX + id);
			if (unEquipSound == null)
			{
				unEquipSound = Resources.Load<AudioClip>(GENERIC_UNEQUIP_SOUND_LOCATION);
			}
		}
		return unEquipSound;
	}

	public AudioClip GetPickUpAudioClip()
	{
		// Same lazy lookup as GetEquipAudioClip, using the pick-up folders.
		if (specificPickUpSound == null)
		{
			specificPickUpSound = Resources.Load<AudioClip>(SPECIFIC_PICK_UP_SOUND_LOCATION_PREFIX + id);
			if (specificPickUpSound == null)
			{
				specificPickUpSound = Resources.Load<AudioClip>(GENERIC_PICK_UP_SOUND_LOCATION);
			}
		}
		return specificPickUpSound;
	}

	/// <summary>
	/// Returns this so the call can be chained onto a constructor in the static initializer.
	/// </summary>
	public ItemType SetDistributionWeight(int distributionWeight)
	{
		this.distributionWeight = distributionWeight;
		return this;
	}

	public static List<ItemType> GetGeneratedItemTypes()
	{
		return generableItems;
	}

	public static List<ItemType> GetGeneratedUniqueItemTypes()
	{
		return generableUniqueItems;
	}

	public static void SetAsGenerableUniqueItemType(ItemType itemType)
	{
		// Skips types already present, so each type appears at most once in the list.
		if (!generableUniqueItems.Contains(itemType))
		{
			generableUniqueItems.Add(itemType);
		}
	}

	/// <summary>
	/// No level restriction: every level from 0 to int.MaxValue accepts this type.
	/// </summary>
	public int GetMinLevel()
	{
		return 0;
	}

	public int GetMaxLevel()
	{
		return int.MaxValue;
	}

	public int GetDistributionWeight()
	{
		return distributionWeight;
	}

	/// <summary>
	/// Returns the stored array itself, so a caller that changes it changes this type's slot
	/// groups.
	/// </summary>
	public BodyPart[][] GetBodyPartsUsed()
	{
		return bodyPartsUsed;
	}

	public override string ToString()
	{
		return name;
	}

	public string GetTranslatedName()
	{
		// Looks up "item.subcategory." plus the id name in the current SmartLocalization language.
		return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ITEM_SUB_CATEGORY + id);
	}

	public override bool Equals(object obj)
	{
		// Compares only ids, so an ArmorType and an ItemType with the same id are equal;
		// GetHashCode agrees by hashing the id alone.
		return obj is ItemType && ((ItemType)obj).id.Equals(id);
	}

	public override int GetHashCode()
	{
		return id.GetHashCode();
	}

	public static ItemType GetById(Id id)
	{
		// The dictionary indexer throws KeyNotFoundException for an id that was never constructed.
		return byId[id];
	}

	public static List<ItemType> GetListByIds(List<Id> ids)
	{
		List<ItemType> list = new List<ItemType>();
		// Keeps input order and duplicates; an unknown id throws as in GetById.
		foreach (Id id in ids)
		{
			list.Add(byId[id]);
		}
		return list;
	}

	public Id GetId()
	{
		return id;
	}

	public BodyPart[] GetBodyPartsFor(BodyPart specificBodyPart)
	{
		// Returns the whole group the slot belongs to, e.g. RightHandOffSet on Staff gives
		// {RightHandOffSet, LeftHandOffset}; a slot the type cannot use throws
		// KeyNotFoundException.
		return linkedBodyParts[specificBodyPart];
	}

	public HashSet<BodyPart> GetAllPossibleBodyPartsUsed()
	{
		return allPossibleBodyPartsUsed;
	}

	public virtual string GetIventoryTooltip()
	{
		// Returns the localized text for "default.inventory.action.tooltip.text." plus the id name
		// when that key exists, otherwise an empty string; virtual so subclasses can supply their
		// own text.
		string text = I18N_DEFAULT_INVENTORY_ACTION_TOOLTIP_TEXT + id;
		if (SmartLocalization.LanguageManager.Instance.HasKey(text))
		{
			return SmartLocalization.LanguageManager.Instance.GetTextValue(text);
		}
		return string.Empty;
	}
}
