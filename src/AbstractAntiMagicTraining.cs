/*
 * Passive talent that feeds one flat value into the modifier system as a magic resistance
 * modifier. GetModifierTypes reports only that type, and GetModifierValue returns whatever a
 * subclass stored in magicResistanceRatingModifier.
 */
using System;

public class AbstractAntiMagicTraining : PassiveTalent, IValueModifier<float>
{
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.MagicResistanceModifier };

    protected float magicResistanceRatingModifier;
    protected bool usesConstitution;

    protected AbstractAntiMagicTraining(string i18nKey, String iconResource, int talentLvl, bool usesConstitution) : base(TalentRepository.TalentId.ANTI_MAGIC_TRAINING, i18nKey, iconResource, talentLvl)
    {
        this.usesConstitution = usesConstitution;
    }

    
    
    /// <summary>
    /// Ignores the entity argument. The base constructor never assigns the field, so it stays 0
    /// unless a subclass sets it.
    /// </summary>
    public float GetModifierValue(Entity e)
    {
        return magicResistanceRatingModifier;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.AntiMagicTraining;
    }

    public bool UsesConstitution() {
        return usesConstitution;
    }
}
