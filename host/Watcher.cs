using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a person would see, as text: new game-log lines each frame and floating texts as they show (looked for
/// every sixth frame; each shows for longer), the camera turning to something other than the player, and after each command the texts of each window that opened and
/// the changed texts of windows still open.
/// </summary>
public static class Watcher
{
    public static TextWriter output;
    /// <summary>The scene's windows as the scene builder names them; the popups the game instantiates are found by type.</summary>
    public static readonly List<GameObject> windows = new List<GameObject>();
    static readonly System.Type[] instantiatedWindows = { typeof(UITutorialWindow), typeof(UIWorldEvent), typeof(UIWorldMapChoice), typeof(UIAchievement), typeof(ContextualTileMenu), typeof(ItemOnFloorTooltip) };
    static readonly FieldInfo showText = typeof(UIDynamicWorldText).GetField("showText", BindingFlags.Instance | BindingFlags.NonPublic);
    static readonly HashSet<int> logged = new HashSet<int>();
    static readonly HashSet<UIDynamicWorldText> floating = new HashSet<UIDynamicWorldText>();
    static readonly Dictionary<GameObject, Dictionary<Component, string>> open = new Dictionary<GameObject, Dictionary<Component, string>>();
    static readonly FieldInfo cameraTarget = typeof(SmartCamera).GetField("target", BindingFlags.Instance | BindingFlags.NonPublic);
    static Transform lookingAt;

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
        SmartCamera view = Camera.main != null ? Camera.main.GetComponent<SmartCamera>() : null;
        Transform target = view != null ? (Transform)cameraTarget.GetValue(view) : null;
        if (target != lookingAt && (lookingAt = target) != null && GameManager.instance?.player != null && target != GameManager.instance.player.transform)
            output.WriteLine("camera on " + Mathf.RoundToInt(target.position.x) + "," + Mathf.RoundToInt(target.position.y));
        if (Time.frameCount % 6 != 0) return;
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
            Dictionary<Component, string> texts = Texts(window, shown);
            if (!open.TryGetValue(window, out Dictionary<Component, string> before))
            {
                output.WriteLine("[" + window.name.Replace("(Clone)", "") + "]");
                before = new Dictionary<Component, string>();
            }
            foreach (var t in texts)
                if (!before.TryGetValue(t.Key, out string old) || old != t.Value)
                    foreach (string line in t.Value.Split('\n').Where(l => l.Trim().Length > 0)) output.WriteLine("  " + line.Trim());
            open[window] = texts;
        }
        foreach (GameObject gone in open.Keys.Where(w => w == null).ToList()) open.Remove(gone);
        output.Flush();
    }

    /// <summary>
    /// The window's active, non-empty texts, without those of the windows inside it; a slider's position and a toggle's
    /// state as "name: value"; an achievement not earned yet, greyed, marked so.
    /// </summary>
    static Dictionary<Component, string> Texts(GameObject window, List<GameObject> all)
    {
        var texts = new Dictionary<Component, string>();
        bool Inner(Component c)
        {
            for (Transform t = c.transform; t != window.transform; t = t.parent)
                if (all.Contains(t.gameObject)) return true;
            return false;
        }
        foreach (Text text in window.GetComponentsInChildren<Text>())
            if (!Inner(text) && text.isActiveAndEnabled && text.text.Trim().Length > 0)
                texts[text] = text.text + (text.GetComponentInParent<UIAchievementDisplay>() is UIAchievementDisplay a && text == a.achievementTitle && a.myFrame.color.a < 1 ? " (greyed)" : "");
        foreach (Slider slider in window.GetComponentsInChildren<Slider>())
            if (!Inner(slider)) texts[slider] = slider.name + ": " + slider.value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
        foreach (Toggle toggle in window.GetComponentsInChildren<Toggle>())
            if (!Inner(toggle)) texts[toggle] = toggle.name + ": " + (toggle.isOn ? "on" : "off");
        return texts;
    }
}
