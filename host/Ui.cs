using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Builds the labelled UI parts a scene wires by hand, and finds them again by name or label for the commands.</summary>
public static class Ui
{
    public static Text Label(GameObject parent, string name, string text)
    {
        Text t = Wiring.Child(parent, name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Button(GameObject parent, string label, UnityAction onClick)
    {
        var b = (Button)Wiring.Add(Wiring.Child(parent, label), typeof(Button));
        b.GetComponentInChildren<Text>(true).text = label;
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(GameObject parent, string label, UnityAction<bool> onChange)
    {
        var t = (Toggle)Wiring.Add(Wiring.Child(parent, label), typeof(Toggle));
        t.GetComponentInChildren<Text>(true).text = label;
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    /// <summary>The active component of type T whose object is named name or whose label reads name; an interactable one first.</summary>
    public static T Find<T>(string name, bool preferInteractable) where T : Component
    {
        T[] found = UnityEngine.Object.FindObjectsOfType<T>().Where(c => Matches(c.gameObject, name)).ToArray();
        if (found.Any(c => Named(c.gameObject, name))) found = found.Where(c => Named(c.gameObject, name)).ToArray();
        if (found.Length == 0) throw new Host.CommandException("no " + typeof(T).Name + " named '" + name + "' on screen");
        if (preferInteractable)
            foreach (T c in found)
                if (c is Selectable s && s.isActiveAndEnabled && s.IsInteractable()) return c;
        return found[0];
    }

    /// <summary>The active UI object named name or whose label reads name; one with a component of type prefer first.</summary>
    public static GameObject FindObject(string name, Type prefer = null)
    {
        GameObject[] found = UnityEngine.Object.FindObjectsOfType<RectTransform>().Select(t => t.gameObject).Where(go => Matches(go, name)).ToArray();
        if (found.Length == 0) throw new Host.CommandException("nothing named '" + name + "' on screen");
        return found.FirstOrDefault(go => prefer != null && go.GetComponent(prefer) != null) ?? found[0];
    }

    /// <summary>
    /// The control named by the first words of words (as many as match), and the rest of the line after its name.
    /// </summary>
    public static (T, string) FindByPrefix<T>(string[] words, int minRest) where T : Component
    {
        for (int n = words.Length - minRest; n >= 1; n--)
        {
            string name = string.Join(' ', words.Take(n));
            if (UnityEngine.Object.FindObjectsOfType<T>().Any(c => Matches(c.gameObject, name)))
                return (Find<T>(name, true), string.Join(' ', words.Skip(n)));
        }
        throw new Host.CommandException("no " + typeof(T).Name + " named '" + string.Join(' ', words) + "' on screen");
    }

    /// <summary>By the object's name, its label, or the label of the row it sits in (a trailing colon aside).</summary>
    static bool Matches(GameObject go, string name)
    {
        if (Named(go, name)) return true;
        Text row = go.transform.parent != null ? Label(go.transform.parent.gameObject) : null;
        return row != null && !row.transform.IsChildOf(go.transform) && Same(row.text, name);
    }

    /// <summary>By the object's name or its own label, whole or its first line: such a match goes before one by the row it sits in.</summary>
    static bool Named(GameObject go, string name) => Same(go.name, name) || Label(go) is Text label && (Same(label.text, name) || Same(label.text.Split('\n')[0], name));

    /// <summary>The first text that shows something, not that of a control inside: a button's label, a row's title.</summary>
    static Text Label(GameObject go) => go.GetComponentsInChildren<Text>()
        .FirstOrDefault(t => t.text.Trim().Length > 0 && (t.GetComponentInParent<Selectable>() is not Selectable s || s.gameObject == go || !s.transform.IsChildOf(go.transform)));

    static bool Same(string a, string b) => string.Equals(a.Trim().TrimEnd(':'), b.Trim().TrimEnd(':'), StringComparison.OrdinalIgnoreCase);
}
