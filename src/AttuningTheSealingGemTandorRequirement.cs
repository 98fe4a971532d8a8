/// <summary>
/// Marks the Tandor gem as attuned when the entity's counter count under COUNTER_KEY is above zero.
/// CheckAsCompletedForEntity adds that counter, and Check delegates to CheckIfCompleted.
/// GetDescription concatenates a localized prefix, the Tandor name and a suffix, with sage-alive or
/// sage-dead wording taken from the owning AttuningTheSealQuest. Serialization keeps only the base
/// world map location. The quest link is restored through OnLevelLoaded or OnQuestLoaded.
/// </summary>
public class AttuningTheSealingGemTandorRequirement : global::BaseQuestRequirement
{
	/// <summary>
	/// Counters are matched on this string.
	/// </summary>
	public static string COUNTER_KEY = "AttuningTheSealingGemTandorRequirement";

	/// <summary>
	/// World map tile coordinates handed to the base for the objective marker.
	/// </summary>
	public AttuningTheSealingGemTandorRequirement() : base(new Coordinates(45, 8))
	{
	}

	protected AttuningTheSealingGemTandorRequirement(JsonAttuningTheSealingGemTandorRequirement jsonAttuningTheSealingGemTandorRequirement) : base(jsonAttuningTheSealingGemTandorRequirement)
	{
	}

	public override string GetDescription()
	{
		// quest must be an AttuningTheSealQuest; for anything else the as-cast gives null and
		// accessing sageAlive throws.
		if((this.quest as AttuningTheSealQuest).sageAlive)
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_TANDOR) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_SUFIX);
		}
		else
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_TANDOR) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_SUFIX);
		}
	}

	public override bool Check(Entity e)
	{
		return CheckIfCompleted(e);
	}

	public static void CheckAsCompletedForEntity(Entity e)
	{
		e.AddCounter(new Counter(COUNTER_KEY));
	}

	public static bool CheckIfCompleted(Entity e)
	{
		// A single counter is enough for completion.
		return e.GetCounterCount(COUNTER_KEY) > 0;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonAttuningTheSealingGemTandorRequirement(this);
	}

	public class JsonAttuningTheSealingGemTandorRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonAttuningTheSealingGemTandorRequirement(AttuningTheSealingGemTandorRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			// Restores location only; the owning quest is assigned later through a load hook.
			AttuningTheSealingGemTandorRequirement attuningtheSealingGemTandorRequirement = new AttuningTheSealingGemTandorRequirement(this);
			return attuningtheSealingGemTandorRequirement;
		}
	}
}
