/// <summary>
/// Quest reward that adds a fixed amount of experience to the player. Its localized title and
/// message keys default to generic experience entries unless the three-argument constructor gives
/// others.
/// </summary>
public class ExperienceQuestReward : BaseQuestReward
{
	private int xpReward;


	private string i18nRewardMessage = "quest.reward.xp";

	private string i18nRewardTitle = "quest.reward.xp.title";

	public ExperienceQuestReward(int xpReward)
	{
		this.xpReward = xpReward;
	}

    public ExperienceQuestReward(int xpReward, string i18nRewardTitle, string i18nRewardMessage) : this(xpReward)
    {
	    this.i18nRewardMessage = i18nRewardMessage;
	    this.i18nRewardTitle = i18nRewardTitle;
	}

	public override void GiveReward(Player entity)
	{
		entity.IncreaseXP(xpReward);
	}

	public override string GetRewardMessage(Player entity)
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(i18nRewardMessage);
	}

	public override string GetRewardTitle(Player entity)
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(i18nRewardTitle);
	}

	/// <summary>
	/// The copy gets the same XP but, being built by the one-argument constructor, carries the
	/// default message keys. rewardId is kept so saved data can resolve the copy.
	/// </summary>
	public override BaseQuestReward Instantiate()
	{
		BaseQuestReward cloned = new ExperienceQuestReward(GetExperienceRewarded());
		cloned.rewardId = rewardId;
		return cloned;
	}

	public int GetExperienceRewarded()
	{
		return xpReward;
	}
}
