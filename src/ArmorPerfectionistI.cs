/// <summary>
/// Level 1 tier: a reduction of 1 plus 1 per 12 entity levels, with no chance to ignore all damage.
/// </summary>
public class ArmorPerfectionistI : AbstractArmorPerfectionist
{

    private static readonly int TALENT_LVL = 1;

    public ArmorPerfectionistI() : base("ArmorPerfectionistI", "UI/Talents/ArmorPerfectionistI", TALENT_LVL)
    {
        baseDmgReduction = 1;
        perLevelDmgReduction = 1;
        levelsPerReduction = 12;
    }
}
