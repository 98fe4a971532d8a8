/// <summary>
/// Level-1 leap attack that can target tiles 2 to 3 away, with cooldown 5.
/// </summary>
public class LeapAttackI : AbstractLeapAttack
{
    private static readonly int TALENT_LVL = 1;
    private static readonly int COOLDOWN = 5;

    public LeapAttackI(ActionType actionType) : base("LeapAttackI", "UI/Talents/leap_attack_I", actionType, TALENT_LVL, COOLDOWN)
    {
        targetMaxDistance = 3;
    }
}
