/// <summary>
/// Adjusts damage of a given damage type, both per hit between two entities and as an average
/// value. The per-hit variant also outputs whether to skip the message.
/// </summary>
public interface IChangeDamageDealtEffect
{
    float ChangeDamageDealt(Entity damageReciever, Entity perpetrator, float damage, DamageType damageType, out bool ignoreMessasge);
    float ChangeAvgDamageDealt(Entity perpetrator, float avgDamageVal, DamageType damageType);
}
