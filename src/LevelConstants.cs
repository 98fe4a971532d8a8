/// <summary>
/// The level events a level may get. A configuration registers itself by type when built, so each
/// is built once here and the arrays share them.
/// </summary>
public static class LevelConstants
{
    /// <summary>
    /// Declared above the arrays because static field initializers run in textual order; placed
    /// below them, the arrays would capture null entries.
    /// </summary>
    private static readonly BaseEventfullLevelConfiguration COLLAPSING = new CollapsingDungeonDangerLevel().WithCollapsingConfiguration(0.02f, 0.1f, 0.05f);
    private static readonly BaseEventfullLevelConfiguration HIGH_SPAWN_RATE = new HighSpawnRateLevel().WithSpawnRateConfiguration(0.05f, 1.5f);
    private static readonly BaseEventfullLevelConfiguration FREEZING = new FreezingDungeonDangerLevel().WithFreezingConfiguration(0.02f, 0.1f, 0.05f);
    /// <summary>
    /// These three carry only their Type and no tuning numbers, unlike the three configured
    /// instances above.
    /// </summary>
    private static readonly BaseEventfullLevelConfiguration NO_NATURAL_HP = new FlaggedByTypeEventfulLevel(BaseEventfullLevelConfiguration.Type.NoNaturalHPRegenerationLevel);
    private static readonly BaseEventfullLevelConfiguration NO_NATURAL_MANA = new FlaggedByTypeEventfulLevel(BaseEventfullLevelConfiguration.Type.NoNaturalManaRegenerationLevel);
    private static readonly BaseEventfullLevelConfiguration DOUBLE_HUNGER = new FlaggedByTypeEventfulLevel(BaseEventfullLevelConfiguration.Type.DoubleHungerRate);

    /// <summary>
    /// Every array holds references to the same instances, so a change made to one instance shows
    /// up in each array that lists it; this one has all six.
    /// </summary>
    public static readonly BaseEventfullLevelConfiguration[] DUNGEON_EVENTFULL_LEVEL_CONFIG = {
        COLLAPSING, HIGH_SPAWN_RATE, FREEZING, NO_NATURAL_HP, NO_NATURAL_MANA, DOUBLE_HUNGER };

    /// <summary>
    /// The full dungeon set without FREEZING.
    /// </summary>
    public static readonly BaseEventfullLevelConfiguration[] HOT_DUNGEON_EVENTFULL_LEVEL_CONFIG = {
        COLLAPSING, HIGH_SPAWN_RATE, NO_NATURAL_HP, NO_NATURAL_MANA, DOUBLE_HUNGER };

    /// <summary>
    /// No COLLAPSING and no FREEZING, leaving four.
    /// </summary>
    public static readonly BaseEventfullLevelConfiguration[] HOT_LOCATION_EVENTFULL_LEVEL_CONFIG = {
        HIGH_SPAWN_RATE, NO_NATURAL_HP, NO_NATURAL_MANA, DOUBLE_HUNGER };

    /// <summary>
    /// The full dungeon set without COLLAPSING.
    /// </summary>
    public static readonly BaseEventfullLevelConfiguration[] IN_THE_OPEN_EVENTFULL_LEVEL_CONFIG = {
        HIGH_SPAWN_RATE, FREEZING, NO_NATURAL_HP, NO_NATURAL_MANA, DOUBLE_HUNGER };
}
