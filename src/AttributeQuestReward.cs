/// <summary>
/// Grants a fixed set of attributes when a quest completes by adding them to the player's fixed
/// attributes. It supplies a localized title and message looked up from two keys. The keys default
/// to generic attribute-reward entries unless the three-argument constructor replaces them.
/// </summary>
public class AttributeQuestReward : BaseQuestReward
{
    private Attributes reward;

    private string i18nRewardMessage = "quest.reward.attributes";

    private string i18nRewardTitle = "quest.reward.attributes.title";

    public AttributeQuestReward(Attributes reward)
    {
	    this.reward = reward;
    }

    public AttributeQuestReward(Attributes reward, string i18nRewardTitle, string i18nRewardMessage) : this(reward)
    {
	    this.i18nRewardMessage = i18nRewardMessage;
	    this.i18nRewardTitle = i18nRewardTitle;
    }

	public override void GiveReward(Player entity)
	{
		entity.fixedAttributes.Add(reward);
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
	/// The copy is built through the one-argument constructor, so it holds the same reward with the
	/// default title and message keys. rewardId is carried over so the JSON form can find the
	/// registered prototype again.
	/// </summary>
	public override BaseQuestReward Instantiate()
	{
		BaseQuestReward cloned = new AttributeQuestReward(GetAttributesRewarded());
		cloned.rewardId = rewardId;
		return cloned;
	}

	public Attributes GetAttributesRewarded()
	{
		return reward;
	}
}
