/*
 * Handles the Fimtar gem step, and also repairs and fills out the attunement quest it belongs to.
 * If its quest is not an AttuningTheSealQuest, GetDescription removes the old quest's id from the
 * player's finished and unfinished quests. It then registers a new sage-alive AttuningTheSealQuest
 * whose only requirement is this one. Check sees that one-entry list and appends the remaining gem
 * requirements before it tests the Fimtar counter. Completion, storage and restore otherwise
 * follow the same counter and JSON pattern as the other gem requirements.
 */
using System;
using System.Collections.Generic;

public class AttuningTheSealingGemQuestRequirement : global::BaseQuestRequirement
{
	/// <summary>
	/// The key names Fimtar rather than this class, and counters are looked up by this string.
	/// </summary>
	public static string COUNTER_KEY = "AttuningTheSealingGemFimtarRequirement";

	public AttuningTheSealingGemQuestRequirement() : base(new Coordinates(61, 7))
	{
	}

	protected AttuningTheSealingGemQuestRequirement(JsonAttuningTheSealingGemQuestRequirement jsonAttuningTheSealingGemQuestRequirement) : base(jsonAttuningTheSealingGemQuestRequirement)
	{
	}

	public override string GetDescription()
	{
		// The rebuild runs only when quest holds some other type, which also guarantees the
		// as-cast further down succeeds. The old id is removed from both collections before the
		// new quest is added.
		if(!(this.quest is AttuningTheSealQuest))
		{
			List<BaseQuestRequirement> questRequirements = new List<BaseQuestRequirement>();
			questRequirements.Add(this);
			GameManager.instance.player.unfinishedQuests.Remove(this.quest.GetUniqueId());
			GameManager.instance.player.finishedQuests.Remove(this.quest.GetUniqueId());
			// The new quest starts with a one-element list; Check relies on that size to know the
			// other requirements are still missing.
			this.quest = new AttuningTheSealQuest(BaseQuest.QuestType.AttuningTheSealingGemSageAlive, questRequirements, null, true);
			GameManager.instance.player.AddQuest(this.quest, true, true);
		}

		if((this.quest as AttuningTheSealQuest).sageAlive)
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_FIMTAR) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_SUFIX);
		}
		else
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_FIMTAR) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_SUFIX);
		}
	}

	public override bool Check(Entity e)
	{
		// A list of at most one entry marks a freshly rebuilt or unfilled quest. The six additions
		// grow it from 1 to 7 in the order Tandor, sages, Prunsen, sages again, Kruztum, elven
		// cities. Once the count exceeds 1, this block no longer runs.
		if(this.quest != null && this.quest.questRequirements.Count <= 1)
		{
			this.quest.questRequirements.Add(new AttuningTheSealingGemTandorRequirement());
			this.quest.questRequirements.Add(new AttuningTheSealingGemSagesRequirement());
			this.quest.questRequirements.Add(new AttuningTheSealingGemPrunsenRequirement());
			this.quest.questRequirements.Add(new AttuningTheSealingGemSagesRequirement());
			this.quest.questRequirements.Add(new AttuningTheSealingGemKruztumRequirement());
			this.quest.questRequirements.Add(new AttuningTheSealingGemElvenCitiesRequirement());
		}

		return CheckIfCompleted(e);
	}

	public static void CheckAsCompletedForEntity(Entity e)
	{
		e.AddCounter(new Counter(COUNTER_KEY));
	}

	public static bool CheckIfCompleted(Entity e)
	{
		// One counter under COUNTER_KEY is enough.
		bool hasEnoughPins = e.GetCounterCount(COUNTER_KEY) > 0;
		return hasEnoughPins;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonAttuningTheSealingGemQuestRequirement(this);
	}

	public class JsonAttuningTheSealingGemQuestRequirement : BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonAttuningTheSealingGemQuestRequirement(AttuningTheSealingGemQuestRequirement requirement) : base(requirement)
		{
		}

		public override BaseQuestRequirement BuildOriginal()
		{
			// Rebuilds with the stored location only; the owning quest is set later through a load
			// hook.
			AttuningTheSealingGemQuestRequirement attuningtheSealingGemQuestRequirement = new AttuningTheSealingGemQuestRequirement(this);
			return attuningtheSealingGemQuestRequirement;
		}
	}
}
