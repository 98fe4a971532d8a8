/// <summary>
/// Level-3 shield bash: 1.5 damage multiplier, drain of 800 plus a Strength bonus approaching 175,
/// push distance 4, cooldown 7.
/// </summary>
public class ShieldBashIII : AbstractShieldBash
{
    private static readonly int TALENT_LVL = 3;
    private static readonly int COOLDOWN = 7;
    public ShieldBashIII(ActionType actionType) : base("ShieldBashIII", "UI/Talents/shield_bash_III", actionType, TALENT_LVL, COOLDOWN)
    {
        DMG_MOD = 1.5f;
        ENERGY_REMOVE_BASE = 800;
        ENERGY_REMOVE_MULT = 35;
        DISTANCE_BASHED = 4;
    }
    
}
