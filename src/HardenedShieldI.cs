/*
 * Level 1 hardened shield tier, setting the melee block amount increase to 2.0.
 */
using Newtonsoft.Json;
public class HardenedShieldI : AbstractHardenedShield
{
    private static readonly int TALENT_LVL = 1;
    public HardenedShieldI() : base("HardenedShieldI", "UI/Talents/hardened_shield_I", TALENT_LVL)
    {
        MELEE_BLOCK_AMOUNT_MODIFIER_INC = 2.0f;
    }

}
