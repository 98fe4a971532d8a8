/*
 * Gives each kind of damage one shared instance with an id, a flag for whether it can be resisted,
 * and a display text. Each constructor call registers the instance in static lookups: a map from
 * id to instance, and one of two id sets split by that flag. GetById and the two set getters read
 * those lookups. The lookups are filled while the static instances above are initialised.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageType
{
    public enum Id { Physical, Shadow, Fire, Ice, Arcane, Poison, Electrical, Nature, NoneResistable, Any };

    /// <summary>
    /// Static initialisers run in the order they are written, so these constructors run before the
    /// lookup fields below are set up. The constructor therefore creates the lookups on demand
    /// instead of the fields having initialisers, which would run afterwards and replace the filled
    /// collections with empty ones.
    /// </summary>
    public static readonly DamageType Physical = new DamageType(Id.Physical, "<Pysical>");
    public static readonly DamageType NoneResistable = new DamageType(Id.NoneResistable, false, "<Any>");
    public static readonly DamageType Any = new DamageType(Id.Any, false, "<Any>");
    public static readonly DamageType Nature = new DamageType(Id.Nature, "<Nature>");
    public static readonly DamageType Shadow = new DamageType(Id.Shadow, "<Shadow>");
    public static readonly DamageType Arcane = new DamageType(Id.Arcane, "<Arcane>");
    public static readonly DamageType Fire = new DamageType(Id.Fire, "<Fire>");
    public static readonly DamageType Ice = new DamageType(Id.Ice, "<Ice>");
    public static readonly DamageType Poison = new DamageType(Id.Poison, "<Poison>");
    public static readonly DamageType Electrical = new DamageType(Id.Electrical, "<Electrical>");

    private static Dictionary<Id, DamageType> damageTypesById;

    private Id id;
    private bool isResitable;
    private string description;
    private static HashSet<Id> resistableTypeIds;
    private static HashSet<Id> noneResistableTypeIds;

    /// <summary>
    /// Types built through this overload count as resistable.
    /// </summary>
    public DamageType(Id id, string description) : this(id, true, description)
    {
    }

    public DamageType(Id id, bool isResitable, string description)
    {
        this.id = id;
        this.isResitable = isResitable;
        this.description = description;
        if (damageTypesById == null)
        {
            damageTypesById = new Dictionary<Id, DamageType>();
        }
        // Dictionary.Add throws ArgumentException on a repeated id, so only one instance per id
        // can ever be built.
        damageTypesById.Add(id, this);
        if (resistableTypeIds == null)
        {
            resistableTypeIds = new HashSet<Id>();
        }
        if (noneResistableTypeIds == null)
        {
            noneResistableTypeIds = new HashSet<Id>();
        }
        if (isResitable)
        {
            resistableTypeIds.Add(this.id);
        }
        else
        {
            noneResistableTypeIds.Add(this.id);
        }
    }
    
    public Id GetId()
    {
        return id;
    }

    public bool IsResistable()
    {
        return isResitable;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id with no built instance.
    /// </summary>
    public static DamageType GetById(Id id)
    {
        return damageTypesById[id];
    }

    public override string ToString()
    {
        return description;
    }

    /// <summary>
    /// Returns the shared set itself, not a copy, so any change a caller makes to it is seen by
    /// every later caller.
    /// </summary>
    public static HashSet<Id> GetAllResistableTypeIds()
    {
        return resistableTypeIds;
    }

    public static HashSet<Id> GetAllNoneResistableTypeIds()
    {
        return noneResistableTypeIds;
    }
}
