/// <summary>
/// Passive crossbow bonus. The single modifier value is reported as both the crit modifier and the
/// damage modifier, and AppliesToWeaponType limits it to weapons of type CROSSBOW.
/// </summary>
public class CrossbowAffinity : PassiveTalent, IWeaponSpecific, IWeaponCritModifier, IWeaponDamageModifier
{
    protected float modifier;
    /// <summary>
    /// All instances share this static array, and GetModifierTypes returns it as is.
    /// </summary>
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.WeaponAffinity };

    public CrossbowAffinity(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.CROSSBOW_AFFINITY,i18nKey, iconResource, talentLvl)
    {
        // 0 until WithSpecifics sets it, so neither crit nor damage changes before then.
        this.modifier = 0;
    }

    public CrossbowAffinity WithSpecifics(float modifier) {
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponCritModifier()
    {
        return modifier;
    }

    public float GetWeaponDamageModifier(Entity owner)
    {
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        return WeaponType.CROSSBOW == weapon.GetWeaponType();
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.CrossbowAffinity;
    }
}
