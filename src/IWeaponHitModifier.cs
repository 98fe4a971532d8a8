/// <summary>
/// Supplies a float modifier for weapon hit.
/// </summary>
public interface IWeaponHitModifier
{
    float GetWeaponHitModifier();
}
