/*
 * Handles the step of exploring Fendor using two counters. COUNTER_KEY decides completion, while
 * COUNTER_KEY_FENDOR only steers the world map marker. CheckFendorVisited receives the level ids
 * of a transition and sets the Fendor flag when the player goes from the Fimtar shadow tower
 * dungeon to the world map. GetNextObjectiveWorldMapLocation reads that flag to pick the tile to
 * point at, then lets the base class resolve it.
 */
using System;

public class DestroyTheBarriersExploreFendorQuestRequirement : BaseQuestRequirement
{
	private static readonly string I18N_REQUIREMENT_DESCRIPTION = "quest.requirement.DestroyTheBarriers.explore.the.ruins.description";
	public static string COUNTER_KEY = "DestroyTheBarriersExploreFendorQuestRequirement";
	/// <summary>
	/// A flag counter kept on the player; it has no effect on completion.
	/// </summary>
	public static string COUNTER_KEY_FENDOR = "FinishedLookingFendor";

	public DestroyTheBarriersExploreFendorQuestRequirement() : base(new Coordinates(61, 7))
	{
	}

	protected DestroyTheBarriersExploreFendorQuestRequirement(JsonDestroyTheBarriersExploreFendorQuestRequirement jsonDestroyTheBarriersRequirement) : base(jsonDestroyTheBarriersRequirement)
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

	public static void CheckFendorVisited(Player p, string fromLevelId, string toLevelId)
	{
		// This method adds the flag at most once, since it acts only while the count is zero or
		// less. Both ids must match, and null ids never match.
		if(p.GetCounterCount(COUNTER_KEY_FENDOR) <= 0)
		{
			if(fromLevelId != null && fromLevelId.Equals(LevelMetaInfo.FIMTAR_SHADOW_TOWER_DUNGEON.id))
			{
				if(toLevelId != null && toLevelId.Equals(LevelMetaInfo.WORLD_MAP.id))
				{
					p.AddCounter(new Counter(COUNTER_KEY_FENDOR));
				}
			}
		}
	}

	public static bool CheckIfCompleted(Entity e)
	{
		// Completion ignores the Fendor flag; only COUNTER_KEY is counted.
		return e.GetCounterCount(COUNTER_KEY) > 0;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonDestroyTheBarriersExploreFendorQuestRequirement(this);
	}

	public class JsonDestroyTheBarriersExploreFendorQuestRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonDestroyTheBarriersExploreFendorQuestRequirement(DestroyTheBarriersExploreFendorQuestRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			DestroyTheBarriersExploreFendorQuestRequirement destroytheBarriersFindTheShadowChestRequirement = new DestroyTheBarriersExploreFendorQuestRequirement(this);
			return destroytheBarriersFindTheShadowChestRequirement;
		}
	}

	public override Tile GetNextObjectiveWorldMapLocation()
	{
		// Overwrites the stored location on every call, so the constructor's value is only a
		// starting point. With the flag set, the target moves to (65, 20); without it, the target
		// is (61, 7). The overwritten field is also what GetJson saves.
		if(GameManager.instance.player.GetCounterCount(COUNTER_KEY_FENDOR) > 0)
		{
			this.requirementWorldMapLocation = new Coordinates(65, 20);
		}
		else
		{
			this.requirementWorldMapLocation = new Coordinates(61, 7);
		}
		return base.GetNextObjectiveWorldMapLocation();
	}
}
