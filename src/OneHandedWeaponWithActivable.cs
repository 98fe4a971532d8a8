/*
 * Wraps a one-handed weapon together with an active talent so the item can sit on the action bar
 * and be triggered like an ability. Most use and tooltip calls are passed straight to the held
 * talent. The item itself only tracks which action-bar slots show it and a mapped usable id.
 * Saving goes through the nested JSON class, which stores the talent as id and level plus its
 * cooldown; loading looks the talent up again in the game talent table.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class OneHandedWeaponWithActivable : OneHandedWeapon, IItemHasActiveTalent, IShowsItemDetailedInformation, IUsable, IDraggable, IHasTooltip
{
    private static readonly string I18N_WEAPON_NEEDS_TO_BE_EQUIPED = "weapon.needs.to.be.equiped";

    /// <summary>
    /// Every forwarding method below dereferences this, so it must be set through SetActivable or
    /// loading before any of them is called.
    /// </summary>
    protected ActiveTalent activable;
    /// <summary>
    /// Positions of action-bar slots that show this item; being a set, adding the same slot twice
    /// keeps one entry.
    /// </summary>
    protected HashSet<int> actionBarSlotsUsed;
    private int usableMappedId;

    public OneHandedWeaponWithActivable(int itemTemplateId, string i18nKey, WeaponType.Id weaponTypeId, string resourceName) : base(itemTemplateId, i18nKey, weaponTypeId, resourceName)
    {
        actionBarSlotsUsed = new HashSet<int>();
    }

    /// <summary>
    /// Leaves every field at its default, so the slot set and the talent stay null until assigned.
    /// </summary>
    public OneHandedWeaponWithActivable() { }

    protected OneHandedWeaponWithActivable(JsonOneHandedWeaponWithActivable jsonWeapon) : base(jsonWeapon)
    {
        if (jsonWeapon != null)
        {
            this.actionBarSlotsUsed = jsonWeapon.actionBarSlotsUsed;
            this.usableMappedId = jsonWeapon.usableMappedId;
            try
            {
                // Takes the talent instance held in the shared game table, by id and then level;
                // an unknown key throws and is logged below, leaving activable null. If the entry
                // is not an ActiveTalent, the cast gives null and the cooldown call throws, which
                // is caught the same way.
                this.activable = Talent.gameTalents[jsonWeapon.activeTalentId][jsonWeapon.activeTalentLevel] as ActiveTalent;
                this.SetCurrentCooldown(jsonWeapon.cooldown);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Could not find talent " + jsonWeapon.activeTalentId + " with level " + jsonWeapon.activeTalentLevel + "\n\n" + e);
            }
        }
    }

    public OneHandedWeaponWithActivable SetActivable(ActiveTalent activable)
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
        // Equipment is matched by template id, not by instance, so any equipped copy of the same
        // template passes. The off-hand is only checked when a main-hand weapon is equipped.
        Weapon weapon = GameManager.instance.player.currentlyEquiped.GetEquipedMainHandWeapon();
        Item offHand = GameManager.instance.player.currentlyEquiped.GetOffHand();
        if (weapon != null)
        {
            if (weapon.GetItemTemplateId() == itemTemplateId || (offHand != null && offHand.GetItemTemplateId() == itemTemplateId))
            {
                return activable.DoActionWithUICallback(UIActionButtonCallBack);
            }
        }
        // Reached whenever neither check matches: the player gets a notice and the action reports
        // failure.
        GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_WEAPON_NEEDS_TO_BE_EQUIPED);
        return false;
    }

    public override string GetToolTip()
    {
        // Replaces the weapon tooltip entirely with the talent's.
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
        this.actionBarSlotsUsed.Add(slotPos);
    }

    public void RemoveActionBarSlotUsed(int slotPos)
    {
        if (this.actionBarSlotsUsed.Contains(slotPos))
        {
            this.actionBarSlotsUsed.Remove(slotPos);
        }
    }

    /// <summary>
    /// Returns the live set, so changes made by callers alter this item's slots.
    /// </summary>
    public HashSet<int> GetActionBarSlotsUsed()
    {
        return this.actionBarSlotsUsed;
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

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        base.ShowItemDetailedInformation(uiItemDetailedInformation);
        uiItemDetailedInformation.AddToAdditionalModifier(LanguageManager.Instance.GetTextValue(Item.I18N_HAS_ABILITY) + this.activable.GetTalentTranslatedDescription());
    }

    public void SetCurrentCooldown(int cooldown)
    {
        this.activable.SetCurrentCooldown(cooldown);
    }

    public override void CopyInto(Item recipient)
    {
        OneHandedWeaponWithActivable newOHW = recipient as OneHandedWeaponWithActivable;
        if (newOHW == null)
        {
            throw new ArgumentException("target is not a OneHandedWeaponWithActivable");
        }
        // The talent is shared by reference, so both items read and write one cooldown; the slot
        // set is copied instead, keeping slot edits separate.
        newOHW.activable = this.activable;
        newOHW.actionBarSlotsUsed = new HashSet<int>(this.actionBarSlotsUsed);
        newOHW.usableMappedId = this.usableMappedId;
        newOHW.SetCurrentCooldown(this.GetCurrentCooldown());
        base.CopyInto(newOHW);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public class JsonOneHandedWeaponWithActivable : JsonOneHandedWeapon
    {
        public TalentRepository.TalentId activeTalentId;
        public int activeTalentLevel;
        public HashSet<int> actionBarSlotsUsed;
        public int usableMappedId;
        public int cooldown;

        public JsonOneHandedWeaponWithActivable(OneHandedWeaponWithActivable weapon) : base(weapon)
        {
            if (weapon != null)
            {
                // Needs activable to be set. The slot set is stored by reference, not copied.
                this.activeTalentId = weapon.activable.id;
                this.activeTalentLevel = weapon.activable.lvl;
                this.actionBarSlotsUsed = weapon.actionBarSlotsUsed;
                this.usableMappedId = weapon.usableMappedId;
                this.cooldown = weapon.GetCurrentCooldown();
            }
        }

        public override Item BuildOriginal()
        {
            OneHandedWeaponWithActivable oneHandedWeaponWithActivable = new OneHandedWeaponWithActivable(this);
            // Repeats the cooldown set already done in the constructor, but outside its try block,
            // so it needs the talent lookup to have succeeded.
            oneHandedWeaponWithActivable.SetCurrentCooldown(this.cooldown);
            return oneHandedWeaponWithActivable;
        }
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonOneHandedWeaponWithActivable output = new JsonOneHandedWeaponWithActivable(this);
        return output;
    }
}
