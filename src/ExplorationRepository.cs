/*
 * Holds every explorable and indexes it two ways: by id for direct lookup and, for entries with
 * positive weight, in cumulative-weight tables keyed by type, floor and temperature that are used
 * for random selection. The entries are static readonly fields whose initializers build, configure
 * and register each one, so they are created as the class initializes, in declaration order.
 * Entries with weight 0 never enter the random tables and are reached only by id, as the follow-up
 * steps of checks and choices.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplorationRepository
{
    /// <summary>
    /// One weighted table. Each key is the running total of the weights added so far and maps to
    /// the entry whose weight brought the total to that key, so totalExplorationAvailability equals
    /// the last key.
    /// </summary>
    public class ExplorationOptions
    {
        public float totalExplorationAvailability;
        public SortedList<float, BaseExplorable> explorablesByAvailabilityOrder;
    }

    public enum ExplorableType
    {
        NonUnique,
        Unique
    }

    /// <summary>
    /// Created in RegisterExplorable together with explorablesById.
    /// </summary>
    private static Dictionary<ExplorableType, Dictionary<FloorConfiguration, Dictionary<Temperature, ExplorationOptions>>> explorables;
    /// <summary>
    /// Holds every registered entry, weight 0 included; ids must be unique because Dictionary.Add
    /// throws on a repeated key.
    /// </summary>
    private static Dictionary<int, BaseExplorable> explorablesById;

    /*************************************************************
    * THIS IS THE COMPLETE LIST OF ALL EXPLORABLES IN THE GAME  *
    *                                                           *
    * PLEASE DON'T ADD ANY OTHER EXPLORABLES SOMEWHERE ELSE!    *
    *                                                           *
    *************************************************************/

    protected readonly static BaseExplorable AppleTree = new ExplorableItemCache(1, 0.05f, new Item[] { ItemRepository.Apple })
                                                    .SetAmounts(2, 5)
                                                    .SetAppearsIn(FloorConfiguration.FLAT_LAND, Temperature.TEMPERATE)
                                                    .SetI18NForWhenDiscovered("AppleTree")
                                                    .Register();

    /// <summary>
    /// In every entry the two constructor numbers are its id and its relative weight; 0.05 here
    /// counts against the other weights registered for the same floor and temperature, not as an
    /// absolute chance.
    /// </summary>
    protected readonly static BaseExplorable HuntedDeer = new ExplorableItemCache(2, 0.05f, new Item[] { ItemRepository.RawMeat })
                                            .SetAmounts(2, 3)
                                            .SetAppearsIn(FloorConfiguration.SNOWY_WOODS, new Temperature[] { Temperature.Cold, Temperature.Temperate })
                                            .SetI18NForWhenDiscovered("DeadDear")
                                            .Register();

    protected readonly static BaseExplorable HuntedLizzard = new ExplorableItemCache(3, 0.05f, new Item[] { ItemRepository.RawMeat })
                                            .SetAmounts(1, 1)
                                            .SetAppearsIn(FloorConfiguration.DESERT, Temperature.HOT)
                                            .SetI18NForWhenDiscovered("HuntedLizzard")
                                            .Register();

    protected readonly static BaseExplorable DeadCaveLion = new ExplorableItemCache(4, 0.05f, new Item[] { ItemRepository.RawMeat })
                                          .SetAmounts(1, 2)
                                          .SetAppearsIn(FloorConfiguration.HILLS, Temperature.ALL_WM_TEMPERATURES)
                                          .SetI18NForWhenDiscovered("DeadCaveLion")
                                          .Register();

    /// <summary>
    /// A quest entry available on every map terrain and temperature; its impact list throws, unlike
    /// the item and XP entries.
    /// </summary>
    protected readonly static BaseExplorable ExploreLocation = new ExplorableQuest(5, 0.03f)
                                              .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                              .SetI18NForWhenDiscovered("ExplorableQuest")
                                              .Register();

    /// <summary>
    /// The three books differ only in weight and XP range (50–100, 100–200 and 200–500), and the
    /// widest range is the rarest at 0.015.
    /// </summary>
    protected readonly static BaseExplorable LesserBookOfKnowledge = new ExplorableXPIncrease(6, 0.04f).SetAmounts(50, 100)
                                               .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                               .SetI18NForWhenDiscovered("LesserBookOfKnowledge")
                                               .Register();

    protected readonly static BaseExplorable BookOfKnowledge = new ExplorableXPIncrease(7, 0.03f).SetAmounts(100, 200)
                                          .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                          .SetI18NForWhenDiscovered("BookOfKnowledge")
                                          .Register();

    protected readonly static BaseExplorable GreaterBookOfKnowledge = new ExplorableXPIncrease(8, 0.015f).SetAmounts(200, 500)
                                              .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                              .SetI18NForWhenDiscovered("GreaterBookOfKnowledge")
                                              .Register();

    /// <summary>
    /// The 10 given after the attribute pool matches the id of HealthHerbsSuccess below; -1 is not
    /// the id of any registered entry.
    /// </summary>
    protected readonly static BaseExplorable HealthHerbsCheck = new ExplorableCheckAgainst(9, 0.04f)
                                               .SetCheckAndNextSteps(Attributes.PoolAttributes(0, 0, 0, 34, 0, 0, 0), 10, -1)
                                               .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.TEMPERATE)
                                               .SetI18NForWhenDiscovered("HealthHerbs")
                                               .Register();

    /// <summary>
    /// Weight 0 keeps this out of the random tables, so it is reached only through GetById with id
    /// 10; its floor and temperature settings add nothing to the repository tables.
    /// </summary>
    protected readonly static BaseExplorable HealthHerbsSuccess = new ExplorableItemCache(10, 0f, new Item[] { ItemRepository.SmallHealthPotion })
                                               .SetAmounts(1, 1)
                                               .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.TEMPERATE)
                                               .SetI18NForWhenDiscovered("HealthHerbsSuccess")
                                               .Register();

    /// <summary>
    /// Same pattern as the health herbs, but 12 matches ManaHerbsSuccess and the entry appears only
    /// on cold tiles.
    /// </summary>
    protected readonly static BaseExplorable ManaHerbsCheck = new ExplorableCheckAgainst(11, 0.04f)
                                            .SetCheckAndNextSteps(Attributes.PoolAttributes(0, 0, 0, 34, 0, 0, 0), 12, -1)
                                            .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.COLD)
                                            .SetI18NForWhenDiscovered("ManaHerbs")
                                            .Register();

    protected readonly static BaseExplorable ManaHerbsSuccess = new ExplorableItemCache(12, 0f, new Item[] { ItemRepository.SmallManaPotion })
                                                .SetAmounts(1, 1)
                                                .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.COLD)
                                                .SetI18NForWhenDiscovered("ManaHerbsSuccess")
                                                .Register();

    /// <summary>
    /// Rarer (0.02) than the other herb checks and built with a different attribute pool; 14
    /// matches AntidoteHerbsSuccess.
    /// </summary>
    protected readonly static BaseExplorable AntidoteHerbsCheck = new ExplorableCheckAgainst(13, 0.02f)
                                                .SetCheckAndNextSteps(Attributes.PoolAttributes(0, 0, 0, 30, 0, 0, 0), 14, -1)
                                                .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.HOT)
                                                .SetI18NForWhenDiscovered("AntidoteHerbs")
                                                .Register();

    protected readonly static BaseExplorable AntidoteHerbsSuccess = new ExplorableItemCache(14, 0f, new Item[] { ItemRepository.AntidotePotion })
                                                 .SetAmounts(1, 1)
                                                 .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.HOT)
                                                 .SetI18NForWhenDiscovered("AntidoteHerbsSuccess")
                                                 .Register();

    /// <summary>
    /// HP bounds are fractions of the actor's hit points and energy bounds are absolute points;
    /// this entry leaves energy unchanged.
    /// </summary>
    protected readonly static BaseExplorable BrokenLeg = new ExplorableHPAndEnergyChange(15, 0.04f).SetPercentage(-0.3f, -0.6f, 0, 0)
                                          .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                          .SetI18NForWhenDiscovered("BrokenLeg")
                                          .Register();

    /// <summary>
    /// Also drains energy, and the fate scaling in ExplorableHPAndEnergyChange softens both losses.
    /// </summary>
    protected readonly static BaseExplorable BandidChase = new ExplorableHPAndEnergyChange(16, 0.025f).SetPercentage(-0.6f, -0.9f, -4000, -8000)
                                           .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                           .SetI18NForWhenDiscovered("BandidChase")
                                           .Register();

    /// <summary>
    /// Both follow-up ids are set: 18 is the success cache below and 19 is the damage entry after
    /// it.
    /// </summary>
    protected readonly static BaseExplorable TrappedWeaponCache = new ExplorableCheckAgainst(17, 0.03f)
                                                   .SetCheckAndNextSteps(Attributes.PoolAttributes(0, 0, 0, 0, 0, 38, 0), 18, 19)
                                                   .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                                   .SetI18NForWhenDiscovered("TrappedWeaponCache")
                                                   .Register();

    /// <summary>
    /// Uses the ItemType constructor, so items are generated from the player's favored types, and
    /// in editor mode the types are null. Outside editor mode this initializer reads
    /// GameManager.instance and its player, so both must exist before the class is first
    /// initialized.
    /// </summary>
    protected readonly static BaseExplorable TrappedWeaponCacheSuccess = new ExplorableItemCache(18, 0f, GameManager.instance.inEditorMode ? null : GameManager.instance.player.entityClass.GetFavoredItemTypes()).SetAmounts(1, 2)
                                                    .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                                    .SetI18NForWhenDiscovered("TrappedWeaponCacheSuccess")
                                                    .Register();

    protected readonly static BaseExplorable TrappedWeaponCacheFaliure = new ExplorableHPAndEnergyChange(19, 0f).SetPercentage(-0.5f, -0.8f, -3000, -6000)
                                                  .SetAppearsIn(FloorConfiguration.ALL_MAP_TERRAINS, Temperature.ALL_WM_TEMPERATURES)
                                                  .SetI18NForWhenDiscovered("TrappedWeaponCacheFaliure")
                                                  .Register();


    /// <summary>
    /// Public so other code can reach the final choice by id through GetById; its weight of 0 keeps
    /// it out of random selection.
    /// </summary>
    public static readonly int GAME_END_CHOICE_DIALOG_ID = 50000;

    /// <summary>
    /// The first button leads to 50001 and the second to 50002, and the second button is shown.
    /// </summary>
    protected readonly static BaseExplorable GameEndingChoiceShadowLow =   new ExplorableChoice(GAME_END_CHOICE_DIALOG_ID, 0f)
                                                                    .SetChoiceAndNextSteps(50001, 50002)
                                                                    .SetButtons("choice.btn.destroy.barriers", true, "choice.btn.embrace.the.shadow")
                                                                    .SetI18NForWhenDiscovered("GameEndingChoiceShadowLow")
                                                                    .Register();

    /// <summary>
    /// No follow-up ids are set, so both stay -1: the single OK button shows the generic success
    /// message, and the second button is hidden with an empty label key.
    /// </summary>
    protected readonly static BaseExplorable GameEndingChoiceShadowLowFightDialog = new ExplorableChoice(50001, 0f)
                                                                               .SetButtons("ui.ok", false, string.Empty)
                                                                               .SetI18NForWhenDiscovered("GameEndingChoiceShadowLowFightDialog")
                                                                               .Register();

    /// <summary>
    /// Passes the shadow-embraced story card and a lambda as the close action; the lambda opens the
    /// high-score dialog and then checks difficulty.
    /// </summary>
    protected readonly static BaseExplorable GameEndingChoiceShadowLowEmbraceTheShadow = new TriggerStoryCard(50002, 0f,
                                                                                                        StoryManager.StoryCardId.MAIN_END_SHADOW_EMBRACED,
                                                                                                        () => {
                                                                                                            HighScoreManager.OpenHighScoreDialog(HighScoreManager.SpeedRunRecord.DAWN_JOIN);
                                                                                                            // On Easy the high-score dialog still opens, but the
                                                                                                            // achievement call is skipped.
                                                                                                            if (GameManager.instance.player.GetDifficulty() != Difficulty.Easy) {
                                                                                                                    AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.JOIN_THE_SHADOW);
                                                                                                                }
                                                                                                        }
                                                                                                        )
                                                                    .SetI18NForWhenDiscovered("GameEndingChoiceShadowLowEmbraceTheShadow")
                                                                    .Register();

    /// <summary>
    /// For each floor in terrainTypesItAppears and each temperature in temperatureItAppears, this
    /// creates the table if it is missing, adds the weight to its running total and stores the
    /// entry under the new total. For example, weights 0.05 and then 0.03 in the same table give
    /// keys 0.05 and 0.08, with a total of 0.08.
    /// </summary>
    public static void RegisterExplorable(BaseExplorable explorable)
    {
        if (explorable.avgRelativeAmountInAnyGivenTile > 0)
        {
            // Both maps are created only here, inside the positive-weight branch, so the first
            // entry registered must have a positive weight; otherwise explorablesById would still
            // be null when the entry is added below.
            if (explorables == null)
            {
                explorables = new Dictionary<ExplorableType, Dictionary<FloorConfiguration, Dictionary<Temperature, ExplorationOptions>>>();
                explorablesById = new Dictionary<int, BaseExplorable>();
            }
            if (!explorables.ContainsKey(explorable.explorableType))
            {
                explorables.Add(explorable.explorableType, new Dictionary<FloorConfiguration, Dictionary<Temperature, ExplorationOptions>>());
            }
            foreach (FloorConfiguration terrainType in explorable.terrainTypesItAppears)
            {
                if (!explorables[explorable.explorableType].ContainsKey(terrainType))
                {
                    explorables[explorable.explorableType].Add(terrainType, new Dictionary<Temperature, ExplorationOptions>());
                }
                foreach (Temperature temperature in explorable.temperatureItAppears)
                {
                    if (!explorables[explorable.explorableType][terrainType].ContainsKey(temperature))
                    {
                        explorables[explorable.explorableType][terrainType].Add(temperature, new ExplorationOptions
                        {
                            totalExplorationAvailability = 0,
                            explorablesByAvailabilityOrder = new SortedList<float, BaseExplorable>()
                        });
                    }
                    ExplorationOptions explorationOptions = explorables[explorable.explorableType][terrainType][temperature];
                    explorationOptions.totalExplorationAvailability += explorable.avgRelativeAmountInAnyGivenTile;
                    // With positive weights each new key is larger than the previous one in that
                    // table, so the sorted order matches registration order.
                    explorationOptions.explorablesByAvailabilityOrder.Add(explorationOptions.totalExplorationAvailability, explorable);
                }
            }
        }
        // This runs for every entry, weight 0 included, which is what makes follow-up steps
        // reachable through GetById.
        explorablesById.Add(explorable.GetId(), explorable);
    }

    /// <summary>
    /// Looks only in the NonUnique tables; a floor and temperature combination with no registered
    /// entry makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public static ExplorationOptions GetNonUniqueExplorables(FloorConfiguration terrainType, Temperature temperature)
    {
        return explorables[ExplorableType.NonUnique][terrainType][temperature];
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unregistered id, so callers must pass ids that were
    /// registered.
    /// </summary>
    public static BaseExplorable GetById(int id)
    {
        return explorablesById[id];
    }

}
