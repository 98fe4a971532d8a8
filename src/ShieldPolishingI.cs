/// <summary>
/// Level 1 shield polishing tier, setting the ranged block amount increase to 2.0.
/// </summary>
public class ShieldPolishingI : AbstractShieldPolishing
{

    private static readonly int TALENT_LVL = 1;

    public ShieldPolishingI() : base("ShieldPolishingI", "UI/Talents/ShieldPolishingI", TALENT_LVL)
    {
        RANGE_BLOCK_AMOUNT_MODIFIER_INC = 2.0f;

    }
}
