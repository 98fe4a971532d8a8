using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that stores a static repository of all the quest rewards available.
/// </summary>
public class QuestRewardsRepository {
	/// <summary>
	/// Quest rewards by Id so it can be instantiated from a json file.
	/// </summary>
	private static Dictionary<int, BaseQuestReward> questRewadsById;

	/// <summary>
	/// Quest rewards by quest type, each in a collection where the key is the weight of the reward inside the repository. That weight is a
	/// cumulative sum of the rewards appearing weight so its easy to get random rewards based on weight
	/// </summary>
	private static Dictionary<BaseQuest.QuestType, QuestRewardOptions> questRewadsByQuestType;

	protected static readonly BaseQuestReward explorationReward1 = new AttributeQuestReward(
			Attributes.PoolAttributes(0, 0, 0, 0, 0, 0, 2)
		).RegisterAsQuestReward(
			1,
			0.0002f,
			BaseQuest.QuestType.ExploreTile
		);

	protected static readonly BaseQuestReward explorationReward2 = new GiveItemQuestReward(null, 1, 1).RegisterAsQuestReward(
			2,
			0.6f,
			BaseQuest.QuestType.ExploreTile
		);

	protected static readonly BaseQuestReward explorationReward3 = new AttributeQuestReward(
			Attributes.PoolAttributes(1, 0, 0, 0, 0, 0, 0)
		).RegisterAsQuestReward(
			3,
			0.005f,
			BaseQuest.QuestType.ExploreTile
		);

	protected static readonly BaseQuestReward explorationReward4 = new AttributeQuestReward(
			Attributes.PoolAttributes(0, 1, 0, 0, 0, 0, 0)
		).RegisterAsQuestReward(
			4,
			0.005f,
			BaseQuest.QuestType.ExploreTile
		);

	protected static readonly BaseQuestReward explorationReward5 = new AttributeQuestReward(
			Attributes.PoolAttributes(0, 0, 1, 0, 0, 0, 0)
		).RegisterAsQuestReward(
			5,
			0.005f,
			BaseQuest.QuestType.ExploreTile
		);

	protected static readonly BaseQuestReward explorationReward6 = new AttributeQuestReward(
			Attributes.PoolAttributes(0, 0, 0, 1, 0, 0, 0)
		).RegisterAsQuestReward(
			6,
			0.005f,
			BaseQuest.QuestType.ExploreTile
		);

	protected static readonly BaseQuestReward explorationReward7 = new AttributeQuestReward(
			Attributes.PoolAttributes(0, 0, 0, 0, 1, 0, 0)
		).RegisterAsQuestReward(
			7,
			0.005f,
			BaseQuest.QuestType.ExploreTile
		);

	protected static readonly BaseQuestReward explorationReward8 = new AttributeQuestReward(
			Attributes.PoolAttributes(0, 0, 0, 0, 0, 1, 0)
		).RegisterAsQuestReward(
			8,
			0.005f,
			BaseQuest.QuestType.ExploreTile
		);

	protected static readonly BaseQuestReward explorationReward9 = new AttributeQuestReward(
			Attributes.PoolAttributes(0, 0, 0, 0, 0, 0, 1)
		).RegisterAsQuestReward(
			9,
			0.002f,
			BaseQuest.QuestType.ExploreTile
		);

	/// <summary>
	/// Quest rewards that are not repeatable so must have a unique id and be referenced on their quest directly.
	/// </summary>
    public static readonly BaseQuestReward AttuningTheSealingGemReward1 = new ExperienceQuestReward(
			MainCampaign.ATTUNE_THE_SEALING_GEM_XP_REWARD
		).RegisterAsSpecificQuestReward(10000);

    /// <summary>
    /// When run, this reward marks the gem-attunement requirement as completed for the quest owner.
    /// </summary>
    public static readonly BaseQuestReward AttuningTheSealingGemReward2 = new ExecuteActionQuestReward(questOwner => {
        DestroyTheBarriersAttuneTheGemRequirement.CheckAsCompletedForEntity(questOwner);
    }).RegisterAsSpecificQuestReward(10001);
    
	public static readonly BaseQuestReward GiveAnotherExploreTileQuest = new GiveAnotherExploreTileQuest(
			"quest.title.GiveAnotherExploreTileQuest",
			"quest.description.GiveAnotherExploreTileQuest"
		).RegisterAsQuestReward(
			10,
			0.002f,
			BaseQuest.QuestType.GiveAnOtherQuest
		);



	/// <summary>
	/// totalRewardOptionsWeight always equals the largest key in questRewadsByWeight.
	/// </summary>
	public class QuestRewardOptions {
		public float totalRewardOptionsWeight;
		public SortedList<float, BaseQuestReward> questRewadsByWeight;
	}

	/// <summary>
	/// Registers a reward to the repository of quest rewards based on weighted appearance (works as if the weight was a percentage, e.g. The reward
	/// having weight 0.002 will appear 0.2% of numbers of quest that generates rewards.
	/// </summary>
	/// <param name="questReward">Rewards.</param>
	public static void Register(BaseQuestReward questReward) {
		// The dictionaries have no initializer and are created on the first registration, so they
		// exist whenever a static reward field registers itself.
		if (questRewadsById == null) {
			questRewadsById = new Dictionary<int, BaseQuestReward>();
			questRewadsByQuestType = new Dictionary<BaseQuest.QuestType, QuestRewardOptions>();
		}
		// Dictionary.Add throws on a repeated id, so every reward id passed here must be unique.
		questRewadsById.Add(questReward.rewardId, questReward);

		foreach(var questType in questReward.questTypesItIsEligible) {
			if (!questRewadsByQuestType.ContainsKey(questType)) {
				questRewadsByQuestType.Add(questType, new QuestRewardOptions());
				questRewadsByQuestType[questType].totalRewardOptionsWeight = 0;
				questRewadsByQuestType[questType].questRewadsByWeight = new SortedList<float, BaseQuestReward>();
			}
			// Each key is the running total of weights for the quest type. For ExploreTheMap the
			// keys are 0.0002, 0.6002, 0.6052 and so on, up to 0.6322.
			questRewadsByQuestType[questType].totalRewardOptionsWeight += questReward.appearanceWeightAsQuestReward;
			// SortedList.Add throws on a repeated key, so a reward whose weight adds nothing to
			// the running total cannot be added here.
			questRewadsByQuestType[questType].questRewadsByWeight.Add(
				questRewadsByQuestType[questType].totalRewardOptionsWeight,
				questReward
			);
		}
	}

	/// <summary>
	/// Retrieves a randon quest reward based on the rewards weights.
	/// </summary>
	public static BaseQuestReward GetRandomReward(BaseQuest.QuestType questType) {
		// The indexer throws KeyNotFoundException if no reward was registered for this quest type.
		var questRewadsOptions = questRewadsByQuestType[questType];
		// Each reward's chance is its weight divided by the type's total. For example, 0.6 /
		// 0.6322 is about 95% for reward 2.
		var randValue = UnityEngine.Random.Range(0f, questRewadsOptions.totalRewardOptionsWeight);

		BaseQuestReward questReward = null;
		for (int i = 0; i < questRewadsOptions.questRewadsByWeight.Count; i++) {
			// Keys are ascending, so the first key above the draw owns that slice of the range.
			// With keys 0.0002 and 0.6002, a draw of 0.3 picks reward 2.
			if (randValue < questRewadsOptions.questRewadsByWeight.Keys[i]) {
				questReward = questRewadsOptions.questRewadsByWeight[
					questRewadsOptions.questRewadsByWeight.Keys[i]
				];
				break;
			}
		}

		// returns a new reward (to avoid references to a common object)
		return questReward.Instantiate();
	}

	/// <summary>
	/// Retrieves a given quest reward instance that corresponds to the id.
	/// <param name="rewardId">the id the quest reward</param>
	/// </summary>
	public static BaseQuestReward GetById(int rewardId) {
		// An unknown id is logged and gives null. Callers get the registered object itself, not a
		// new instance.
		if (!questRewadsById.ContainsKey(rewardId)) {
			Debug.LogError("No quest reward with ID " + rewardId);
			return null;
		}
		return questRewadsById[rewardId];
	}
}
