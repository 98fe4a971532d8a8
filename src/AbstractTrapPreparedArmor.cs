/// <summary>
/// Passive talent reporting a trap-effects value under TrapEffectsModifier; the value starts at 0.5
/// in the constructor, can be replaced through WithTrapsEffectsReductionModifier, and is returned
/// for any entity.
/// </summary>
public class AbstractTrapPreparedArmor : PassiveTalent, IValueModifier<float>
{
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.TrapEffectsModifier };

    protected float trapsEffectsReductionModifier;

    protected AbstractTrapPreparedArmor(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.TRAP_PREPARED_ARMOR, i18nKey, iconResource, talentLvl)
    {
        this.trapsEffectsReductionModifier = 0.5f;
    }

    public float GetModifierValue(Entity e)
    {
        return trapsEffectsReductionModifier;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.TrapPreparedArmor;
    }

    /// <summary>
    /// Returns this so it can be chained onto construction.
    /// </summary>
    public AbstractTrapPreparedArmor WithTrapsEffectsReductionModifier(float trapsEffectsReductionModifier)
    {
        this.trapsEffectsReductionModifier = trapsEffectsReductionModifier;
        return this;
    }
}
