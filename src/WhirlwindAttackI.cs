/// <summary>
/// Level-1 whirlwind: destinations up to 3 away, a 1.5 damage multiplier, cooldown 8, and an AI
/// back-off of 7.
/// </summary>
public class WhirlwindAttackI : AbstractWhirlwindAttack
{
    private static readonly int TALENT_LVL = 1;
    private static readonly int COOLDOWN = 8;

    public WhirlwindAttackI(ActionType actionType) : base("WhirlwindAttackI", "UI/Talents/WhirlwindAttackI", actionType, TALENT_LVL, COOLDOWN)
    {
        targetMaxDistance = 3;
        damageModifier = 1.5f;
    }
}
