/// <summary>
/// Returns a weapon damage modifier for the owner entity.
/// </summary>
public interface IWeaponDamageModifier
{
    float GetWeaponDamageModifier(Entity mOwner);
}
