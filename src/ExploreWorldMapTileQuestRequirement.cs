/// <summary>
/// Quest requirement satisfied when a given world map tile has been explored to at least a set
/// amount. While the current level is the world map, loading the level or the quest marks the tile
/// with a quest sign and adds the quest to that sign's tooltip. Meeting the requirement removes
/// both. Tile coordinates and threshold are kept in plain fields so the JSON form can save and
/// rebuild them.
/// </summary>
public class ExploreWorldMapTileQuestRequirement : BaseQuestRequirement
{
	private static readonly string I18N_REQUIREMENT_DESCRIPTION = "quest.requirement.description.ExploreTile";

    private int tileX;
    
	private int tileY;

    private float percentageToExplore;

    /// <summary>
    /// The tile's x and y go to the base as its map location and are also kept here to look the
    /// tile up in the level grid later.
    /// </summary>
    public ExploreWorldMapTileQuestRequirement(WorldMapTile tile, float percentageToExplore) : base(new Coordinates(tile.x, tile.y))
    {
	    this.percentageToExplore = percentageToExplore;
	    this.tileX = tile.x;
	    this.tileY = tile.y;
	}

    protected ExploreWorldMapTileQuestRequirement(JsonExploreWorldMapTileQuestRequirement jsonExploreWorldMapTileQuestRequirement) : base(jsonExploreWorldMapTileQuestRequirement)
    {
	    this.percentageToExplore = jsonExploreWorldMapTileQuestRequirement.percentageToExplore;
	    this.tileX = jsonExploreWorldMapTileQuestRequirement.tileX;
	    this.tileY = jsonExploreWorldMapTileQuestRequirement.tileY;
	}

    public override string GetDescription()
    {
	    return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_REQUIREMENT_DESCRIPTION);
	}

	public override bool Check(Entity e)
	{
		// Off the world map the tile grid is not read and the requirement counts as unmet.
		if(GameManager.instance.GetCurrentLevel().IsWorldMap())
		{
			WorldMapTile tile = GameManager.instance.GetCurrentLevel().tiles[tileX][tileY] as WorldMapTile;
            
			// The comparison is inclusive: with a threshold of 0.5, an amountExplored of exactly
			// 0.5 passes.
			if ( tile.amountExplored >= percentageToExplore ) {
				// Clears the sign and tooltip entry as soon as the threshold is reached, before
				// reporting success.
				UnFlagTileToExplore(tile);
				return true;
			}
			return false;
		}
		return false;
	}

    public override void OnLevelLoaded(BaseQuest quest)
    {
	    base.OnLevelLoaded(quest);
	    if(GameManager.instance.GetCurrentLevel().IsWorldMap())
	    {
		    WorldMapTile tile = GameManager.instance.GetCurrentLevel().tiles[tileX][tileY] as WorldMapTile;
		    FlagTileToExplore(tile);
	    }
    }

    public override void OnQuestLoaded(BaseQuest quest)
    {
	    base.OnQuestLoaded(quest);
	    if(GameManager.instance.GetCurrentLevel().IsWorldMap())
	    {
		    WorldMapTile tile = GameManager.instance.GetCurrentLevel().tiles[tileX][tileY] as WorldMapTile;
		    FlagTileToExplore(tile);
	    }
    }

    private void FlagTileToExplore(WorldMapTile tile)
    {
	    tile.ActivateQuestSign();
	    ToolTip toolTip = tile.GetQuestSignToolTip();
	    toolTip.AddItemToDescribe(quest);
    }

    private void UnFlagTileToExplore(WorldMapTile tile)
    {
	    // The quest is removed from the tooltip before the sign is switched off, the reverse order
	    // of FlagTileToExplore.
	    ToolTip toolTip = tile.GetQuestSignToolTip();
	    toolTip.RemoveItemToDescribe(quest);
	    tile.DeactivateQuestSign();
    }

    public override ISmartJson<BaseQuestRequirement> GetJson()
    {
	    return new JsonExploreWorldMapTileQuestRequirement(this);
	}

    public class JsonExploreWorldMapTileQuestRequirement : JsonBaseQuestRequirement
    {
	    public int tileX;
		public int tileY;

		public float percentageToExplore;

	    public JsonExploreWorldMapTileQuestRequirement(ExploreWorldMapTileQuestRequirement requirement) : base(requirement)
	    {
		    // A null requirement leaves all three fields at zero.
		    if (requirement != null)
		    {
			    tileX = requirement.tileX;
			    tileY = requirement.tileY;
			    percentageToExplore = requirement.percentageToExplore;
		    }
	    }

	    public override BaseQuestRequirement BuildOriginal()
	    {
		    ExploreWorldMapTileQuestRequirement req = new ExploreWorldMapTileQuestRequirement(this);
		    return req;
	    }
    }
}
