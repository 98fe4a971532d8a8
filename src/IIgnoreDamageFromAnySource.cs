/// <summary>
/// Modifier that reports whether an entity ignores all damage and how much damage is ignored.
/// </summary>
public interface IIgnoreDamageFromAnySource : IModifier
{
    bool IgnoredAllDamage(Entity entity);
    int GetDamageIgnored(Entity entity);
}
