/*
 * Weapon-affinity talent for one-handed weapons: AppliesToWeaponType accepts any OneHandedWeapon,
 * and the single modifier value serves as both the speed and the damage modifier.
 */
using Newtonsoft.Json;
public class OneHandedSpecialization : PassiveTalent, IWeaponSpecific, IWeaponSpeedModifier, IWeaponDamageModifier
{
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.WeaponAffinity };

    protected float modifier;
    public OneHandedSpecialization(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.ONE_HANDED_WEAPON_SPECIALIZATION, i18nKey, iconResource, talentLvl)
    {
        // Zero until WithSpecifics gives the real value.
        modifier = 0;
    }

    public OneHandedSpecialization WithSpecifics(float modifier)
    {
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponSpeedModifier()
    {
        return modifier;
    }

    /// <summary>
    /// owner does not affect the result; this returns the same value as the speed modifier.
    /// </summary>
    public float GetWeaponDamageModifier(Entity owner)
    {
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        return weapon is OneHandedWeapon;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.OneHandedWeaponsAffinity;
    }
}
