/*
 * A passive talent that applies one configured value as the speed, crit and damage modifier for
 * short swords only. The value is 0 until WithSpecifics sets it, and the talent shares the
 * WeaponAffinity modifier type.
 */
using UnityEngine;

public class ShortSwordAffinity : PassiveTalent, IWeaponSpecific, IWeaponSpeedModifier, IWeaponCritModifier, IWeaponDamageModifier
{

    private static readonly ModifierType[] modTypes = new ModifierType[1]{FixedModifierType.WeaponAffinity};
    protected float modifier;
    public ShortSwordAffinity(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.SHORT_SWORD_AFFINITY, i18nKey, iconResource, talentLvl)
    {
        modifier = 0f;
    }




    public ShortSwordAffinity WithSpecifics(float modifier){
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponSpeedModifier()
    {
        return modifier;
    }

    public float GetWeaponCritModifier()
    {
        return modifier;
    }

    public float GetWeaponDamageModifier(Entity owner)
    {
        // The owner is not consulted; this is the same value given for speed and crit.
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        // An exact match, so daggers are not covered by this talent.
        return WeaponType.SHORT_SWORD == weapon.GetWeaponType();
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.ShortSwordAffinity;
    }
}
