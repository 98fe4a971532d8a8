/*
 * Defines the world-map encounters as static fields and indexes them in a nested dictionary keyed
 * by temperature, then terrain, with each entry holding a list of encounters. Each field
 * initializer builds its encounter through the chained setters and ends in Register. Register
 * lazily creates the full dictionary on first use and appends the encounter to the list of every
 * temperature and terrain pair it declares. EncountersManager reads one pair's list through
 * GetPosibleEncounters and picks from it by weight, using each encounter's day window.
 */
using System.Collections.Generic;

public class EncountersRepository
{
    /// <summary>
    /// Hot desert, with no day limit.
    /// </summary>
    public static Encounter VinscianOutlawsLow = new Encounter(1)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, new FloorConfiguration[]{FloorConfiguration.WMDesert})
    .SetGenerationDistribution(0, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.VINCIAN_OUTLAWS_ENCOUNTER)
    .Register();
    
    /// <summary>
    /// Volcanic encounters step up with time: lesser elementals have a window of days 0–75, and
    /// greater elementals one from day 100 on.
    /// </summary>
    public static Encounter LesserFireElementals = new Encounter(2)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, new FloorConfiguration[]{FloorConfiguration.WMVolcanic})
    .SetGenerationDistribution(0, 75, 100)
    .SetLevelTemplate(LevelMetaInfo.LESSER_ELEMENTALS_ENCOUNTER)
    .Register();
    
    /// <summary>
    /// Gnome ambush, pumpkin gathering, zombie horde and both grass shadow encounters share
    /// temperate flat and hills; their windows are 0–40, 10–70, 110–270, 230–380 and 350 onward.
    /// </summary>
    public static Encounter GnomeAmbush = new Encounter(3)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.Flat, FloorConfiguration.Hills})
    .SetGenerationDistribution(0, 40, 100)
    .SetLevelTemplate(LevelMetaInfo.GNOME_THIEF_BAND)
    .Register();
    
    /// <summary>
    /// The bear and wolf woods encounters have identical windows and weights, so neither is
    /// favoured over the other.
    /// </summary>
    public static Encounter BearGrasslandAmbush = new Encounter(4)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.Woods})
    .SetGenerationDistribution(0, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.BEAR_TEMPERATE_WOODS_ENCOUNTER)
    .Register();
    
    public static Encounter WolfsGrasslandAmbush = new Encounter(5)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.Woods})
    .SetGenerationDistribution(0, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.WOLFS_TEMPERATE_WOODS_ENCOUNTER)
    .Register();
    
    /// <summary>
    /// The same pairing applies on cold snowy woods.
    /// </summary>
    public static Encounter BearSnowAmbush = new Encounter(6)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Cold}, new FloorConfiguration[]{FloorConfiguration.WMSnowyWoods})
    .SetGenerationDistribution(0, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.BEAR_SNOW_WOODS_ENCOUNTER)
    .Register();

    public static Encounter WolfsSnowAmbush = new Encounter(7)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Cold}, new FloorConfiguration[]{FloorConfiguration.WMSnowyWoods})
    .SetGenerationDistribution(0, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.WOLFS_SNOW_WOODS_ENCOUNTER)
    .Register();

    /// <summary>
    /// Takes its terrains from the FloorConfiguration.HILLS array rather than single values; its
    /// weight of 200 doubles the usual 100, from day 100 on.
    /// </summary>
    public static Encounter HillsOgreEncounter = new Encounter(8)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, FloorConfiguration.HILLS)
    .SetGenerationDistribution(100, int.MaxValue, 200)
    .SetLevelTemplate(LevelMetaInfo.HILLS_OGRE_ENCOUNTER)
    .Register();

    /// <summary>
    /// Jungle insects, in days 0–50, give way to insectoids from day 120.
    /// </summary>
    public static Encounter JungleInsectEncounter = new Encounter(9)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, FloorConfiguration.JUNGLE)
    .SetGenerationDistribution(0, 50, 100)
    .SetLevelTemplate(LevelMetaInfo.JUNGLE_INSECT_ENCOUNTER)
    .Register();

    /// <summary>
    /// Cold undead are split into a lesser window of 0–125 and a full one from day 150 on.
    /// </summary>
    public static Encounter SnowLesserUndeadEncounter = new Encounter(10)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Cold}, new FloorConfiguration[]{FloorConfiguration.WMSnowy,FloorConfiguration.WMSnowyWoods})
    .SetGenerationDistribution(0, 125, 100)
    .SetLevelTemplate(LevelMetaInfo.SNOW_LESSER_UNDEAD_ENCOUNTER)
    .Register();

    public static Encounter SnowUndeadEncounter = new Encounter(11)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Cold}, new FloorConfiguration[]{FloorConfiguration.WMSnowy,FloorConfiguration.WMSnowyWoods})
    .SetGenerationDistribution(150, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.SNOW_UNDEAD_ENCOUNTER)
    .Register();

    public static Encounter GreaterFireElementals = new Encounter(12)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, new FloorConfiguration[]{FloorConfiguration.WMVolcanic})
    .SetGenerationDistribution(100, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.GREATER_ELEMENTALS_ENCOUNTER)
    .Register();

    public static Encounter JungleInsectoidEncounter = new Encounter(13)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, FloorConfiguration.JUNGLE)
    .SetGenerationDistribution(120, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.JUNGLE_INSECTOID_ENCOUNTER)
    .Register();

    /// <summary>
    /// Weight 50 is half the 100 used by most encounters here.
    /// </summary>
    public static Encounter PumpkinGatheringEncounter = new Encounter(14)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.Flat, FloorConfiguration.Hills})
    .SetGenerationDistribution(10, 70, 50)
    .SetLevelTemplate(LevelMetaInfo.PUMPKIN_GATHERING_ENCOUNTER)
    .Register();

    /// <summary>
    /// Weight 35 is the lowest in this repository, within days 110–270.
    /// </summary>
    public static Encounter ZombieHordeEncounter = new Encounter(15)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.Flat, FloorConfiguration.Hills})
    .SetGenerationDistribution(110, 270, 35)
    .SetLevelTemplate(LevelMetaInfo.ZOMBIE_HORDE_ENCOUNTER)
    .Register();

    /// <summary>
    /// Each first-shadow pair overlaps: cold Lvl1 runs 210–370 and Lvl2 starts at 350, so their
    /// windows share days 350–370.
    /// </summary>
    public static Encounter FirstShadowColdEncounterLvl1 = new Encounter(16)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Cold}, new FloorConfiguration[]{FloorConfiguration.WMSnowy, FloorConfiguration.WMSnowyWoods})
    .SetGenerationDistribution(210, 370, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_COLD_LVL_1)
    .Register();

    public static Encounter FirstShadowColdEncounterLvl2 = new Encounter(17)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Cold}, new FloorConfiguration[]{FloorConfiguration.WMSnowy, FloorConfiguration.WMSnowyWoods})
    .SetGenerationDistribution(350, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_COLD_LVL_2)
    .Register();

    /// <summary>
    /// The grass pair likewise shares days 350–380.
    /// </summary>
    public static Encounter FirstShadowGrassEncounterLvl1 = new Encounter(18)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.Flat, FloorConfiguration.Hills})
    .SetGenerationDistribution(230, 380, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_GRASS_LVL_1)
    .Register();

    public static Encounter FirstShadowGrassEncounterLvl2 = new Encounter(19)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.Flat, FloorConfiguration.Hills})
    .SetGenerationDistribution(350, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_GRASS_LVL_2)
    .Register();

    /// <summary>
    /// The jungle pair shares days 350–370.
    /// </summary>
    public static Encounter FirstShadowJungleEncounterLvl1 = new Encounter(20)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, FloorConfiguration.JUNGLE)
    .SetGenerationDistribution(230, 370, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_JUNGLE_LVL_1)
    .Register();

    public static Encounter FirstShadowJungleEncounterLvl2 = new Encounter(21)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, FloorConfiguration.JUNGLE)
    .SetGenerationDistribution(350, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_JUNGLE_LVL_2)
    .Register();

    /// <summary>
    /// The desert and volcano Lvl2 windows start at 320, earlier than the cold, grass and jungle
    /// Lvl2 windows at 350.
    /// </summary>
    public static Encounter FirstShadowDesertEncounterLvl1 = new Encounter(22)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, new FloorConfiguration[]{FloorConfiguration.WMDesert})
    .SetGenerationDistribution(220, 355, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_DESERT_LVL_1)
    .Register();

    public static Encounter FirstShadowDesertEncounterLvl2 = new Encounter(23)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, new FloorConfiguration[]{FloorConfiguration.WMDesert})
    .SetGenerationDistribution(320, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_DESERT_LVL_2)
    .Register();

    public static Encounter FirstShadowVolcanoEncounterLvl1 = new Encounter(24)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, new FloorConfiguration[]{FloorConfiguration.WMVolcanic})
    .SetGenerationDistribution(210, 355, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_VOLCANO_LVL_1)
    .Register();

    public static Encounter FirstShadowVolcanoEncounterLvl2 = new Encounter(25)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Hot}, new FloorConfiguration[]{FloorConfiguration.WMVolcanic})
    .SetGenerationDistribution(320, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_VOLCANO_LVL_2)
    .Register();

    public static Encounter FirstShadowFungalEncounterLvl1 = new Encounter(26)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.WMFungal, FloorConfiguration.WMFungalForest})
    .SetGenerationDistribution(220, 355, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_FUNGAL_LVL_1)
    .Register();

    public static Encounter FirstShadowFungalEncounterLvl2 = new Encounter(27)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.WMFungal, FloorConfiguration.WMFungalForest})
    .SetGenerationDistribution(320, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.FIRST_SHADOW_ENCOUNTER_FUNGAL_LVL_2)
    .Register();

    /// <summary>
    /// Fungal terrains hold this ambush from day 15 on, alongside the fungal first-shadow pair.
    /// </summary>
    public static Encounter FungalAmbush = new Encounter(28)
    .SetTemperatureAndTerrain(new Temperature[]{Temperature.Temperate}, new FloorConfiguration[]{FloorConfiguration.WMFungal, FloorConfiguration.WMFungalForest})
    .SetGenerationDistribution(15, int.MaxValue, 100)
    .SetLevelTemplate(LevelMetaInfo.FUNGAL_AMBUSH)
    .Register();

    /// <summary>
    /// Declared after the encounter fields and has no initializer. Static initializers run in
    /// textual order, so an initializer here would run after every Register call above and discard
    /// the registered encounters. Its null default is what lets CheckStructure build it on the
    /// first Register.
    /// </summary>
    public static Dictionary<Temperature, Dictionary<FloorConfiguration, List<Encounter>>> encountersbyTemperatureAndTerrain;
    

    public EncountersRepository(){}

    /// <summary>
    /// Appends the encounter once per temperature and terrain pair it lists, with no duplicate
    /// check, so registering the same encounter twice puts it in those lists twice. A temperature
    /// or terrain outside the full lists used by CheckStructure has no key and makes the indexer
    /// throw KeyNotFoundException.
    /// </summary>
    public static void Register(Encounter encounter){
        CheckStructure();
        foreach(Temperature temperature in encounter.GetTemperatures()){
            foreach(FloorConfiguration terrainType in encounter.GetTerrains()){
                encountersbyTemperatureAndTerrain[temperature][terrainType].Add(encounter);
            }
        }
    }

    /// <summary>
    /// Builds the dictionary only while it is null, pre-filling an empty list for every combination
    /// of the full temperature and terrain lists, so lookups of those pairs never miss.
    /// </summary>
    private static void CheckStructure(){
        if(encountersbyTemperatureAndTerrain == null){
            encountersbyTemperatureAndTerrain = new Dictionary<Temperature, Dictionary<FloorConfiguration, List<Encounter>>>();
            foreach(Temperature item in Temperature.ALL_WM_TEMPERATURES){
                encountersbyTemperatureAndTerrain.Add(item, new Dictionary<FloorConfiguration, List<Encounter>>());
                foreach(FloorConfiguration subItem in FloorConfiguration.ALL_MAP_TERRAINS){
                   encountersbyTemperatureAndTerrain[item].Add(subItem, new List<Encounter>());
                }
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so callers that modify it change the registry.
    /// Reading the static field runs the class's static initializers first, so the encounters above
    /// are registered before the first lookup. A known pair with no encounters gives an empty list,
    /// and an unknown pair throws.
    /// </summary>
    public static List<Encounter> GetPosibleEncounters(Temperature temperature, FloorConfiguration terrain){
        return encountersbyTemperatureAndTerrain[temperature][terrain];
    }

    
}
