/// <summary>
/// Supplies a float modifier for weapon crit.
/// </summary>
public interface IWeaponCritModifier
{
    float GetWeaponCritModifier();
}
