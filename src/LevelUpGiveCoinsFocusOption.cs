/*
 * Level-up option that grants gold scaled by the player's current level, rolled when SetUpIfNeeded
 * runs.
 */
using SmartLocalization;
using UnityEngine;

public class LevelUpGiveCoinsFocusOption : LvLUpContemplation
{

    private int amount;

    private int avgAmountPerPlayerLvl;

    public LevelUpGiveCoinsFocusOption(Id id, int level, int avgAmountPerPlayerLvl, int classChanceWeight, EntityClass.Id entityClass) : base(id, level, classChanceWeight, entityClass)
    {
        this.avgAmountPerPlayerLvl = avgAmountPerPlayerLvl;
    }

    public override void SetUpIfNeeded()
    {
        base.SetUpIfNeeded();

        // Must run before GetPerkText or ApplyTo, otherwise amount stays 0. Example:
        // avgAmountPerPlayerLvl 10 at level 5 gives 50, then Random.Range(40, 60). That integer
        // call excludes its upper bound, so the result is 40 to 59.
        this.amount = avgAmountPerPlayerLvl * GameManager.instance.player.level;
        this.amount = Random.Range((int)(this.amount * 0.8f), (int)(this.amount * 1.2f));
    }

    public override string GetPerkText()
    {
        return amount + " " + LanguageManager.Instance.GetTextValue(I18N_BONUS_PREFIX + id.ToString());
    }

    public override void ApplyTo(Entity entity)
    {
        entity.gold += amount;
    }

    /// <summary>
    /// Gold changes no stat, so the preview shows only the base increases.
    /// </summary>
    public override void UpdateStatScreen(UILevelUpStatsScreen uiLevelUpStatsScreen, Attributes baseAttributesIncrease, int baseHPIncrease, int baseManaIncrease)
    {
        uiLevelUpStatsScreen.UpdateStatValues(baseAttributesIncrease, baseHPIncrease, baseManaIncrease);
    }
}
