/*
 * A passive talent that supplies a weapon damage multiplier for daggers and short swords, but only
 * while its owner is invisible. It registers under the shared WeaponAffinity modifier type, and
 * its value is set through WithSpecifics after construction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Backstab : PassiveTalent, IWeaponSpecific, IWeaponDamageModifier
{

    private static readonly ModifierType[] modTypes = new ModifierType[1]{FixedModifierType.WeaponAffinity};
    protected float damageIncreaseModifier;
    private static HashSet<WeaponType> appliesToWeaponTypes;
    public Backstab(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.BACKSTAB, i18nKey, iconResource, talentLvl)
    {
        damageIncreaseModifier = 0f;
    }




    public Backstab WithSpecifics(float damageIncreaseModifier){
        this.damageIncreaseModifier = damageIncreaseModifier;
        return this;
    }

    public float GetWeaponDamageModifier(Entity mOwner)
    {
        // Returns the configured value when the owner is invisible, otherwise the neutral 1. For
        // example, with 1.5 configured a visible owner gets 1 and an invisible one 1.5.
        if(mOwner.IsInvisible())
            return damageIncreaseModifier;

    	return 1;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        // This is a separate static set from the one in AmbidextrousFighting. It is filled with
        // the same two types on first use and shared by all Backstab instances.
        if(appliesToWeaponTypes == null){
            appliesToWeaponTypes = new HashSet<WeaponType>();
            appliesToWeaponTypes.Add(WeaponType.DAGGER);
            appliesToWeaponTypes.Add(WeaponType.SHORT_SWORD);
        }

        return appliesToWeaponTypes.Contains(weapon.GetWeaponType());
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.Backstab;
    }
}
