/*
 * An explorable with no effect of its own: applying it only passes it to the UI handler, and it
 * reports an empty impact list.
 */
using System.Collections.Generic;

public class ExplorableHiddenSpecificDungeon : BaseExplorable
{
    public ExplorableHiddenSpecificDungeon(int id, float averageAmountInAnyGivenTile, string dungeonId) : base(id, averageAmountInAnyGivenTile)
    {

    }

    public override void ApplyAndInformUI(Tile tile, Player actor)
    {
        GameManager.instance.uiHandler.InformWorldMapEvent(this, actor);
    }

    public override List<ImpactDescription> GetImpactDescriptions()
    {
        return new List<ImpactDescription>();
    }
}
