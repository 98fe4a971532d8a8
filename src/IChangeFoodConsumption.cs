/// <summary>
/// Supplies a multiplicative modifier for food consumption.
/// </summary>
public interface IChangeFoodConsumption
{
    float GetFoodConsumptionMultiplicativeModifier();
}
