/// <summary>
/// Floor trap prefab that TrapsManager places at random, grouped by its trap level.
/// </summary>
public class BaseFloorTrap : Trap {
}
