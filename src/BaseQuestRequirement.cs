/*
 * Common base for quest requirements. It holds the owning quest and an optional world map
 * location, and defines the hooks subclasses override for the description, the completion check
 * and serialization. GetJson produces a JsonBaseQuestRequirement that captures only the location,
 * and BuildOriginal turns it back into a requirement. The quest reference is filled in afterwards
 * through OnLevelLoaded or OnQuestLoaded. GetNextObjectiveWorldMapLocation resolves the stored
 * coordinates to a tile of the current level.
 */
using System;

public class BaseQuestRequirement : IJsonSmartSerializable<BaseQuestRequirement>
{
	/// <summary>
	/// Not part of the JSON; stays null until one of the two load hooks assigns it.
	/// </summary>
	protected BaseQuest quest;
	protected Coordinates requirementWorldMapLocation;

	protected BaseQuestRequirement(Coordinates requirementWorldMapLocations)
	{
		this.requirementWorldMapLocation = requirementWorldMapLocations;
	}

	protected BaseQuestRequirement()
	{
		// Requirements built this way have no marker, so GetNextObjectiveWorldMapLocation returns
		// null for them.
		this.requirementWorldMapLocation = null;
	}

	protected BaseQuestRequirement(JsonBaseQuestRequirement jsonBaseQuestRequirement)
	{
		this.requirementWorldMapLocation = jsonBaseQuestRequirement.requirementWorldMapLocation;
	}

	/// <summary>
	/// Subclasses must override this and Check; the base versions throw.
	/// </summary>
	public virtual string GetDescription()
	{
		throw new global::System.NotImplementedException("Quest should be implemented by childs");
	}

	public virtual bool Check(Entity e)
	{
		throw new global::System.NotImplementedException("Quest should be implemented by childs");
	}

	public virtual void OnLevelLoaded(BaseQuest quest)
	{
		this.quest = quest;
	}

	public virtual void OnQuestLoaded(BaseQuest quest)
	{
		this.quest = quest;
	}

	public virtual ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonBaseQuestRequirement(this);
	}

	public class JsonBaseQuestRequirement : ISmartJson<BaseQuestRequirement>
	{
		public Coordinates requirementWorldMapLocation;

		public JsonBaseQuestRequirement(BaseQuestRequirement bqr)
		{
			// A null requirement leaves the location at its default of null.
			if(bqr != null)
			{
				this.requirementWorldMapLocation = bqr.requirementWorldMapLocation;
			}
		}

		public virtual BaseQuestRequirement BuildOriginal()
		{
			BaseQuestRequirement baseQuestRequirement = new BaseQuestRequirement(this);
			return baseQuestRequirement;
		}
	}

	public virtual Tile GetNextObjectiveWorldMapLocation()
	{
		// A tile is returned only while the current level is the world map and a location is set;
		// otherwise the result is null. The x value selects the outer array and y the inner one.
		if(GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo() == LevelMetaInfo.WORLD_MAP && this.requirementWorldMapLocation != null)
		{
			return GameManager.instance.GetCurrentLevel().tiles[this.requirementWorldMapLocation.x][this.requirementWorldMapLocation.y];
		}
		return null;
	}
}
