using System;
using UnityEngine;

/// <summary>
/// Json tree.
/// It contains all the data to serialize a tree.
/// </summary>
[System.Serializable]
public class JsonTree :  JsonObstruction
{
    /// <summary>
    /// renderOption picks which tree graphic is drawn.
    /// </summary>
    public int renderOption;
}
