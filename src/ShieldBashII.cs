/// <summary>
/// Level-2 shield bash: 1.3 damage multiplier, drain of 500 plus a Strength bonus approaching 125
/// (5 × 25), push distance 3.
/// </summary>
public class ShieldBashII : AbstractShieldBash
{
    private static readonly int TALENT_LVL = 2;
    private static readonly int COOLDOWN = 7;
    public ShieldBashII(ActionType actionType) : base("ShieldBashII", "UI/Talents/shield_bash_II", actionType, TALENT_LVL, COOLDOWN)
    {
        DMG_MOD = 1.3f;
        ENERGY_REMOVE_BASE = 500;
        ENERGY_REMOVE_MULT = 25;
        DISTANCE_BASHED = 3;
    }
    
}
