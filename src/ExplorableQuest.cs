/*
 * Generates a quest for the actor and adds it to the actor's quests; no UI event is raised here,
 * and asking for impact descriptions throws InvalidOperationException.
 */
using System.Collections.Generic;

public class ExplorableQuest : BaseExplorable
{

	public ExplorableQuest(int id, float averageAmountInAnyGivenTile) : base(id, averageAmountInAnyGivenTile)
    {

    }

	#region implemented abstract members of BaseExplorable

	public override void ApplyAndInformUI(Tile tile, Player actor)
    {
        BaseQuest quest = QuestGenerator.GenerateQuest(actor);
        actor.AddQuest(quest);
	}

    public override List<ImpactDescription> GetImpactDescriptions()
    {
		throw new System.InvalidOperationException();
    }

	#endregion
}
