/*
 * Feet armor carrying an active talent that the player can trigger from the action bar, but only
 * while an item of the same template is worn on the feet. The icon, targeting, cancel, cooldown
 * and world-map checks are all forwarded to that talent. The JSON form saves the talent by id and
 * level, together with its cooldown, the action-bar slots it occupies and its usable mapping id,
 * and rebuilds the talent from the game's talent table on load.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SmartLocalization;
using UnityEngine;

public class FeetArmorWithActivable : FeetArmor, IItemHasActiveTalent, IShowsItemDetailedInformation, IUsable
{
    private static readonly string I18N_ITEM_NEEDS_TO_BE_EQUIPED = "item.needs.to.be.equiped";
    
    /// <summary>
    /// Adds the talent reference and action-bar state to the saved armor fields; the slot set is
    /// assigned by reference, so it is the same set object the item holds.
    /// </summary>
    public class JsonFeetArmorWithActivable : Armor.JsonArmor {
        public TalentRepository.TalentId activeTalentId;
        public int activeTalentLevel;
        public HashSet<int> actionBarSlotsUsed;
        public int usableMappedId;
        public int cooldown;

        public JsonFeetArmorWithActivable(FeetArmorWithActivable feet) : base(feet)
        {
            if (feet != null)
            {
                activeTalentId = feet.activable.id;
                activeTalentLevel = feet.activable.lvl;
                actionBarSlotsUsed = feet.actionBarSlotsUsed;
                cooldown = feet.GetCurrentCooldown();
                usableMappedId = feet.usableMappedId;
            }
        }

        /// <summary>
        /// The cooldown is applied once more after construction; the constructor also applies it
        /// when the talent lookup succeeds.
        /// </summary>
        public override Item BuildOriginal()
        {
            FeetArmorWithActivable feet = new FeetArmorWithActivable(this);
            feet.SetCurrentCooldown(cooldown);
            return feet;
        }
    }

    protected ActiveTalent activable;
    /// <summary>
    /// Positions of the action-bar slots holding this item. It is set by the template constructor,
    /// the JSON constructor and CopyInto; the parameterless constructor leaves it unset.
    /// </summary>
    protected HashSet<int> actionBarSlotsUsed; 
    private int usableMappedId;

    public FeetArmorWithActivable(int itemTemplateId, string i18nKey, string resourceName) : base(itemTemplateId, i18nKey, resourceName)
    {
        actionBarSlotsUsed = new HashSet<int>();
    }

    public FeetArmorWithActivable()
    {
    }

    protected FeetArmorWithActivable(JsonFeetArmorWithActivable jsonFeetArmor) : base(jsonFeetArmor)
    {
        if (jsonFeetArmor != null)
        {
            actionBarSlotsUsed = jsonFeetArmor.actionBarSlotsUsed;
            
            try
            {
                // Looks the talent up by id and then by level. Any exception here is logged,
                // leaving the talent unset and the mapped id at its default.
                this.activable = (Talent.gameTalents[jsonFeetArmor.activeTalentId][jsonFeetArmor.activeTalentLevel] as
                    ActiveTalent);
                SetCurrentCooldown(jsonFeetArmor.cooldown);
                this.usableMappedId = jsonFeetArmor.usableMappedId;
            }
            catch (Exception e)
            {
                Debug.LogError("Could not find talent " + jsonFeetArmor.activeTalentId + " with level " +
                               jsonFeetArmor.activeTalentLevel + "\n\n" + e);
            }
        }
    }
    
    public FeetArmorWithActivable SetActivable(ActiveTalent activable)
    {
        this.activable = activable;
        return this;
    }

    public Sprite GetIcon()
    {
        return activable.GetIcon();
    }

    public bool DoActionWithUICallback(Action UIActionButtonCallBack)
    {
        // Compares template ids, not references, so any copy of this template worn on the feet can
        // fire the talent. Otherwise the player is told the item must be equipped, and false is
        // returned.
        FeetArmor equipedFeet = GameManager.instance.player.currentlyEquiped.GetEquiped(BodyPart.Feet) as FeetArmor;
        if (equipedFeet != null && equipedFeet.GetItemTemplateId() == itemTemplateId)
        {
            return activable.DoActionWithUICallback(UIActionButtonCallBack);
        }
        GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_ITEM_NEEDS_TO_BE_EQUIPED);
        return false;
    }

    /// <summary>
    /// Replaces the armor tooltip entirely with the talent's tooltip.
    /// </summary>
    public override string GetToolTip()
    {
        return activable.GetToolTip();
    }
    
    public ActiveTalent GetTalent()
    {
        return activable;
    }

    public void TargetingCallBack()
    {
        activable.TargetingCallBack();
    }

    public void ActionCanceled()
    {
        activable.ActionCanceled();
    }

    public int GetCurrentCooldown()
    {
        return activable.GetCurrentCooldown();
    }

    public void AddActionBarSlotUsed(int slotPos)
    {
        actionBarSlotsUsed.Add(slotPos);
    }

    public void RemoveActionBarSlotUsed(int slotPos)
    {
        if (actionBarSlotsUsed.Contains(slotPos))
        {
            actionBarSlotsUsed.Remove(slotPos);
        }
    }

    public HashSet<int> GetActionBarSlotsUsed()
    {
        return actionBarSlotsUsed;
    }

    public bool IsUsableInWorldmap()
    {
        return activable.IsUsableInWorldmap();
    }

    public int GetUsableMappedId()
    {
        return usableMappedId;
    }

    public void SetUsableMappedId(int mappedId)
    {
        this.usableMappedId = mappedId;
    }

    /// <summary>
    /// Adds a line with the talent's description below the usual armor details.
    /// </summary>
    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        base.ShowItemDetailedInformation(uiItemDetailedInformation);
        uiItemDetailedInformation.AddToAdditionalModifier(
            LanguageManager.Instance.GetTextValue(Item.I18N_HAS_ABILITY) + activable.GetTalentTranslatedDescription());
    }

    /// <summary>
    /// The cooldown is stored on the talent object, so every item holding the same talent sees the
    /// same value.
    /// </summary>
    public void SetCurrentCooldown(int cooldown)
    {
        activable.SetCurrentCooldown(cooldown);
    }

    public override void CopyInto(Item recipient)
    {
        FeetArmorWithActivable shinyShoesRecipient = recipient as FeetArmorWithActivable;
        if (shinyShoesRecipient == null)
        {
            throw new ArgumentException("target is not a FeetArmorWithActivable");
        }

        // ActiveTalent is a reference type, so the recipient shares this talent and its cooldown.
        // The slot set, by contrast, is copied into a new set, so later slot changes on one item
        // do not reach the other.
        shinyShoesRecipient.activable = activable;
        shinyShoesRecipient.actionBarSlotsUsed = new HashSet<int>(actionBarSlotsUsed);
        shinyShoesRecipient.usableMappedId = usableMappedId;
        shinyShoesRecipient.SetCurrentCooldown(GetCurrentCooldown());
        
        base.CopyInto(shinyShoesRecipient);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonFeetArmorWithActivable jsonFeetArmor = new JsonFeetArmorWithActivable(this);
        return jsonFeetArmor;
    }
}
