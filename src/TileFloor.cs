using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// The floor of a map tile: its image, terrain type
/// and temperature.
/// </summary>
public class TileFloor : MonoBehaviour {

    /// <summary>
    /// The image id for when the map tile has no floor
    /// </summary>
    public static readonly int NO_FLOOR_ID = -1;

    /// <summary>
    /// The images that specifies what the tile looks like
    /// </summary>
    public SpriteRenderer floorRenderer;
    /// <summary>
    /// The terrain type.
    /// </summary>
    public FloorConfiguration.Id floorConfigId;
    /// <summary>
    /// The TileFloor's temperature
    /// </summary>
    public Temperature.Id floorTemperatureId;
	/// <summary>
	/// Is the floorTile a big obstruction?
	/// </summary>
	public bool floorIsAnObstruction;



	/// <summary>
	/// The attribute sits above the doc comment but still applies to floorGraphicalId.
	/// </summary>
	[HideInInspector]
    /// <summary>
    /// Hidden in the inspector because the image is set programmatically
    /// </summary>
    public int floorGraphicalId;



    /// <summary>
    /// Static lists are shared by every tile. Registering through any instance adds to all tiles,
    /// and nothing here removes entries, so repeat registrations accumulate duplicates.
    /// </summary>
    public static readonly List<Action> onMouseOverActions = new List<Action>();
	public static readonly List<Action> onMouseEnterActions = new List<Action>();
	public static readonly List<Action> onMouseExitActions = new List<Action>();

    void Awake(){
		
    }

    void Update(){

    }

    /// <summary>
    /// A freshly added component defaults to the first enum values, Flat and Cold, until its ids
    /// are set.
    /// </summary>
    public FloorConfiguration GetFloorConfiguration(){
        return FloorConfiguration.GetById(floorConfigId);
    }

    public Temperature GetFloorTemperature(){
        return Temperature.GetById(floorTemperatureId);
    }

    public void RegisterMouseOverAction(Action OnMouseOverAction){
        onMouseOverActions.Add(OnMouseOverAction);
    }

	public  void RegisterOnMouseEnterAction(Action OnMouseEnterAction){
		onMouseEnterActions.Add(OnMouseEnterAction);
	}

	public  void RegisterOnMouseExitAction(Action OnMouseExitAction){
		onMouseExitActions.Add(OnMouseExitAction);
	}

}
