/// <summary>
/// Level-2 leap attack; extends the maximum target distance to 4 and keeps the base minimum of 2.
/// </summary>
public class LeapAttackII : AbstractLeapAttack
{
    private static readonly int TALENT_LVL = 2;
    private static readonly int COOLDOWN = 5;

    public LeapAttackII(ActionType actionType) : base("LeapAttackII", "UI/Talents/leap_attack_II", actionType, TALENT_LVL, COOLDOWN)
    {
        targetMaxDistance = 4;
    }
}
