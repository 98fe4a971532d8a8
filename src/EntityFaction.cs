/*
 * Registers a fixed set of named factions in a static dictionary keyed by Id, so a stored Id can
 * be turned back into the shared instance with GetById. Each static field's initializer runs the
 * constructor, and the constructor creates the dictionary on first use because no initializer sets
 * it.
 */
using System.Collections.Generic;

public class EntityFaction
{
    /// <summary>
    /// Filled only by the constructor. A second instance with an Id already in use makes
    /// Dictionary.Add throw.
    /// </summary>
    private static Dictionary<Id, EntityFaction> factionsById;

    private string factionName;

    private Id id;

    public static readonly EntityFaction Player = new EntityFaction(Id.Player, "Player");

    public static readonly EntityFaction Enemy = new EntityFaction(Id.Enemy, "Enemy");

    public static readonly EntityFaction Insectoid = new EntityFaction(Id.Insectoid, "Insectoid");

    public static readonly EntityFaction Object = new EntityFaction(Id.Object, "Object");

    public static readonly EntityFaction ObjectFriendlyNPCs = new EntityFaction(Id.ObjectFriendlyNPCs, "ObjectFriendlyNPCs");

    public static readonly EntityFaction MalRok = new EntityFaction(Id.MalRok, "MalRok");

    public static readonly EntityFaction ObjectInsectoid = new EntityFaction(Id.ObjectInsectoid, "ObjectInsectoid");

    public enum Id
    {
        Enemy = 1,
        Player = 2,
        Insectoid = 3,
        Object = 4,
        ObjectFriendlyNPCs = 5,
        MalRok = 6,
        ObjectInsectoid = 7
    }

    /// <summary>
    /// Public, so any new instance also joins the registry. ToString returns the given name.
    /// </summary>
    public EntityFaction(Id id, string factionName)
    {
        this.factionName = factionName;
        this.id = id;


        if (factionsById == null)
        {
            factionsById = new Dictionary<Id, EntityFaction>();
        }

        factionsById.Add(id, this);
    }

    public override string ToString() => factionName;

    /// <summary>
    /// Throws KeyNotFoundException for an unregistered Id, including the default value 0, which no
    /// member uses.
    /// </summary>
    public static EntityFaction GetById(Id id)
    {

        return factionsById[id];
    }

    public Id GetId()
    {
        return id;
    }
}
