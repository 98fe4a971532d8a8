/// <summary>
/// Passive gun bonus that reports only a damage modifier, for weapons of type GUN. The bow,
/// crossbow and sling affinities each report a second stat as well; this one does not.
/// </summary>
public class GunsAffinity : PassiveTalent, IWeaponSpecific, IWeaponDamageModifier
{
    protected float modifier;
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.WeaponAffinity };

    public GunsAffinity(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.GUNS_AFFINITY,i18nKey, iconResource, talentLvl)
    {
        // 0 until WithSpecifics sets the value, so the talent adds no damage before then.
        this.modifier = 0;
    }

    public GunsAffinity WithSpecifics(float modifier) {
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponDamageModifier(Entity owner)
    {
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        return WeaponType.GUN == weapon.GetWeaponType();
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.GunsAffinity;
    }
}
