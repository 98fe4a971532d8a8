using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Quest given after removing the curse, waing for player to reach the desired level to be able to use the sealing gem.
/// </summary>
public class AttuningTheSealQuest : BaseQuest {

	/// <summary>
	/// Seven kills give 1.05, the first count that reaches full attunement. Six kills give 0.9.
	/// </summary>
	public static readonly float ATTUNEMENT_PER_KILL = 0.15f;

	/// <summary>
	/// If the sage is alive or not
	/// </summary>
	public bool sageAlive;

	public AttuningTheSealQuest(
		QuestType questType,
		List<BaseQuestRequirement> requirements,
		List<BaseQuestReward> rewards,
		bool sageAlive)
	: base(questType, requirements, rewards) {
		this.sageAlive = sageAlive;
	}

	protected AttuningTheSealQuest(JsonAttuningTheSealQuest jsonAttuningTheSealQuest) : base(jsonAttuningTheSealQuest) {
		this.sageAlive = jsonAttuningTheSealQuest.sageAlive;
	}

	/// <summary>
	/// Get the amount of attunemnet the player has based on the amount of Shadow Lieutenants he killed
	/// </summary>
	public static float GetAttunementAmount() {
		// This value is not capped and grows past 1 with more kills.
		return GameManager.instance.currentGameInfo.GetNumShadowLieutenantsKilled() * ATTUNEMENT_PER_KILL;
	}

	public override string GetDescription() {
		// The cap keeps the shown amount at 100% or below. For example, 8 kills (1.2) show as 1.
		var attunemntAmount = Mathf.Min(
			1,
			GetAttunementAmount()
		);
		return base.GetDescription() + TranslateUtils.FormatAsPercentage(attunemntAmount);
	}

	public override ISmartJson<BaseQuest> GetJson() {
		return new JsonAttuningTheSealQuest(this);
	}

	#region
	public class JsonAttuningTheSealQuest : JsonQuest {

		public bool sageAlive;

		public JsonAttuningTheSealQuest(AttuningTheSealQuest quest) : base(quest) {
			// A null quest leaves sageAlive at its default of false.
			if (quest != null) {
				this.sageAlive = quest.sageAlive;
			}
		}

		/// <summary>
		/// This goes through the protected constructor, which restores sageAlive from this object.
		/// </summary>
		public override BaseQuest BuildOriginal() {
			AttuningTheSealQuest quest = new AttuningTheSealQuest(
				this
			);
			return quest;
		}
	}
	#endregion
}
