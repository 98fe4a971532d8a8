using System.Collections.Generic;

/// <summary>
/// Json level.
/// It contains all the tiles and general dungeon generation.
/// </summary>
public class JsonLevel
{
    public string id;
    public int depth;

    public int width;
    public int height;

    /// <summary>
    /// Jagged array of tiles; width and height give its size.
    /// </summary>
    public JsonTile[][] tiles;
    public DungeonGenerationTheme.Id themeId;
    public bool hasMagicianMerchant;
    public BaseEventfullLevelConfiguration.Type eventfullLevelType;
    public bool eventfullLevelRewardGiven;

    public List<JsonRoom> rooms;
    public Coordinates lastKnownPlayerCoordinates;
    /// <summary>
    /// The turn count when the player left lets the level catch up on elapsed time when it is
    /// re-entered.
    /// </summary>
    public long turnsPassedWhenPlayerExitedIt;
    public int virtualEnemyCount;
}
