/*
 * Quest reward that runs a supplied action on the player when granted and shows an empty title and
 * message. Instantiate hands the same delegate to the copy and keeps rewardId.
 */
using System;

public class ExecuteActionQuestReward : BaseQuestReward
{
    private Action<Entity> actionToExecute;

    public ExecuteActionQuestReward(Action<Entity> actionToExecute)
	{
        this.actionToExecute = actionToExecute;
	}

	public override void GiveReward(Player entity)
	{
		actionToExecute.Invoke(entity);
	}

	public override string GetRewardMessage(Player entity)
	{
		return string.Empty;
	}

	public override string GetRewardTitle(Player entity)
	{
		return string.Empty;
	}

	public override BaseQuestReward Instantiate()
	{
		BaseQuestReward cloned = new ExecuteActionQuestReward(actionToExecute);
		cloned.rewardId = rewardId;
		return cloned;
	}
}
