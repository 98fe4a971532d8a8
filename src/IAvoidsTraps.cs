/// <summary>
/// Supplies an entity's chance, as a float, to avoid traps.
/// </summary>
public interface IAvoidsTraps
{
    float GetAvoidChance(Entity e);
}
