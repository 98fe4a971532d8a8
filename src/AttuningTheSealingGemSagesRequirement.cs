/// <summary>
/// Marks the sages step of the gem attunement as done once the entity holds one or more counters
/// under COUNTER_KEY. CheckAsCompletedForEntity adds such a counter, and Check reads it through
/// CheckIfCompleted. GetDescription wraps the localized sages name in a prefix and suffix chosen by
/// the owning AttuningTheSealQuest's sageAlive flag. The nested JSON class saves and restores only
/// the base world map location. The quest must be reattached through OnLevelLoaded or
/// OnQuestLoaded.
/// </summary>
public class AttuningTheSealingGemSagesRequirement : global::BaseQuestRequirement
{
	/// <summary>
	/// The exact string used to add and count this step's counters.
	/// </summary>
	public static string COUNTER_KEY = "AttuningTheSealingGemSagesRequirement";

	/// <summary>
	/// Coordinates of the world map tile used as this step's marker.
	/// </summary>
	public AttuningTheSealingGemSagesRequirement() : base(new Coordinates(21, 13))
	{
	}

	protected AttuningTheSealingGemSagesRequirement(JsonAttuningTheSealingGemSagesRequirement jsonAttuningTheSealingGemSagesRequirement) : base(jsonAttuningTheSealingGemSagesRequirement)
	{
	}

	public override string GetDescription()
	{
		// Requires quest to be an AttuningTheSealQuest; a null or other quest makes the as-cast
		// null and the sageAlive read throw.
		if((this.quest as AttuningTheSealQuest).sageAlive)
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_SAGES) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_SUFIX);
		}
		else
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_SAGES) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_SUFIX);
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
		// Satisfied at a count of 1 or more.
		return e.GetCounterCount(COUNTER_KEY) > 0;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonAttuningTheSealingGemSagesRequirement(this);
	}

	public class JsonAttuningTheSealingGemSagesRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonAttuningTheSealingGemSagesRequirement(AttuningTheSealingGemSagesRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			// Only the location comes back; quest remains null until a load hook runs.
			AttuningTheSealingGemSagesRequirement attuningtheSealingGemSagesRequirement = new AttuningTheSealingGemSagesRequirement(this);
			return attuningtheSealingGemSagesRequirement;
		}
	}
}
