/*
 * A passive talent that exposes one configurable float as a modifier of the reduced second-weapon
 * damage penalty type, and only for daggers and short swords. The value starts at 0 and is set by
 * chaining WithSpecifics onto the constructor. GetModifierValue returns it whatever owner is
 * passed in.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmbidextrousFighting : PassiveTalent, IWeaponSpecific, IValueModifier<float>
{

    private static readonly ModifierType[] modTypes = new ModifierType[1]{FixedModifierType.ReducedSecondWeaponDamagePenalty };
    protected float secondWeaponPenaltyReduction;
    /// <summary>
    /// Built lazily on the first AppliesToWeaponType call and shared by every instance. It holds
    /// DAGGER and SHORT_SWORD, so an exact type lookup decides whether the talent applies.
    /// </summary>
    private static HashSet<WeaponType> appliesToWeaponTypes;
    public AmbidextrousFighting(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.AMBIDEXTROUS_FIGHTING, i18nKey, iconResource, talentLvl)
    {
        secondWeaponPenaltyReduction = 0f;
    }




    /// <summary>
    /// Returns this so the value can be set in the same expression that constructs the talent.
    /// </summary>
    public AmbidextrousFighting WithSpecifics(float secondWeaponPenaltyReduction){
        this.secondWeaponPenaltyReduction = secondWeaponPenaltyReduction;
        return this;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.AmbidextrousFighting;
    }

    public float GetModifierValue(Entity mOwner)
    {
        return secondWeaponPenaltyReduction;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        if(appliesToWeaponTypes == null){
            appliesToWeaponTypes = new HashSet<WeaponType>();
            appliesToWeaponTypes.Add(WeaponType.DAGGER);
            appliesToWeaponTypes.Add(WeaponType.SHORT_SWORD);
        }

        return appliesToWeaponTypes.Contains(weapon.GetWeaponType());
    }


}
