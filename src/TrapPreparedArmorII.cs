/// <summary>
/// Level 2 tier that also keeps the base value of 0.5.
/// </summary>
public class TrapPreparedArmorII : AbstractTrapPreparedArmor
{
    private static readonly int TALENT_LVL = 2;
    public TrapPreparedArmorII() : base("TrapPreparedArmorII", "UI/Talents/TrapPreparedArmorII", TALENT_LVL)
    {
    }
}
