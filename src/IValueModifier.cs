/// <summary>
/// Generic modifier that returns a value of type T for its owner entity.
/// </summary>
public interface IValueModifier<T> : IModifier
{
    T GetModifierValue(Entity mOwner);
}
