// Stands in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName;
        internal bool isDestroyed, destroyedThisFrame;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName ?? "";
        internal virtual void SetName(string value) => objectName = value;

        public int GetInstanceID() => id;

        static bool IsNull(Object o) => o is null || o.isDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && isDestroyed;
        public override int GetHashCode() => id;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (go != null) go.transform.root.go.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, null, null, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Engine.Clone(original, position, rotation, parent);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T o in Engine.FindInScene<T>()) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Engine.FindInScene<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true, isAsset, dontDestroyOnLoad;
        string objectTag = "Untagged";

        /// <summary>
        /// Any int is kept as set here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            tr = new Transform();
            Attach(tr);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform) components.Insert(0, c); else components.Add(c);
        }

        public GameObject gameObject => this;
        public Transform transform => Check().tr;
        /// <summary>
        /// The setter takes any string, unlike Unity, which throws for a tag that is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get => objectTag; set => objectTag = value; }
        public bool activeSelf => selfActive;

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || !selfActive) return false;
                Transform p = tr.parentT;
                return p == null ? !isAsset : p.go.activeInHierarchy;
            }
        }

        internal bool InScene => !isDestroyed && !tr.root.go.isAsset;

        GameObject Check() => isDestroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.") : this;

        public bool CompareTag(string tag) => objectTag == tag;

        public void SetActive(bool value)
        {
            Check();
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Check();
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            // No DisallowMultipleComponent check is made in this stub, so a second copy of such a
            // type is added, where Unity refuses it with an error.
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t2)
            {
                if (tr.GetType() == type) return tr;
                tr.ReplaceWith(t2);
                return t2;
            }
            Attach(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in Check().components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(Check(), includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.selfActive) return;
            foreach (Component c in go.components) if (c is T t) list.Add(t);
            foreach (Transform child in go.tr.children) Collect(child.go, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = Check().tr; t != null; t = t.parentT)
                foreach (Component c in t.go.components)
                    if (c is T found) return found;
            return default;
        }

        /// <summary>
        /// Only whole names are compared in this stub; Unity treats a name holding '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.name == name && go.InScene && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag just gives null in this stub, unlike Unity, which throws for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.objectTag == tag && go.InScene && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => isDestroyed
            ? throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.")
            : go;
        public Transform transform => gameObject.tr;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, startQueued, onEnableCalled, onDestroySent;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMessage(GetType(), methodName, 0);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        // Invoke is not part of this stand-in, so nothing is ever pending.
        public bool IsInvoking() => false;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal double waitStart;
        internal int lastStepFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            switch (waitingFor)
            {
                case WaitForSeconds w: return Time.timeAsDouble - waitStart >= w.seconds - 1e-6;
                case WaitUntil w: return w.predicate();
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        internal void Step()
        {
            lastStepFrame = Time.frameCount;
            while (stack.Count > 0)
            {
                IEnumerator e = stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    break;
                }
                if (!moved) { stack.Pop(); continue; }
                if (e.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingFor = e.Current;
                waitStart = Time.timeAsDouble;
                return;
            }
            stack.Clear();
            done = true;
        }
    }
}
