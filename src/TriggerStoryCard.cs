/*
 * When applied, asks the story manager to show a story card and passes along the action supplied
 * at construction. It raises no world-map UI event, and asking for impacts throws
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;

public class TriggerStoryCard : BaseExplorable
{
    private StoryManager.StoryCardId storyId;
    private Action OnStoryCloseAction;

	public TriggerStoryCard(int id, float averageAmountInAnyGivenTile, StoryManager.StoryCardId storyId, Action OnStoryCloseAction) : base(id, averageAmountInAnyGivenTile)
    {
        this.storyId = storyId;
        this.OnStoryCloseAction = OnStoryCloseAction;
	}

	#region implemented abstract members of BaseExplorable

	public override void ApplyAndInformUI(Tile tile, Player actor)
	{
        GameManager.instance.storyManager.ShowStoryIfNeeded(storyId, OnStoryCloseAction);
	}

	public override List<ImpactDescription> GetImpactDescriptions()
    {
        throw new InvalidOperationException();
	}

	#endregion
}
