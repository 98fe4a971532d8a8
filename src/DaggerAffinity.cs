/*
 * A passive talent that applies a single configured value as the hit, crit and damage modifier for
 * daggers only. The value is 0 until WithSpecifics sets it, and the talent registers under the
 * shared WeaponAffinity modifier type.
 */
using UnityEngine;

public class DaggerAffinity : PassiveTalent, IWeaponSpecific, IWeaponHitModifier, IWeaponCritModifier, IWeaponDamageModifier
{

    private static readonly ModifierType[] modTypes = new ModifierType[1]{FixedModifierType.WeaponAffinity};
    protected float modifier;
    public DaggerAffinity(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.DAGGER_AFFINITY, i18nKey, iconResource, talentLvl)
    {
        modifier = 0f;
    }




    public DaggerAffinity WithSpecifics(float modifier){
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponCritModifier()
    {
        return modifier;
    }

    /// <summary>
    /// Ignores the owner and returns the same value given for hit and crit.
    /// </summary>
    public float GetWeaponDamageModifier(Entity owner)
    {
        return modifier;
    }

    public float GetWeaponHitModifier()
    {
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        // An exact type match, so short swords get nothing from this talent, unlike the dagger and
        // short sword sets used elsewhere.
        return WeaponType.DAGGER == weapon.GetWeaponType();
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }
    public override ModifierId GetModifierId()
    {
        return ModifierId.DaggerAffinity;
    }
}
