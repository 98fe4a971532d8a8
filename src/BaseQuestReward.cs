/// <summary>
/// Base for quest rewards: each reward is registered once as a prototype in QuestRewardsRepository
/// under an id, and its saved JSON holds only that id. Restoring looks the prototype up by id and
/// calls Instantiate on it to get a fresh reward, so each subclass's Instantiate has to copy
/// rewardId. Subclasses with per-instance settings override GetJson to save more.
/// </summary>
public abstract class BaseQuestReward : IJsonSmartSerializable<BaseQuestReward>
{
    public float appearanceWeightAsQuestReward;
    public BaseQuest.QuestType[] questTypesItIsEligible;
    public int rewardId;

    public abstract void GiveReward(Player entity);

    public abstract string GetRewardMessage(Player entity);

    public abstract string GetRewardTitle(Player entity);

    public abstract BaseQuestReward Instantiate();

    protected BaseQuestReward()
    {
    }

    /// <summary>
    /// Stores the id, weight and eligible quest types, then hands this instance to the repository
    /// and returns it so the call can follow construction in one expression.
    /// </summary>
    public BaseQuestReward RegisterAsQuestReward(int rewardId, float appearanceWeightAsQuestReward, params BaseQuest.QuestType[] questTypesItIsEligible)
	{
	    this.rewardId = rewardId;
		this.appearanceWeightAsQuestReward = appearanceWeightAsQuestReward;
		this.questTypesItIsEligible = questTypesItIsEligible;
	    
	    QuestRewardsRepository.Register(this);
	    return this;
	}

    public BaseQuestReward RegisterAsSpecificQuestReward(int rewardId)
    {
	    // A specific reward is registered with weight 0 and an empty quest type list.
	    return RegisterAsQuestReward(rewardId, 0, new BaseQuest.QuestType[0]);
    }
    
	public virtual ISmartJson<BaseQuestReward> GetJson()
	{
		return new JsonQuestReward(this);
	}

	public class JsonQuestReward : ISmartJson<BaseQuestReward>
	{
		public int rewardId;

		public JsonQuestReward(BaseQuestReward reward)
		{
			if(reward != null)
			{
				rewardId = reward.rewardId;
			}
		}

		public virtual BaseQuestReward BuildOriginal()
		{
			// An id of 0 is only logged; the lookup and Instantiate below still run with it.
			if (rewardId == 0)
			{
				UnityEngine.Debug.LogError("Quest reward has id 0. Probably not asigned on the Instantiate function.");
			}
			BaseQuestReward reward = QuestRewardsRepository.GetById(rewardId);
			return reward.Instantiate();
		}
	}

}
