/// <summary>
/// Supplies a float modifier for ranged miss chance.
/// </summary>
public interface IChangeRangedMissChance
{
    float GetRangeMissChanceModifier();
}
