/// <summary>
/// Fixed base threat amounts per action kind: talent 4.5, item use 4, spell 5, melee 3, ranged 2.
/// </summary>
public class ThreatDefines
{
    public static readonly float TALENT_BASE_THREAD = 4.5f;
    public static readonly float ITEM_USE_BASE_THREAD = 4f;
    public static readonly float SPELL_BASE_THREAD = 5f;
    public static readonly float MELEE_ATTACK_THREAD = 3f;
    public static readonly float RANGE_ATTACK_THREAD = 2f;
}
