/// <summary>
/// Passive sling bonus. The single modifier value serves as both the weapon speed modifier and the
/// weapon damage modifier, and it applies only to weapons of type SLING.
/// </summary>
public class SlingAffinity : PassiveTalent, IWeaponSpecific, IWeaponSpeedModifier, IWeaponDamageModifier
{
    protected float modifier;
    /// <summary>
    /// All instances share this static array, and GetModifierTypes returns it as is.
    /// </summary>
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.WeaponAffinity };

    public SlingAffinity(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.SLING_AFFINITY,i18nKey, iconResource, talentLvl)
    {
        // 0 until WithSpecifics sets it, so neither speed nor damage changes before then.
        this.modifier = 0;
    }

    public SlingAffinity WithSpecifics(float modifier) {
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponSpeedModifier()
    {
        return modifier;
    }

    public float GetWeaponDamageModifier(Entity owner)
    {
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        return WeaponType.SLING == weapon.GetWeaponType();
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.SlingAffinity;
    }
}
