// Stands in for Unity's UnityEngine.EventSystems: the EventSystem, pointer data, handler interfaces and the host's pointer dispatch.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Declares the pointer, drag, submit and cancel handler interfaces and the event data types,
    /// and an EventSystem whose host calls (PointAt, Click, DragAndDrop, Submit) walk from an
    /// object up through its parents and call the handler components they find on active objects.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void OnDisable() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

        public GameObject selectedObject
        {
            get { return m_EventSystem.currentSelectedGameObject; }
            set { m_EventSystem.SetSelectedGameObject(value); }
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }

        public InputButton button;
        public Vector2 position;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    /// <summary>
    /// The enabled EventSystem is current. The host moves its one pointer with PointAt, Click,
    /// DragAndDrop and Submit; each event goes to the active handlers of the object, or of its
    /// nearest ancestor that has one, as Unity's input module sends them.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        private readonly List<GameObject> hovered = new List<GameObject>();
        private GameObject selected;
        private PointerEventData pointer;

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
            set
            {
                systems.Remove(value);
                systems.Insert(0, value);
            }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

        protected override void OnEnable() { systems.Add(this); }

        protected override void OnDisable() { systems.Remove(this); }

        /// <summary>
        /// This stub only stores the object, and no events go out; Unity's SetSelectedGameObject
        /// also sends deselect to the old object and select to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }

        /// <summary>True while the host's pointer is over an active UI object.</summary>
        public bool IsPointerOverGameObject()
        {
            return pointer != null && pointer.pointerEnter != null && pointer.pointerEnter.activeInHierarchy;
        }

        /// <summary>
        /// Moves the pointer onto go (null: off the UI). Objects of the old chain (the object and its
        /// parents) that are not in the new one get exit, deepest first; new ones get enter.
        /// </summary>
        public void PointAt(GameObject go)
        {
            PointerEventData data = Pointer();
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            foreach (GameObject old in hovered.ToArray())
            {
                if (!chain.Contains(old))
                {
                    hovered.Remove(old);
                    if (old != null)
                    {
                        Execute<IPointerExitHandler>(old, h => h.OnPointerExit(data));
                    }
                }
            }
            data.pointerEnter = go;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go };
            foreach (GameObject entered in chain)
            {
                if (!hovered.Contains(entered))
                {
                    hovered.Add(entered);
                    Execute<IPointerEnterHandler>(entered, h => h.OnPointerEnter(data));
                }
            }
        }

        /// <summary>Points at go, presses and releases the button over it: down, up, then click when pressed and released on one handler.</summary>
        public void Click(GameObject go, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            PointerEventData data = Press(go, button);
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(go);
            Release(data);
            if (clickHandler != null && clickHandler == data.pointerPress)
            {
                Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
            }
            data.pointerPress = null;
        }

        /// <summary>
        /// Presses on from, drags its nearest drag handler onto to and releases there: begin drag and
        /// drag, then (pointing at to) drag, up, drop on to and end drag. The host sets
        /// Input.mousePosition where the drop lands before calling.
        /// </summary>
        public void DragAndDrop(GameObject from, GameObject to)
        {
            PointerEventData data = Press(from, PointerEventData.InputButton.Left);
            data.pointerDrag = GetEventHandler<IDragHandler>(from);
            if (data.pointerDrag != null)
            {
                Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
            }
            PointAt(to);
            if (data.pointerDrag != null)
            {
                Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
            }
            Release(data);
            if (to != null)
            {
                ExecuteHierarchy<IDropHandler>(to, h => h.OnDrop(data));
            }
            if (data.pointerDrag != null)
            {
                Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
            data.pointerDrag = null;
            data.pointerPress = null;
        }

        /// <summary>Sends submit to go, or to the selected object when go is null.</summary>
        public void Submit(GameObject go = null)
        {
            GameObject target = go != null ? go : selected;
            if (target != null)
            {
                BaseEventData data = new BaseEventData(this);
                ExecuteHierarchy<ISubmitHandler>(target, h => h.OnSubmit(data));
            }
        }

        private PointerEventData Pointer()
        {
            if (pointer == null)
            {
                pointer = new PointerEventData(this);
            }
            return pointer;
        }

        private PointerEventData Press(GameObject go, PointerEventData.InputButton button)
        {
            PointAt(go);
            PointerEventData data = Pointer();
            data.button = button;
            data.pointerPress = go != null ? ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data)) : null;
            if (data.pointerPress == null)
            {
                data.pointerPress = GetEventHandler<IPointerClickHandler>(go);
            }
            return data;
        }

        private static void Release(PointerEventData data)
        {
            if (data.pointerPress != null)
            {
                Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            }
        }

        private static bool Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            bool handled = false;
            foreach (Component component in go.GetComponents<Component>())
            {
                T handler = component as T;
                if (handler != null && (!(component is Behaviour) || ((Behaviour)component).isActiveAndEnabled))
                {
                    call(handler);
                    handled = true;
                }
            }
            return handled;
        }

        private static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, call))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (Execute<T>(t.gameObject, h => { }))
                {
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
