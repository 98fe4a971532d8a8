/// <summary>
/// Passive talent that adds a set bundle of attributes through AttributesModifier;
/// WithSpecificAttributeIncrease stores the bundle, and GetModifierValue passes it through
/// Attributes.PoolAttributes on each call.
/// </summary>
public class BaseGreatAttribute : PassiveTalent, IValueModifier<Attributes>
{

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.AttributesModifier };

    protected Attributes attributeIncrease;

    public BaseGreatAttribute(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl)
    {
    }

    /// <summary>
    /// Must be called before GetModifierValue, because attributeIncrease has no value until then.
    /// </summary>
    public BaseGreatAttribute WithSpecificAttributeIncrease(Attributes attributeIncrease)
    {
        this.attributeIncrease = attributeIncrease;
        return this;
    }

    public Attributes GetModifierValue(Entity e)
    {
        return Attributes.PoolAttributes(attributeIncrease);
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.GreatAttribute;
    }
}
