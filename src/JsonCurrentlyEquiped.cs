using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Class which contains the entity's currently equiped items in the different body parts.
/// </summary>
public class JsonCurrentlyEquiped
{
    /// <summary>
    /// Keyed by body part, so each part holds at most one equipped item.
    /// </summary>
    public Dictionary<BodyPart.Id, ISmartJson<Item>> currentlyEquiped;
}
public class JsonCurrentlyEquipedAsHumanoid : JsonCurrentlyEquiped { }
public class JsonCurrentlyEquipedAsMonster : JsonCurrentlyEquiped { }
