/*
 * Base for level-wide events. Each configuration registers itself under its Type in a shared
 * static registry as it is constructed, and GetByType reads from that registry. A second, lazily
 * built map links each Type to its matching status effect. Level-enter messages are looked up by
 * localization key. Subclasses supply TickTime, which receives the level being ticked.
 */
using System.Collections.Generic;
using static Dice;
using static Level;
using static WeaponType;

public abstract class BaseEventfullLevelConfiguration {

    /// <summary>
    /// Holds the same six effects that the Type-to-effect map below assigns.
    /// </summary>
    public static readonly StatusEffect.Id[] ALL_EVENTFULL_TYPES_STATUS_EFFECTS = new StatusEffect.Id[] {
        StatusEffect.Id.CollapsingDungeon,
        StatusEffect.Id.HighSpawnRate,
        StatusEffect.Id.NoNaturalHPRegenerationLevel,
        StatusEffect.Id.NoNaturalManaRegenerationLevel,
        StatusEffect.Id.DoubleHungerRate,
        StatusEffect.Id.FreezingDungeon
        };

    /// <summary>
    /// The Type name is appended, so FreezingDungeon looks up
    /// "eventfull.level.message.FreezingDungeon".
    /// </summary>
    private static readonly string I18N_ON_LVL_ENTER_PREFIX = "eventfull.level.message.";

    /// <summary>
    /// Filled on first use by CheckStatusEffectbyTypeStructure and never rebuilt after that.
    /// </summary>
    private static System.Collections.Generic.Dictionary<Type, StatusEffect.Id> statusEffectbyType;

    protected Type eventType;
    protected BaseQuestReward questReward;

    /// <summary>
    /// Filled by the constructor, one entry per Type.
    /// </summary>
    private static Dictionary<Type, BaseEventfullLevelConfiguration> configurationsByType;

    public enum Type
    {
        /// <summary>
        /// None is in neither map, so GetStatusEffect returns StatusEffect.Id.None for it.
        /// </summary>
        None = 0,
        CollapsingDungeon = 1,
        HighSpawnRate = 2,
        NoNaturalHPRegenerationLevel = 3,
        NoNaturalManaRegenerationLevel = 4,
        DoubleHungerRate = 5,
        FreezingDungeon = 6,
    }

    public BaseEventfullLevelConfiguration(Type eventType) {
        this.eventType = eventType;
        if (configurationsByType == null) {
            configurationsByType = new Dictionary<Type, BaseEventfullLevelConfiguration>();
        }
        // Dictionary.Add throws if the Type is already registered, so only one configuration per
        // Type can be constructed.
        configurationsByType.Add(this.eventType, this);
    }

    private static void CheckStatusEffectbyTypeStructure() {
        if (statusEffectbyType == null) {
            statusEffectbyType = new Dictionary<Type, StatusEffect.Id>();
            statusEffectbyType.Add(Type.CollapsingDungeon, StatusEffect.Id.CollapsingDungeon);
            statusEffectbyType.Add(Type.HighSpawnRate, StatusEffect.Id.HighSpawnRate);
            statusEffectbyType.Add(Type.NoNaturalHPRegenerationLevel, StatusEffect.Id.NoNaturalHPRegenerationLevel);
            statusEffectbyType.Add(Type.NoNaturalManaRegenerationLevel, StatusEffect.Id.NoNaturalManaRegenerationLevel);
            statusEffectbyType.Add(Type.DoubleHungerRate, StatusEffect.Id.DoubleHungerRate);
            statusEffectbyType.Add(Type.FreezingDungeon, StatusEffect.Id.FreezingDungeon);
        }
    }

    /// <summary>
    /// Returns the same instance, so it can be chained after a subclass's configuration method.
    /// </summary>
    public BaseEventfullLevelConfiguration WithQuestReward(BaseQuestReward questReward) {
        this.questReward = questReward;
        return this;
    }

    public static BaseEventfullLevelConfiguration GetByType(Type type) {
        // Throws KeyNotFoundException for a Type that no configuration has registered.
        return configurationsByType[type];
    }

    public static string GetOnLevelEnterMessage(Type eventfullLevelType) {
        string i18n = I18N_ON_LVL_ENTER_PREFIX + eventfullLevelType.ToString();
        string i18nVAlue = SmartLocalization.LanguageManager.Instance.GetTextValue(i18n);
        return i18nVAlue;
    }

    public static StatusEffect.Id GetStatusEffect(Type eventfullLevelType) {
        // Builds the map first if needed, so lookup works no matter which call comes first.
        CheckStatusEffectbyTypeStructure();
        if (statusEffectbyType.ContainsKey(eventfullLevelType))
            return statusEffectbyType[eventfullLevelType];
        return StatusEffect.Id.None;
    }

    public Type GetEventType() {
        return eventType;
    }

    public BaseQuestReward GetQuestReward() {
        return questReward;
    }

    public abstract void TickTime(Level level);
}
