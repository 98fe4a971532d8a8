/// <summary>
/// Modifier that returns a float experience adjustment for its owning entity.
/// </summary>
public interface IChangeExperience : IModifier
{
    float GetExpirienceModifier(Entity mOwner);
}
