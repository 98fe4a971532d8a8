/// <summary>
/// Supplies a float modifier for lightning damage.
/// </summary>
public interface IIncreasedLightningDamage
{
    float GetLightningDamageModifier();
}
