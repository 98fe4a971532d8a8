/// <summary>
/// Level-3 leap attack reaching up to 5 tiles, with the base minimum of 2 and cooldown 5.
/// </summary>
public class LeapAttackIII : AbstractLeapAttack
{
    private static readonly int TALENT_LVL = 3;
    private static readonly int COOLDOWN = 5;

    public LeapAttackIII(ActionType actionType) : base("LeapAttackIII", "UI/Talents/leap_attack_III", actionType, TALENT_LVL, COOLDOWN)
    {
        targetMaxDistance = 5;
    }

}
