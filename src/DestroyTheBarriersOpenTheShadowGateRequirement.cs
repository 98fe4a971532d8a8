/// <summary>
/// Marks the shadow gate step as done once the entity holds at least one counter under COUNTER_KEY.
/// CheckAsCompletedForEntity adds the counter, and Check reads it through CheckIfCompleted. The
/// description is a single localized string, and the nested JSON class carries only the base world
/// map location.
/// </summary>
public class DestroyTheBarriersOpenTheShadowGateRequirement : BaseQuestRequirement 
{
	/// <summary>
	/// A localization key resolved by the language manager, not displayed text.
	/// </summary>
	private static readonly string I18N_REQUIREMENT_DESCRIPTION = "quest.requirement.open.the.shadow.gate.description";
	public static string COUNTER_KEY = "DestroyTheBarriersOpenTheShadowGateRequirement";

	/// <summary>
	/// A fixed marker tile on the world map for this step.
	/// </summary>
	public DestroyTheBarriersOpenTheShadowGateRequirement() : base(new Coordinates(13, 16))
	{
	}

	protected DestroyTheBarriersOpenTheShadowGateRequirement(JsonDestroyTheBarriersOpenTheShadowGateRequirement jsonDestroyTheBarriersRequirement) : base(jsonDestroyTheBarriersRequirement)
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
		// A single counter completes the step; zero leaves it open.
		return e.GetCounterCount(COUNTER_KEY) > 0;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonDestroyTheBarriersOpenTheShadowGateRequirement(this); 
	}

	public class JsonDestroyTheBarriersOpenTheShadowGateRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonDestroyTheBarriersOpenTheShadowGateRequirement(DestroyTheBarriersOpenTheShadowGateRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			// Restores the location only; the owning quest is attached afterwards through a load
			// hook.
			DestroyTheBarriersOpenTheShadowGateRequirement destroytheBarriersOpenTheShadowGateRequirement = new DestroyTheBarriersOpenTheShadowGateRequirement(this);
			return destroytheBarriersOpenTheShadowGateRequirement;
		}
	}
}
