// Stand-in for Steamworks.NET: achievements and rich presence kept in memory for the run.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achievements = new HashSet<string>();

        public static bool RequestCurrentStats() { return true; }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = achievements.Contains(name);
            return true;
        }

        public static bool SetAchievement(string name)
        {
            achievements.Add(name);
            return true;
        }

        public static bool StoreStats() { return true; }
    }

    public static class SteamFriends
    {
        private static readonly Dictionary<string, string> richPresence = new Dictionary<string, string>();

        public static bool SetRichPresence(string key, string value)
        {
            richPresence[key] = value;
            return true;
        }

        /// <summary>
        /// For the host: the value last set for the key, or null.
        /// </summary>
        public static string GetRichPresence(string key)
        {
            return richPresence.TryGetValue(key, out string value) ? value : null;
        }
    }
}
