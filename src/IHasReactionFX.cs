/// <summary>
/// Plays a reaction effect, with a flag for destroying it at the end.
/// </summary>
public interface IHasReactionFX
{
    void DoReaction(bool destroyAtEnd);
}
