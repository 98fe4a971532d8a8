/// <summary>
/// The dungeon danger levels at which a creature template may spawn.
/// </summary>
public class DungeonDepthNPCAppearance
{
    /// <summary>
    /// None has no levels: the array is null and both bounds are 0.
    /// </summary>
    public static DungeonDepthNPCAppearance None = new DungeonDepthNPCAppearance();

    public readonly int[] dungeonDangerLevels;
    public int minLevel = 0;
    public int maxLevel = 0;

    private DungeonDepthNPCAppearance() { }

    private DungeonDepthNPCAppearance(int[] dungeonDepths, int minLevel, int maxLevel) : this()
    {
        this.minLevel = minLevel;
        this.maxLevel = maxLevel;

        this.dungeonDangerLevels = dungeonDepths;
    }

    public static DungeonDepthNPCAppearance Range(int minDungeonDepth, int maxDungeonDepth)
    {
        //those prefabs that should never appear (like the shadowmass for example) dont have a depth
        //if a depth hasnt been specified (values lower than zero) return none
        if (minDungeonDepth < 0 || maxDungeonDepth < 0)
        {
            // Any negative bound means the creature never spawns.
            return new DungeonDepthNPCAppearance();
        }
        // Inclusive range, e.g. 3 to 5 gives {3, 4, 5}; max below min throws.
        int[] ranges = new int[maxDungeonDepth - minDungeonDepth + 1];
        for (int i = 0; i < ranges.Length; i++)
        {
            ranges[i] = minDungeonDepth + i;
        }

        return new DungeonDepthNPCAppearance(ranges, minDungeonDepth, maxDungeonDepth);
    }

    public static DungeonDepthNPCAppearance Range(params int[] dungeonDepths)
    {
        // Assumes a non-empty array sorted ascending, with the bounds taken from the ends.
        return new DungeonDepthNPCAppearance(dungeonDepths, dungeonDepths[0], dungeonDepths[dungeonDepths.Length - 1]);
    }
}
