/*
 * Finds a tile path with A*. GetPathTo takes tiles from a min-priority queue ordered by
 * accumulated step cost plus squared distance to end, records each tile's predecessor, and walks
 * those links back to build the path. Step cost comes from Distance, which makes steps into
 * obstructed, Chest or caller-flagged tiles enormously expensive instead of forbidding them. A
 * depth limit can end the search early and return a path to the most promising tile seen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AStarPathfinding
{
    // Reference: http://theory.stanford.edu/~amitp/GameProgramming/Heuristics.html

    private static readonly float OBSTRUCTED_DISTANCE_VALUE = 1.7014116e+33f;

    public delegate int TileAdditionalHeuristicValue(Tile t);
    static TileAdditionalHeuristicValue ams;

    public delegate bool TileIsMaxHeuristicValue(Tile t);

    /// <summary>
    /// Returns squared distance without a square root, e.g. (1,2) to (4,6) gives 9+16=25.
    /// </summary>
    private static float Heuristic(Tile start, Tile end)
    {
        // Compute the Euclidean metric
        float dx = start.x - end.x;
        float dy = start.y - end.y;

        return (dx * dx + dy * dy);
    }

    private static float Distance(Tile start, Tile end, TileIsMaxHeuristicValue tileIsMaxHeuristicValue, TileAdditionalHeuristicValue tileAdditionalHeuristicValue)
    {
        // Compute the Euclidean metric
        float dx = start.x - end.x;
        float dy = start.y - end.y;
        float value = 0;

        if (end.HasObstruction() || tileIsMaxHeuristicValue(end) || (end.HasInteractable() && end.interactable is Chest))
        {
            // For example, a diagonal step into a blocked tile gives 12+12=24, which is then
            // multiplied by OBSTRUCTED_DISTANCE_VALUE.
            value = 12 * dx * dx + 12 * dy * dy;    // Multiply by 12 to avoid minimal differences between APs
            return value * OBSTRUCTED_DISTANCE_VALUE;
        }
        else
        {
            // Add heuristic value (penalties or boosts) to tile if not obstructed from reaching it
            value = (dx * dx + dy * dy) + tileAdditionalHeuristicValue(end);
            return value;
        }
    }

    public static List<Tile> GetPathTo(Tile start, Tile end, int maxDepth, TileIsMaxHeuristicValue tileIsMaxHeuristicValue)
    {
        // Add nothing as a tile additional cost
        return GetPathTo(start, end, maxDepth, tileIsMaxHeuristicValue, (Tile t) => { return 0; });
    }


    public static List<Tile> GetPathTo(Tile start, Tile end, int maxDepth, TileIsMaxHeuristicValue tileIsMaxHeuristicValue, TileAdditionalHeuristicValue tileAdditionalHeuristicValue)
    {
        Dictionary<Tile, Tile> trackBackCell = new Dictionary<Tile, Tile>();
        Dictionary<Tile, float> minDistanceCell = new Dictionary<Tile, float>();
        MinFloatPriorityQueue<WrappedTile> frontier = new MinFloatPriorityQueue<WrappedTile>();
        List<Tile> determinedPath = new List<Tile>();

        if (start == null || end == null)
        {
            return determinedPath;
        }

        frontier.Enqueue(new WrappedTile(start, 0), 0);     // Add start loc to start the flood fill
        minDistanceCell.Add(start, 0);

        WrappedTile wrappedTile;
        Tile tile = null;
        float newMinDistance;
        float min = float.MaxValue;
        Tile minHeuristicTile = null;

        while (!frontier.IsEmpty())
        {
            wrappedTile = frontier.Dequeue();
            tile = wrappedTile.tile;

            if (tile.Equals(end))
            {
                break;
            }

            // Each queue entry carries its step count from start. Once a dequeued entry is
            // maxDepth steps out, the search stops and the path leads to the enqueued tile with
            // the lowest priority seen so far.
            if (wrappedTile.pathDepth >= maxDepth)
            {
                tile = minHeuristicTile;
                break;
            }

            // There is no closed set: a tile is enqueued again whenever a cheaper cost is found,
            // and its older queue entries are still expanded later.
            foreach (Tile neighborTile in tile.GetNeighbors())
            {
                newMinDistance = minDistanceCell[tile] + Distance(tile, neighborTile, tileIsMaxHeuristicValue, tileAdditionalHeuristicValue);

                float currentMinDistance;
                if (!minDistanceCell.TryGetValue(neighborTile, out currentMinDistance) || newMinDistance < currentMinDistance)
                {
                    minDistanceCell[neighborTile] = newMinDistance;
                    float heuristicValue = newMinDistance + Heuristic(neighborTile, end);
                    frontier.Enqueue(new WrappedTile(neighborTile, wrappedTile.pathDepth + 1), heuristicValue);
                    trackBackCell[neighborTile] = tile;

                    if (min > heuristicValue)
                    {
                        min = heuristicValue;
                        minHeuristicTile = neighborTile;
                    }
                }
            }
        }

        // Retrace path back to the start
        Tile previousTile;
        // Walks predecessors until it reaches a tile that has none. Start only gains a predecessor
        // if step costs go negative, so the path normally excludes start. If the queue empties
        // without reaching end, the path leads to the last tile dequeued.
        while (trackBackCell.TryGetValue(tile, out previousTile))
        {
            determinedPath.Add(tile);
            tile = previousTile;
        }

        determinedPath.Reverse();

        return determinedPath;
    }
}
