// Part of the Unity engine stand-in (not the real engine): plain 2D physics. Bodies integrate velocity,
// forces, drag and angular velocity; circle and box colliders are tested for overlap each step and the
// overlapping pairs get the trigger or collision messages. No contact solver. The pointer under the main
// camera gives OnMouseEnter/OnMouseExit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Simulate call first steps every active body (a pending MovePosition replaces force and
    /// velocity integration for that step, then the constraints clear the frozen velocity parts and
    /// velocity moves the position) and then calls Contacts. Contacts builds the set of overlapping
    /// collider pairs, using a reach-circle test before the exact shape test, and compares it with
    /// the previous step's set to send Enter, Stay or Exit. Detach and UpdateMouse share the same
    /// stored state, and Clear resets it.
    /// </summary>
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4 }
    /// <summary>
    /// Has no StartAsleep member, which Unity's enum has.
    /// </summary>
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        public Vector2 centerOfMass;
        internal Vector2 force;
        internal Vector2? moveBy;

        public Vector2 position
        {
            get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }
        // As the engine's documentation has it, the velocity that reaches the position is worked out
        // here and used in the next physics step (the last call wins): a position set in between moves
        // the body first, and the move is made from there.
        public void MovePosition(Vector2 position) { moveBy = position - this.position; }
        /// <summary>
        /// There is no ForceMode2D argument: the sum acts as a force for one step and is then
        /// cleared, while Unity's AddForce also takes ForceMode2D.Impulse.
        /// </summary>
        public void AddForce(Vector2 force) { this.force += force; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal bool Live { get { return !m_destroyed && m_enabled && m_gameObject.activeInHierarchy; } }
        internal Vector2 Center { get { Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0)); return new Vector2(c.x, c.y); } }
        internal float Angle { get { return transform.eulerAngles.z * Mathf.Deg2Rad; } }
        internal virtual float Reach { get { return 0; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override float Reach { get { return WorldRadius; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector2 HalfExtents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
        internal override float Reach { get { Vector2 h = HalfExtents; return (float)Math.Sqrt(h.x * h.x + h.y * h.y); } }
    }

    /// <summary>
    /// Only collider and rigidbody are filled; Unity's Collision2D also gives contacts,
    /// relativeVelocity, otherCollider and more.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Starts at zero, unlike Unity's default of (0, -9.81), so bodies do not fall unless this
        /// is set.
        /// </summary>
        public static Vector2 gravity = new Vector2(0, 0);
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();
        static GameObject hovered;

        internal static void Clear() { colliders.Clear(); bodies.Clear(); contacts.Clear(); hovered = null; }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in bodies.ToArray())
            {
                if (rb.m_destroyed || !rb.m_gameObject.activeInHierarchy) continue;
                bool moved = rb.moveBy.HasValue;
                if (moved) { rb.position = rb.position + rb.moveBy.Value; rb.moveBy = null; }
                else if (!rb.isKinematic)
                {
                    rb.velocity += (rb.force / rb.mass + gravity * rb.gravityScale) * dt;
                    rb.velocity *= 1f / (1f + dt * rb.drag);
                    rb.angularVelocity *= 1f / (1f + dt * rb.angularDrag);
                }
                rb.force = Vector2.zero;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity = new Vector2(0, rb.velocity.y);
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity = new Vector2(rb.velocity.x, 0);
                if ((rb.constraints & RigidbodyConstraints2D.FreezeRotation) != 0) rb.angularVelocity = 0;
                if (!moved && (rb.velocity.x != 0 || rb.velocity.y != 0)) rb.position = rb.position + rb.velocity * dt;
                if (rb.angularVelocity != 0) rb.rotation = rb.rotation + rb.angularVelocity * dt;
            }
            Contacts();
        }

        static void Contacts()
        {
            List<Collider2D> live = new List<Collider2D>();
            foreach (Collider2D c in colliders) if (c.Live) live.Add(c);
            Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
            Rigidbody2D[] rbs = new Rigidbody2D[live.Count];
            Vector2[] centers = new Vector2[live.Count];
            float[] reach = new float[live.Count];
            for (int i = 0; i < live.Count; i++) { rbs[i] = live[i].attachedRigidbody; centers[i] = live[i].Center; reach[i] = live[i].Reach; }
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (rbs[i] == null && rbs[j] == null) continue;
                    if (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j])) continue;
                    float dx = centers[i].x - centers[j].x, dy = centers[i].y - centers[j].y, r = reach[i] + reach[j];
                    if (dx * dx + dy * dy > r * r) continue;
                    if (!Overlaps(live[i], live[j])) continue;
                    // Any pair with a body counts, even two kinematic bodies; Unity sends no
                    // collision messages for that case unless full kinematic contacts is turned
                    // on.
                    now[(live[i], live[j])] = live[i].isTrigger || live[j].isTrigger;
                }
            Dictionary<(Collider2D, Collider2D), bool> before = contacts;
            contacts = now;
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in now)
                Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in before)
                if (!now.ContainsKey(pair.Key)) Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit2D");
        }

        // A collider that is disabled, deactivated or destroyed leaves its contacts at once.
        internal static void Detach(Collider2D c)
        {
            foreach ((Collider2D, Collider2D) pair in new List<(Collider2D, Collider2D)>(contacts.Keys))
                if (ReferenceEquals(pair.Item1, c) || ReferenceEquals(pair.Item2, c))
                {
                    bool trigger = contacts[pair];
                    contacts.Remove(pair);
                    Notify(pair.Item1, pair.Item2, trigger, "Exit2D");
                }
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            Deliver(a, b, trigger, phase);
            Deliver(b, a, trigger, phase);
        }

        static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (self.m_destroyed || !self.m_gameObject.activeInHierarchy) return;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object arg = other;
            if (!trigger) arg = new Collision2D { collider = other, rigidbody = other.m_destroyed ? null : other.attachedRigidbody };
            Host.SendToObject(self.m_gameObject, message, arg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.m_gameObject != self.m_gameObject) Host.SendToObject(rb.m_gameObject, message, arg);
        }

        internal static bool Overlaps(Collider2D a, Vector2 p)
        {
            if (a is CircleCollider2D c) { float r = c.WorldRadius; return (c.Center - p).sqrMagnitude <= r * r; }
            if (a is BoxCollider2D b)
            {
                Vector2 local = Rotate(p - b.Center, -b.Angle), h = b.HalfExtents;
                return Math.Abs(local.x) <= h.x && Math.Abs(local.y) <= h.y;
            }
            return false;
        }

        static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return (ca.Center - cb.Center).sqrMagnitude <= r * r;
            }
            if (a is BoxCollider2D && b is CircleCollider2D) { Collider2D t = a; a = b; b = t; }
            if (a is CircleCollider2D circle && b is BoxCollider2D box)
            {
                Vector2 local = Rotate(circle.Center - box.Center, -box.Angle), h = box.HalfExtents;
                Vector2 nearest = new Vector2(Math.Max(-h.x, Math.Min(h.x, local.x)), Math.Max(-h.y, Math.Min(h.y, local.y)));
                float r = circle.WorldRadius;
                return (local - nearest).sqrMagnitude <= r * r;
            }
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                Vector2[] pa = Corners(ba), pb = Corners(bb);
                foreach (float angle in new[] { ba.Angle, ba.Angle + Mathf.PI / 2, bb.Angle, bb.Angle + Mathf.PI / 2 })
                {
                    Vector2 axis = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                    Project(pa, axis, out float amin, out float amax);
                    Project(pb, axis, out float bmin, out float bmax);
                    if (amax < bmin || bmax < amin) return false;
                }
                return true;
            }
            return false;
        }

        static Vector2[] Corners(BoxCollider2D b)
        {
            Vector2 h = b.HalfExtents, c = b.Center;
            float angle = b.Angle;
            return new[] { c + Rotate(new Vector2(h.x, h.y), angle), c + Rotate(new Vector2(-h.x, h.y), angle),
                           c + Rotate(new Vector2(-h.x, -h.y), angle), c + Rotate(new Vector2(h.x, -h.y), angle) };
        }

        static void Project(Vector2[] points, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue; max = float.MinValue;
            foreach (Vector2 p in points) { float d = p.x * axis.x + p.y * axis.y; min = Math.Min(min, d); max = Math.Max(max, d); }
        }

        static Vector2 Rotate(Vector2 v, float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        // The collider under the pointer, nearest the camera, gets OnMouseEnter; the one it leaves, OnMouseExit.
        internal static void UpdateMouse()
        {
            // Only OnMouseEnter and OnMouseExit are sent; Unity also sends OnMouseOver,
            // OnMouseDown, OnMouseUp and OnMouseDrag.
            Camera cam = Camera.main;
            GameObject over = null;
            if (cam != null)
            {
                Vector3 w = cam.ScreenToWorldPoint(Input.mousePosition);
                Vector2 p = new Vector2(w.x, w.y);
                float bestZ = float.MaxValue;
                foreach (Collider2D c in colliders)
                    if (c.Live && Overlaps(c, p) && c.transform.position.z < bestZ) { bestZ = c.transform.position.z; over = c.m_gameObject; }
            }
            if (ReferenceEquals(over, hovered)) return;
            GameObject old = hovered;
            hovered = over;
            if (old != null && !old.m_destroyed) SendEnabled(old, "OnMouseExit");
            if (over != null) SendEnabled(over, "OnMouseEnter");
        }

        static void SendEnabled(GameObject go, string message)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_enabled && go.activeInHierarchy) Host.Send(mb, message);
        }
    }
}
