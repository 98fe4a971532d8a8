// Stand-in for Unity's 2D physics: box colliders, kinematic bodies, Linecast, trigger and mouse messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        protected Collider2D()
        {
            Live.colliders.Add(this);
        }

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>The collider's world box, axis-aligned; rotation is not taken into account.</summary>
        internal abstract void GetBox(out Vector2 min, out Vector2 max);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            Vector2 half = new Vector2(Mathf.Abs(size.x * scale.x) / 2f, Mathf.Abs(size.y * scale.y) / 2f);
            min = center - half;
            max = center + half;
        }
    }

    /// <summary>A kinematic body: MovePosition moves the transform at once, keeping its z.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }

        /// <summary>The hit body's transform when the collider is attached to one, else the collider's own.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody2D body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    /// <summary>
    /// Queries run against the enabled colliders of active scene objects. A collider that holds the start point
    /// is hit at the start (fraction 0), as with Unity's default queriesStartInColliders: SmoothTiles2D probes
    /// start inside the neighbour's collider, and Entity's old line of sight turns its own colliders off first.
    /// Once a frame, before Update, OnTriggerEnter2D goes to both colliders of each pair that begins to overlap
    /// (one a trigger, one on a Rigidbody2D), and OnMouseEnter/Over/Exit/Down to the object under the mouse seen
    /// through the main camera: the collider nearest the camera in z, on a tie the one made last.
    /// </summary>
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static GameObject mouseOver;

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            return Linecast(start, end, DefaultRaycastLayers);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestFraction = float.MaxValue;
            Vector2 delta = end - start;
            foreach (Collider2D collider in Live.colliders)
            {
                if (collider.isDestroyed || (layerMask & (1 << collider.go.layer)) == 0 || !collider.isActiveAndEnabled || !collider.go.InScene)
                {
                    continue;
                }
                collider.GetBox(out Vector2 min, out Vector2 max);
                if (SegmentEntry(start, delta, min, max, out float fraction) && fraction < bestFraction)
                {
                    bestFraction = fraction;
                    best.collider = collider;
                    best.fraction = fraction;
                    best.point = start + delta * fraction;
                    best.distance = delta.magnitude * fraction;
                }
            }
            return best;
        }

        /// <summary>The fraction along the segment where it first touches the closed box, 0 when it starts inside.</summary>
        private static bool SegmentEntry(Vector2 start, Vector2 delta, Vector2 min, Vector2 max, out float fraction)
        {
            float enter = 0f, exit = 1f;
            for (int axis = 0; axis < 2; axis++)
            {
                float s = axis == 0 ? start.x : start.y;
                float d = axis == 0 ? delta.x : delta.y;
                float lo = axis == 0 ? min.x : min.y;
                float hi = axis == 0 ? max.x : max.y;
                if (d == 0f)
                {
                    if (s < lo || s > hi)
                    {
                        fraction = 0f;
                        return false;
                    }
                    continue;
                }
                float t0 = (lo - s) / d, t1 = (hi - s) / d;
                if (t0 > t1)
                {
                    (t0, t1) = (t1, t0);
                }
                enter = Mathf.Max(enter, t0);
                exit = Mathf.Min(exit, t1);
            }
            fraction = enter;
            return enter <= exit;
        }

        internal static void SendTriggerEvents(List<Collider2D> colliders)
        {
            int count = colliders.Count;
            Vector2[] mins = new Vector2[count], maxs = new Vector2[count];
            Rigidbody2D[] bodies = new Rigidbody2D[count];
            for (int i = 0; i < count; i++)
            {
                colliders[i].GetBox(out mins[i], out maxs[i]);
                bodies[i] = colliders[i].attachedRigidbody;
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < count; i++)
            {
                if (bodies[i] == null)
                {
                    continue;
                }
                for (int j = 0; j < count; j++)
                {
                    if (j == i || bodies[j] == bodies[i] || (bodies[j] != null && j < i) || !(colliders[i].isTrigger || colliders[j].isTrigger))
                    {
                        continue;
                    }
                    if (Overlap(mins[i], maxs[i], mins[j], maxs[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                        now.Add((colliders[j], colliders[i]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                if (!touching.Contains((a, b)) && a != null && b != null)
                {
                    Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                }
            }
            touching = now;
        }

        private static bool Overlap(Vector2 minA, Vector2 maxA, Vector2 minB, Vector2 maxB)
        {
            const float slop = 0.001f;
            return minA.x < maxB.x - slop && minB.x < maxA.x - slop && minA.y < maxB.y - slop && minB.y < maxA.y - slop;
        }

        internal static void SendMouseEvents(List<Collider2D> colliders)
        {
            GameObject over = null;
            Camera camera = Camera.main;
            if (camera != null)
            {
                Vector2 point = camera.ScreenToWorldPoint(Input.mousePosition);
                float nearest = float.MaxValue;
                foreach (Collider2D collider in colliders)
                {
                    if ((DefaultRaycastLayers & (1 << collider.gameObject.layer)) == 0)
                    {
                        continue;
                    }
                    collider.GetBox(out Vector2 min, out Vector2 max);
                    float z = collider.transform.position.z;
                    if (point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && z <= nearest)
                    {
                        nearest = z;
                        over = collider.gameObject;
                    }
                }
            }
            if (over != null && Input.GetMouseButtonDown(0))
            {
                Engine.SendMessage(over, "OnMouseDown");
            }
            if (over != mouseOver)
            {
                if (mouseOver != null)
                {
                    Engine.SendMessage(mouseOver, "OnMouseExit");
                }
                if (over != null)
                {
                    Engine.SendMessage(over, "OnMouseEnter");
                }
            }
            if (over != null)
            {
                Engine.SendMessage(over, "OnMouseOver");
            }
            mouseOver = over;
        }
    }

    /// <summary>
    /// The colliders, cameras and animators made so far (each adds itself when constructed), read as those of
    /// them that are enabled on active scene objects. Once a frame, before Update, it sends the trigger and mouse
    /// messages and updates the animators.
    /// </summary>
    internal static class Live
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Animator> animators = new List<Animator>();

        static Live()
        {
            Engine.BeforeUpdate += () =>
            {
                List<Collider2D> active = Active(colliders);
                Physics2D.SendTriggerEvents(active);
                Physics2D.SendMouseEvents(active);
                foreach (Animator animator in Active(animators))
                {
                    try
                    {
                        animator.Update(Time.deltaTime);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            };
        }

        internal static List<T> Active<T>(List<T> all) where T : Behaviour
        {
            all.RemoveAll(item => item.isDestroyed);
            return all.FindAll(item => item.isActiveAndEnabled && item.go.InScene);
        }
    }
}
