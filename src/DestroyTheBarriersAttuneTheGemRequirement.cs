/// <summary>
/// Marks the gem-attunement step of destroying the barriers as done once the entity holds a counter
/// under COUNTER_KEY. CheckAsCompletedForEntity adds that counter, and Check reads it through
/// CheckIfCompleted. The description is a single localized string, and persistence uses the nested
/// JSON class.
/// </summary>
public class DestroyTheBarriersAttuneTheGemRequirement : BaseQuestRequirement
{
	/// <summary>
	/// A localization key passed to the language manager, not displayed text.
	/// </summary>
	private static readonly string I18N_REQUIREMENT_DESCRIPTION = "quest.requirement.DestroyTheBarriers.enable.the.attunement.gem.description";
	public static string COUNTER_KEY = "DestroyTheBarriersAttuneTheGemRequirement";

	/// <summary>
	/// Calls the parameterless base constructor, so no world map location exists and
	/// GetNextObjectiveWorldMapLocation returns null for this step.
	/// </summary>
	public DestroyTheBarriersAttuneTheGemRequirement()
	{
	}

	protected DestroyTheBarriersAttuneTheGemRequirement(JsonDestroyTheBarriersAttuneTheGemRequirement jsonDestroyTheBarriersRequirement) : base(jsonDestroyTheBarriersRequirement)
	{
	}

	public override string GetDescription()
	{
		return global::SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_REQUIREMENT_DESCRIPTION);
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
		return new JsonDestroyTheBarriersAttuneTheGemRequirement(this);
	}

	public class JsonDestroyTheBarriersAttuneTheGemRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonDestroyTheBarriersAttuneTheGemRequirement(DestroyTheBarriersAttuneTheGemRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			// Restores the null location; the quest is attached later through a load hook.
			DestroyTheBarriersAttuneTheGemRequirement destroytheBarriersAttuneTheGemRequirement = new DestroyTheBarriersAttuneTheGemRequirement(this);
			return destroytheBarriersAttuneTheGemRequirement;
		}
	}
}
