using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a person would see, as text: new game-log lines and floating texts each frame, and after each command
/// the texts of each window that opened and the changed texts of windows still open.
/// </summary>
public static class Watcher
{
    public static TextWriter output;
    /// <summary>The scene's windows: the screens the scene builder names, and the UI rows and popups the game instantiates.</summary>
    public static readonly List<GameObject> windows = new List<GameObject>();
    static readonly System.Type[] instantiatedWindows = { typeof(UITutorialWindow), typeof(UIWorldEvent), typeof(UIWorldMapChoice), typeof(UIAchievement), typeof(ContextualTileMenu) };
    static readonly FieldInfo showText = typeof(UIDynamicWorldText).GetField("showText", BindingFlags.Instance | BindingFlags.NonPublic);
    static readonly HashSet<int> logged = new HashSet<int>();
    static readonly HashSet<UIDynamicWorldText> floating = new HashSet<UIDynamicWorldText>();
    static readonly Dictionary<GameObject, string[]> open = new Dictionary<GameObject, string[]>();

    public static void Clear()
    {
        windows.Clear();
        open.Clear();
        logged.Clear();
        floating.Clear();
    }

    public static void Poll()
    {
        GameLog log = GameManager.instance != null ? GameManager.instance.gameLog : null;
        if (log != null && log.logEntriesContainer != null)
            foreach (Transform entry in log.logEntriesContainer.transform)
                if (logged.Add(entry.gameObject.GetInstanceID()) && entry.GetComponent<Text>() is Text line)
                    output.WriteLine("log: " + line.text);
        foreach (UIDynamicWorldText text in Object.FindObjectsOfType<UIDynamicWorldText>())
        {
            if (!(bool)showText.GetValue(text)) floating.Remove(text);
            else if (floating.Add(text)) output.WriteLine("~ " + (text.text.text + " " + (text.secondText != null ? text.secondText.text : "")).Trim());
        }
        floating.RemoveWhere(t => t == null || !t.gameObject.activeInHierarchy);
    }

    public static void Report()
    {
        var shown = windows.Where(w => w != null).ToList();
        foreach (System.Type type in instantiatedWindows)
            foreach (Object o in Object.FindObjectsOfType<Component>().Where(type.IsInstanceOfType))
                shown.Add(((Component)o).gameObject);
        foreach (GameObject window in shown.Distinct())
        {
            if (!window.activeInHierarchy)
            {
                open.Remove(window);
                continue;
            }
            string[] texts = Texts(window, shown);
            if (!open.TryGetValue(window, out string[] before))
            {
                output.WriteLine("[" + window.name.Replace("(Clone)", "") + "]");
                foreach (string t in texts) output.WriteLine("  " + t);
            }
            else
                foreach (string t in texts.Except(before)) output.WriteLine("  " + t);
            open[window] = texts;
        }
        foreach (GameObject gone in open.Keys.Where(w => w == null).ToList()) open.Remove(gone);
        output.Flush();
    }

    /// <summary>The window's active, non-empty texts, one per line, without those of the windows inside it.</summary>
    static string[] Texts(GameObject window, List<GameObject> all)
    {
        var lines = new List<string>();
        foreach (Text text in window.GetComponentsInChildren<Text>())
        {
            bool inner = false;
            for (Transform t = text.transform; t != window.transform && !inner; t = t.parent) inner = all.Contains(t.gameObject);
            if (inner || !text.isActiveAndEnabled) continue;
            foreach (string l in text.text.Split('\n'))
                if (l.Trim().Length > 0) lines.Add(l.Trim());
        }
        return lines.ToArray();
    }
}
