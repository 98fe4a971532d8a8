/// <summary>
/// Supplies a float modifier to trap dodge chance, taking no entity.
/// </summary>
public interface IChanceFlatTrapDodgeChance
{
    float GetTrapDodgeChanceModifier();
}
