/*
 * Defines a staff: a weapon with a base range that weapon-affinity modifiers can extend, a mana
 * cost per use, a spell power bonus and a projectile effect id. The detail panel and the
 * description show the range, the mana cost, the spell bonus when it is not zero, and a druid
 * note. The tooltip reuses that description. Fire sounds load from one folder into a static cache.
 * Copying, cloning and JSON save/load carry all four extra fields.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Audio;

public class Staff : Weapon, IHasRange
{

    private static readonly string I18N_DRUIDS_BAN = "druid.staff.ban.short";
    private static readonly string SOUND_FOLDER = "Items/Staffs/Sounds/FireRanged";

    private static readonly string I18N_SP = "attribute.magic";
    private static readonly string I18N_MANA_USE = "mana.usage";
    private static readonly string I18N_MANA_USE_OLD = "mana.usage.old";
    private static readonly string I18N_STAFF_INTRO_PREFIX = "staffs.description.intro.1";
    private static readonly string I18N_STAFF_INTRO_SUFIX = "staffs.description.intro.2";

    private int baseRange;
    private int manaUsed;
    /// <summary>
    /// Stored as a bonus fraction; GetSpellPowerMultModifier adds 1 to it to get the multiplier.
    /// </summary>
    private float spellPowerModifier;
    private BaseSpecialEffect.Id proyectileFX;

    private static AudioClip[] fireSounds;

    public Staff(int itemTemplateId, string i18nKey, WeaponType.Id weaponTypeId, int baseRange, int manaUsed, float spellPowerModifier, string resourceName) : base(itemTemplateId, i18nKey, ItemType.Staff, weaponTypeId, resourceName)
    {
        this.manaUsed = manaUsed;
        this.baseRange = baseRange;
        // Staffs built from a template start with the default projectile; SetProyectileFXO can
        // replace it afterwards.
        this.proyectileFX = BaseSpecialEffect.Id.DEFAULT_STAFF_PROYECTILE;
        this.spellPowerModifier = spellPowerModifier;
    }

    public Staff() { }

    protected Staff(JsonStaff weapon) : base(weapon)
    {
        this.baseRange = weapon.baseRange;
        this.proyectileFX = weapon.proyectileFX;
        this.spellPowerModifier = weapon.spellPowerModifier;
        // A saved mana cost of zero loads as 1; any other value, including a negative one, is
        // kept. The template constructor does not apply this rule.
        if (weapon.manaUsed == 0)
        {
            this.manaUsed = 1;
        }
        else
        {
            this.manaUsed = weapon.manaUsed;
        }
    }

    public override int GetRange(Entity weaponOwner)
    {
        // Adds the increases of the owner's weapon-affinity modifiers that are range modifiers and
        // apply to this staff. Base 5 with matching +1 and +2 modifiers gives 8; with an empty set
        // the base range is returned alone.
        HashSet<IModifier> weaponAffinityModifiers = weaponOwner.GetFixedModifiers(FixedModifierType.WeaponAffinity);
        int bonusRange = 0;
        foreach (IModifier modifier in weaponAffinityModifiers)
        {
            // Every range modifier is expected to also be IWeaponSpecific; otherwise the cast
            // gives null and the call on it throws.
            if ((modifier is IWeaponRangeModifier) && (modifier as IWeaponSpecific).AppliesToWeaponType(this))
            {
                bonusRange += (modifier as IWeaponRangeModifier).GetWeaponRangeIncrease();
            }
        }

        return baseRange + bonusRange;
    }

    public int GetManaUsed()
    {
        return manaUsed;
    }

    public Staff SetProyectileFXO(BaseSpecialEffect.Id proyectileFX)
    {
        this.proyectileFX = proyectileFX;
        return this;
    }

    public BaseSpecialEffect.Id GetProyectileFX()
    {
        return proyectileFX;
    }

    public override AudioClip[] GetUsageAudios()
    {
        if (Staff.fireSounds == null)
        {
            // Unlike ranged weapons, one fixed folder is used whatever the staff's weapon type,
            // and the cache is separate from the RangedWeapon one.
            Staff.fireSounds = Resources.LoadAll<AudioClip>(Staff.SOUND_FOLDER);
        }
        return Staff.fireSounds;
    }

    public override void CopyInto(Item recipient)
    {
        Staff newStaff = recipient as Staff;
        if (newStaff == null)
        {
            throw new ArgumentException("target is not a Staff");
        }
        newStaff.baseRange = baseRange;
        newStaff.manaUsed = manaUsed;
        newStaff.proyectileFX = proyectileFX;
        newStaff.spellPowerModifier = spellPowerModifier;
        base.CopyInto(newStaff);
    }

    public override Item Clone()
    {
        return DeepCopy(this);
    }

    public class JsonStaff : JsonWeapon
    {
        public int baseRange;
        public int manaUsed;
        public float spellPowerModifier;
        public BaseSpecialEffect.Id proyectileFX;

        public JsonStaff(Staff weapon) : base(weapon)
        {
            if (weapon != null)
            {
                this.baseRange = weapon.baseRange;
                this.proyectileFX = weapon.proyectileFX;
                this.manaUsed = weapon.manaUsed;
                this.spellPowerModifier = weapon.spellPowerModifier;
            }
        }

        public override Item BuildOriginal()
        {
            Staff output = new Staff(this);
            return output;
        }
    }

    public override ISmartJson<Item> GetJson()
    {
        JsonStaff output = new JsonStaff(this);
        return output;
    }

    public override void ShowItemDetailedInformation(UIItemDetailedInformation uiItemDetailedInformation)
    {
        base.ShowItemDetailedInformation(uiItemDetailedInformation);
        uiItemDetailedInformation.AddRegularInformation(TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_RANGE)) + ": " + GetRange(GameManager.instance.player));
        // Mana cost is shown as a negative figure in dark red.
        uiItemDetailedInformation.AddRegularInformation("-" + GetManaUsed() + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MANA_USE), ColorUtils.DarkRed);
        // Skipped when the stored bonus is 0, so the multiplier is exactly 1. A stored 0.25 passes
        // 0.25 to the percentage formatter, followed by the spell power label.
        if (GetSpellPowerMultModifier() != 1)
        {
            uiItemDetailedInformation.AddToAdditionalModifier("+" + TranslateUtils.FormatAsPercentage(GetSpellPowerMultModifier() - 1) + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SP));
        }
        if (GameManager.instance.player.entityClass.id == EntityClass.Id.Druid)
        {
            uiItemDetailedInformation.AddToAdditionalModifier(TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(I18N_DRUIDS_BAN)), ColorUtils.DarkRed);
        }
    }

    public float GetSpellPowerMultModifier()
    {
        // A stored 0.25 returns 1.25; a stored 0 returns 1.
        return spellPowerModifier + 1;
    }

    public override string GetTranslatedDescription()
    {
        // Order: intro prefix, optional bonus percentage, intro suffix, the base description
        // without its weight, range, mana cost, druid note, and finally the weight.
        string output = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STAFF_INTRO_PREFIX);
        if (GetSpellPowerMultModifier() != 1)
        {
            output += TranslateUtils.FormatAsPercentage(GetSpellPowerMultModifier() - 1);
        }
        output += SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_STAFF_INTRO_SUFIX);
        output += base.GetTranslatedDescription();
        // Assumes the base text ends with the weight string and removes exactly its length, so the
        // weight can be moved to the end.
        output = output.Remove(output.Length - GetTranslatedWeight().Length);
        output += TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_RANGE)) + ": " + GetRange(GameManager.instance.player);
        output += "\n" + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_MANA_USE_OLD) + GetManaUsed();
        if (GameManager.instance.player.entityClass.id == EntityClass.Id.Druid)
        {
            output += "\n\n" + TranslateUtils.FirstToUpper(LanguageManager.Instance.GetTextValue(I18N_DRUIDS_BAN));
        }
        output += GetTranslatedWeight();
        return output;
    }

    public override string GetToolTip()
    {
        // Reuses the full description, so the tooltip includes the mana cost and the druid note.
        return this.GetItemNameOnly() + "\n\n" + GetTranslatedDescription();
    }
}
