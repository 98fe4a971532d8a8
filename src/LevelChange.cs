using SmartLocalization;
using UnityEngine;

/// <summary>
/// Stairs, hole or portal on a tile that takes the player to another level.
/// </summary>
public class LevelChange : MonoBehaviour, IDescribable {
    private static readonly string I18N_DESCRIBE = "describe.level.change";

    /// <summary>
    /// Saved by name in JsonLevelChange.renderType and picks the prefab in LevelGenerator.
    /// </summary>
    public enum LvlChangeType {
        WorldMap, InfiniteDungeon, Generic, FinalPortal, Hole, BluePortal, TandorShadowTower, PrunsenShadowCave,
        KruztumShadowTower, ElvenShadowTower, UnderworldTunnelEntrance, VinscianCaravan
    }

    public string thisLevelId;
    public string targetLevelId;
    public Coordinates targetLocation;
    public Tile tile;
    public bool wasVisetedByPlayer;
    public bool drawOnTopOfPlayer;
    public LvlChangeType lvlChangeType;
    public GameObject goingDownRenderer;
    public GameObject goingUpRenderer;
    private bool ignoreLevelChangeTargetLocation;
    private bool stairsGoDown;
    protected BoxCollider2D boxCollider;
    protected GameObject specificRenderer;

    public static LevelChange Create(LevelMetaInfo thisLevel, LevelMetaInfo targetLevel, Tile tile, LvlChangeType type, bool drawOnTopOfPlayer) {
        return CreateOneWay(thisLevel, targetLevel, tile, type, null, drawOnTopOfPlayer);
    }

    public static LevelChange CreateOneWay(LevelMetaInfo thisLevel, LevelMetaInfo targetLevel, Tile tile, LvlChangeType type, Coordinates endCoordinates, bool drawOnTopOfPlayer) {
        return GameManager.instance.levelManager.levelGenerator.CreateLevelChange(thisLevel, targetLevel, tile, type, endCoordinates, drawOnTopOfPlayer);
    }

    public void SetUp(LevelMetaInfo current, LevelMetaInfo target, Tile tile, LvlChangeType type, Coordinates endCoordinates, bool drawOnTopOfPlayer) {
        thisLevelId = current.id;
        targetLevelId = target.id;
        this.tile = tile;
        lvlChangeType = type;
        targetLocation = endCoordinates;
        this.drawOnTopOfPlayer = drawOnTopOfPlayer;
        CalculateRenderer(current, target);
    }

    /// <summary>
    /// A deeper destination shows the way down, any other the way up. Sorting follows the tile, so
    /// this runs again when the tile moves into another level.
    /// </summary>
    public void CalculateRenderer(LevelMetaInfo origin, LevelMetaInfo destination) {
        stairsGoDown = destination.dungeonDepth > origin.dungeonDepth;
        (stairsGoDown ? goingUpRenderer : goingDownRenderer).SetActive(false);
        specificRenderer = stairsGoDown ? goingDownRenderer : goingUpRenderer;
        specificRenderer.SetActive(true);
        // PLAYER_PRIORITY + 5 is above the highest player part (PLAYER_PRIORITY + 4).
        SortingLayersHelper.UpdateSortingLayersInChieldren(gameObject, tile.transform.position,
            drawOnTopOfPlayer ? SortingLayersHelper.PLAYER_PRIORITY + 5 : SortingLayersHelper.LEVEL_CHANGE_PRIORITY);
    }

    public bool StairsGoDown() {
        return stairsGoDown;
    }

    public void SetIgnoreLevelChangeTargetLocation() {
        ignoreLevelChangeTargetLocation = true;
    }

    public bool IgnoresLevelChangeTargetLocation() {
        return ignoreLevelChangeTargetLocation;
    }

    /// <summary>
    /// The edge of its own level the exit sits on (the tile rows next to the outer ring), else
    /// ANYWHERE.
    /// </summary>
    public DungeonLocation GetDungeonLocation() {
        if (tile.x == tile.tiles.Length - 2) return DungeonLocation.EAST_EDGE;
        if (tile.x == 1) return DungeonLocation.WEST_EDGE;
        if (tile.y == tile.tiles[0].Length - 2) return DungeonLocation.NORTH_EDGE;
        if (tile.y == 1) return DungeonLocation.SOUTH_EDGE;
        return DungeonLocation.ANYWHERE;
    }

    /// <summary>
    /// The level being left is saved first, so coming back loads it as it was. A template level
    /// entered for the first time does not place the player, so the player is put on its exit
    /// back, else on the target location, else on a random free tile.
    /// </summary>
    public virtual bool TryToChangeLevel(Player p) {
        GameManager gm = GameManager.instance;
        bool firstTemplateLoad = !gm.gameSaver.ContainsLevel(gm.gameName, targetLevelId) &&
            !WorldMetaInfo.GetWorldInfo(gm.campaign).GetLevelById(targetLevelId).isGenerated;

        wasVisetedByPlayer = true;
        gm.GetCurrentLevel().SetTurnsPassedWhenPlayerExitedIt(gm.currentGameInfo.turnsPassed);
        gm.GetCurrentLevel().SetLastKnownPlayerCoordinates(new Coordinates(p.tile.x, p.tile.y));
        BaseQuest.CheckForQuestTriggersOnLevelChange(p, thisLevelId, targetLevelId);
        gm.gameSaver.SaveGame(gm.currentGameInfo);
        gm.LoadScene(targetLevelId, this);

        Level cl = gm.GetCurrentLevel();
        if (firstTemplateLoad) {
            Tile arrival = cl.GetLevelChangeLocationByTargetLevel(thisLevelId);
            if (arrival == null && targetLocation != null) {
                arrival = cl.tiles[targetLocation.x][targetLocation.y];
            }
            gm.levelManager.SetPlayer(arrival != null ? arrival : cl.GetRandomFreeTileForEntityPlacement());
        }
        p.transform.position = new Vector3(p.tile.x, p.tile.y, 0f);
        p.UpdateLoS();
        Camera.main.GetComponent<SmartCamera>().GoToTargetInmediate();
        Camera.main.GetComponent<SmartCamera>().Center();
        gm.storyManager.ShowStoryIfNeeded(gm.storyManager.GetStoryCardForLevelChange(targetLevelId));
        return true;
    }

    public string Describe(Entity actor) {
        return LanguageManager.Instance.GetTextValue(I18N_DESCRIBE) +
            WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign).GetLevelById(targetLevelId).ToString();
    }

    public virtual JsonLevelChange GetJson() {
        var json = new JsonLevelChange();
        FillJson(json);
        return json;
    }

    protected virtual void FillJson(JsonLevelChange jsonLevelChange) {
        jsonLevelChange.sourceLevelId = thisLevelId;
        jsonLevelChange.targetLevelId = targetLevelId;
        jsonLevelChange.location = new Coordinates(tile.x, tile.y);
        jsonLevelChange.targetLocation = targetLocation;
        jsonLevelChange.wasVisetedByPlayer = wasVisetedByPlayer;
        jsonLevelChange.drawOnTopOfPlayer = drawOnTopOfPlayer;
        jsonLevelChange.renderType = lvlChangeType;
        jsonLevelChange.ignoreLevelChangeTargetLocation = ignoreLevelChangeTargetLocation;
    }
}
