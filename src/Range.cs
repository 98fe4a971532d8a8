/// <summary>
/// An inclusive range of ints, e.g. the enemy levels of a dungeon level.
/// </summary>
public class Range
{
    public int from;
    public int to;

    public static Range Create(int from, int to)
    {
        Range range = new Range();
        range.from = from;
        range.to = to;
        return range;
    }
}
