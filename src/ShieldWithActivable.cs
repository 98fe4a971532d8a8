/*
 * Extends the shield with an active talent that can sit on action bars, and hands icon, tooltip,
 * targeting, cancel and cooldown over to that talent. Using it works only while a shield of the
 * same template is in the player's left hand. Saving stores the talent's id and level rather than
 * the talent itself. Loading looks the talent up again in Talent.gameTalents, and the cooldown is
 * then restored on the talent found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShieldWithActivable : Shield, IItemHasActiveTalent
{
    private static readonly string I18N_ITEM_NEEDS_TO_BE_EQUIPED = "item.needs.to.be.equiped";

    public class JsonShieldWithActivable : JsonShield
    {
        public TalentRepository.TalentId activeTalentId;
        public int activeTalentLevel;

        public HashSet<int> actionBarSlotsUsed;
        public int usableMappedId;

        public int cooldown;

        /// <summary>
        /// Reads shield.activable directly, so a non-null shield needs a talent before it is saved.
        /// </summary>
        public JsonShieldWithActivable(ShieldWithActivable shield) : base(shield)
        {
            if (shield != null)
            {
                activeTalentId = shield.activable.id;

                activeTalentLevel = shield.activable.lvl;

                actionBarSlotsUsed = shield.actionBarSlotsUsed;

                cooldown = shield.GetCurrentCooldown();

                usableMappedId = shield.usableMappedId;
            }
        }

        public override Item BuildOriginal()
        {
            ShieldWithActivable res = new ShieldWithActivable(this);
            // The cooldown is set again after construction; it is skipped when the talent lookup
            // left no talent.
            if (res.GetTalent() != null)
            {
                res.SetCurrentCooldown(cooldown);
            }
            return res;
        }
    }

    protected ActiveTalent activable;

    protected HashSet<int> actionBarSlotsUsed;
    private int usableMappedId;

    public ShieldWithActivable(int itemTemplateId, string i18nKey, string resourceName) : base(itemTemplateId, i18nKey, resourceName)
    {
        actionBarSlotsUsed = new HashSet<int>();
    }

    public ShieldWithActivable() : base()
    {
    }

    /// <summary>
    /// Everything after the slot set shares one try block. If the id or level is absent, or the
    /// entry is not an ActiveTalent so that SetCurrentCooldown throws, the error is logged. The
    /// shield then keeps a null talent and a default mapped id, while its slot set has already been
    /// restored.
    /// </summary>
    protected ShieldWithActivable(JsonShieldWithActivable jsonShield) : base(jsonShield)
    {
        if (jsonShield != null)
        {
            actionBarSlotsUsed = jsonShield.actionBarSlotsUsed;

            try
            {
                activable = (Talent.gameTalents[jsonShield.activeTalentId][jsonShield.activeTalentLevel]) as ActiveTalent;

                SetCurrentCooldown(jsonShield.cooldown);

                usableMappedId = jsonShield.usableMappedId;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Could not find talent " + jsonShield.activeTalentId + " with level " + jsonShield.activeTalentLevel + "\n\n" + e);
            }
        }
    }

    public ShieldWithActivable SetActivable(ActiveTalent activable)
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
        // The check compares template ids, so any equipped shield built from the same template
        // enables the talent, not only this instance.
        Shield equipedShield = GameManager.instance.player.currentlyEquiped.GetEquiped(BodyPart.LeftHand) as Shield;
        if (equipedShield != null && equipedShield.GetItemTemplateId() == itemTemplateId)
        {
            return activable.DoActionWithUICallback(UIActionButtonCallBack);
        }
        else
        {
            // Otherwise the player sees a localized notice and the method returns false.
            GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(I18N_ITEM_NEEDS_TO_BE_EQUIPED);
            return false;
        }
    }

    /// <summary>
    /// The shield's own stat tooltip is replaced entirely by the talent's tooltip.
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

    public bool IsUsableInWorldmap()
    {
        return activable.IsUsableInWorldmap();
    }

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        base.ShowItemDetailedInformation(uiItemDetailedInformation);

        // Appends the localized ability label followed by the talent's description.
        uiItemDetailedInformation.AddToAdditionalModifier(SmartLocalization.LanguageManager.Instance.GetTextValue(Item.I18N_HAS_ABILITY) + activable.GetTalentTranslatedDescription());
    }

    /// <summary>
    /// The cooldown lives on the talent object, so shields that share one talent also share its
    /// cooldown.
    /// </summary>
    public void SetCurrentCooldown(int cooldown)
    {
        activable.SetCurrentCooldown(cooldown);
    }

    public override void CopyInto(Item recipient)
    {
        ShieldWithActivable shld = recipient as ShieldWithActivable;
        if (shld == null)
        {
            throw new ArgumentException("target is not a ShieldWithActivable");
        }

        // The talent is shared by reference, while the slot set is copied into a new set, so
        // changing slots on one shield leaves the other untouched. The cooldown is then written
        // onto the shared talent.
        shld.activable = this.activable;

        shld.actionBarSlotsUsed = new HashSet<int>(actionBarSlotsUsed);
        shld.usableMappedId = this.usableMappedId;

        shld.SetCurrentCooldown(this.GetCurrentCooldown());
        base.CopyInto(shld);
    }

    public override Item Clone()
    {
        return Item.DeepCopy<ShieldWithActivable>(this);
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonShieldWithActivable j = new JsonShieldWithActivable(this);
        return j;
    }
}
