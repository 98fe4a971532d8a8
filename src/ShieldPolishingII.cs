/// <summary>
/// Level 2 shield polishing tier, setting the ranged block amount increase to 3.0.
/// </summary>
public class ShieldPolishingII : AbstractShieldPolishing
{

    private static readonly int TALENT_LVL = 2;

    public ShieldPolishingII() : base("ShieldPolishingII", "UI/Talents/ShieldPolishingII", TALENT_LVL)
    {
        RANGE_BLOCK_AMOUNT_MODIFIER_INC = 3.0f;

    }
}
