/// <summary>
/// Json room.
/// It contains the basic information of a room.
/// </summary>
public class JsonRoom
{
    public int width;
    public int height;
    /// <summary>
    /// The room's bottom-left start corner is given in tile coordinates.
    /// </summary>
    public int roomXStart;
    public int roomYStart;
}
