/// <summary>
/// Level 3 tier: a reduction of 3 plus 1 per 6 entity levels, and it turns on the fate-based roll
/// to ignore all damage, which the lower tiers leave off.
/// </summary>
public class ArmorPerfectionistIII : AbstractArmorPerfectionist
{

    private static readonly int TALENT_LVL = 3;

    public ArmorPerfectionistIII() : base("ArmorPerfectionistIII", "UI/Talents/ArmorPerfectionistIII", TALENT_LVL)
    {
        baseDmgReduction = 3;
        perLevelDmgReduction = 1;
        levelsPerReduction = 6;
        hasChanceToIgnoreAllDamage = true;
    }
}
