using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Json tile.
/// It contains all the data to serialize a tile of the level.
/// </summary>
[System.Serializable]
public class JsonTile
{
    public JsonObstruction obstruction;
    public JsonEntity entity;
    public bool isOuter;
    public JsonLevelChange levelChange;
    public JsonItemBag itemBag;
    public TileVisibilityState visibleState;
    public JsonDoor door;
    public int decoId;
    public DecorationManager.SpecialDecorationId specialDecorationId;
    public Trap.Id trapId;
    public bool trapIsActive;
    public HashSet<int> entityIdsThatKnowAboutTrap;
    /// <summary>
    /// Untyped, so its shape depends on trapId.
    /// </summary>
    public object additionalTrapInformation;
    public int floorGraphicalId;
    public TileInteractable.Id interactableType;
    /// <summary>
    /// Untyped, so its shape depends on interactableType.
    /// </summary>
    public object interactablePersistentInformation;
}
