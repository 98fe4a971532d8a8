/*
 * Describes one random world-map encounter: the temperatures and terrains where it can occur, a
 * day window and weight for weighted random selection, and the level template loaded when it
 * fires. Setters chain. Register indexes the encounter in EncountersRepository by reading its
 * temperatures and terrains at that moment, so they must be set before Register is called.
 */
using UnityEngine;

public class Encounter : IWeightedRandomItem
{
    private int minDaysPassed;
    private int maxDaysPassed;
    private int distributionWeight;
    private Temperature[] temperatures;
    private FloorConfiguration[] terrains;
    
    private int id;
    private LevelMetaInfo levelTemplate;

    public Encounter(int id)
    {
        // Defaults are no day limits, weight 100, and every temperature and terrain.
        minDaysPassed = 0;
        maxDaysPassed = int.MaxValue;
        distributionWeight = 100;
        temperatures = Temperature.ALL_WM_TEMPERATURES;
        terrains = FloorConfiguration.ALL_MAP_TERRAINS;
    }

    public Encounter SetGenerationDistribution(int minDaysPassed, int maxDaysPassed, int distributionWeight){
        this.minDaysPassed = minDaysPassed;
        this.maxDaysPassed = maxDaysPassed;
        this.distributionWeight = distributionWeight;
        return this;
    }

    public Encounter SetTemperatureAndTerrain(Temperature[] temperatures, FloorConfiguration[] terrains){
        this.temperatures = temperatures;
        this.terrains = terrains;
        return this;
    }

    public Encounter SetLevelTemplate(LevelMetaInfo levelTemplate){
        this.levelTemplate = levelTemplate;
        return this;
    }

    public LevelMetaInfo GetLevelTemplate(){
        return levelTemplate;
    }

    public Temperature[] GetTemperatures(){
        return temperatures;
    }

    public FloorConfiguration[] GetTerrains(){
        return terrains;
    }

    public Encounter Register(){
        EncountersRepository.Register(this);
        return this;
    }


    #region IWeightedRandomItem implementation

    /// <summary>
    /// The day window is exposed as the min and max level; EncountersManager passes the days since
    /// game start as the level.
    /// </summary>
    public int GetMinLevel()
    {
        return minDaysPassed;
    }

    public int GetMaxLevel()
    {
        return maxDaysPassed;
    }

    public int GetDistributionWeight()
    {
        return distributionWeight;
    }
    #endregion
}
