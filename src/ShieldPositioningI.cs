/// <summary>
/// Level 1 shield positioning tier, adding 1.25 to block rating.
/// </summary>
public class ShieldPositioningI : AbstractShieldPositioning
{

    private static readonly int TALENT_LVL = 1;

    public ShieldPositioningI() : base("ShieldPositioningI", "UI/Talents/shield_positioning_I", TALENT_LVL)
    {
        BLOCK_MODIFIER_ADD = 1.25f;
    }

}
