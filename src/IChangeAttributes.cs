/// <summary>
/// Modifier that applies its effect to an owner entity's current Attributes object.
/// </summary>
public interface IChangeAttributes : IModifier
{
    void ApplyEffect(Attributes currentAttributes, Entity attributesOwner);
}
