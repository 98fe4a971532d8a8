/*
 * Level 2 hardened shield tier, setting the melee block amount increase to 3.0.
 */
using Newtonsoft.Json;
public class HardenedShieldII : AbstractHardenedShield
{
    private static readonly int TALENT_LVL = 2;
    public HardenedShieldII() : base("HardenedShieldII", "UI/Talents/hardened_shield_II", TALENT_LVL)
    {
        MELEE_BLOCK_AMOUNT_MODIFIER_INC = 3.0f;
    }

}
