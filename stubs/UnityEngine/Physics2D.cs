// Stand-in for the Unity engine (UnityEngine): 2D physics. Box and circle colliders (scaled by their
// transform; boxes are axis-aligned), overlap queries with layer masks, Rigidbody2D velocity and
// OnTriggerEnter2D to both objects when two colliders start to overlap and one of them has a Rigidbody2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal bool IsQueryable
        {
            get { return !isDestroyed && enabled && gameObject.isLive && gameObject.activeInHierarchy; }
        }

        internal Vector2 WorldCenter
        {
            get { return transform.TransformPoint(offset); }
        }

        internal abstract bool OverlapsCircle(Vector2 center, float radius);

        internal abstract bool OverlapsBox(Vector2 center, Vector2 half);

        internal abstract bool Overlaps(Collider2D other);

        internal Rigidbody2D attachedBody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f);
            }
        }

        internal override bool OverlapsCircle(Vector2 center, float radius)
        {
            return Physics2D.BoxCircle(WorldCenter, Half, center, radius);
        }

        internal override bool OverlapsBox(Vector2 center, Vector2 half)
        {
            Vector2 c = WorldCenter;
            Vector2 h = Half;
            return Math.Abs(c.x - center.x) <= h.x + half.x && Math.Abs(c.y - center.y) <= h.y + half.y;
        }

        internal override bool Overlaps(Collider2D other)
        {
            return other.OverlapsBox(WorldCenter, Half);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override bool OverlapsCircle(Vector2 center, float r)
        {
            return (WorldCenter - center).magnitude <= WorldRadius + r;
        }

        internal override bool OverlapsBox(Vector2 center, Vector2 half)
        {
            return Physics2D.BoxCircle(center, half, WorldCenter, WorldRadius);
        }

        internal override bool Overlaps(Collider2D other)
        {
            return other.OverlapsCircle(WorldCenter, WorldRadius);
        }
    }

    /// <summary>
    /// Bodies here move only by their velocity, with no gravity, drag or collision response. In
    /// Unity a new Rigidbody2D is dynamic with gravityScale 1, so it falls and is pushed out of
    /// solid colliders.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static float accumulated;

        internal static void Reset()
        {
            contacts.Clear();
            accumulated = 0f;
        }

        internal static bool BoxCircle(Vector2 boxCenter, Vector2 half, Vector2 center, float radius)
        {
            float dx = Math.Max(Math.Abs(center.x - boxCenter.x) - half.x, 0f);
            float dy = Math.Max(Math.Abs(center.y - boxCenter.y) - half.y, 0f);
            return dx * dx + dy * dy <= radius * radius;
        }

        static bool InMask(Collider2D c, int layerMask)
        {
            return (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -5)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Runtime.colliders.ToArray())
            {
                if (c.IsQueryable && InMask(c, layerMask) && c.OverlapsCircle(point, radius))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The angle argument is ignored, so the query box stays axis-aligned. Unity rotates the
        /// box by angle degrees.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -5)
        {
            List<Collider2D> found = new List<Collider2D>();
            Vector2 half = new Vector2(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f);
            foreach (Collider2D c in Runtime.colliders.ToArray())
            {
                if (c.IsQueryable && InMask(c, layerMask) && c.OverlapsBox(point, half))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = -5)
        {
            Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -5)
        {
            Collider2D[] all = OverlapCircleAll(point, 0f, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        // The fixed steps of this frame: bodies move by their velocity, then new overlaps are reported.
        internal static void Simulate(float deltaTime)
        {
            accumulated += deltaTime;
            while (accumulated >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                accumulated -= Time.fixedDeltaTime;
                foreach (Collider2D c in Runtime.colliders.ToArray())
                {
                    Rigidbody2D body = c.isDestroyed ? null : c.GetComponent<Rigidbody2D>();
                    if (body != null && c.IsQueryable && body.velocity != Vector2.zero)
                    {
                        body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                    }
                }
                ReportTriggers();
            }
        }

        /// <summary>
        /// Only entering is reported. A pair that stays overlapped gets no OnTriggerStay2D, and a
        /// pair that separates gets no OnTriggerExit2D, both of which Unity sends.
        /// </summary>
        static void ReportTriggers()
        {
            List<Collider2D> all = new List<Collider2D>();
            foreach (Collider2D c in Runtime.colliders)
            {
                if (c.IsQueryable)
                {
                    all.Add(c);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            foreach (Collider2D a in all)
            {
                Rigidbody2D body = a.attachedBody;
                if (body == null)
                {
                    continue;
                }
                foreach (Collider2D b in all)
                {
                    // Pairs where neither collider is a trigger are skipped, so scripts never
                    // receive OnCollisionEnter2D here, unlike in Unity.
                    if (a == b || (!a.isTrigger && !b.isTrigger) || b.attachedBody == body || !a.Overlaps(b))
                    {
                        continue;
                    }
                    (Collider2D, Collider2D) pair = a.gameObject.order < b.gameObject.order || (a.gameObject == b.gameObject && a.GetHashCode() < b.GetHashCode()) ? (a, b) : (b, a);
                    if (now.Add(pair) && !contacts.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
        }

        static void SendTrigger(Collider2D to, Collider2D other)
        {
            if (to.isDestroyed || other.isDestroyed || !to.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
            {
                if (mb.enabledNow)
                {
                    Runtime.Message(mb, "OnTriggerEnter2D", other);
                }
            }
        }
    }
}
