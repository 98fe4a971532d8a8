/// <summary>
/// The screen the input goes to. StateInputHandler reads a plain state's input with its
/// Input*Action table; the out-of-game ones (menus, popups, windows) are CustomOutOfGameGS and
/// hold the actions their window registers.
/// </summary>
public class GameState
{
    /// <summary>
    /// Plain states. The protected constructor means only this class and its subclasses make them,
    /// and with no Equals override they compare by reference.
    /// </summary>
    public static readonly GameState InGame = new GameState("InGame");
    public static readonly GameState InGameNeedsTarget = new GameState("InGameNeedsTarget");
    public static readonly GameState Inventory = new GameState("Inventory");
    public static readonly GameState Character = new GameState("Character");
    public static readonly GameState Talents = new GameState("Talents");
    public static readonly GameState Quests = new GameState("Quests");
    public static readonly GameState Spells = new GameState("Spells");
    public static readonly GameState ViewingMap = new GameState("ViewingMap");
    public static readonly GameState DebugConsole = new GameState("DebugConsole");
    /// <summary>
    /// No table reads input in these two, so it is ignored.
    /// </summary>
    public static readonly GameState GameOver = new GameState("GameOver");
    public static readonly GameState GameRunFinished = new GameState("GameRunFinished");

    /// <summary>
    /// Built as CustomOutOfGameGS but typed GameState, so reaching their action methods takes a
    /// cast.
    /// </summary>
    public static readonly GameState InMenu = new CustomOutOfGameGS("InMenu");
    public static readonly GameState InMenuHelp = new CustomOutOfGameGS("InMenuHelp");
    public static readonly GameState InMenuSettings = new CustomOutOfGameGS("InMenuSettings");
    public static readonly GameState InDecisionPopup = new CustomOutOfGameGS("InDecisionPopup");
    public static readonly GameState StoryTelling = new CustomOutOfGameGS("StoryTelling");
    public static readonly GameState Achievements = new CustomOutOfGameGS("Achievements");
    public static readonly GameState LevelingUp = new CustomOutOfGameGS("LevelingUp");
    public static readonly GameState LevelingUpFX = new CustomOutOfGameGS("LevelingUpFX");
    public static readonly GameState QuestReward = new CustomOutOfGameGS("QuestReward");
    public static readonly GameState MerchantWindow = new CustomOutOfGameGS("MerchantWindow");
    public static readonly GameState PickUpDetails = new CustomOutOfGameGS("PickUpDetails");
    public static readonly GameState Leaderboards = new CustomOutOfGameGS("Leaderboards");
    /// <summary>
    /// The one custom state typed as CustomOutOfGameGS, so its methods need no cast.
    /// </summary>
    public static readonly CustomOutOfGameGS InContextualTileMenu = new CustomOutOfGameGS("InContextualTileMenu");

    /// <summary>
    /// ToString returns it, but equality does not use it, so two states with the same name are
    /// still distinct.
    /// </summary>
    private readonly string name;

    /// <summary>
    /// Protected so that CustomOutOfGameGS can pass its name through base(name).
    /// </summary>
    protected GameState(string name)
    {
        this.name = name;
    }

    public override string ToString()
    {
        // The name given at creation, for example "InGame" for InGame.
        return name;
    }
}
