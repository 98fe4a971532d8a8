/// <summary>
/// Level-2 Colossal Strike; raises the damage multiplier to 5 and is otherwise the same as level 1.
/// </summary>
public class ColossalStrikeII : AbstractColossalStrike
{
    private static readonly int TALENT_LVL = 2;

    public ColossalStrikeII(ActionType actionType) : base("ColossalStrikeII", "UI/Talents/ColossalStrikeII", actionType, TALENT_LVL)
    {
        DAMAGE_MULT = 5;
    }
    
}
