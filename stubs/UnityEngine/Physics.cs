// Stand-in for Unity's physics: Rigidbody integrated at the fixed step with Physics.gravity, colliders as world-space
// boxes (bounds from their transform), overlap pairs that give OnTrigger*/OnCollision* messages to both objects, simple
// push-out of solid overlaps, and ray/sphere queries against collider bounds and layer masks.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, maxAngularVelocity = 7f;
        public bool useGravity = true, isKinematic;
        internal Vector3 force, torque;
        internal bool sleeping;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        static Vector3 Change(Vector3 f, ForceMode mode, float mass)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode) { force += Change(f, mode, mass); sleeping = false; }
        /// <summary>
        /// Torque here is divided by mass, not by an inertia tensor as in Unity, and unlike
        /// AddForce it leaves a sleeping body asleep, whereas Unity wakes the body.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { torque += Change(t, mode, mass); }
        public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(t), mode); }
        /// <summary>
        /// MovePosition and MoveRotation set the transform at once in this stub; Unity applies them
        /// at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { position = p; }
        public void MoveRotation(Quaternion r) { rotation = r; }
        public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }

        internal void Integrate(float dt)
        {
            if (isKinematic) { force = torque = Vector3.zero; return; }
            velocity += force; angularVelocity += torque;
            force = torque = Vector3.zero;
            if (sleeping) return;
            if (useGravity) velocity += Physics.gravity * dt;
            angularVelocity *= 1f / (1f + dt * 0.05f); // Unity's default angular drag
            angularVelocity = Vector3.ClampMagnitude(angularVelocity, maxAngularVelocity);
            position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0f)
                rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * rotation;
        }
    }

    public class Collider : Component
    {
        bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return BoxBounds(Vector3.zero, Vector3.one); } }
        public Vector3 ClosestPoint(Vector3 p) { return bounds.ClosestPoint(p); }

        protected Bounds BoxBounds(Vector3 center, Vector3 size)
        {
            var h = size * 0.5f;
            var first = transform.TransformPoint(center - h);
            var b = new Bounds(first, Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { return BoxBounds(center, size); } }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider, bool)> contacts = new HashSet<(Collider, Collider, bool)>();

        internal static void ResetState() { gravity = new Vector3(0f, -9.81f, 0f); contacts.Clear(); }

        static Collider[] Live()
        {
            return Host.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
        }

        /// <summary>One physics step: integrate bodies, push solid overlaps apart, send trigger and collision messages.</summary>
        public static void Simulate(float dt)
        {
            foreach (var rb in Host.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToArray())
                rb.Integrate(dt);
            var all = Live();
            var now = new HashSet<(Collider, Collider, bool)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Any pair with at least one body counts, so two kinematic bodies, or a
                    // kinematic body against a static collider, still get OnCollision messages
                    // here; Unity sends none for such solid pairs by default.
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    // Overlap is tested on axis-aligned world bounds, so a rotated box is judged
                    // by its enclosing box; Unity tests the actual collider shapes.
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger) PushApart(a, ra, b, rb);
                    now.Add((a, b, trigger));
                }
            var before = contacts;
            contacts = now;
            foreach (var p in now) Notify(p, before.Contains(p) ? "Stay" : "Enter");
            foreach (var p in before) if (!now.Contains(p) && p.Item1 && p.Item2) Notify(p, "Exit");
        }

        static void PushApart(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
        {
            bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
            if (!da && !db) return;
            Bounds ba = a.bounds, bb = b.bounds;
            int axis = 0; float best = float.MaxValue, sign = 1f;
            for (int k = 0; k < 3; k++)
            {
                float up = bb.max[k] - ba.min[k], down = ba.max[k] - bb.min[k];
                if (up < best) { best = up; axis = k; sign = 1f; }
                if (down < best) { best = down; axis = k; sign = -1f; }
            }
            var n = Vector3.zero; n[axis] = sign;
            float shareA = da && db ? 0.5f : da ? 1f : 0f;
            if (da) { ra.position += n * (best * shareA); if (Vector3.Dot(ra.velocity, n) < 0f) ra.velocity -= n * Vector3.Dot(ra.velocity, n); }
            if (db) { rb.position -= n * (best * (1f - shareA)); if (Vector3.Dot(rb.velocity, n) > 0f) rb.velocity -= n * Vector3.Dot(rb.velocity, n); }
        }

        static void Notify((Collider a, Collider b, bool trigger) p, string phase)
        {
            if (p.trigger) { Deliver(p.a, "OnTrigger" + phase, p.b); Deliver(p.b, "OnTrigger" + phase, p.a); return; }
            Deliver(p.a, "OnCollision" + phase, Hit(p.a, p.b));
            Deliver(p.b, "OnCollision" + phase, Hit(p.b, p.a));
        }

        static Collision Hit(Collider self, Collider other)
        {
            // Each Collision carries a single contact on the other collider's bounds, with a
            // normal pointing from that point towards this collider's bounds centre; Unity reports
            // the real contact points of the shapes.
            var point = other.ClosestPoint(self.bounds.center);
            return new Collision
            {
                collider = other, rigidbody = other.attachedRigidbody,
                contacts = new[] { new ContactPoint { point = point, normal = (self.bounds.center - point).normalized } }
            };
        }

        // Trigger and collision messages reach disabled behaviours too, on the collider's object and its body's object.
        static void Deliver(Collider to, string message, object arg)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { to.gameObject };
            var body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    if (mb.awoken) Host.Send(mb, message, arg);
        }

        internal static bool RayBounds(Collider c, Vector3 origin, Vector3 dir, float maxDistance, float radius, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            var b = c.bounds;
            if (radius > 0f) b.Expand(radius * 2f);
            dir = dir.normalized;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = 0;
            for (int k = 0; k < 3; k++)
            {
                if (Mathf.Abs(dir[k]) < 1e-8f) { if (origin[k] < b.min[k] || origin[k] > b.max[k]) return false; continue; }
                float t1 = (b.min[k] - origin[k]) / dir[k], t2 = (b.max[k] - origin[k]) / dir[k];
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) { tmin = t1; axis = k; }
                tmax = Mathf.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0f || tmin > maxDistance) return false;
            var n = Vector3.zero; n[axis] = dir[axis] > 0f ? -1f : 1f;
            hit = new RaycastHit { point = origin + dir * tmin, normal = n, distance = tmin, collider = c };
            return true;
        }

        static bool Accept(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
            return !c.isTrigger || q != QueryTriggerInteraction.Ignore;
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Live())
                if (Accept(c, layerMask, q) && RayBounds(c, origin, direction, maxDistance, radius, out var h)) hits.Add(h);
            // Hits come back sorted by distance, nearest first; Unity's RaycastAll and
            // SphereCastAll give no order guarantee.
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        { return SphereCastAll(origin, 0f, direction, maxDistance, layerMask, q); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask, q);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        { return Raycast(origin, direction, out _, maxDistance, layerMask, q); }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        { return Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask); }
    }
}
