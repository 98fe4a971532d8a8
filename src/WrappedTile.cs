/// <summary>
/// A tile queued by the path search, with the number of steps taken to reach it.
/// </summary>
public class WrappedTile
{
    public Tile tile;
    public int pathDepth;

    public WrappedTile(Tile tile, int pathDepth)
    {
        this.tile = tile;
        this.pathDepth = pathDepth;
    }
}
