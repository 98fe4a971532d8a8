/// <summary>
/// Supplies a float modifier for movement cost.
/// </summary>
public interface IChangeMovementCost
{
    float GetMovementCostModifier();
}
