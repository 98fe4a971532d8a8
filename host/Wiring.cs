using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills what the hand-built scene leaves null, as the editor's serialised defaults and a scene's plain parts
/// would: in the game's behaviours, each null public or [SerializeField] field gets a fresh child object for an
/// engine type (the object's own component when it has one), a blank placeholder for art and sound (one in a
/// list of them), one shared instance per game behaviour type (a window's pieces, and all in prefab
/// templates, get a child of their own instead; a link to a peer of the same type stays null), empty arrays
/// and lists, empty strings, and a new instance of a serialisable class. Prefab fields are left to the prefab
/// table; runtime state ([HideInInspector], and the world's tiles, entities and the like) is left alone.
/// </summary>
public static class Wiring
{
    static readonly Assembly engine = typeof(GameObject).Assembly;
    /// <summary>World objects the code links at run time; never made up for a field.</summary>
    static readonly Type[] runtimeOnly = { typeof(Tile), typeof(MovingObject), typeof(Obstruction), typeof(Door), typeof(Trap),
        typeof(TileInteractable), typeof(DungeonRoom), typeof(LevelChange), typeof(Level), typeof(ItemBag), typeof(BaseBodyRenderer),
        typeof(BaseSpecialEffect), typeof(CharacterCreator), typeof(MainMenu), typeof(UIItemHolder) };
    /// <summary>Pieces of the window that holds them (a stat line, a tooltip, a keyboard link): each field gets its own.</summary>
    static readonly Type[] parts = { typeof(UIStatInfo), typeof(ButtonKeyboardNavegator), typeof(UIFlashingOutline), typeof(ToolTip),
        typeof(SimpleTooltipHandler), typeof(UIItemDetailedInformation), typeof(UICardShowFX), typeof(UIFadingText) };
    static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
    static Transform sharedRoot;

    /// <summary>Starts a scene: the shared instances made from now on go under root.</summary>
    public static void BeginScene(GameObject root)
    {
        shared.Clear();
        sharedRoot = root.transform;
    }

    /// <summary>Makes c the instance that fields of its type get.</summary>
    public static T Share<T>(T c) where T : Component
    {
        shared[c.GetType()] = c;
        return c;
    }

    public static bool IsShared(Type t) => shared.ContainsKey(t);

    public static T Shared<T>() where T : Component => (T)SharedInstance(typeof(T));

    public static Component Shared(Type t) => SharedInstance(t);

    /// <summary>Fills the null fields of every game behaviour in the hierarchy under root, and of what that makes.</summary>
    public static void Fill(GameObject root, bool prefab = false)
    {
        var queue = new Queue<Component>(root.GetComponentsInChildren<Component>(true).Where(IsGame));
        var done = new HashSet<Component>();
        while (queue.Count > 0)
        {
            Component c = queue.Dequeue();
            if (done.Add(c)) FillFields(c, prefab, queue);
        }
    }

    static bool IsGame(Component c) => c is MonoBehaviour && c.GetType().Assembly != engine;

    static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t.Assembly != engine; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                    && !f.IsDefined(typeof(HideInInspector)))
                    yield return f;
    }

    static void FillFields(Component c, bool prefab, Queue<Component> queue)
    {
        foreach (FieldInfo f in Fields(c.GetType()))
        {
            object value = f.GetValue(c);
            Type t = f.FieldType;
            if (value is UnityEngine.Object o ? o != null : value != null) continue;
            if (t == typeof(string)) f.SetValue(c, "");
            else if (t.IsArray) f.SetValue(c, PlaceholderArray(t.GetElementType(), f.Name));
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            else if (f.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0) continue;
            else if (t == typeof(GameObject)) f.SetValue(c, Child(c.gameObject, f.Name));
            else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, MakeComponent(c, f, t, prefab, queue));
            else if (typeof(UnityEngine.Object).IsAssignableFrom(t)) f.SetValue(c, Placeholder(t, f.Name));
            else if (t.IsClass && !t.IsAbstract && t.IsSerializable && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
                f.SetValue(c, Activator.CreateInstance(t, true));
        }
    }

    static Component MakeComponent(Component owner, FieldInfo f, Type t, bool prefab, Queue<Component> queue)
    {
        if (t.Assembly != typeof(GameManager).Assembly)
        {
            Type concrete = Concrete(t);
            if (concrete == null) return null;
            if (concrete == typeof(Transform)) return Child(owner.gameObject, f.Name).transform;
            if (concrete == typeof(RectTransform))
            {
                GameObject child = Child(owner.gameObject, f.Name);
                return child.transform as RectTransform ?? child.AddComponent<RectTransform>();
            }
            Component own = owner.GetComponent(concrete);
            if (own != null && !(own is Graphic) && !(own is Selectable)) return own;
            return Add(Child(owner.gameObject, f.Name), concrete);
        }
        if (t.IsAbstract || t.IsInterface || runtimeOnly.Any(r => r.IsAssignableFrom(t)) || t == f.DeclaringType) return null;
        if (prefab && t.IsInstanceOfType(owner)) return owner;
        Component made = prefab || parts.Any(p => p.IsAssignableFrom(t)) ? Companions(Child(owner.gameObject, f.Name), t).AddComponent(t) : SharedInstance(t, owner);
        queue.Enqueue(made);
        return made;
    }

    /// <summary>The shared instance, made the first time inside the UI object that first needs it (a manager, and one a
    /// world object needs, at the scene's root).</summary>
    static Component SharedInstance(Type t, Component owner = null)
    {
        if (!shared.TryGetValue(t, out Component c) || c == null)
        {
            bool manager = t.Name.EndsWith("Manager");
            GameObject parent = owner != null && owner.transform is RectTransform && !manager ? owner.gameObject : sharedRoot.gameObject;
            shared[t] = c = Companions(Child(parent, t.Name), t).AddComponent(t);
        }
        return c;
    }

    public static string Words(string name) => char.ToUpper(name[0]) + System.Text.RegularExpressions.Regex.Replace(name.Substring(1), "([A-Z])", " $1").ToLower();

    /// <summary>What a behaviour looks for on its own object, added before it; a stat line's label.</summary>
    static GameObject Companions(GameObject go, Type t)
    {
        if (t == typeof(UIFlashingOutline) || t == typeof(UIButtonFXHandler)) go.AddComponent<UnityEngine.UI.Outline>();
        if (typeof(UIStatInfo).IsAssignableFrom(t)) Child(go, "Label").AddComponent<Text>().text = Words(go.name);
        if (t == typeof(UIButtonFXHandler)) go.AddComponent<Image>();
        return go;
    }

    /// <summary>An engine or outside type, or the abstract ones the game names (a renderer, a graphic, a collider).</summary>
    static Type Concrete(Type t)
    {
        if (!t.IsAbstract) return t;
        if (t == typeof(Renderer)) return typeof(SpriteRenderer);
        if (t == typeof(Graphic)) return typeof(Image);
        if (t == typeof(Collider2D)) return typeof(BoxCollider2D);
        return null;
    }

    /// <summary>Adds a component, with what the scene gives its kind: a button its image, label and keyboard link, an image its outline, a field its text.</summary>
    public static Component Add(GameObject go, Type t)
    {
        if (t == typeof(Button) || t == typeof(Toggle) || t == typeof(Dropdown))
        {
            go.AddComponent<Image>();
            go.AddComponent<UnityEngine.UI.Outline>().enabled = false;
            Component c = go.AddComponent(t);
            if (c is Button button) go.AddComponent<ButtonKeyboardNavegator>().button = button;
            Text label = Child(go, "Label").AddComponent<Text>();
            if (c is Dropdown d) d.captionText = label;
            return c;
        }
        if (t == typeof(Image))
        {
            go.AddComponent<UnityEngine.UI.Outline>().enabled = false;
            return go.AddComponent<Image>();
        }
        if (t == typeof(InputField))
        {
            var field = go.AddComponent<InputField>();
            field.textComponent = Child(go, "Text").AddComponent<Text>();
            return field;
        }
        return go.AddComponent(t);
    }

    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        if (parent.transform is RectTransform) go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>Art and sound lists get one blank entry, as a prefab holds its clips and sprites; other arrays are empty.</summary>
    static Array PlaceholderArray(Type element, string name)
    {
        bool art = element == typeof(Sprite) || element == typeof(AudioClip) || element == typeof(Texture2D);
        Array a = Array.CreateInstance(element, art ? 1 : 0);
        if (art) a.SetValue(Placeholder(element, name), 0);
        return a;
    }

    static UnityEngine.Object Placeholder(Type t, string name)
    {
        UnityEngine.Object o;
        if (t == typeof(Sprite)) o = new Sprite();
        else if (t == typeof(Texture2D)) o = new Texture2D(32, 32);
        else if (t == typeof(AudioClip)) o = AudioClip.Create(name, 44100, 1, 44100, false);
        else if (t.IsAbstract || t.Assembly != engine) return null;
        else
        {
            try { o = (UnityEngine.Object)Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return null; }
        }
        o.name = name;
        return o;
    }
}
