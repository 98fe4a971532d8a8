/*
 * Lists the road pieces a world-map tile can show: straight runs, turns, river bridges, ends, a
 * crossroads and forks. NoRoad comes first, so it is the enum's default value 0.
 */
using UnityEngine;

public class WorldMapRoad
{
    public enum Id
    {
        NoRoad,
        RoadHorizontal1,
        RoadHorizontal2,
        RoadHorizontal3,
        RoadHorizontal4,
        RoadVertical1,
        RoadVertical2,
        RoadVertical3,
        RoadVertical4,
        RoadTurnNorthToLeft,
        RoadTurnNorthToRight,
        RoadTurnSouthToLeft,
        RoadTurnSouthToRight,
        RoadHorizontalRiverBridge,
        RoadVerticalRiverBridge,
        RoadEndHorizontalEast,
        RoadEndHorizontalWest,
        RoadEndVerticalNorth,
        RoadEndVerticalSouth,
        CrossRoads,
        RoadForkNorth,
        RoadForkSouth,
        RoadForkEast,
        RoadForkWest,
    }
}
