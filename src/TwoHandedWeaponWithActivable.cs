/*
 * Wraps a two-handed weapon around an ActiveTalent so the item can sit on action bars and be used.
 * Icon, tooltip, targeting, cancel and cooldown calls are all forwarded to that talent. Use is
 * allowed only when the equipped main-hand weapon has the same template id. The item also keeps
 * its action-bar slot positions and a mapped id. The nested JSON class stores the talent as an id
 * plus a level, and rebuilds it from Talent.gameTalents when loading, then restores the cooldown
 * on the rebuilt talent.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class TwoHandedWeaponWithActivable : TwoHandedWeapon, IItemHasActiveTalent, IUsable
{
    /// <summary>
    /// Localization key for the message shown when use is attempted without the weapon in the main
    /// hand.
    /// </summary>
    private static readonly string I18N_WEAPON_NEEDS_TO_BE_EQUIPED = "weapon.needs.to.be.equiped";

    /// <summary>
    /// Most members dereference this without a null check, so it must be set through SetActivable
    /// or the JSON constructor before they are called.
    /// </summary>
    protected ActiveTalent activable;

    /// <summary>
    /// Action-bar slot positions holding this item; being a set, adding the same slot twice stores
    /// it once.
    /// </summary>
    protected HashSet<int> actionBarSlotsUsed;

    private int usableMappedId;

    public TwoHandedWeaponWithActivable(int itemTemplateId, string i18nKey, WeaponType.Id weaponTypeId, string resourceName)
        : base(itemTemplateId, i18nKey, weaponTypeId, resourceName)
    {
        actionBarSlotsUsed = new HashSet<int>();
    }

    /// <summary>
    /// Leaves every field at its default, so actionBarSlotsUsed stays null until CopyInto or the
    /// JSON path assigns it.
    /// </summary>
    public TwoHandedWeaponWithActivable()
    {
    }

    protected TwoHandedWeaponWithActivable(JsonTwoHandedWeaponWithActivable jsonWeapon)
        : base(jsonWeapon)
    {
        if (jsonWeapon != null)
        {
            // Takes the JSON object's set itself, so both objects share one set afterwards.
            actionBarSlotsUsed = jsonWeapon.actionBarSlotsUsed;

            try
            {
                // Looks the talent up by id and then by level. A failing lookup throws, and a
                // non-ActiveTalent entry gives null so the next line throws. In either case the
                // catch logs the error and usableMappedId keeps its default of 0.
                activable = Talent.gameTalents[jsonWeapon.activeTalentId][jsonWeapon.activeTalentLevel] as ActiveTalent;
                SetCurrentCooldown(jsonWeapon.cooldown);
                usableMappedId = jsonWeapon.usableMappedId;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Could not find talent " + jsonWeapon.activeTalentId + " with level " + jsonWeapon.activeTalentLevel + "\n\n" + e);
            }
        }
    }

    /// <summary>
    /// Returns this so the call can be chained onto construction.
    /// </summary>
    public TwoHandedWeaponWithActivable SetActivable(ActiveTalent activable)
    {
        this.activable = activable;

        return this;
    }

    /// <summary>
    /// The tooltip is the talent's text rather than the weapon description.
    /// </summary>
    public override string GetToolTip()
    {
        return activable.GetToolTip();
    }

    public Sprite GetIcon()
    {
        return activable.GetIcon();
    }

    public bool DoActionWithUICallback(Action UIActionButtonCallBack)
    {
        Weapon equipedWeapon = GameManager.instance.player.currentlyEquiped.GetEquipedMainHandWeapon();

        // Compares template ids, so any equipped copy of the same template passes this check, not
        // only this instance.
        if (equipedWeapon != null && equipedWeapon.GetItemTemplateId() == itemTemplateId)
        {
            return activable.DoActionWithUICallback(UIActionButtonCallBack);
        }
        else
        {
            // Failing the equip check informs the player and reports failure without touching the
            // talent or its cooldown.
            GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_WEAPON_NEEDS_TO_BE_EQUIPED);

            return false;
        }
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

    /// <summary>
    /// Returns the live set, so changes made by callers change this weapon's slots.
    /// </summary>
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
        usableMappedId = mappedId;
    }

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        base.ShowItemDetailedInformation(uiItemDetailedInformation);

        // Adds one line to the weapon details: the localized ability prefix followed by the
        // talent's description.
        uiItemDetailedInformation.AddToAdditionalModifier(LanguageManager.Instance.GetTextValue(Item.I18N_HAS_ABILITY) + activable.GetTalentTranslatedDescription());
    }

    public void SetCurrentCooldown(int cooldown)
    {
        activable.SetCurrentCooldown(cooldown);
    }

    /// <summary>
    /// Copies the fields of this level first and then lets Weapon and Item copy theirs.
    /// </summary>
    public override void CopyInto(Item recipient)
    {
        TwoHandedWeaponWithActivable targetWeapon = recipient as TwoHandedWeaponWithActivable;

        if (targetWeapon == null)
        {
            throw new ArgumentException("target is not a TwoHandedWeaponWithActivable");
        }

        // Assigns the same ActiveTalent instance, so the source and the copy share one talent, and
        // its cooldown is set on that shared talent two lines below.
        targetWeapon.activable = activable;
        // Builds a new set, so slot changes on the copy do not affect the source.
        targetWeapon.actionBarSlotsUsed = new HashSet<int>(actionBarSlotsUsed);
        targetWeapon.usableMappedId = usableMappedId;
        targetWeapon.SetCurrentCooldown(GetCurrentCooldown());

        base.CopyInto(targetWeapon);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonTwoHandedWeaponWithActivable json = new JsonTwoHandedWeaponWithActivable(this);

        return json;
    }

    public class JsonTwoHandedWeaponWithActivable : TwoHandedWeapon.JsonTwoHandedWeapon
    {
        public TalentRepository.TalentId activeTalentId;

        public int activeTalentLevel;

        public HashSet<int> actionBarSlotsUsed;

        public int usableMappedId;

        public int cooldown;

        public JsonTwoHandedWeaponWithActivable(TwoHandedWeaponWithActivable weapon)
            : base(weapon)
        {
            if (weapon != null)
            {
                // Reads the talent's id and level directly, so the weapon must have a talent
                // before it is serialized.
                activeTalentId = weapon.activable.id;
                activeTalentLevel = weapon.activable.lvl;
                // Stores a reference to the weapon's set rather than a copy.
                actionBarSlotsUsed = weapon.actionBarSlotsUsed;
                usableMappedId = weapon.usableMappedId;
                cooldown = weapon.GetCurrentCooldown();
            }
        }

        public override Item BuildOriginal()
        {
            TwoHandedWeaponWithActivable twoHandedWeaponWithActivable = new TwoHandedWeaponWithActivable(this);

            // Applies the saved cooldown again after the constructor has set it inside its try
            // block.
            twoHandedWeaponWithActivable.SetCurrentCooldown(cooldown);

            return twoHandedWeaponWithActivable;
        }
    }
}
