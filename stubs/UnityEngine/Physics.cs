// Stand-in for the Unity engine: 2D bodies, colliders, overlap messages, and the little 3D physics the scripts touch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        Vector2 added;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public RigidbodyType2D bodyType
        {
            get => type;
            set { type = value; if (value == RigidbodyType2D.Static) Sleep(); }
        }
        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Like the engine, added forces wait for the body's next physics step.
            if (type == RigidbodyType2D.Dynamic) added += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
        }
        public void Sleep() { velocity = added = Vector2.zero; angularVelocity = 0; }

        internal void Move(float dt)
        {
            if (type == RigidbodyType2D.Static) return;
            // No gravity is applied and contacts never push bodies apart here, so a body moves
            // only by its own velocity, whereas Unity pulls dynamic bodies by Physics2D.gravity
            // times their gravity scale and resolves their collisions.
            velocity += added;
            added = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0) transform.Rotate(0, 0, angularVelocity * dt);
            if (type == RigidbodyType2D.Dynamic) velocity *= 1 / (1 + drag * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t is object; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }

        // World shape: centre, unit axes and half extents (a circle uses r).
        [NonSerialized] internal Vector2 c, ax, ay, he;
        [NonSerialized] internal float r;
        [NonSerialized] internal bool round;

        internal virtual void Shape()
        {
            c = transform.TransformPoint(offset);
            float a = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
            ax = new Vector2(Mathf.Cos(a), Mathf.Sin(a));
            ay = new Vector2(-ax.y, ax.x);
        }

        public bool OverlapPoint(Vector2 point)
        {
            Shape();
            var d = point - c;
            return round ? d.sqrMagnitude <= r * r : Mathf.Abs(Vector2.Dot(d, ax)) <= he.x && Mathf.Abs(Vector2.Dot(d, ay)) <= he.y;
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (!a.round && b.round) (a, b) = (b, a);
            var d = b.c - a.c;
            if (a.round && b.round) return d.sqrMagnitude <= (a.r + b.r) * (a.r + b.r);
            if (a.round)
            {
                float x = Vector2.Dot(-d, b.ax), y = Vector2.Dot(-d, b.ay);
                float dx = x - Mathf.Clamp(x, -b.he.x, b.he.x), dy = y - Mathf.Clamp(y, -b.he.y, b.he.y);
                return dx * dx + dy * dy <= a.r * a.r;
            }
            foreach (var n in new[] { a.ax, a.ay, b.ax, b.ay })
                if (Mathf.Abs(Vector2.Dot(d, n)) > Extent(a, n) + Extent(b, n)) return false;
            return true;
        }
        static float Extent(Collider2D k, Vector2 n) => k.he.x * Mathf.Abs(Vector2.Dot(k.ax, n)) + k.he.y * Mathf.Abs(Vector2.Dot(k.ay, n));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override void Shape()
        {
            base.Shape();
            var s = transform.lossyScale;
            round = true;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override void Shape()
        {
            base.Shape();
            var s = transform.lossyScale;
            he = new Vector2(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y)) / 2;
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (var c in g.comps) if (c is Collider2D k && k.enabled) { k.Shape(); list.Add(k); }
            return list;
        }

        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, Collider2D[] results)
        {
            collider.Shape();
            var rb = collider.attachedRigidbody;
            int n = 0;
            foreach (var k in Colliders())
            {
                if (n == results.Length) break;
                if (k == collider || (rb != null && k.attachedRigidbody == rb) || (k.isTrigger && !contactFilter.useTriggers)) continue;
                if (Collider2D.Overlap(collider, k)) results[n++] = k;
            }
            return n;
        }

        // One physics step: bodies move, then overlapping pairs get Enter / Stay / Exit messages.
        internal static void Step()
        {
            foreach (var g in Engine.objects.ToArray())
                if (g.activeInHierarchy && g.GetComponent<Rigidbody2D>() is Rigidbody2D rb) rb.Move(Time.fixedDeltaTime);
            var cols = Colliders();
            var bodies = cols.ConvertAll(k => k.attachedRigidbody);
            var now = new List<(Collider2D, Collider2D)>();
            // Any two colliders on different bodies count, as long as at least one of them has a
            // body, so kinematic and static bodies also send each other OnCollision messages here,
            // whereas in Unity a kinematic body collides only with dynamic ones unless
            // useFullKinematicContacts is set.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((bodies[i] is object || bodies[j] is object) && !ReferenceEquals(bodies[i], bodies[j])
                        && !ReferenceEquals(cols[i].gameObject, cols[j].gameObject) && Collider2D.Overlap(cols[i], cols[j]))
                        now.Add((cols[i], cols[j]));
            var before = pairs;
            pairs = new HashSet<(Collider2D, Collider2D)>(now);
            foreach (var p in now) Notify(p, before.Contains(p) ? "Stay" : "Enter");
            foreach (var p in before) if (!pairs.Contains(p)) Notify(p, "Exit");
        }

        static void Notify((Collider2D a, Collider2D b) p, string kind)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            Tell(p.a, p.b, trigger, kind);
            Tell(p.b, p.a, trigger, kind);
        }

        static void Tell(Collider2D self, Collider2D other, bool trigger, string kind)
        {
            var go = self.gameObject;
            if (self.destroyed || go.destroyed || !go.activeInHierarchy) return;
            if (trigger) Engine.Broadcast(go, "OnTrigger" + kind + "2D", other, true);
            else Engine.Broadcast(go, "OnCollision" + kind + "2D", new Collision2D(other), true);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7;
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Force and Impulse torque is not divided by the inertia tensor here as it is in
            // Unity, and nothing ever turns the transform by angularVelocity.
            var d = transform.rotation * torque;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) d *= Time.fixedDeltaTime;
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + d, maxAngularVelocity);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; set; }
        public Vector3 point { get; set; }
    }

    public class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Always misses here, whereas Unity casts against the scene's 3D colliders.
            hitInfo = default;
            return false;
        }
    }
}
