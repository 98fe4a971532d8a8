/// <summary>
/// Supplies a float modifier for freezing damage.
/// </summary>
public interface IIncreasedFreezingDamage
{
    float GetFreezeDamageModifier();
}
