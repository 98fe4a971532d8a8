/// <summary>
/// Supplies a flat dodge modifier as a float, taking no entity.
/// </summary>
public interface IChangeFlatDodge
{
    float GetDodgeModifier();
}
