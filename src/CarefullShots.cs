/// <summary>
/// Passive talent that reports a fixed increase to ammo recovery chance through IValueModifier,
/// under the IncreasedAmmoRecoverChance modifier type. The value ignores the entity passed in.
/// </summary>
public class CarefullShots : PassiveTalent, IValueModifier<float>
{
    protected float increasedAmmoRecoverChance;
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.IncreasedAmmoRecoverChance };

    public CarefullShots(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.CAREFULL_SHOTS,i18nKey, iconResource, talentLvl)
    {

    }

    /// <summary>
    /// The constructor sets nothing, so the chance is the float default of 0 until this is called.
    /// </summary>
    public CarefullShots SetAmmoRecoverChance(float increasedAmmoRecoverChance) {
        this.increasedAmmoRecoverChance = increasedAmmoRecoverChance;
        return this;
    }

    public float GetModifierValue(Entity e)
    {
        return increasedAmmoRecoverChance;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.CarefullShots;
    }
}
