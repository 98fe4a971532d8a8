/// <summary>
/// What an action did: whether it could be taken, the energy it cost and its kind. An energy of 0
/// or less means no action was taken, so the turn is not used up.
/// </summary>
public class ActionResult
{
    /// <summary>
    /// Keys under action.result, not display text, naming why an action could not be taken; as
    /// static readonly fields they are set once, when the class is first used.
    /// </summary>
    public static readonly string I18N_PATH_BLOCKED = "action.result.path.blocked";
    public static readonly string I18N_NO_ENEMY = "action.result.no.enemy";
    public static readonly string I18N_TILE_NEEDS_TO_BE_FREE = "action.result.tile.needs.to.be.free";
    public static readonly string I18N_ACTION_REQUIRES_TO_BE_STEALTHED = "action.result.requires.stealth";
    public static readonly string I18N_NO_ENEMIES_NEAR = "action.result.no.enemies.near";
    public static readonly string I18N_NO_IMMOBILIZED = "action.result.immobilized";
    public static readonly string I18N_CAN_NOT_TARGET_SELF = "action.result.can.not.target.self";
    public static readonly string I18N_TOO_NEAR = "action.result.too.near";
    public static readonly string I18N_TOO_FAR = "action.result.too.far";
    public static readonly string I18N_COOLDOWN = "action.result.cooldown";
    public static readonly string I18N_NO_MELEE_WEAPON_EQUIPED = "action.result.no.melee.weapon";
    public static readonly string I18N_NO_SHIELD = "action.result.no.shield";
    public static readonly string I18N_NO_RANGED = "action.result.no.ranged.weapon";
    public static readonly string I18N_CAN_NOT_SEE_TILE = "action.result.can.not.see.tile";
    public static readonly string I18N_CRIPPLED = "action.result.crippled";
    public static readonly string I18N_TARGET_TO_HIGH_LEVEL = "action.result.target.too.high.level";
    public static readonly string I18N_INMUNE = "action.result.immune";
    public static readonly string INVALID_ENEMY_TYPE = "action.result.invalid.enemy.type";
    public static readonly string I18N_INVALID_TARGET = "action.result.invalid.target";
    public static readonly string I18N_ACTION_REQUIRES_TWO_SHORT_WEAPONS_EQUIPED = "action.result.requires.two.short.weapons";
    public static readonly string I18N_CANT_SEE_WHATS_THERE = "action.result.cant.see.whats.there";

    /// <summary>
    /// One instance shared by every use: couldTakeAction false, energy -1 so no turn is used,
    /// source null. Its fields are public and mutable, so a change made through it is seen by every
    /// holder.
    /// </summary>
    public static readonly ActionResult NoAction = new ActionResult(false, -1, null);

    public bool couldTakeAction;
    public int energyUsed;
    /// <summary>
    /// Null in NoAction, so a reader of source must allow for it.
    /// </summary>
    public ActionType source;
    /// <summary>
    /// No constructor here sets it, so it starts false.
    /// </summary>
    public bool enemyNear;

    /// <summary>
    /// An empty result the actor fills in.
    /// </summary>
    public ActionResult(Entity actor)
    {
    }

    /// <summary>
    /// Stores the three values as given, and enemyNear keeps its default false. The Entity
    /// constructor above stores nothing, so it leaves false, 0 and null.
    /// </summary>
    public ActionResult(bool couldTakeAction, int energyUsed, ActionType source)
    {
        this.couldTakeAction = couldTakeAction;
        this.energyUsed = energyUsed;
        this.source = source;
    }
}
