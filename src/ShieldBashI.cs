/// <summary>
/// Level-1 shield bash: 1.2 damage multiplier, energy drain of 300 plus a Strength bonus
/// approaching 75, push distance 2.
/// </summary>
public class ShieldBashI : AbstractShieldBash
{
    private static readonly int TALENT_LVL = 1;
    private static readonly int COOLDOWN = 7;
    public ShieldBashI(ActionType actionType) : base("ShieldBashI", "UI/Talents/ShieldBashI", actionType, TALENT_LVL, COOLDOWN)
    {
        DMG_MOD = 1.2f;
        ENERGY_REMOVE_BASE = 300;
        ENERGY_REMOVE_MULT = 15;
        DISTANCE_BASHED = 2;
    }
}
