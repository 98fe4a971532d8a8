/// <summary>
/// Campaign subclass that passes its constructor arguments unchanged to the base and holds two
/// static sealing-gem constants.
/// </summary>
public class MainCampaign : Campaign
{
    public static readonly string ATTUNED_THE_SEALING_GEM_PLAYER_COUNTER_KEY = "AttunedTheSealingGem";

    public static readonly int ATTUNE_THE_SEALING_GEM_XP_REWARD = 30000;

    //
    // Public API
    //
    public MainCampaign(Id id, string[] i18nMonths) : base(id, i18nMonths)
    {
    }
}
