/// <summary>
/// Reports whether it applies to the given weapon.
/// </summary>
public interface IWeaponSpecific
{
    bool AppliesToWeaponType(Weapon weapon);
}
