/*
 * Enumerates the four trail directions a value can take: left, right, up and down.
 */
using UnityEngine;

namespace Assets.SimpleSpriteTrails.Scripts
{
    public enum TrailDirection
    {
        Left,
        Right,
        Up,
        Down
    }
}
