/// <summary>
/// Returns a flat change to the given entity's dodge chance.
/// </summary>
public interface IChangeFlatDodgeChance
{
    float GetFlatDodgeChanceChange(Entity e);
}
