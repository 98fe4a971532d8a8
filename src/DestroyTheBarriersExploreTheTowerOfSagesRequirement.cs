/// <summary>
/// Marks the Tower of the Sages exploration step as done once the entity has at least one counter
/// under COUNTER_KEY. CheckAsCompletedForEntity adds the counter, and Check delegates to
/// CheckIfCompleted. The description is one localized string, and the nested JSON class saves and
/// restores only the base world map location.
/// </summary>
public class DestroyTheBarriersExploreTheTowerOfSagesRequirement : BaseQuestRequirement
{
	/// <summary>
	/// A localization key looked up by the language manager on each GetDescription call.
	/// </summary>
	private static readonly string I18N_REQUIREMENT_DESCRIPTION = "quest.requirement.DestroyTheBarriers.tower.of.the.sages.description";
	public static string COUNTER_KEY = "DestroyTheBarriersExploreTheTowerOfSagesRequirement";

	/// <summary>
	/// A fixed world map tile, used as the marker for as long as the step is listed.
	/// </summary>
	public DestroyTheBarriersExploreTheTowerOfSagesRequirement() : base(new Coordinates(21, 13))
	{
	}

	protected DestroyTheBarriersExploreTheTowerOfSagesRequirement(JsonDestroyTheBarriersExploreTheTowerOfSagesRequirement jsonDestroyTheBarriersRequirement) : base(jsonDestroyTheBarriersRequirement)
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
		// A count of zero means not explored; any positive count completes the step.
		return e.GetCounterCount(COUNTER_KEY) > 0;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonDestroyTheBarriersExploreTheTowerOfSagesRequirement(this);
	}

	public class JsonDestroyTheBarriersExploreTheTowerOfSagesRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonDestroyTheBarriersExploreTheTowerOfSagesRequirement(DestroyTheBarriersExploreTheTowerOfSagesRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			// Rebuilds with the stored location; quest is set later through OnLevelLoaded or
			// OnQuestLoaded.
			DestroyTheBarriersExploreTheTowerOfSagesRequirement destroytheBarriersOpenTheShadowGateRequirement = new DestroyTheBarriersExploreTheTowerOfSagesRequirement(this);
			return destroytheBarriersOpenTheShadowGateRequirement;
		}
	}
}
