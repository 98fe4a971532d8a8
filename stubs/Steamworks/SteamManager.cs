// Stand-in for the Steamworks.NET SteamManager script: Steam counts as started.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get { return true; } }
}
