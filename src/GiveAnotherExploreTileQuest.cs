/// <summary>
/// Quest reward that generates a new explore-location quest for the player when granted and adds it
/// to the player's quests. The generator receives the item counts, an average item level and a
/// chance value. Those four settings are set through SetSpecifics after construction, not by the
/// constructor. They are saved in this reward's own JSON type. Restoring instantiates the
/// registered prototype by id and then writes the saved settings onto the copy.
/// </summary>
public class GiveAnotherExploreTileQuest : BaseQuestReward
{
	private string i18nRewardMessage;

	private string i18nRewardTitle;

    private float chanceToDoYetAnotherWhenFound;

	private int minRewardItems;

    private int maxRewardItems;

    private int avgItemLevel;

    public GiveAnotherExploreTileQuest(string i18nRewardTitle, string i18nRewardMessage)
	{
		this.i18nRewardMessage = i18nRewardMessage;
		this.i18nRewardTitle = i18nRewardTitle;
	}

    /// <summary>
    /// Returns this so it can be chained onto the constructor or the registration call.
    /// </summary>
    public GiveAnotherExploreTileQuest SetSpecifics(float chanceToDoYetAnotherWhenFound, int avgItemLevel, int minRewardItems, int maxRewardItems)
    {
	    this.chanceToDoYetAnotherWhenFound = chanceToDoYetAnotherWhenFound;
	    this.minRewardItems = minRewardItems;
	    this.maxRewardItems = maxRewardItems;
	    this.avgItemLevel = avgItemLevel;
	    return this;
	}

    public override void GiveReward(Player entity)
	{
		BaseQuest newQuest = QuestGenerator.GenerateExploreLocationQuest(entity, minRewardItems, maxRewardItems, avgItemLevel, chanceToDoYetAnotherWhenFound);
		entity.AddQuest(newQuest);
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
	/// Only the two message keys and rewardId go into the copy. The four settings stay at zero
	/// until something sets them, as BuildOriginal does.
	/// </summary>
	public override BaseQuestReward Instantiate()
	{
		BaseQuestReward cloned = new GiveAnotherExploreTileQuest(i18nRewardTitle, i18nRewardMessage);
		cloned.rewardId = rewardId;
		return cloned;
	}

	public override ISmartJson<BaseQuestReward> GetJson()
	{
		return new JsonGiveAnotherExploreTileQuest(this);
	}
    
    public class JsonGiveAnotherExploreTileQuest : BaseQuestReward.JsonQuestReward
	{
		
		public float chanceToDoYetAnotherWhenFound; 

		public int minRewardItems;

        public int maxRewardItems;

        public int avgItemLevel;

        public JsonGiveAnotherExploreTileQuest(GiveAnotherExploreTileQuest reward)  : base(reward)
		{
			if (reward != null)
			{
			    chanceToDoYetAnotherWhenFound = reward.chanceToDoYetAnotherWhenFound;
			    minRewardItems = reward.minRewardItems;
                maxRewardItems = reward.maxRewardItems;
                avgItemLevel = reward.avgItemLevel;
			}
		}
        

        /// <summary>
        /// Repeats the base lookup, then overwrites the copy's settings with the saved ones so a
        /// restored quest keeps its own values rather than the prototype's.
        /// </summary>
        public override BaseQuestReward BuildOriginal()
        {
	        if (rewardId == 0)
	        {
		        UnityEngine.Debug.LogError("Quest reward has id 0. Probably not asigned on the Instantiate function.");
	        }
	        BaseQuestReward reward = QuestRewardsRepository.GetById(rewardId);
	        // The cast yields null if the id belongs to a reward of another type.
	        GiveAnotherExploreTileQuest retReward = reward.Instantiate() as GiveAnotherExploreTileQuest;
	        retReward.chanceToDoYetAnotherWhenFound = chanceToDoYetAnotherWhenFound;
	        retReward.minRewardItems = minRewardItems;
	        retReward.maxRewardItems = maxRewardItems;
	        retReward.avgItemLevel = avgItemLevel;
	        return retReward;
        }
    }

}
