/*
 * Serializable visibility state of a tile: visible, explored or unexplored.
 */
using System;

[Serializable]
public enum TileVisibilityState
{
    VISIBLE,
    EXPLORED,
    UNEXPLORED
}
