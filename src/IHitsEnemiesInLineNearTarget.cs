/// <summary>
/// Returns the line size for hitting enemies in a line near a target.
/// </summary>
public interface IHitsEnemiesInLineNearTarget
{
    int GetLineSize();
}
