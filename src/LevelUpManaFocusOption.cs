/*
 * Level-up option that permanently raises maximum mana by a fixed amount and previews the gain on
 * the stats screen.
 */
using SmartLocalization;

public class LevelUpManaFocusOption : LvLUpContemplation
{
    private int mana;
    public LevelUpManaFocusOption(Id id, int level, int mana, int classChanceWeight, EntityClass.Id entityClass) : base(id, level, classChanceWeight, entityClass)
    {
        this.mana = mana;
    }

    public override string GetPerkText()
    {
        return "+" + mana + LanguageManager.Instance.GetTextValue(I18N_BONUS_PREFIX + id.ToString());
    }

    public override void ApplyTo(Entity entity)
    {
        // After the increase, mana is refilled to the new maximum.
        entity.PermanentlyChangeMaxMana(mana);
        entity.mana = entity.maxMana;
    }

    public override void UpdateStatScreen(UILevelUpStatsScreen uiLevelUpStatsScreen, Attributes baseAttributesIncrease, int baseHPIncrease, int baseManaIncrease)
    {
        // Extra attributes and extra HP are zero, so only mana is added to the preview.
        uiLevelUpStatsScreen.UpdateStatValues(baseAttributesIncrease, baseHPIncrease, baseManaIncrease, Attributes.Zero, 0, mana);
    }
}
