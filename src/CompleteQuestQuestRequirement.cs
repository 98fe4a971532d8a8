/// <summary>
/// Is met when the player has completed any one of a list of quest types. Check looks up each type
/// on the player in array order and returns true at the first found quest that WasCompleted reports
/// as done. The list and the base location are stored and restored through the nested JSON class.
/// </summary>
public class CompleteQuestQuestRequirement : BaseQuestRequirement
{
	/// <summary>
	/// Holds alternatives, any one of which satisfies the requirement; the array reference is kept
	/// as given.
	/// </summary>
	protected BaseQuest.QuestType[] questTypeRequiredOr;

	public CompleteQuestQuestRequirement(BaseQuest.QuestType[] questTypeRequiredOr) : this(questTypeRequiredOr, null)
	{
	}

	public CompleteQuestQuestRequirement(BaseQuest.QuestType[] questTypeRequiredOr, Coordinates wmCoordinates) : base(wmCoordinates)
	{
		this.questTypeRequiredOr = questTypeRequiredOr;
	}

	protected CompleteQuestQuestRequirement(JsonCompleteQuestQuestRequirement jsonCompleteQuestQuestRequirement) : base(jsonCompleteQuestQuestRequirement)
	{
		this.questTypeRequiredOr = jsonCompleteQuestQuestRequirement.questTypeRequiredOr;
	}

	public override bool Check(Entity e)
	{
		// Non-player entities and a null or empty list always give false. Example: with types [A,
		// B], A unfinished and B completed, the loop returns true on its second pass.
		if(e is Player && questTypeRequiredOr != null && questTypeRequiredOr.Length > 0)
		{
			for(int i = 0; i < this.questTypeRequiredOr.Length; i++)
			{
				BaseQuest bq = ((Player) e).GetQuestByType(this.questTypeRequiredOr[i]);
				if(bq != null && bq.WasCompleted())
				{
					return true;
				}
			}
		}
		return false;
	}

	public override ISmartJson<BaseQuestRequirement> GetJson()
	{
		return new JsonCompleteQuestQuestRequirement(this);
	}

	public class JsonCompleteQuestQuestRequirement : BaseQuestRequirement.JsonBaseQuestRequirement
	{
		public BaseQuest.QuestType[] questTypeRequiredOr;

		public JsonCompleteQuestQuestRequirement(CompleteQuestQuestRequirement requirement) : base(requirement)
		{
			// A null requirement leaves the list null, which makes Check return false after
			// restore.
			if(requirement != null)
			{
				this.questTypeRequiredOr = requirement.questTypeRequiredOr;
			}
		}

		public override BaseQuestRequirement BuildOriginal()
		{
			CompleteQuestQuestRequirement cqqr = new CompleteQuestQuestRequirement(this);
			return cqqr;
		}
	}
}
