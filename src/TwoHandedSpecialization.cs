/*
 * Weapon-affinity talent for two-handed weapons: AppliesToWeaponType accepts any TwoHandedWeapon,
 * and one modifier value is returned as both the speed and the hit modifier.
 */
using Newtonsoft.Json;
public class TwoHandedSpecialization : PassiveTalent, IWeaponSpecific, IWeaponSpeedModifier, IWeaponHitModifier
{
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.WeaponAffinity };

    protected float modifier;
    public TwoHandedSpecialization(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.TWO_HANDED_WEAPON_SPECIALIZATION, i18nKey, iconResource, talentLvl)
    {

        // Zero until WithSpecifics supplies the value.
        modifier = 0;
    }

    /// <summary>
    /// Returns this so it can be chained after construction.
    /// </summary>
    public TwoHandedSpecialization WithSpecifics(float modifier)
    {
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponSpeedModifier()
    {
        return modifier;
    }

    public float GetWeaponHitModifier()
    {
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        return weapon is TwoHandedWeapon;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.TwoHandedWeaponsAffinity;
    }

}
