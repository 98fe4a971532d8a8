/// <summary>
/// Modifier that returns a spell learning adjustment for its owner entity.
/// </summary>
public interface ISpellLearningModifier : IModifier
{
    float GetLearningModifier(Entity mOwner);
}
