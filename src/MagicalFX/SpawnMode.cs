/*
 * Selects spawning either statically or along a direction.
 */
namespace MagicalFX
{
    public enum SpawnMode
    {
        Static,
        OnDirection
    }
}
