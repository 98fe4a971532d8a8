/// <summary>
/// Quest reward whose title and message keys are formed by appending popupKey to fixed prefixes, so
/// each popup key selects its own localized text. GiveReward changes nothing on the player.
/// Instantiate copies popupKey and rewardId.
/// </summary>
public class PopupQuestReward : BaseQuestReward
{
	private string popupKey;

	private string i18nRewardMessage = "quest.reward.popup.message";

	private string i18nRewardTitle = "quest.reward.popup.title";

	public PopupQuestReward(string popupKey)
	{
		this.popupKey = popupKey;
	}

	public override void GiveReward(Player entity)
	{
	}

	public override string GetRewardMessage(Player entity)
	{
		// Example: a key of "intro" looks up "quest.reward.popup.messageintro", since no separator
		// is added.
		return SmartLocalization.LanguageManager.Instance.GetTextValue(i18nRewardMessage + popupKey);
	}

	public override string GetRewardTitle(Player entity)
	{
		return SmartLocalization.LanguageManager.Instance.GetTextValue(i18nRewardTitle + popupKey);
	}

	public override BaseQuestReward Instantiate()
	{
		BaseQuestReward cloned = new PopupQuestReward(popupKey);
		cloned.rewardId = rewardId;
		return cloned;
	}
}
