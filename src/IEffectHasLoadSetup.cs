/// <summary>
/// Setup hook for an effect that receives an entity.
/// </summary>
public interface IEffectHasLoadSetup
{
    void SetUp(Entity e);
}
