/// <summary>
/// Marks the Kruztum gem as attuned by checking whether the entity has at least one counter under
/// COUNTER_KEY. CheckAsCompletedForEntity adds such a counter, and Check reads it back through
/// CheckIfCompleted. The description is built from three localized pieces, and the owning
/// AttuningTheSealQuest decides whether the sage-alive or the sage-dead prefix and suffix are used.
/// The nested JSON class keeps only the base world map location. BuildOriginal rebuilds the
/// requirement through the protected constructor, so the quest reference has to be set again
/// through OnLevelLoaded or OnQuestLoaded.
/// </summary>
public class AttuningTheSealingGemKruztumRequirement : global::BaseQuestRequirement
{
	/// <summary>
	/// Counters are matched by this string, so every caller that marks or reads this step must use
	/// this field.
	/// </summary>
	public static string COUNTER_KEY = "AttuningTheSealingGemKruztumRequirement";

	/// <summary>
	/// The base constructor stores these world map tile coordinates for
	/// GetNextObjectiveWorldMapLocation.
	/// </summary>
	public AttuningTheSealingGemKruztumRequirement() : base(new Coordinates(39, 42))
	{
	}

	protected AttuningTheSealingGemKruztumRequirement(JsonAttuningTheSealingGemKruztumRequirement jsonAttuningTheSealingGemKruztumRequirement) : base(jsonAttuningTheSealingGemKruztumRequirement)
	{
	}

	public override string GetDescription()
	{
		// Needs quest to be an AttuningTheSealQuest; for null or any other type the as-cast yields
		// null and reading sageAlive throws.
		if((this.quest as AttuningTheSealQuest).sageAlive)
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_KRUZTUM) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_SUFIX);
		}
		else
		{
			return global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_PREFIX) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_KRUZTUM) + global::SmartLocalization.LanguageManager.Instance.GetTextValue(global::TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_SUFIX);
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
		// One counter is enough; a count of zero means not yet done.
		return e.GetCounterCount(COUNTER_KEY) > 0;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonAttuningTheSealingGemKruztumRequirement(this);
	}

	public class JsonAttuningTheSealingGemKruztumRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonAttuningTheSealingGemKruztumRequirement(AttuningTheSealingGemKruztumRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			// The protected constructor restores only the stored location through the base,
			// leaving quest null until a load hook runs.
			AttuningTheSealingGemKruztumRequirement attuningtheSealingGemKruztumRequirement = new AttuningTheSealingGemKruztumRequirement(this);
			return attuningtheSealingGemKruztumRequirement;
		}
	}
}
