/// <summary>
/// Adjusts the damage an entity receives from an attacker and outputs whether to skip the message.
/// </summary>
public interface IChangeDamageRecievedEffect
{
    float ChangeDamageRecieved(Entity entity, Entity attacker, float damage, DamageType damageType, out bool ignoreMessasge);
}
