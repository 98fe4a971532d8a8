/// <summary>
/// Level-2 whirlwind: reach raised to 5 and damage multiplier to 2.5, with the same cooldown of 8
/// as level 1.
/// </summary>
public class WhirlwindAttackII : AbstractWhirlwindAttack
{
    private static readonly int TALENT_LVL = 2;
    private static readonly int COOLDOWN = 8;

    public WhirlwindAttackII(ActionType actionType) : base("WhirlwindAttackII", "UI/Talents/WhirlwindAttackII", actionType, TALENT_LVL, COOLDOWN)
    {
        targetMaxDistance = 5;
        damageModifier = 2.5f;
    }
}
