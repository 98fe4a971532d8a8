/*
 * Keeps two fixed entity types, Player and NPC, registered by string id in a list and a dictionary
 * that the private constructor fills as the static fields initialize.
 */
using System.Collections.Generic;

public class EntityType
{
    public string id;

    public static readonly EntityType Player = new EntityType("Player");

    public static readonly EntityType NPC = new EntityType("NPC");

    private static List<string> ids;

    private static Dictionary<string, EntityType> byId;

    private EntityType(string id)
    {
        if (ids == null || byId == null)
        {
            ids = new List<string>();
            byId = new Dictionary<string, EntityType>();
        }
        this.id = id;
        ids.Add(id);
        byId.Add(id, this);
    }

    public override string ToString() => id;

    public static List<string> GetIds() => ids;

    /// <summary>
    /// Throws KeyNotFoundException for any id other than "Player" or "NPC".
    /// </summary>
    public static EntityType GetById(string id) => byId[id];
}
