using System;
using UnityEngine;

/// <summary>
/// Json fence.
/// It contains all the data to serialize a fence.
/// </summary>
[System.Serializable]
public class JsonFence :  JsonObstruction
{

}
