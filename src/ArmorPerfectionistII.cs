/// <summary>
/// Level 2 tier: a reduction of 2 plus 1 per 10 entity levels, with no chance to ignore all damage.
/// </summary>
public class ArmorPerfectionistII : AbstractArmorPerfectionist
{

    private static readonly int TALENT_LVL = 2;

    public ArmorPerfectionistII() : base("ArmorPerfectionistII", "UI/Talents/ArmorPerfectionistII", TALENT_LVL)
    {
        baseDmgReduction = 2;
        perLevelDmgReduction = 1;
        levelsPerReduction = 10;
    }
}
