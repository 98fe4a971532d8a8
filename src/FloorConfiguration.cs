/*
 * Defines a fixed registry of terrain configurations with one instance for each Id value. Each
 * instance holds movement energy modifiers, an exploration rewards modifier, a light-blocking flag
 * and a dungeon theme. The constructor adds each static instance to a static dictionary and list,
 * and chained setters, which return the same instance, then tune it. Static initializers run in
 * textual order, so the instances exist before the grouping arrays that reference them. GetById
 * and AllFloorConfigurations read the registry afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A type of floor TILE in the map. These determine the attributes
/// and effects of the tile, such as the movement energy cost on it,
/// how much reward is gained when exploring it, whether it blocks
/// light, and the theme of the dungeons generated from it.
/// </summary>
public class FloorConfiguration {

    /// <summary>
    /// Every value here has exactly one static instance below; GetById would throw
    /// KeyNotFoundException for a value that had none.
    /// </summary>
    public enum Id{
        Flat, Woods, Hills, 
        Mountains, Water, Dungeon, Grass, WMVolcanic, 
        WMMountains, WMJungle, WMDesert, WMSnowy, WMSnowyWoods,
        Fungal, Cave, WMFungal, WMFungalForest
    }

    /// <summary>
    /// Compares ids by value and hashes each id to its integer value, so Flat hashes to 0 and Woods
    /// to 1; the registry dictionary is built with it.
    /// </summary>
    public struct IdEnumComparer : IEqualityComparer<Id> {
        public bool Equals(Id x, Id y){
            return x == y;
        }

        public int GetHashCode(Id obj){
            return (int)obj;
        }
    }

    /// <summary>
    /// Has no initializer: the first constructor call creates it, so registration works wherever
    /// this declaration sits relative to the static instances.
    /// </summary>
    private static Dictionary<Id, FloorConfiguration> byId;
    private static List<FloorConfiguration> allFloorConfigurations;

    public Id id;

    private float minMoventEnergyModifier;
    private float baseMoventEnergyModifier;
    private bool blocksLight;
    private float explorationRewardsModifier;
    private DungeonGenerationTheme.Id dungeonTheme;



    /// <summary>
    /// Each chain runs during static initialization, and every setter returns the same object, so
    /// the readonly field holds the tuned instance. These instances are shared, so calling a setter
    /// later changes that terrain for every user.
    /// </summary>
    public static readonly FloorConfiguration Flat = new FloorConfiguration(Id.Flat)
    .WithSpecificMovementEnergyModifiers(1,1.2f)
    .SetExplorationRewardsModifier(0.5f)
    .SetDungeonTheme(DungeonGenerationTheme.Id.GRASSLANDS);

    public static readonly FloorConfiguration Woods = new FloorConfiguration(Id.Woods)
    .WithSpecificMovementEnergyModifiers(1.2f,4)
    .SetExplorationRewardsModifier(0.7f)
    .SetToBlockLight().SetDungeonTheme(DungeonGenerationTheme.Id.GRASSLANDS);

    public static readonly FloorConfiguration Hills = new FloorConfiguration(Id.Hills)
    .WithSpecificMovementEnergyModifiers(1.4f,6)
    .SetExplorationRewardsModifier(0.9f)
    .SetToBlockLight().SetDungeonTheme(DungeonGenerationTheme.Id.GRASSLANDS);

    /// <summary>
    /// Settings not set here keep the constructor defaults: exploration rewards 0 and the DUNGEON
    /// theme.
    /// </summary>
    public static readonly FloorConfiguration Mountains = new FloorConfiguration(Id.Mountains)
    .WithSpecificMovementEnergyModifiers(100,100)
    .SetToBlockLight();

    public static readonly FloorConfiguration Water = new FloorConfiguration(Id.Water)
    .WithSpecificMovementEnergyModifiers(100,100);

    public static readonly FloorConfiguration WMVolcanic = new FloorConfiguration(Id.WMVolcanic)
    .WithSpecificMovementEnergyModifiers(1.2f,2)
    .SetExplorationRewardsModifier(1.3f)
    .SetDungeonTheme(DungeonGenerationTheme.Id.VOLCANO);

    public static readonly FloorConfiguration WMMountains = new FloorConfiguration(Id.WMMountains)
    .WithSpecificMovementEnergyModifiers(100,100)
    .SetToBlockLight();

    public static readonly FloorConfiguration WMJungle = new FloorConfiguration(Id.WMJungle)
    .WithSpecificMovementEnergyModifiers(1.5f,6)
    .SetExplorationRewardsModifier(1.15f)
    .SetToBlockLight().SetDungeonTheme(DungeonGenerationTheme.Id.JUNGLE);

    public static readonly FloorConfiguration WMDesert = new FloorConfiguration(Id.WMDesert)
    .WithSpecificMovementEnergyModifiers(1.15f,1.8f)
    .SetExplorationRewardsModifier(1)
    .SetDungeonTheme(DungeonGenerationTheme.Id.DESERT);

    public static readonly FloorConfiguration WMSnowy = new FloorConfiguration(Id.WMSnowy)
    .WithSpecificMovementEnergyModifiers(1.15f,2)
    .SetExplorationRewardsModifier(1.1f)
    .SetDungeonTheme(DungeonGenerationTheme.Id.COLD);

    public static readonly FloorConfiguration WMSnowyWoods = new FloorConfiguration(Id.WMSnowyWoods)
    .WithSpecificMovementEnergyModifiers(1.4f,4.5f)
    .SetExplorationRewardsModifier(1.2f)
    .SetToBlockLight().SetDungeonTheme(DungeonGenerationTheme.Id.COLD);

    public static readonly FloorConfiguration WMFungal = new FloorConfiguration(Id.WMFungal)
    .WithSpecificMovementEnergyModifiers(1.2f,2.4f)
    .SetExplorationRewardsModifier(1.15f)
    .SetDungeonTheme(DungeonGenerationTheme.Id.FUNGAL_OUTDOORS);

    public static readonly FloorConfiguration WMFungalForest = new FloorConfiguration(Id.WMFungalForest)
    .WithSpecificMovementEnergyModifiers(1.3f,3)
    .SetExplorationRewardsModifier(1.25f)
    .SetToBlockLight().SetDungeonTheme(DungeonGenerationTheme.Id.FUNGAL_OUTDOORS);

    /// <summary>
    /// These four keep every constructor default: movement modifiers 1 and 1, rewards 0, no light
    /// blocking and the DUNGEON theme.
    /// </summary>
    public static readonly FloorConfiguration Dungeon = new FloorConfiguration(Id.Dungeon);
    public static readonly FloorConfiguration Grass = new FloorConfiguration(Id.Grass);
    public static readonly FloorConfiguration Cave = new FloorConfiguration(Id.Cave);
    public static readonly FloorConfiguration Fungal = new FloorConfiguration(Id.Fungal);


    /// <summary>
    /// Must stay below the instance declarations: static initializers run in textual order, so an
    /// array moved above them would store nulls. Mountains, Water, WMMountains, Dungeon, Grass,
    /// Cave and Fungal are left out.
    /// </summary>
    public static readonly FloorConfiguration[] ALL_MAP_TERRAINS = {Flat,Hills,Woods,
    WMVolcanic, WMJungle, WMDesert,WMSnowyWoods, WMSnowy, WMFungal, WMFungalForest};
    public static readonly FloorConfiguration[] WOODS = {Woods};
    public static readonly FloorConfiguration[] FLAT_LAND = {Flat};
    public static readonly FloorConfiguration[] HILLS = {Hills};
    public static readonly FloorConfiguration[] LAVA = {WMVolcanic};
    public static readonly FloorConfiguration[] JUNGLE = {WMJungle};
    public static readonly FloorConfiguration[] DESERT = {WMDesert};
    public static readonly FloorConfiguration[] SNOWY_WOODS = {WMSnowyWoods};
    public static readonly FloorConfiguration[] SNOWY = {WMSnowy};
    /// <summary>
    /// FUNGAL is the only single-terrain group here with two entries.
    /// </summary>
    public static readonly FloorConfiguration[] FUNGAL = {WMFungal, WMFungalForest};

    public FloorConfiguration(Id id){
        // The first constructed instance creates both collections.
        if(byId == null){
            byId = new Dictionary<Id, FloorConfiguration>(default(IdEnumComparer));
            allFloorConfigurations = new List<FloorConfiguration>();
        }
        // Dictionary.Add throws ArgumentException on a repeated id, so a second configuration for
        // an existing Id fails before it reaches the list.
        byId.Add(id,this);
        allFloorConfigurations.Add(this);
        // Defaults for any setting the chained setters leave alone.
        minMoventEnergyModifier = 1;
        baseMoventEnergyModifier = 1;
        explorationRewardsModifier = 0;
        blocksLight = false;
        this.id = id;
        dungeonTheme = DungeonGenerationTheme.Id.DUNGEON;
    }

    public FloorConfiguration SetDungeonTheme(DungeonGenerationTheme.Id dungeonTheme){
        this.dungeonTheme = dungeonTheme;
        return this;
    }

    public DungeonGenerationTheme.Id GetDungeonTheme(){
        return dungeonTheme;
    }

    /// <summary>
    /// Nothing checks that min is no greater than base, though every shown instance keeps that
    /// order, for example Woods with 1.2 and 4.
    /// </summary>
    public FloorConfiguration WithSpecificMovementEnergyModifiers(float minMoventEnergyModifier
    ,float baseMoventEnergyModifier){
        this.minMoventEnergyModifier = minMoventEnergyModifier;
        this.baseMoventEnergyModifier = baseMoventEnergyModifier;
        return this;
    }

    public FloorConfiguration SetExplorationRewardsModifier(float explorationRewardsModifier){
        this.explorationRewardsModifier = explorationRewardsModifier;
        return this;
    }

    public FloorConfiguration SetToBlockLight(){
        blocksLight = true;
        return this;
    }

    public static FloorConfiguration GetById(Id id){
        // Reading byId forces the static initializers to run first, so all instances are
        // registered by then; an unregistered id throws KeyNotFoundException.
        return byId[id];
    }

    public float GetExplorationRewardsModifier(){
        return explorationRewardsModifier;
    }

    public float GetMinMoventEnergyModifier(){
        return minMoventEnergyModifier;
    }

    public float GetBaseMoventEnergyModifier(){
        return baseMoventEnergyModifier;
    }

    
    public bool BlocksLight(){
        return blocksLight;
    }

	public static List<FloorConfiguration> AllFloorConfigurations() {
		// Returns the live list in construction order, from Flat to Fungal. Changing it changes
		// what every caller sees, but it leaves byId untouched.
		return allFloorConfigurations;
	}
}
