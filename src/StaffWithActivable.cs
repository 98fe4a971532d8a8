/*
 * Wraps a staff together with an active talent so it can sit on the action bar and be cast like an
 * ability. Use, icon, cooldown, targeting and cancel calls go to the held talent. The item keeps
 * the action-bar slots showing it and a mapped usable id. Tooltips still come from Staff, since no
 * GetToolTip override appears here. Save and load store the talent as id and level plus cooldown,
 * and look it up again in the game talent table.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class StaffWithActivable : Staff, IItemHasActiveTalent, IShowsItemDetailedInformation, IUsable, IDraggable, IHasTooltip
{
    private static readonly string I18N_WEAPON_NEEDS_TO_BE_EQUIPED = "weapon.needs.to.be.equiped";

    /// <summary>
    /// Each forwarding method dereferences this, so it has to be assigned by SetActivable or by
    /// loading first.
    /// </summary>
    protected ActiveTalent activable;
    protected HashSet<int> actionBarSlotsUsed;
    private int usableMappedId;

    public StaffWithActivable(int itemTemplateId, string i18nKey, WeaponType.Id weaponTypeId, int baseRange, int manaUsed, float spellPowerModifier, string resourceName) : base(itemTemplateId, i18nKey, weaponTypeId, baseRange, manaUsed, spellPowerModifier, resourceName)
    {
        actionBarSlotsUsed = new HashSet<int>();
    }

    /// <summary>
    /// Talent and slot set both stay null until assigned.
    /// </summary>
    public StaffWithActivable() { }

    protected StaffWithActivable(JsonStaffWithActivable jsonWeapon) : base(jsonWeapon)
    {
        if (jsonWeapon != null)
        {
            this.actionBarSlotsUsed = jsonWeapon.actionBarSlotsUsed;
            this.usableMappedId = jsonWeapon.usableMappedId;
            try
            {
                // The table instance is shared, not a fresh talent. A missing id or level, or an
                // entry that is not an ActiveTalent, ends in a caught exception that is logged,
                // leaving no usable talent.
                this.activable = Talent.gameTalents[jsonWeapon.activeTalentId][jsonWeapon.activeTalentLevel] as ActiveTalent;
                this.SetCurrentCooldown(jsonWeapon.cooldown);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Could not find talent " + jsonWeapon.activeTalentId + " with level " + jsonWeapon.activeTalentLevel + "\n\n" + e);
            }
        }
    }

    public StaffWithActivable SetActivable(ActiveTalent activable)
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
        Weapon weapon = GameManager.instance.player.currentlyEquiped.GetEquipedMainHandWeapon();
        if (weapon != null)
        {
            // Compares template ids of the main-hand weapon only, so any equipped copy of this
            // staff's template passes.
            if (weapon.GetItemTemplateId() == itemTemplateId)
            {
                return activable.DoActionWithUICallback(UIActionButtonCallBack);
            }
        }
        // Reached when nothing is in the main hand or a different template is; the player gets a
        // notice and false is returned.
        GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_WEAPON_NEEDS_TO_BE_EQUIPED);
        return false;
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
    /// The live set is returned, so changes made through it affect this item.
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
        StaffWithActivable newSWA = recipient as StaffWithActivable;
        if (newSWA == null)
        {
            throw new ArgumentException("target is not a StaffWithActivable");
        }
        // Both items hold the same talent object and so one cooldown; the slot set is rebuilt so
        // the copies' slots diverge freely.
        newSWA.activable = this.activable;
        newSWA.actionBarSlotsUsed = new HashSet<int>(this.actionBarSlotsUsed);
        newSWA.usableMappedId = this.usableMappedId;
        newSWA.SetCurrentCooldown(this.GetCurrentCooldown());
        base.CopyInto(newSWA);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public class JsonStaffWithActivable : JsonStaff
    {
        public TalentRepository.TalentId activeTalentId;
        public int activeTalentLevel;
        public HashSet<int> actionBarSlotsUsed;
        public int usableMappedId;
        public int cooldown;

        public JsonStaffWithActivable(StaffWithActivable weapon) : base(weapon)
        {
            if (weapon != null)
            {
                // A set talent is required; the slot set is referenced, not copied.
                this.activeTalentId = weapon.activable.id;
                this.activeTalentLevel = weapon.activable.lvl;
                this.actionBarSlotsUsed = weapon.actionBarSlotsUsed;
                this.usableMappedId = weapon.usableMappedId;
                this.cooldown = weapon.GetCurrentCooldown();
            }
        }

        public override Item BuildOriginal()
        {
            StaffWithActivable rangedWeaponWithActivale = new StaffWithActivable(this);
            // A second cooldown set outside the constructor's try block, which needs the talent
            // lookup to have worked.
            rangedWeaponWithActivale.SetCurrentCooldown(this.cooldown);
            return rangedWeaponWithActivale;
        }
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonStaffWithActivable output = new JsonStaffWithActivable(this);
        return output;
    }
}
