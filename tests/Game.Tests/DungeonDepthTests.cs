/*
 * Checks that Range lists every danger level from start to end inclusive, and gives null for a
 * start of -1.
 */
using Xunit;

public class DungeonDepthTests
{
    [Fact]
    public void RangeIsInclusiveAndNegativeMeansNever()
    {
        Assert.Equal(new[] { 3, 4, 5 }, DungeonDepthNPCAppearance.Range(3, 5).dungeonDangerLevels);
        Assert.Null(DungeonDepthNPCAppearance.Range(-1, 5).dungeonDangerLevels);
    }
}
