// Stands in for the Unity engine's player loop and object lifecycle (the host drives it).
//
// How the host uses it:
// - Engine.RunFrame(deltaTime) runs one frame: Time advances (deltaTime > 0, time, frameCount); pending Starts run
//   in the order the behaviours were activated; BeforeUpdate (internal hook: physics, triggers, mouse messages);
//   Update on active and enabled behaviours; coroutines (null = next frame, WaitForSeconds in game time, WaitUntil,
//   a nested Coroutine or IEnumerator); due Destroys (Destroy(obj) at the end of this frame, Destroy(obj, t) after
//   t seconds); then a pending SceneManager.LoadScene: every scene object except DontDestroyOnLoad ones is
//   destroyed (OnDestroy runs), then Engine.SceneBuilder(name) builds the new scene.
// - Messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationFocus) are found
//   by name on the most-derived type and its base classes, private ones included. Awake and OnEnable run when a
//   behaviour becomes active in the hierarchy: at AddComponent, Instantiate or new GameObject on an active object,
//   or at SetActive(true)/SetParent later. To wire a scene object before its Awake: create it, SetActive(false),
//   add components, set fields, then SetActive(true) in the order wanted. Exceptions in messages are logged.
// - Prefab assets: Engine.CreateAsset(name[, parent]) makes a GameObject that is not in the scene: it gets no
//   messages, Find/FindWithTag/FindObjectOfType skip it, a scene change leaves it; Instantiate of it gives a live
//   scene object. Engine.RegisterResource(path, asset) answers Resources.Load(path).
// - Engine.SetFocus(bool) sends OnApplicationFocus; Application.Quit sends OnApplicationQuit and sets
//   Application.quitRequested. Engine.SendMessage (internal) sends any message to a GameObject's behaviours.
// - Before each frame the host sets Input (mousePosition, SetMouseButton, mouseScrollDelta, SetKey), and
//   Application.persistentDataPath, dataPath and isEditor before the first use (PlayerPrefs loads lazily from there).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the lifecycle in flags on each behaviour (awoken, onEnableCalled, startQueued,
    /// started, onDestroySent, isDestroyed) plus shared lists of live objects, behaviours, queued
    /// Starts, running coroutines and timed destroys. Activation, RunFrame and destruction move
    /// behaviours through those flags, so Awake, Start and OnDestroy go out at most once and
    /// OnEnable and OnDisable alternate. Messages are found by reflection and cached per type, name
    /// and argument count. Clone builds the copied hierarchy first, then copies serialised fields,
    /// pointing references into the original tree at their copies.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        static readonly Dictionary<Type, FieldInfo[]> serialisedFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static bool pendingSingle;

        public static Action<string> SceneBuilder;
        internal static event Action BeforeUpdate;

        public static string ActiveScene { get; internal set; } = "";

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunPendingStarts();
            // This runs once a frame whatever deltaTime is, whereas Unity steps physics and
            // FixedUpdate on a fixed timestep, zero or more times a frame.
            BeforeUpdate?.Invoke();
            // No LateUpdate follows this pass, unlike in Unity.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.onEnableCalled && !mb.isDestroyed && !DestroyedThisFrame(mb)) Send(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.lastStepFrame == Time.frameCount) continue;
                if (c.owner.isDestroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            RunDueDestroys();
            if (pendingScene != null) SwitchScene();
            Input.EndFrame();
        }

        static void RunPendingStarts()
        {
            while (pendingStart.Count > 0)
            {
                List<MonoBehaviour> batch = pendingStart;
                pendingStart = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.started || mb.isDestroyed || !mb.onEnableCalled) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        public static GameObject CreateAsset(string name, Transform parent = null)
        {
            var go = new GameObject(name, true);
            if (parent != null) go.tr.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// A scene's load: all its roots become active together, then the behaviours wake root by root in the given
        /// order (the script execution order), so the first one's Awake already sees the others' objects active.
        /// </summary>
        public static void LoadSceneObjects(params GameObject[] roots)
        {
            foreach (GameObject root in roots) root.selfActive = true;
            foreach (GameObject root in roots) if (root.activeInHierarchy) Activate(root);
        }

        public static void RegisterResource(string path, Object asset) => Resources.registered[path] = asset;

        public static void SetFocus(bool focus)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.onEnableCalled && !mb.isDestroyed) Send(mb, "OnApplicationFocus", focus);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.onEnableCalled && !mb.isDestroyed) Send(mb, "OnApplicationQuit");
        }

        internal static IEnumerable<T> FindInScene<T>() where T : Object
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.components.ToArray())
                    if (c is T t && !c.isDestroyed) yield return t;
            }
        }

        // Messages

        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (messageCache.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters) { found = m; break; }
                if (found != null) break;
            }
            return messageCache[(type, name, argCount)] = found;
        }

        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void SendMessage(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.isDestroyed && go.activeInHierarchy) Send(mb, message, args);
        }

        // Activation

        internal static void Activate(GameObject root)
        {
            var list = new List<MonoBehaviour>();
            CollectActive(root, list);
            foreach (MonoBehaviour mb in list) Register(mb);
            foreach (MonoBehaviour mb in list) Activate(mb);
        }

        internal static void Activate(Component c)
        {
            if (c is not MonoBehaviour mb) return;
            Register(mb);
            Activate(mb);
        }

        static void CollectActive(GameObject go, List<MonoBehaviour> list, bool root = true)
        {
            if (!root && !go.selfActive) return;
            foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            foreach (Transform child in go.tr.children) CollectActive(child.go, list, false);
        }

        static void Register(MonoBehaviour mb)
        {
            if (!mb.awoken && !behaviours.Contains(mb)) behaviours.Add(mb);
            QueueStart(mb);
        }

        static void QueueStart(MonoBehaviour mb)
        {
            if (mb.started || mb.startQueued || !mb.enabledField) return;
            mb.startQueued = true;
            pendingStart.Add(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.isDestroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabledField && !mb.onEnableCalled && !mb.isDestroyed && mb.go.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                QueueStart(mb);
                Send(mb, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject root)
        {
            var list = new List<MonoBehaviour>();
            CollectActive(root, list);
            var owners = new HashSet<MonoBehaviour>(list);
            foreach (Coroutine c in coroutines) if (owners.Contains(c.owner)) c.done = true;
            foreach (MonoBehaviour mb in list) Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || !mb.go.activeInHierarchy) return;
            if (mb.enabledField) Activate(mb); else Disable(mb);
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.isDestroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            c.Step();
            if (!c.done) coroutines.Add(c);
            return c;
        }

        // Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null || obj.isDestroyed) return;
            pendingDestroy.Add((obj, Time.timeAsDouble + t));
            if (t <= 0) obj.destroyedThisFrame = true;
        }

        // As in Unity, a behaviour destroyed earlier in the frame, or whose object or one above it was, gets no Update.
        static bool DestroyedThisFrame(MonoBehaviour mb)
        {
            if (mb.destroyedThisFrame) return true;
            for (Transform t = mb.go.tr; t != null; t = t.parentT)
                if (t.go.destroyedThisFrame) return true;
            return false;
        }

        static void RunDueDestroys()
        {
            while (true)
            {
                var due = pendingDestroy.FindAll(d => d.due <= Time.timeAsDouble + 1e-6);
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(d => d.due <= Time.timeAsDouble + 1e-6);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyTree(go);
                    go.tr.parentT?.children.Remove(go.tr);
                    break;
                case Transform:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        Forget(mb);
                    }
                    c.go.components.Remove(c);
                    c.isDestroyed = true;
                    break;
                default:
                    obj.isDestroyed = true;
                    break;
            }
        }

        // As in Unity, every OnDestroy of the tree runs while the whole tree is still there.
        static void DestroyTree(GameObject go)
        {
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) SendOnDestroy(mb);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.isDestroyed) SendOnDestroy(mb);
                foreach (Component c in g.components) c.isDestroyed = true;
                g.isDestroyed = true;
            }
            // One pass each, not one removal an object: a level's tree holds tens of thousands.
            behaviours.RemoveAll(mb => mb.isDestroyed);
            objects.RemoveAll(o => o.isDestroyed);
        }

        static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.tr.children.ToArray()) CollectTree(child.go, tree);
        }

        static void SendOnDestroy(MonoBehaviour mb)
        {
            if (mb.isDestroyed || mb.onDestroySent) return;
            mb.onDestroySent = true;
            if (mb.awoken) Send(mb, "OnDestroy");
        }

        static void Forget(MonoBehaviour mb)
        {
            if (mb.isDestroyed) return;
            SendOnDestroy(mb);
            mb.isDestroyed = true;
            behaviours.Remove(mb);
        }

        // Scenes

        internal static void LoadScene(string name, bool single)
        {
            pendingScene = name;
            pendingSingle = single;
        }

        static void SwitchScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (pendingSingle && !go.isDestroyed && go.tr.parentT == null && !go.isAsset && !go.dontDestroyOnLoad) DestroyNow(go);
            pendingDestroy.RemoveAll(d => d.obj.isDestroyed);
            // Unlike Unity, where an additive load leaves the active scene as it was, the loaded
            // scene becomes ActiveScene even when pendingSingle is false.
            ActiveScene = name;
            SceneBuilder?.Invoke(name);
        }

        // Instantiate: a deep clone of the hierarchy, Unity's serialised fields copied, references remapped.

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // An object outside any hierarchy, such as a ScriptableObject, gets a shallow
                // MemberwiseClone here, so its reference-type fields such as lists stay shared
                // with the original, while Unity gives the copy its own serialised copy of them.
                var copy = (T)typeof(Object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component from && from.GetType() != typeof(Transform)) CopyFields(from, pair.Value, map);
            root.name = src.name + "(Clone)";
            if (parent != null)
            {
                root.tr.parentT = parent;
                parent.children.Add(root.tr);
            }
            else if (!position.HasValue) root.tr.SetPositionAndRotation(src.tr.position, src.tr.rotation);
            if (position.HasValue) root.tr.SetPositionAndRotation(position.Value, rotation.Value);
            root.isAsset = false;
            if (root.activeInHierarchy) Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, selfActive = src.selfActive };
            map[src] = dst;
            foreach (Component c in src.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy is Transform t) dst.tr.ReplaceWith(t); else dst.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
                map[c] = copy;
            }
            dst.tr.localPosition = src.tr.localPosition;
            dst.tr.localRotation = src.tr.localRotation;
            dst.tr.localScale = src.tr.localScale;
            foreach (Transform child in src.tr.children)
            {
                GameObject c = CloneTree(child.go, map);
                c.tr.parentT = dst.tr;
                dst.tr.children.Add(c.tr);
                c.isAsset = false;
            }
            return dst;
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        static FieldInfo[] SerialisedFields(Type type)
        {
            if (serialisedFields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (IsEngineType(t) || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))))
                        list.Add(f);
            return serialisedFields[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerialisedFields(from.GetType()))
                if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out object value)) f.SetValue(to, value);
        }

        static bool TryCopy(object value, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value != null && map.TryGetValue(value, out object mapped)) result = mapped;
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
            if (value == null) return IsSerialisable(type);
            if (depth >= 10) return false;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                var src = (Array)value;
                var arr = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    if (!TryCopy(src.GetValue(i), type.GetElementType(), map, depth + 1, out object e)) return false;
                    arr.SetValue(e, i);
                }
                result = arr;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    if (!TryCopy(item, type.GetGenericArguments()[0], map, depth + 1, out object e)) return false;
                    list.Add(e);
                }
                result = list;
                return true;
            }
            if (!IsSerialisable(type) || type != value.GetType()) return false;
            object copy;
            try { copy = Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return false; }
            CopyFields(value, copy, map, depth + 1);
            result = copy;
            return true;
        }

        static bool IsSerialisable(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerialisable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerialisable(type.GetGenericArguments()[0]);
            if (type.IsPrimitive || type.IsEnum || type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsInterface || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type) || typeof(IEnumerable).IsAssignableFrom(type)) return false;
            return type.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(type);
        }
    }
}
