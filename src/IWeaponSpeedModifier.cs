/// <summary>
/// Supplies a float modifier for weapon speed.
/// </summary>
public interface IWeaponSpeedModifier
{
    float GetWeaponSpeedModifier();
}
