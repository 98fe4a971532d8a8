/// <summary>
/// Kinds of action, used like an enum. One full action costs about 1000 energy, what an entity of
/// average speed recovers in a tick; choosing or looking at a target costs nothing.
/// </summary>
public class ActionType
{
    /// <summary>
    /// Each kind is one instance made here by the private constructor, from an id, a base energy
    /// cost and whether the action breaks stealth. Every movement kind below costs 1000.
    /// </summary>
    public static readonly ActionType MoveUp = new ActionType("MoveUp", 1000, false);
    public static readonly ActionType MoveDown = new ActionType("MoveDown", 1000, false);
    public static readonly ActionType MoveLeft = new ActionType("MoveLeft", 1000, false);
    public static readonly ActionType MoveRight = new ActionType("MoveRight", 1000, false);
    public static readonly ActionType MoveUpLeft = new ActionType("MoveUpLeft", 1000, false);
    public static readonly ActionType MoveUpRight = new ActionType("MoveUpRight", 1000, false);
    public static readonly ActionType MoveDownLeft = new ActionType("MoveDownLeft", 1000, false);
    public static readonly ActionType MoveDownRight = new ActionType("MoveDownRight", 1000, false);
    public static readonly ActionType MoveTo = new ActionType("MoveTo", 1000, false);
    public static readonly ActionType MovementType = new ActionType("MovementType", 1000, false);
    /// <summary>
    /// Base cost 0, like ChangeWeaponSet, Look, the three target kinds and GameClosing; every other
    /// kind costs 1000.
    /// </summary>
    public static readonly ActionType ContinuousMove = new ActionType("ContinuousMove", 0, false);
    public static readonly ActionType SwapPosition = new ActionType("SwapPosition", 1000, false);
    public static readonly ActionType Wait = new ActionType("Wait", 1000, false);
    /// <summary>
    /// True here marks an action that breaks stealth; only the three attacks, Kick and the spell,
    /// scroll and wand casts pass true.
    /// </summary>
    public static readonly ActionType MeleeAttack = new ActionType("MeleeAttack", 1000, true);
    public static readonly ActionType RangedAttack = new ActionType("RangedAttack", 1000, true);
    public static readonly ActionType StaffAttack = new ActionType("StaffAttack", 1000, true);
    public static readonly ActionType Kick = new ActionType("Kick", 1000, true);
    /// <summary>
    /// Talents remove stealth themselves where they should, so the Stealth talent can use it too.
    /// </summary>
    public static readonly ActionType TalentAction = new ActionType("TalentAction", 1000, false);
    public static readonly ActionType SpellCast = new ActionType("SpellCast", 1000, true);
    public static readonly ActionType ScrollCast = new ActionType("ScrollCast", 1000, true);
    public static readonly ActionType WandCast = new ActionType("WandCast", 1000, true);
    public static readonly ActionType UsedPotion = new ActionType("UsedPotion", 1000, false);
    public static readonly ActionType EatFood = new ActionType("EatFood", 1000, false);
    public static readonly ActionType PickUp = new ActionType("PickUp", 1000, false);
    public static readonly ActionType UseKey = new ActionType("UseKey", 1000, false);
    public static readonly ActionType UseTool = new ActionType("UseTool", 1000, false);
    public static readonly ActionType ChangeDoorState = new ActionType("ChangeDoorState", 1000, false);
    public static readonly ActionType ChangeLevel = new ActionType("ChangeLevel", 1000, false);
    public static readonly ActionType ChangeWeaponSet = new ActionType("ChangeWeaponSet", 0, false);
    public static readonly ActionType Look = new ActionType("Look", 0, false);
    public static readonly ActionType AdquireNewTarget = new ActionType("AdquireNewTarget", 0, false);
    public static readonly ActionType ConfirmNewTarget = new ActionType("ConfirmNewTarget", 0, false);
    public static readonly ActionType CanceledTargetAdquisition = new ActionType("CanceledTargetAdquisition", 0, false);
    public static readonly ActionType GameClosing = new ActionType("GameClosing", 0, false);

    /// <summary>
    /// The only basis of equality and hashing: two instances with the same id are equal even when
    /// their costs differ.
    /// </summary>
    private readonly string id;
    /// <summary>
    /// Read-only after construction, so another cost means another instance, made by
    /// WithNewEnergyRequirment.
    /// </summary>
    public readonly int baseEnergyCost;
    private readonly bool breaksStealth;

    /// <summary>
    /// Private, so new instances come only from the fields above and from WithNewEnergyRequirment.
    /// </summary>
    private ActionType(string id, int baseEnergyCost, bool breaksStealth)
    {
        this.id = id;
        this.baseEnergyCost = baseEnergyCost;
        this.breaksStealth = breaksStealth;
    }

    public bool BreaksStealth()
    {
        return breaksStealth;
    }

    /// <summary>
    /// The same kind of action with another cost; it stays equal to the one it was made from.
    /// </summary>
    public ActionType WithNewEnergyRequirment(int energy)
    {
        // For example, MeleeAttack.WithNewEnergyRequirment(500) has cost 500, still breaks stealth
        // and compares equal to MeleeAttack, which keeps its cost of 1000.
        return new ActionType(id, energy, breaksStealth);
    }

    public static bool operator ==(ActionType a, ActionType b)
    {
        // ReferenceEquals is used rather than == so that this operator is not called again. Two
        // nulls are equal, null against an instance is false, and otherwise the ids decide.
        return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.id == b.id);
    }

    public static bool operator !=(ActionType a, ActionType b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        // The type test is false for null and for other types, so those give false without
        // reaching the operator.
        return obj is ActionType && this == (ActionType)obj;
    }

    public override int GetHashCode()
    {
        // Hashing the id alone agrees with equality, so a copy with another cost finds the same
        // dictionary entry as the original.
        return id.GetHashCode();
    }

    public override string ToString()
    {
        // The id given at creation, for example "MoveUp".
        return id;
    }
}
