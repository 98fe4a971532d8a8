/// <summary>
/// Maps the original damage to the final damage done, for a talent owner.
/// </summary>
public interface IResistPhysicalDamage
{
    int GetFinalDamageDone(Entity talentOwner, int originalDamage);
}
