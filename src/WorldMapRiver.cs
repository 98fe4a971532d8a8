/*
 * Lists the river pieces a world-map tile can show: straight runs, turns, deltas, starts and
 * ferries. NoRiver comes first, so it is the enum's default value 0.
 */
using UnityEngine;

public class WorldMapRiver
{
    public enum Id
    {
        NoRiver,
        RiverHorizontal1,
        RiverHorizontal2,
        RiverVertical1,
        RiverVertical2,
        RiverTurnNorthToLeft,
        RiverTurnNorthToRight,
        RiverTurnSouthToLeft,
        RiverTurnSouthToRight,
        RiverHorizontalDeltaRight,
        RiverHorizontalDeltaLeft,
        RiverVerticalDeltaNorth,
        RiverVerticalDeltaSouth,
        RiverStartHorizontalRight,
        RiverStartHorizontalLeft,
        RiverStartVerticalNorth,
        RiverStartVerticalSouth,
        RiverFerryHorizontal,
        RiverFerryVertical,
    }
}
