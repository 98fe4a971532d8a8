/*
 * Passive talent that reports one speed modifier for ranged weapons: bows, crossbows, slings and
 * guns. The set of weapon types is a static field shared by all instances, and it is built on the
 * first AppliesToWeaponType call.
 */
using System;
using System.Collections.Generic;

public class RapidReload : PassiveTalent, IWeaponSpeedModifier, IWeaponSpecific
{
    protected float modifier;
    /// <summary>
    /// Null until first use; it is filled once and reused after that.
    /// </summary>
    static HashSet<WeaponType> appliesToWeaponTypes;
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.WeaponSpeedChange };

    public RapidReload(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.RAPID_RELOAD,i18nKey, iconResource, talentLvl)
    {
        // 0 until WithSpecifics sets it, so the talent adds no speed before then.
        this.modifier = 0;
    }

    public RapidReload WithSpecifics(float modifier) {
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponSpeedModifier()
    {
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        if (appliesToWeaponTypes == null) {
            appliesToWeaponTypes = new HashSet<WeaponType>();
            appliesToWeaponTypes.Add(WeaponType.BOW);
            appliesToWeaponTypes.Add(WeaponType.CROSSBOW);
            appliesToWeaponTypes.Add(WeaponType.SLING);
            appliesToWeaponTypes.Add(WeaponType.GUN);
        }
        // Any type other than the four added above returns false.
        return appliesToWeaponTypes.Contains(weapon.GetWeaponType());
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.RapidReload;
    }
}
