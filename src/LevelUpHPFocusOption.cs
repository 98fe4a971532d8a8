/*
 * Level-up option that raises maximum hit points by a fixed amount and shows the gain on the stats
 * screen.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelUpHPFocusOption : LvLUpContemplation
{

    private int hp;

    public LevelUpHPFocusOption(Id id, int level, int hp, int classChanceWeight, EntityClass.Id entityClass) : base(id, level, classChanceWeight, entityClass)
    {
        this.hp = hp;
    }

    public override string GetPerkText()
    {
        return "+" + hp + LanguageManager.Instance.GetTextValue(I18N_BONUS_PREFIX + id.ToString());
    }

    public override void ApplyTo(Entity entity)
    {
        // Raises the stored base maximum, then sets hitPoints to the maxHitPoints property, so
        // health is refilled as part of the bonus.
        entity._maxHitPoints += hp;
        entity.hitPoints = entity.maxHitPoints;
    }

    public override void UpdateStatScreen(UILevelUpStatsScreen uiLevelUpStatsScreen, Attributes baseAttributesIncrease, int baseHPIncrease, int baseManaIncrease)
    {
        // Passes hp as the extra HP, with zero extra attributes and zero extra mana, beside the
        // base increases.
        uiLevelUpStatsScreen.UpdateStatValues(baseAttributesIncrease, baseHPIncrease, baseManaIncrease, Attributes.Zero, hp, 0);
    }
}
