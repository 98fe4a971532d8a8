/*
 * Defines a ranged weapon with a fixed base range and a dodge difficulty multiplier. It adds the
 * range to the detail panel, the description and the tooltip, and adds a ban note for druid
 * players. Fire sounds are loaded lazily into one static cache. Copying, cloning and JSON
 * save/load carry both extra fields.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Audio;

public class RangedWeapon : Weapon, IHasRange
{
    public static readonly string I18N_DRUIDS_BAN = "druid.ranged.ban";
    public static readonly string I18N_DRUIDS_BAN_SHORT = "druid.staff.ban.short";
    public static readonly string I18N_OUT_OF_RANGE = "invalid.rangeTarget.outOfRange";
    public static readonly string I18N_PATH_TO_TARGET_BLOCKED = "invalid.rangeTarget.pathBlocked";
    public static readonly string I18N_NOT_ENOUGH_AMMO = "invalid.rangeTarget.notEnoughAmmo";
    public static readonly string I18N_TARGET_NEEDS_TO_BE_IN_SIGHT = "ranged.target.needs.to.be.in.los";
    protected static readonly string SOUND_FOLDER = "Items/RangedWeapons/Sounds/FireRanged";

    /// <summary>
    /// Fixed per item; GetRange ignores the entity passed in and returns this value as is.
    /// </summary>
    private int baseRange;
    /// <summary>
    /// In this class it is only stored, copied, saved and exposed through its getter.
    /// </summary>
    private float dodgeDificultyMultiplier;

    /// <summary>
    /// Static, so one array is shared by every RangedWeapon instance and subclass.
    /// </summary>
    protected static AudioClip[] fireSounds;

    public RangedWeapon(int itemTemplateId, string i18nKey, WeaponType.Id weaponTypeId, int baseRange, float dodgeDificultyMultiplier, string resourceName) : base(itemTemplateId, i18nKey, ItemType.RangedWeapon, weaponTypeId, resourceName)
    {
        this.dodgeDificultyMultiplier = dodgeDificultyMultiplier;
        this.baseRange = baseRange;
    }

    public RangedWeapon() { }

    protected RangedWeapon(JsonRangedWeapon weapon) : base(weapon)
    {
        this.baseRange = weapon.baseRange;
        this.dodgeDificultyMultiplier = weapon.dodgeDificultyMultiplier;
    }

    public float GetDodgeDificultyMultiplier()
    {
        return dodgeDificultyMultiplier;
    }

    public override int GetRange(Entity user)
    {
        return baseRange;
    }

    public override AudioClip[] GetUsageAudios()
    {
        if (RangedWeapon.fireSounds == null)
        {
            // Filled only once. The folder is SOUND_FOLDER plus the weapon type id name of
            // whichever instance asks first, and every later call gets that same array whatever
            // its own type.
            RangedWeapon.fireSounds = Resources.LoadAll<AudioClip>(RangedWeapon.SOUND_FOLDER + "/" + this.GetWeaponType().id.ToString());
        }
        return RangedWeapon.fireSounds;
    }

    public override void CopyInto(Item recipient)
    {
        RangedWeapon newRW = recipient as RangedWeapon;
        if (newRW == null)
        {
            throw new ArgumentException("target is not a RangedWeapon");
        }
        newRW.baseRange = baseRange;
        newRW.dodgeDificultyMultiplier = dodgeDificultyMultiplier;
        base.CopyInto(newRW);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public class JsonRangedWeapon : JsonWeapon
    {
        public int baseRange;
        public float dodgeDificultyMultiplier;

        public JsonRangedWeapon(RangedWeapon weapon) : base(weapon)
        {
            if (weapon != null)
            {
                this.baseRange = weapon.baseRange;
                this.dodgeDificultyMultiplier = weapon.dodgeDificultyMultiplier;
            }
        }

        public override Item BuildOriginal()
        {
            RangedWeapon output = new RangedWeapon(this);
            return output;
        }
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonRangedWeapon output = new JsonRangedWeapon(this);
        return output;
    }

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        base.ShowItemDetailedInformation(uiItemDetailedInformation);
        uiItemDetailedInformation.AddRegularInformation(TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_RANGE)) + ": " + GetRange(GameManager.instance.player));
        // Druid players also get the short ban line in dark red.
        if (GameManager.instance.player.entityClass.id == EntityClass.Id.Druid)
        {
            uiItemDetailedInformation.AddToAdditionalModifier(TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(I18N_DRUIDS_BAN)), ColorUtils.DarkRed);
        }
    }

    public override string GetTranslatedDescription()
    {
        string output = base.GetTranslatedDescription();
        // Relies on the base description ending with the weight text. Exactly that many characters
        // are cut off, the range is inserted, and the weight is appended again. Base text X
        // followed by weight W, with range 6, becomes X, then the localized range label and ": 6",
        // then W.
        output = output.Remove(output.Length - GetTranslatedWeight().Length);
        output += TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_RANGE)) + ": " + GetRange(GameManager.instance.player) + "";
        output += GetTranslatedWeight();
        if (GameManager.instance.player.entityClass.id == EntityClass.Id.Druid)
        {
            output += "\n\n" + TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(I18N_DRUIDS_BAN_SHORT));
        }
        return output;
    }

    public override string GetToolTip()
    {
        // Uses the Weapon description rather than this class's override, so the tooltip gets the
        // range insert but no druid note.
        string tooltip = this.GetItemNameOnly() + "\n\n" + base.GetTranslatedDescription();
        tooltip = tooltip.Remove(tooltip.Length - GetTranslatedWeight().Length);
        tooltip += TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_RANGE)) + ": " + GetRange(GameManager.instance.player) + "";
        tooltip += GetTranslatedWeight();
        return tooltip;
    }
}
