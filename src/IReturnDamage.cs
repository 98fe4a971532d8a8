/// <summary>
/// Returns damage to an actor, given the talent owner and the damage done.
/// </summary>
public interface IReturnDamage
{
    void ReturnDamage(Entity talentOwner, Entity actor, int damageDone);
}
