/*
 * Wraps a ranged weapon together with an active talent so the item can be placed on the action bar
 * and fired like an ability. Icon, tooltip, cooldown, targeting and cancel calls go straight to
 * the held talent. The item itself tracks the action-bar slots that show it and a mapped usable
 * id. Save and load store the talent as id and level plus its cooldown, and resolve it again from
 * the game talent table.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class RangedWeaponWithActivable : RangedWeapon, IItemHasActiveTalent, IShowsItemDetailedInformation, IUsable, IDraggable, IHasTooltip
{
    private static readonly string I18N_WEAPON_NEEDS_TO_BE_EQUIPED = "weapon.needs.to.be.equiped";

    /// <summary>
    /// Must be set through SetActivable or loading before any forwarding method runs, since each
    /// one dereferences it.
    /// </summary>
    protected ActiveTalent activable;
    protected HashSet<int> actionBarSlotsUsed;
    private int usableMappedId;

    public RangedWeaponWithActivable(int itemTemplateId, string i18nKey, WeaponType.Id weaponTypeId, int baseRange, float dodgeDifficulty, string resourceName) : base(itemTemplateId, i18nKey, weaponTypeId, baseRange, dodgeDifficulty, resourceName)
    {
        actionBarSlotsUsed = new HashSet<int>();
    }

    /// <summary>
    /// Leaves the talent and the slot set null until assigned.
    /// </summary>
    public RangedWeaponWithActivable() { }

    protected RangedWeaponWithActivable(JsonRangedWeaponWithActivable jsonWeapon) : base(jsonWeapon)
    {
        if (jsonWeapon != null)
        {
            this.actionBarSlotsUsed = jsonWeapon.actionBarSlotsUsed;
            this.usableMappedId = jsonWeapon.usableMappedId;
            try
            {
                // Resolves the shared talent instance by id, then level. A missing key, or a null
                // from a cast to ActiveTalent failing at the cooldown call, is caught and logged,
                // leaving the weapon without a usable talent.
                this.activable = Talent.gameTalents[jsonWeapon.activeTalentId][jsonWeapon.activeTalentLevel] as ActiveTalent;
                this.SetCurrentCooldown(jsonWeapon.cooldown);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Could not find talent " + jsonWeapon.activeTalentId + " with level " + jsonWeapon.activeTalentLevel + "\n\n" + e);
            }
        }
    }

    public RangedWeaponWithActivable SetActivable(ActiveTalent activable)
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
            // Only the main hand is checked, and by template id, so any equipped copy of this
            // template counts; an off-hand copy does not.
            if (weapon.GetItemTemplateId() == itemTemplateId)
            {
                return activable.DoActionWithUICallback(UIActionButtonCallBack);
            }
        }
        // Shown when no main-hand weapon is equipped or its template differs; the action then
        // reports failure.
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
    /// Hands out the live set, so callers' edits change this item's slots.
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

    public override string GetToolTip()
    {
        // The talent's tooltip fully replaces the ranged weapon tooltip with its range line.
        return this.activable.GetToolTip();
    }

    public override void CopyInto(Item recipient)
    {
        RangedWeaponWithActivable newRWA = recipient as RangedWeaponWithActivable;
        if (newRWA == null)
        {
            throw new ArgumentException("target is not a RangedWeaponWithActivable");
        }
        // The talent object is shared, so both items use one cooldown. The slot set gets a fresh
        // copy, so slot changes stay apart.
        newRWA.activable = this.activable;
        newRWA.actionBarSlotsUsed = new HashSet<int>(this.actionBarSlotsUsed);
        newRWA.usableMappedId = this.usableMappedId;
        newRWA.SetCurrentCooldown(this.GetCurrentCooldown());
        base.CopyInto(newRWA);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public class JsonRangedWeaponWithActivable : JsonRangedWeapon
    {
        public TalentRepository.TalentId activeTalentId;
        public int activeTalentLevel;
        public HashSet<int> actionBarSlotsUsed;
        public int usableMappedId;
        public int cooldown;

        public JsonRangedWeaponWithActivable(RangedWeaponWithActivable weapon) : base(weapon)
        {
            if (weapon != null)
            {
                // Requires a set talent. The slot set goes into the JSON object by reference.
                this.activeTalentId = weapon.activable.id;
                this.activeTalentLevel = weapon.activable.lvl;
                this.actionBarSlotsUsed = weapon.actionBarSlotsUsed;
                this.usableMappedId = weapon.usableMappedId;
                this.cooldown = weapon.GetCurrentCooldown();
            }
        }

        public override Item BuildOriginal()
        {
            RangedWeaponWithActivable rangedWeaponWithActivale = new RangedWeaponWithActivable(this);
            // Sets the cooldown a second time, outside the constructor's try block, so it needs a
            // resolved talent.
            rangedWeaponWithActivale.SetCurrentCooldown(this.cooldown);
            return rangedWeaponWithActivale;
        }
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonRangedWeaponWithActivable output = new JsonRangedWeaponWithActivable(this);
        return output;
    }
}
