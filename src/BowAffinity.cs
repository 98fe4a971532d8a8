/// <summary>
/// Passive bow bonus. The single modifier value is reported both as the hit modifier and as the
/// damage modifier, and AppliesToWeaponType limits the bonus to weapons whose type is BOW.
/// </summary>
public class BowAffinity : PassiveTalent, IWeaponSpecific, IWeaponHitModifier, IWeaponDamageModifier
{
    protected float modifier;
    /// <summary>
    /// All instances share this static array, and GetModifierTypes returns it as is.
    /// </summary>
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.WeaponAffinity };

    public BowAffinity(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.BOW_AFFINITY,i18nKey, iconResource, talentLvl)
    {
        // The value stays 0, which adds nothing, until WithSpecifics is called.
        this.modifier = 0;
    }

    public BowAffinity WithSpecifics(float modifier) {
        this.modifier = modifier;
        return this;
    }

    public float GetWeaponHitModifier()
    {
        return modifier;
    }

    public float GetWeaponDamageModifier(Entity owner)
    {
        return modifier;
    }

    public bool AppliesToWeaponType(Weapon weapon)
    {
        return WeaponType.BOW == weapon.GetWeaponType();
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.BowAffinity;
    }
}
