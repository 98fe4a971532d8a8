/// <summary>
/// Level 1 tier that keeps the base value of 0.5.
/// </summary>
public class TrapPreparedArmorI : AbstractTrapPreparedArmor
{
    private static readonly int TALENT_LVL = 1;
    public TrapPreparedArmorI() : base("TrapPreparedArmorI", "UI/Talents/TrapPreparedArmorI", TALENT_LVL)
    {
    }
}
