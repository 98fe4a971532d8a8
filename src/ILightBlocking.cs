/// <summary>
/// Marks a tile component that blocks line of sight.
/// </summary>
public interface ILightBlocking
{
}
