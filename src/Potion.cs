/*
 * Represents a drinkable item that can be placed on action bars. It wraps an IDrinkable, records
 * which action bar slots show it and under what mapped id, and round-trips those fields through
 * the nested JsonPotion snapshot. GetJson builds the snapshot, and BuildOriginal turns it back
 * into a Potion, restoring the liquid by id through BaseDrinkable.GetDrinkable. Using it from the
 * action bar makes the player drink it, and it is unmapped once the player's stack of this item is
 * gone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Potion : Item, IUsable
{
    public class JsonPotion : Item.JsonItem
    {
        public int drinkableId;

        public bool isEmpty;

        public HashSet<int> actionBarSlotsUsed;
        public int usableMappedId;

        /// <summary>
        /// A null potion leaves every field at its default, so drinkableId is 0 rather than -1.
        /// Otherwise a missing liquid is stored as -1. The slot set is stored by reference, so the
        /// snapshot and the potion share one HashSet.
        /// </summary>
        public JsonPotion(Potion potion) : base(potion)
        {
            if (potion != null)
            {
                if (potion.drinkable != null)
                {
                    drinkableId = potion.drinkable.GetId();
                }
                else
                {
                    drinkableId = -1;
                }

                this.usableMappedId = potion.usableMappedId;

                this.isEmpty = potion.isEmpty;

                this.actionBarSlotsUsed = potion.actionBarSlotsUsed;
            }
        }

        public override Item BuildOriginal()
        {
            Potion res = new Potion(this);
            return res;
        }
    }

    public IDrinkable drinkable;
    public bool isEmpty;

    protected HashSet<int> actionBarSlotsUsed;
    private int usableMappedId;

    public Potion(int itemTemplateId, string i18nKey, IDrinkable drinkable, string resourceName) : base(itemTemplateId, i18nKey, ItemType.Potion, resourceName)
    {
        this.drinkable = drinkable;
        actionBarSlotsUsed = new HashSet<int>();
    }

    public Potion() : base()
    {
        //Needs an empty builder to serialize it
    }

    /// <summary>
    /// The liquid is resolved from the stored id through BaseDrinkable.GetDrinkable. The slot set
    /// is taken from the snapshot by reference, not copied.
    /// </summary>
    public Potion(JsonPotion jsonPotion) : base(jsonPotion)
    {
        drinkable = BaseDrinkable.GetDrinkable(jsonPotion.drinkableId);
        isEmpty = jsonPotion.isEmpty;
        usableMappedId = jsonPotion.usableMappedId;
        actionBarSlotsUsed = jsonPotion.actionBarSlotsUsed;
    }

    public IDrinkable GetLiquid()
    {
        return drinkable;
    }

    /// <summary>
    /// Emptiness here depends only on whether a liquid is attached; the isEmpty field is not read.
    /// </summary>
    public bool IsEmpty()
    {
        return drinkable == null;
    }

    public override AudioClip[] GetUsageAudios()
    {
        return drinkable.GetUsageAudio();
    }

    /// <summary>
    /// The slot set and the liquid are assigned by reference, so source and recipient share them
    /// afterwards. The base copy runs last.
    /// </summary>
    public override void CopyInto(Item recipient)
    {
        Potion potionTo = recipient as Potion;
        if (potionTo == null)
        {
            throw new ArgumentException("target is not a Potion");
        }

        potionTo.actionBarSlotsUsed = this.actionBarSlotsUsed;
        potionTo.usableMappedId = this.usableMappedId;
        potionTo.isEmpty = this.isEmpty;
        potionTo.drinkable = this.drinkable;

        base.CopyInto(potionTo);
    }

    public override Item Clone()
    {
        return Item.DeepCopy<Potion>(this);
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonPotion j = new JsonPotion(this);
        return j;
    }

    public bool IsUsableInWorldmap()
    {
        return true;
    }

    public Sprite GetIcon()
    {
        return GetSprite();
    }

    /// <summary>
    /// Returns false on every path, and the UI callback fires before drinking. After Player.Drink,
    /// the potion is unmapped from the active action bar when the player's item table no longer
    /// holds it or its count has dropped to zero or below.
    /// </summary>
    public bool DoActionWithUICallback(Action UIActionButtonCallBack)
    {
        if (!IsUsableInWorldmap() && GameManager.instance.GetCurrentLevel().IsWorldMap()) {
            return false;
        }

        UIActionButtonCallBack();

        if (!isEmpty)
        {
            Player p = GameManager.instance.player;
            p.Drink(this);
            if (!p.items.ContainsKey(this) || p.items[this].Count <= 0)
            {
                GameManager.instance.GetCurrentlyActiveActionBar().UnMap(this, true);
            }
        }

        return false;
    }

    public int GetCurrentCooldown()
    {
        return 0;
    }

    public void SetCurrentCooldown(int cooldown)
    {
        //We do nothing
    }

    public int GetUsableMappedId()
    {
        return usableMappedId;
    }

    public void SetUsableMappedId(int mappedId)
    {
        this.usableMappedId = mappedId;
    }

    public void AddActionBarSlotUsed(int slotPos)
    {
        this.actionBarSlotsUsed.Add(slotPos);
    }

    public void RemoveActionBarSlotUsed(int slotPos)
    {
        if (actionBarSlotsUsed.Contains(slotPos))
        {
            this.actionBarSlotsUsed.Remove(slotPos);
        }
    }

    public HashSet<int> GetActionBarSlotsUsed()
    {
        return actionBarSlotsUsed;
    }

    public void TargetingCallBack()
    {
        //We do nothing
    }

    public void ActionCanceled()
    {
        //We do nothing
    }

    public override string GetTranslatedName()
    {
        return AddEnchantedInitialIfNeeded(GetItemNameOnly());
    }

    /// <summary>
    /// Builds the localized base description, if its key exists, followed by a blank line and then
    /// the liquid's tooltip. With neither present, the result is an empty string.
    /// </summary>
    protected override string GetTranslatedBaseDescription()
    {
        string desc = string.Empty;

        String baseDescKey = this.i18nKey + I18N_ITEM_BASE_DESC_SUFIX;

        if (SmartLocalization.LanguageManager.Instance.HasKey(baseDescKey))
        {
            desc = SmartLocalization.LanguageManager.Instance.GetTextValue(baseDescKey) + "\n\n";
        }

        if(drinkable != null)
            desc += drinkable.GetToolTip(this);

        return desc;
    }

    /// <summary>
    /// The liquid's tooltip is appended after a blank line only when a liquid is attached.
    /// </summary>
    public override string GetToolTip()
    {
        String s =  base.GetToolTip();

        if (drinkable != null)
        {
            s += "\n\n";
            s += drinkable.GetToolTip(this);
        }

        return s;
    }
}
