/*
 * BaseQuest holds a quest's requirements and rewards, checks them against a player to mark
 * completion and open the reward screen, and supplies a localized title, description and icon.
 * Localization keys and the icon path are built by appending the QuestType name to fixed prefixes.
 * JsonQuest captures a quest's id, type, completion flag and the JSON forms of its requirements
 * and rewards, and BuildOriginal turns that back into a BaseQuest through the protected
 * constructor. Equality and hashing depend only on the unique id.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseQuest : IJsonSmartSerializable<BaseQuest>, IHasTooltip
{

	public List<BaseQuestReward> questRewards;
	public List<BaseQuestRequirement> questRequirements;

	protected QuestType questType;

	protected bool wasCompleted;
	protected int uniqueId;
	
	protected Sprite icon;

	private string translatedTitleCache;
	
	protected static readonly string I18N_TITLE= "quest.title.";
	protected static readonly string I18N_DESCRIPTION= "quest.description.";
	
	protected static readonly string I18N_REWARD_TITLE= "quest.reward.title.";
	protected static readonly string I18N_REWARD_DESCRIPTION= "quest.reward.description.";

	protected static readonly string QUEST_ICONS_BASE_FOLDER = "Quests/Icons/";
	protected static readonly string QUEST_DEFAULT_ICON_NAME = "defaultIcon";

	public enum QuestType
	{
		ExploreTile,
		AdquireTheOrbOfFate,
		DestroyTheBarriers,
		AttuningTheSealingGemSageAlive,
		AttuningTheSealingGemSageDead,
		GiveAnOtherQuest
	}

	/// <summary>
	/// Each requirement gets OnQuestLoaded only after every field is assigned, so questRequirements
	/// must not be null.
	/// </summary>
	public BaseQuest(QuestType questType, List<BaseQuestRequirement> questRequirements, List<BaseQuestReward> questRewards, int uniqueId)
	{
		this.questRequirements = questRequirements;
		this.questRewards = questRewards;
		this.questType = questType;
		this.uniqueId = uniqueId;
		SetupIcon();

		translatedTitleCache = null;

		foreach (var req in questRequirements){
			req.OnQuestLoaded(this);
		}
	}

	/// <summary>
	/// Draws a fresh id from the current game info, so each call uses up a new id.
	/// </summary>
	public BaseQuest(QuestType questType, List<BaseQuestRequirement> questRequirements, List<BaseQuestReward> questRewards) : this(questType, questRequirements, questRewards, GameManager.instance.currentGameInfo.GetNewUniqueQuestId()) {
	}


	/// <summary>
	/// Restores saved state; unlike the public constructor, it never calls OnQuestLoaded on the
	/// rebuilt requirements.
	/// </summary>
	protected BaseQuest(JsonQuest jsonQuest)
	{
		uniqueId = jsonQuest.uniqueId;
		questType = jsonQuest.questType;
		wasCompleted = jsonQuest.wasCompleted;
		questRequirements = new List<BaseQuestRequirement>();

		translatedTitleCache = null;

		foreach (var questRequirement in jsonQuest.questRequirements){
			questRequirements.Add(questRequirement.BuildOriginal());
		}

		// With zero saved rewards, questRewards stays null; the JsonQuest constructor accepts a
		// null reward list when saving again.
		if (jsonQuest.questRewards.Count > 0){
			questRewards = new List<BaseQuestReward>();
			foreach (var questReward in jsonQuest.questRewards){
				questRewards.Add(questReward.BuildOriginal());
			}
		}

		SetupIcon();
	}

	/// <summary>
	/// Stops at the first unmet requirement and leaves wasCompleted untouched; an empty requirement
	/// list counts as met.
	/// </summary>
	public bool CheckAndAward(Player player)
	{
		foreach (BaseQuestRequirement requirement in questRequirements) {
			if (!requirement.Check(player))
			{
				return false;
			}
		}
		wasCompleted = true;
		GameManager.instance.uiHandler.uiQuestReward.SetUp(questRewards, GetCompletitionTitle(), GetCompletitionMessage(), player);
		// Failures in the tracking step are only logged, so a completed quest still returns true.
		try
		{
			if (GameManager.instance.currentGameInfo.questTrackingEnabled)
			{
				var enumerator = GameManager.instance.player.unfinishedQuests.GetEnumerator();
				while (enumerator.MoveNext())
				{
					// Every unfinished quest key of the GameManager player except this quest's id
					// is passed to SelectQuest.
					if (enumerator.Current.Key != uniqueId)
					{
						GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(enumerator.Current.Key);
					}
				}
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError(e);
		}

		return true;
	}
	
	private void SetupIcon()
	{
		// ExploreTile, for example, loads "Quests/Icons/ExploreTile"; if that sprite is missing,
		// the default icon in the same folder is used.
		icon = Resources.Load<Sprite>(QUEST_ICONS_BASE_FOLDER + questType);
		if (icon == null){
			icon = Resources.Load<Sprite>(QUEST_ICONS_BASE_FOLDER + QUEST_DEFAULT_ICON_NAME);
		}
	}

	public bool WasCompleted()
	{
		return wasCompleted;
	}

	public virtual string GetTitle()
	{
		// The title is looked up once and then reused, while the description and completion texts
		// are looked up on every call.
		if (translatedTitleCache == null){
			translatedTitleCache = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TITLE + questType);
		}

		return translatedTitleCache;
		
	}
	
	public virtual string GetDescription()
	{
		var translation = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DESCRIPTION + questType);
		return translation;
	}
    
	public string GetCompletitionTitle()
	{
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_REWARD_TITLE + questType);
	}
	
	public string GetCompletitionMessage()
	{
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_REWARD_DESCRIPTION + questType);
    }

	public Sprite GetIcon()
	{
		return icon;
	}

	public int GetUniqueId()
	{
		return uniqueId;
	}

	public QuestType GetQuestType()
	{
		return questType;
	}

	public string GetToolTip()
	{
		// The tooltip is the title, a blank line, then the description.
		var toRet = GetTitle() + "\n\n" + GetDescription();
		return toRet;
	}

	/// <summary>
	/// The argument is ignored.
	/// </summary>
	public string GetToolTip(object toolTipObject)
	{
		return GetToolTip();
	}

	public virtual ISmartJson<BaseQuest> GetJson()
	{
		return new JsonQuest(this);
	}

	public class JsonQuest : ISmartJson<BaseQuest>
	{

		public int uniqueId;

		public QuestType questType;

		public bool wasCompleted;

		public List<ISmartJson<BaseQuestReward>> questRewards;

		public List<ISmartJson<BaseQuestRequirement>> questRequirements;



		public JsonQuest(BaseQuest quest)
		{
			// A null quest yields a JsonQuest with default fields and null lists.
			if (quest != null)
			{
				uniqueId = quest.uniqueId;
				questType = quest.questType;
				wasCompleted = quest.wasCompleted;
				questRequirements = new List<ISmartJson<BaseQuestRequirement>>();
				questRewards = new List<ISmartJson<BaseQuestReward>>();
				foreach (var questRequirement in quest.questRequirements)
				{
					questRequirements.Add(questRequirement.GetJson());
				}
				if (quest.questRewards != null)
				{
					foreach (var questReward in quest.questRewards)
					{
						// Null rewards are skipped, so the saved list can be shorter than the live
						// one.
						if (questReward != null)
						{
							questRewards.Add(questReward.GetJson());
						}
					}
				}
			}
		}

		public virtual BaseQuest BuildOriginal()
		{
			// Subclasses override this to rebuild their own type.
			BaseQuest toRet = new BaseQuest(this);
			return toRet;
		}

	}

    public override bool Equals(object obj)
    {
		// Quests with equal ids are equal even if their type or requirements differ, which keeps
		// this consistent with GetHashCode.
		if (obj is BaseQuest) {
			return (obj as BaseQuest).GetUniqueId() == GetUniqueId();
		} else {
			return false;
		}
    }

    public override int GetHashCode()
    {
        return GetUniqueId().GetHashCode();
    }

	public static void CheckForQuestTriggersOnLevelChange(Player p, string fromLevelId, string toLevelId) 
	{
		// Level changes are forwarded to the two requirement checks only in the Main campaign.
		if (GameManager.instance.campaign.GetId() == Campaign.Id.Main){
			DestroyTheBarriersExploreFendorQuestRequirement.CheckFendorVisited(p, fromLevelId, toLevelId);
			DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement.CheckUndergroundTraversed(p, fromLevelId, toLevelId);
		}
	}
}
