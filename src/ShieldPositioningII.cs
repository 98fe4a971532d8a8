/// <summary>
/// Level 2 shield positioning tier, adding 1.5 to block rating.
/// </summary>
public class ShieldPositioningII : AbstractShieldPositioning
{

    private static readonly int TALENT_LVL = 2;

    public ShieldPositioningII() : base("ShieldPositioningII", "UI/Talents/shield_positioning_II", TALENT_LVL)
    {
        BLOCK_MODIFIER_ADD = 1.5f;
    }

}
