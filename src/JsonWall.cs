using System;
using UnityEngine;

/// <summary>
/// Json wall.
/// It contains all the data to serialize a wall.
/// </summary>
[System.Serializable]
public class JsonWall :  JsonObstruction
{

}
