using System;
using UnityEngine;
/// <summary>
/// Json obstruction.
/// It contains all the data to serialize an obstruction.
/// </summary>
[System.Serializable]
public class JsonObstruction
{
    /// <summary>
    /// isOuter marks an obstruction on the level's edge.
    /// </summary>
    public bool isOuter;
    /// <summary>
    /// Whether the obstruction still does its function or not.
    /// </summary>
    public bool isActive;
    public bool isDestructibleInGame;
    public bool isDecorDef;
    public int decorId;
}
