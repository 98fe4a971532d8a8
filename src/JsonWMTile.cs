using System.Collections.Generic;

/// <summary>
/// Json world map tile.
/// It contains all the data to serialize a tile of the world map.
/// </summary>
public class JsonWMTile : JsonTile
{
    public float amountExplored;
    public WorldMapRiver.Id riverId;
    public WorldMapRoad.Id roadId;
    public bool hasShadowSpace;
    public List<int> explorables;
    /// <summary>
    /// Parallel to explorables, so each trigger amount is matched against amountExplored.
    /// </summary>
    public List<float> explorablesTriggerAmounts;
}
