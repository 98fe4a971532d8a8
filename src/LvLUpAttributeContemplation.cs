/*
 * Level-up option that adds a fixed Attributes bundle to an entity's fixedAttributes and previews
 * it on the stats screen.
 */
using SmartLocalization;

public class LvLUpAttributeContemplation : LvLUpContemplation
{
    private readonly Attributes attributes;

    public LvLUpAttributeContemplation(Id id, int level, Attributes attributes, int classChanceWeight, EntityClass.Id entityClass) : base(id, level, classChanceWeight, entityClass)
    {
        this.attributes = attributes;
    }

    public override string GetPerkText()
    {
        // Displays only the value GetHighest returns, so the text describes a single attribute's
        // gain.
        return "+" + attributes.GetHighest() + LanguageManager.Instance.GetTextValue(I18N_BONUS_PREFIX + id.ToString());
    }

    public override void ApplyTo(Entity entity)
    {
        // Adds to the permanent attributes, so it stacks with earlier bonuses.
        entity.fixedAttributes.Add(attributes);
    }

    public override void UpdateStatScreen(UILevelUpStatsScreen uiLevelUpStatsScreen, Attributes baseAttributesIncrease, int baseHPIncrease, int baseManaIncrease)
    {
        uiLevelUpStatsScreen.UpdateStatValues(baseAttributesIncrease, baseHPIncrease, baseManaIncrease, attributes, 0, 0);
    }
}
