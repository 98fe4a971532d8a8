/*
 * Base for level-up bonuses that are offered as weighted random choices. Each constructor call
 * registers the option with LevelUpFocusOptionRepository under one entity class. Subclasses supply
 * the perk text, how the bonus is applied and a stats-screen preview. SetUpIfNeeded exists for
 * subclasses that roll their values later, before text is read or the bonus applied.
 */
using SmartLocalization;

public abstract class LvLUpContemplation : IWeightedRandomItem
{

    public enum Id
    {

        ExtraStrength,
        ExtraConstitution,
        ExtraAgility,
        ExtraPerception,
        ExtraIntelligence,
        ExtraSpellPower,
        ExtraFate,
        ExtraManaPoints,
        ExtraHitPoints,
        ExtraFood,
        ExtraHPPotion,
        ExtraGold,
        MutationPotion,
        AncientRune,
        MiraclePotion
    }

    public readonly Id id;

    public readonly int level;

    private int weight;

    /// <summary>
    /// The localization key is this prefix plus the Id name, for example "lvlUp.focus.ExtraGold".
    /// </summary>
    protected static readonly string I18N_BONUS_PREFIX = "lvlUp.focus.";

    public LvLUpContemplation(Id id, int level, int weight, EntityClass.Id entityClass)
    {
        this.id = id;
        this.level = level;
        this.weight = weight;
        // Registration runs before the subclass constructor body, so the subclass fields are still
        // unset at this point.
        LevelUpFocusOptionRepository.AddOption(this, entityClass);
    }

    public virtual void SetUpIfNeeded()
    {
    }

    public abstract string GetPerkText();

    public abstract void ApplyTo(Entity e);

    /// <summary>
    /// The level bounds are constant, so level never filters an option through IWeightedRandomItem.
    /// </summary>
    public int GetMinLevel()
    {
        return 0;
    }

    public int GetMaxLevel()
    {
        return int.MaxValue;
    }

    /// <summary>
    /// Gives the option's relative chance against the other options registered for the same class.
    /// </summary>
    public int GetDistributionWeight()
    {
        return weight;
    }

    public abstract void UpdateStatScreen(UILevelUpStatsScreen uiLevelUpStatsScreen, Attributes baseAttributesIncrease, int baseHPIncrease, int baseManaIncrease);
}
