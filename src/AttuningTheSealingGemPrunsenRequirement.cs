/// <summary>
/// Marks the Prunsen gem as attuned by counting counters under COUNTER_KEY on the entity.
/// CheckAsCompletedForEntity adds a counter, and Check delegates to CheckIfCompleted. The
/// description joins three localized strings and picks the sage-alive or sage-dead wording from the
/// owning AttuningTheSealQuest. Persistence goes through the nested JSON class, which carries only
/// the base world map location. The quest reference must be reattached through OnLevelLoaded or
/// OnQuestLoaded after BuildOriginal.
/// </summary>
public class AttuningTheSealingGemPrunsenRequirement : global::BaseQuestRequirement
{
	/// <summary>
	/// Counters are found by this exact string.
	/// </summary>
	public static string COUNTER_KEY = "AttuningTheSealingGemPrunsenRequirement";

	/// <summary>
	/// World map tile coordinates kept by the base for the objective marker.
	/// </summary>
	public AttuningTheSealingGemPrunsenRequirement() : base(new Coordinates(35, 29))
	{
	}

	protected AttuningTheSealingGemPrunsenRequirement(JsonAttuningTheSealingGemPrunsenRequirement jsonAttuningTheSealingGemPrunsenRequirement) : base(jsonAttuningTheSealingGemPrunsenRequirement)
	{
	}

	public override string GetDescription()
	{
		// The as-cast requires quest to be an AttuningTheSealQuest; otherwise it is null and the
		// sageAlive read throws.
		if((this.quest as AttuningTheSealQuest).sageAlive)
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_PRUNSEN) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_SUFIX);
		}
		else
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_PRUNSEN) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_SUFIX);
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
		// Unlike the other gem checks, the count must be above 1, so at least two counters are
		// needed. A count of 1 still reports incomplete.
		return e.GetCounterCount(COUNTER_KEY) > 1;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonAttuningTheSealingGemPrunsenRequirement(this);
	}

	public class JsonAttuningTheSealingGemPrunsenRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonAttuningTheSealingGemPrunsenRequirement(AttuningTheSealingGemPrunsenRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			// Restores the location only; quest stays null until OnLevelLoaded or OnQuestLoaded
			// sets it.
			AttuningTheSealingGemPrunsenRequirement attuningtheSealingGemPrunsenRequirement = new AttuningTheSealingGemPrunsenRequirement(this);
			return attuningtheSealingGemPrunsenRequirement;
		}
	}
}
