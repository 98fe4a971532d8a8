using UnityEngine;

/// <summary>
/// The player's own saved data (soul essence and enhancements), kept in PlayerPrefs under keys of
/// its own, apart from the old PlayerPrefs keys that SoulEssenceManager migrates from.
/// </summary>
public static class PlayerCustomDataHandler
{
    private static readonly string KEY_PREFIX = "custom.data.";

    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(KEY_PREFIX + key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(KEY_PREFIX + key, value);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
