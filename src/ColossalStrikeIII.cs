/// <summary>
/// Level-3 Colossal Strike, using a damage multiplier of 6, the highest of the three levels.
/// </summary>
public class ColossalStrikeIII : AbstractColossalStrike
{
    private static readonly int TALENT_LVL = 3;

    public ColossalStrikeIII(ActionType actionType) : base("ColossalStrikeIII", "UI/Talents/ColossalStrikeIII", actionType, TALENT_LVL)
    {
        DAMAGE_MULT = 6;
    }
}
