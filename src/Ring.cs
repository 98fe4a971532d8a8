/*
 * Defines the ring item, an equipable and draggable Item that adds no state of its own, so
 * construction, copying and naming rest on Item. It also holds static lists of modifier types
 * grouped by ring material and grade. Saving goes through the nested JsonRing: GetJson wraps the
 * Ring, and BuildOriginal turns the data back into a new Ring, so both must change together if
 * fields are ever added.
 */
using System;
using UnityEngine.Assertions;

[Serializable]
public class Ring : Item, IDraggable {

    /// <summary>
    /// Each array lists the modifier types for one ring kind; readonly fixes only the array
    /// reference, so any caller can still overwrite elements in place.
    /// </summary>
    public static readonly ItemModifierTemplate.ModifierType[] WOODEN_RING_MODIFIERS = { ItemModifierTemplate.ModifierType.ChangeMaxHP, ItemModifierTemplate.ModifierType.ChangeMaxMP};
    public static readonly ItemModifierTemplate.ModifierType[] COMMON_GOLD_RING_MODIFIERS = { ItemModifierTemplate.ModifierType.ChangeAgilityEffect, ItemModifierTemplate.ModifierType.ChangeConstitutionEffect, ItemModifierTemplate.ModifierType.ChangeIntelligenceEffect, ItemModifierTemplate.ModifierType.ChangeSpellPowerEffect, ItemModifierTemplate.ModifierType.ChangeStrenghtEffect, ItemModifierTemplate.ModifierType.ChangePerceptionEffect };
    /// <summary>
    /// Same six stat effects as COMMON_GOLD_RING_MODIFIERS plus ChangeFateEffect, giving seven
    /// entries.
    /// </summary>
    public static readonly ItemModifierTemplate.ModifierType[] GREATER_GOLD_RING_MODIFIERS = { ItemModifierTemplate.ModifierType.ChangeAgilityEffect, ItemModifierTemplate.ModifierType.ChangeConstitutionEffect, ItemModifierTemplate.ModifierType.ChangeIntelligenceEffect, ItemModifierTemplate.ModifierType.ChangeSpellPowerEffect, ItemModifierTemplate.ModifierType.ChangeStrenghtEffect, ItemModifierTemplate.ModifierType.ChangePerceptionEffect, ItemModifierTemplate.ModifierType.ChangeFateEffect };
    public static readonly ItemModifierTemplate.ModifierType[] COMMON_COPPER_RING_MODIFIERS = { ItemModifierTemplate.ModifierType.ChangeFoodConsumption, ItemModifierTemplate.ModifierType.ChangeXP};
    public static readonly ItemModifierTemplate.ModifierType[] COMMON_MITHRIL_RING_MODIFIERS = { ItemModifierTemplate.ModifierType.ChangeHPRegen, ItemModifierTemplate.ModifierType.ChangeMPRegen};

    public static readonly ItemModifierTemplate.ModifierType[] GREATER_CRYSTAL_RING_MODIFIERS = { ItemModifierTemplate.ModifierType.ChangeSpeed};
    public static readonly ItemModifierTemplate.ModifierType[] GREATER_MITHRIL_RING_MODIFIERS = { ItemModifierTemplate.ModifierType.ChangeFireResistance, ItemModifierTemplate.ModifierType.ChangeElectricalResistance, ItemModifierTemplate.ModifierType.ChangeArcaneResistance, ItemModifierTemplate.ModifierType.ChangeIceResistance, ItemModifierTemplate.ModifierType.ChangeNatureResistance, ItemModifierTemplate.ModifierType.ChangeShadowResistance, ItemModifierTemplate.ModifierType.ChangePoisonResistance};

    /// <summary>
    /// Leaves all state to Item's parameterless constructor.
    /// </summary>
    public Ring() : base()
    {
    }

    public Ring(JsonItem ring) : base(ring)
    {
    }

    /// <summary>
    /// Fixes the item type to ItemType.Ring, so callers only supply the template id, translation
    /// key and name.
    /// </summary>
    public Ring(int itemTemplateId, string i18nKey, string name) : base(itemTemplateId, i18nKey, ItemType.Ring, name)
    {
    }

    public Ring(JsonRing jsonRing) : base(jsonRing)
    {
    }

    /// <summary>
    /// Ring has no fields of its own, so the result depends entirely on how Item's DeepCopy copies
    /// Item state.
    /// </summary>
    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public override bool IsEquipable()
    {
        return true;
    }

    public override void CopyInto(Item recipient)
    {
        // Rejects any recipient that is not a Ring before anything is written; after that the
        // copying is done by Item.
        Ring recipientRing = recipient as Ring;
        if (recipientRing == null)
        {
            throw new ArgumentException("target is not a Ring");
        }
        
        base.CopyInto(recipientRing);
    }

    public override string GetTranslatedName()
    {
        // The plain item name is passed through Item's AddEnchantedInitialIfNeeded.
        return AddEnchantedInitialIfNeeded(GetItemNameOnly());
    }

    public override string GetToolTip()
    {
        // Name, a blank line, then the description; unlike Scroll and SpellBook, this does not
        // build on the base tooltip.
        string tooltip = GetTranslatedName() + "\n\n" + GetTranslatedDescription();
        return tooltip;
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonRing res = new JsonRing(this);
        return res;
    }

    [Serializable]
    public class JsonRing : JsonItem
    {
        
        public JsonRing(Ring ring) : base(ring)
        {

        }

        public override Item BuildOriginal()
        {
            // Goes through the Ring(JsonRing) constructor, which passes the data straight to
            // Item's JSON constructor.
            Ring ring = new Ring(this);
            return ring;
        }
    }

}
