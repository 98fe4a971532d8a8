/*
 * Handles the step of finding the source of the first shadow. COUNTER_KEY completes the step,
 * while COUNTER_KEY_UNDERGROUND records which end of the underground tunnels the player last left
 * by. CheckUndergroundTraversed receives each level transition and switches that flag on or off.
 * GetNextObjectiveWorldMapLocation picks the marker tile from the flag before the base class looks
 * it up.
 */
using System;

public class DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement : BaseQuestRequirement
{
	private static readonly string I18N_REQUIREMENT_DESCRIPTION = "quest.requirement.find.the.source.of.the.first.shadow.description";
	public static string COUNTER_KEY = "FindTheSourceOfTheFirstShadowRequirement";
	/// <summary>
	/// A flag counter that is both added and removed, unlike the completion counter.
	/// </summary>
	public static string COUNTER_KEY_UNDERGROUND = "FinishedTraversingTheUndergroundTunnels";

	/// <summary>
	/// (3, 9) is only the starting location; GetNextObjectiveWorldMapLocation replaces it on its
	/// first call.
	/// </summary>
	public DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement() : base(new Coordinates(3, 9))
	{
	}

	protected DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement(JsonFindTheSourceOfTheFirstShadowRequirement jsonDestroyTheBarriersRequirement) : base(jsonDestroyTheBarriersRequirement)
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
		return e.GetCounterCount(COUNTER_KEY) > 0;
	}

	public static void CheckUndergroundTraversed(Player p, string fromLevelId, string toLevelId)
	{
		// Flag off: it is set only when the player leaves UNDERWORLD_TUNNELS_8 for the world map,
		// and any other transition leaves it unchanged.
		if(p.GetCounterCount(COUNTER_KEY_UNDERGROUND) <= 0)
		{
			if(fromLevelId != null && fromLevelId.Equals(LevelMetaInfo.UNDERWORLD_TUNNELS_8.id))
			{
				if(toLevelId != null && toLevelId.Equals(LevelMetaInfo.WORLD_MAP.id))
				{
					p.AddCounter(new Counter(COUNTER_KEY_UNDERGROUND));
				}
			}
		}
		else
		{
			// Flag on: leaving UNDERWORLD_TUNNELS_1 for the world map clears it, so the flag
			// tracks the last tunnel exit. Example: leaving through tunnels 8 sets it, and a later
			// exit through tunnels 1 clears it again.
			if(fromLevelId != null && fromLevelId.Equals(LevelMetaInfo.UNDERWORLD_TUNNELS_1.id))
			{
				if(toLevelId != null && toLevelId.Equals(LevelMetaInfo.WORLD_MAP.id))
				{
					p.RemoveCounter(new Counter(COUNTER_KEY_UNDERGROUND));
				}
			}
		}
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonFindTheSourceOfTheFirstShadowRequirement(this);
	}

	public class JsonFindTheSourceOfTheFirstShadowRequirement : global::BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public JsonFindTheSourceOfTheFirstShadowRequirement(DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement requirement) : base(requirement)
		{
		}

		public override global::BaseQuestRequirement BuildOriginal()
		{
			DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement destroytheBarriersFindTheSourceOfTheFirstShadowRequirement = new DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement(this);
			return destroytheBarriersFindTheSourceOfTheFirstShadowRequirement;
		}
	}

	public override Tile GetNextObjectiveWorldMapLocation()
	{
		// With the flag on, the target becomes (4, 9); otherwise it becomes (12, 13). The field is
		// overwritten before the base lookup, so the saved location follows the latest call.
		if(GameManager.instance.player.GetCounterCount(COUNTER_KEY_UNDERGROUND) > 0)
		{
			this.requirementWorldMapLocation = new Coordinates(4, 9);
		}
		else
		{
			this.requirementWorldMapLocation = new Coordinates(12, 13);
		}
		return base.GetNextObjectiveWorldMapLocation();
	}
}
