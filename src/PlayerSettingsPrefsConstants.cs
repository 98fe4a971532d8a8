/// <summary>
/// PlayerPrefs keys of the player's settings, with the value used while none is saved.
/// </summary>
public static class PlayerSettingsPrefsConstants
{
    /// <summary>
    /// Stored inverted by GraphicsManager (tile = max + min - stored); 40 is the middle of 16 to 64.
    /// </summary>
    public static readonly string TILE_PXL_SIZE_KEY = "tile.pxl.size";
    public static readonly int TILE_PXL_SIZE_DEFAULT = 40;

    /// <summary>
    /// Seconds of an attack animation, within BaseBodyRenderer's 0.01 to 0.2.
    /// </summary>
    public static readonly string MELEE_ANIMATION_SPEED_KEY = "melee.animation.speed";
    public static readonly float MELEE_ANIMATION_SPEED_DEFAULT = 0.1f;

    /// <summary>
    /// Tiles per second of a move; at 18 the footsteps play at about normal pitch.
    /// </summary>
    public static readonly string MOVEMENT_ANIMATION_SPEED_KEY = "movement.animation.speed";
    public static readonly float MOVEMENT_ANIMATION_SPEED_DEFAULT = 18f;
}
