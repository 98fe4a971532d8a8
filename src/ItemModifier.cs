/*
 * Serves as the base for every item modifier. It holds the type, id, level and set id, and defines
 * equality by id. It routes equip, unequip, hit and tooltip calls to virtual hooks that subclasses
 * override. The two-argument OnEquip and OnUnEquip forward with isSetModifier false, so subclasses
 * override only the three-argument forms. Static arrays list the modifier types allowed for each
 * kind of item, and each subclass must supply a translated description and a gold value.
 */
using UnityEngine;

/// <summary>
/// Parent class for all modifiers on items.
/// </summary>
public abstract class ItemModifier : IHasTooltip {
	
    /// <summary>
    /// These are the allowed modifier types for each weapon category. The ranged and dagger lists
    /// add the critical types to the weapon list, and daggers also add mana burn.
    /// </summary>
    public static readonly ItemModifierTemplate.ModifierType[] WEAPON_MOD_TYPES = { ItemModifierTemplate.ModifierType.ChangeFlatDamage, ItemModifierTemplate.ModifierType.FlatToHitModifier, ItemModifierTemplate.ModifierType.StunEnemy };
    public static readonly ItemModifierTemplate.ModifierType[] STAFFS_MOD_TYPES = { ItemModifierTemplate.ModifierType.ChangeIntelligenceEffect, ItemModifierTemplate.ModifierType.ChangeSpellPowerEffect};
    public static readonly ItemModifierTemplate.ModifierType[] RANGED_MOD_TYPES = { ItemModifierTemplate.ModifierType.ChangeFlatDamage, ItemModifierTemplate.ModifierType.FlatToHitModifier, ItemModifierTemplate.ModifierType.StunEnemy, ItemModifierTemplate.ModifierType.CriticalChance, ItemModifierTemplate.ModifierType.CriticalDamage };
    public static readonly ItemModifierTemplate.ModifierType[] DAGGER_MOD_TYPES = {ItemModifierTemplate.ModifierType.ChangeFlatDamage, ItemModifierTemplate.ModifierType.FlatToHitModifier, ItemModifierTemplate.ModifierType.StunEnemy, ItemModifierTemplate.ModifierType.CriticalChance, ItemModifierTemplate.ModifierType.CriticalDamage, ItemModifierTemplate.ModifierType.ManaBurnEffect};
	
	/// <summary>
	/// These are the armor and shield lists, and all four include ArmorAmount. Only the light list
	/// uses ChangeGreaterResistance instead of ChangeResistance, and only shields get
	/// FlatBlockAmount and ReturnDamageOnBlock.
	/// </summary>
	public static readonly ItemModifierTemplate.ModifierType[] HEAVY_ARMOR_MOD_TYPES = {ItemModifierTemplate.ModifierType.ChangeStrenghtEffect, ItemModifierTemplate.ModifierType.ChangeConstitutionEffect, ItemModifierTemplate.ModifierType.ChangeFateEffect, ItemModifierTemplate.ModifierType.ItemWeightChange, ItemModifierTemplate.ModifierType.ChangeResistance, ItemModifierTemplate.ModifierType.ChangeXP, ItemModifierTemplate.ModifierType.ArmorAmount };
	public static readonly ItemModifierTemplate.ModifierType[] SHIELD_MOD_TYPES = {ItemModifierTemplate.ModifierType.ChangeStrenghtEffect, ItemModifierTemplate.ModifierType.ChangeConstitutionEffect, ItemModifierTemplate.ModifierType.ItemWeightChange, ItemModifierTemplate.ModifierType.ChangeResistance, ItemModifierTemplate.ModifierType.FlatBlockAmount, ItemModifierTemplate.ModifierType.ArmorAmount, ItemModifierTemplate.ModifierType.ReturnDamageOnBlock};
	public static readonly ItemModifierTemplate.ModifierType[] MEDIUM_ARMOR_MOD_TYPES = {ItemModifierTemplate.ModifierType.ChangeAgilityEffect, ItemModifierTemplate.ModifierType.ChangePerceptionEffect, ItemModifierTemplate.ModifierType.ChangeFateEffect, ItemModifierTemplate.ModifierType.ItemWeightChange, ItemModifierTemplate.ModifierType.ChangeResistance, ItemModifierTemplate.ModifierType.ChangeXP, ItemModifierTemplate.ModifierType.ArmorAmount};
	public static readonly ItemModifierTemplate.ModifierType[] LIGHT_MOD_TYPES = {ItemModifierTemplate.ModifierType.ChangeIntelligenceEffect, ItemModifierTemplate.ModifierType.ChangePerceptionEffect, ItemModifierTemplate.ModifierType.ChangeSpellPowerEffect, ItemModifierTemplate.ModifierType.ChangeFateEffect, ItemModifierTemplate.ModifierType.ChangeGreaterResistance, ItemModifierTemplate.ModifierType.ChangeXP, ItemModifierTemplate.ModifierType.ArmorAmount};

	protected ItemModifierTemplate.ModifierType itemModifierType;
	protected int id;
	protected int modifierLevel;
	/// <summary>
	/// Starts at 0 in the full constructor and is changed only by SetAsSetModifier.
	/// </summary>
	protected int uniqueSetModifierItemId;

	/// <summary>
	/// Leaves every field at its default: the enum's zero value for the type, and id and level 0.
	/// ReturnDamageOnBlockItemModifier uses it for its parameterless constructor.
	/// </summary>
	protected ItemModifier(){}
	
	protected ItemModifier( int id, ItemModifierTemplate.ModifierType itemModifierType, int modifierLevel ) {
		this.itemModifierType = itemModifierType;
		this.id = id;
		this.modifierLevel = modifierLevel;
		this.uniqueSetModifierItemId = 0;
	}

	public ItemModifierTemplate.ModifierType GetModifierType() {
		return itemModifierType;
	}

	public int GetModifierLevel() {
		return modifierLevel;
	}

	public int GetId() {
		return id;
	}

	// Modifiers are equal when they have the same id
	public override bool Equals( object obj ) {
		// Only the id is compared, so modifiers of different classes or levels that share an id
		// are equal. GetHashCode hashes that same id, which keeps hash sets and dictionaries
		// consistent with this.
		return obj is ItemModifier && id == (obj as ItemModifier).id;
	}

	public override int GetHashCode() {
		return id.GetHashCode();
	}

	/// <summary>
	/// Convenience overload for equips outside a set; it forwards with isSetModifier false.
	/// </summary>
	public void OnEquip( Item i, Entity e )	{
		this.OnEquip( i, e, false );
	}
	
	public virtual void OnEquip(Item i, Entity e, bool isSetModifier){}
	
	public virtual void OnUnEquip(Item i, Entity e, bool isSetModifier){}

	public void OnUnEquip(Item i, Entity e)	{
		this.OnUnEquip( i, e, false );		
	}

	// Called when the item which contains this modifier hits another entity
	public virtual void OnHit(Entity itemOwner, Entity target){}

	/// <summary>
	/// This is the IHasTooltip entry point. The cast makes any non-Item argument reach the Item
	/// overload as null.
	/// </summary>
	public virtual string GetToolTip(object toolTipObject) {
		return this.GetToolTip( toolTipObject as Item );
	}

	// Gets a string representing what this modifier does in english
	public abstract string GetTranslatedDescription(Item gearPiece);
	
	/// <summary>
	/// By default the tooltip is the translated description; crit and to-hit modifiers override it.
	/// </summary>
	public virtual string GetToolTip(Item gearPiece){
		return this.GetTranslatedDescription (gearPiece);
	}

    /// <summary>
    /// Returns this so the call can be chained after construction.
    /// </summary>
    public ItemModifier SetAsSetModifier(int uniqueSetModifierItemId)
		{
			this.uniqueSetModifierItemId = uniqueSetModifierItemId;
			return this;
		}

    /// <summary>
    /// This modifier's contribution to the item's price in gold; subclasses compute it from their
    /// own values.
    /// </summary>
    public abstract int GetGoldValue();
}
