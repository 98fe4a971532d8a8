/// <summary>
/// Lets an object take an ISpecialEffect that a caller attaches to it.
/// </summary>
public interface IAcceptsEffects
{
    void AttachEffect(ISpecialEffect effect);
}
