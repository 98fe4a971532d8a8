using System;
using UnityEngine;
/// <summary>
/// Json simple obstruction.
/// It contains all the data to serialize a simple obstruction.
/// </summary>
[System.Serializable]
public class JsonSimpleObstruction : JsonObstruction
{

}
