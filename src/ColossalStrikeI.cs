/// <summary>
/// Level-1 Colossal Strike, dealing a damage multiplier of 4 on the base cooldown.
/// </summary>
public class ColossalStrikeI : AbstractColossalStrike
{
    private static readonly int TALENT_LVL = 1;

    public ColossalStrikeI(ActionType actionType) : base("ColossalStrikeI", "UI/Talents/ColossalStrikeI", actionType, TALENT_LVL)
    {
        DAMAGE_MULT = 4;
    }
    
}
