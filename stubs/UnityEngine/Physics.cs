// Unity stand-in (not the engine): colliders as world boxes and spheres, raycasts, rigid bodies
// moved each fixed step, and the trigger and collision messages. No bounce, no solver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5 }

    public struct Ray
    {
        internal Ray(Vector3 origin, Vector3 direction) : this()
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get
            {
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    public class Collision
    {
        internal Collider collider;

        /// <summary>
        /// This is always the collider's own object, whereas Unity gives the attached Rigidbody's
        /// object when the collider has one.
        /// </summary>
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        Rigidbody body;
        int bodyVersion = -1;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                if (bodyVersion != Physics.version)
                {
                    body = GetComponentInParent<Rigidbody>();
                    bodyVersion = Physics.version;
                }
                return body;
            }
        }

        internal Vector3 min, max;      // world box of this step

        internal abstract void UpdateBounds();
        internal abstract bool Raycast(Vector3 origin, Vector3 dir, out float distance);
        internal abstract bool Overlaps(Collider other);
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override void UpdateBounds()
        {
            Vector3 c = transform.TransformPoint(m_Center), h = Vector3.Scale(m_Size / 2, transform.lossyScale);
            Quaternion r = transform.rotation;
            Vector3 x = r * new Vector3(h.x, 0, 0), y = r * new Vector3(0, h.y, 0), z = r * new Vector3(0, 0, h.z);
            var extent = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
            min = c - extent;
            max = c + extent;
        }

        // The point of this box nearest to p, in world space.
        internal Vector3 Closest(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p) - m_Center, h = m_Size / 2;
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return transform.TransformPoint(local + m_Center);
        }

        /// <summary>
        /// A ray that starts inside the box hits at distance 0 here, because the slab test starts
        /// from 0. Unity's raycasts report no hit on a collider that contains the origin.
        /// </summary>
        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance)
        {
            Vector3 o = transform.InverseTransformPoint(origin) - m_Center;
            Vector3 d = transform.InverseTransformPoint(origin + dir) - m_Center - o;
            return Physics.SlabTest(o, d, m_Size / 2, out distance);
        }

        internal override bool Overlaps(Collider other)
        {
            SphereCollider s = other as SphereCollider;
            // Two boxes are compared only by their axis-aligned world bounds, so rotated boxes can
            // count as touching here where Unity, which tests the oriented shapes, finds a gap.
            if (s == null) return Physics.BoxesOverlap(this, other);
            Vector3 c = s.WorldCenter;
            return (Closest(c) - c).sqrMagnitude <= s.WorldRadius * s.WorldRadius;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(m_Center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override void UpdateBounds()
        {
            Vector3 c = WorldCenter, r = Vector3.one * WorldRadius;
            min = c - r;
            max = c + r;
        }

        /// <summary>
        /// From inside the sphere the near root is negative, so the far side is taken: an origin at
        /// the centre with radius 1 gives b 0, c -1, disc 1 and a distance of 1. Unity reports no
        /// hit for an origin inside the collider.
        /// </summary>
        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance)
        {
            Vector3 oc = origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(oc, dir), c = oc.sqrMagnitude - r * r, disc = b * b - c;
            distance = 0;
            if (disc < 0) return false;
            float sq = (float)Math.Sqrt(disc);
            distance = -b - sq >= 0 ? -b - sq : -b + sq;
            return distance >= 0;
        }

        internal override bool Overlaps(Collider other)
        {
            SphereCollider s = other as SphereCollider;
            if (s == null) return other.Overlaps(this);
            float r = WorldRadius + s.WorldRadius;
            return (WorldCenter - s.WorldCenter).sqrMagnitude <= r * r;
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_MaxAngularVelocity = 7f;
        Vector3 m_Velocity, m_AngularVelocity, force, torque;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float maxAngularVelocity { get { return m_MaxAngularVelocity; } set { m_MaxAngularVelocity = value; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }

        public void AddForce(Vector3 f, ForceMode mode)
        {
            force += mode == ForceMode.Force ? f / m_Mass : f;
        }

        /// <summary>
        /// Torque is divided by mass rather than by the inertia tensor Unity uses, so the same
        /// torque gives a different spin rate here.
        /// </summary>
        public void AddRelativeTorque(Vector3 t, ForceMode mode)
        {
            Vector3 world = transform.rotation * t;
            torque += mode == ForceMode.Force ? world / m_Mass : world;
        }

        // One fixed step: forces, gravity, the angular cap, then the move. Returns the distance moved.
        internal Vector3 Integrate(float dt)
        {
            if (m_IsKinematic)
            {
                force = torque = Vector3.zero;
                return Vector3.zero;
            }
            m_Velocity += (force + (m_UseGravity ? Physics.gravity : Vector3.zero)) * dt;
            m_AngularVelocity += torque * dt;
            force = torque = Vector3.zero;
            // No angular drag is applied, so spin never decays here, unlike a Unity body with its
            // default angular drag.
            float w = m_AngularVelocity.magnitude;
            if (w > m_MaxAngularVelocity) m_AngularVelocity = m_AngularVelocity * (m_MaxAngularVelocity / w);
            w = m_AngularVelocity.magnitude;
            if (w > 1e-6f)
            {
                Vector3 axis = m_AngularVelocity / w;
                float half = w * dt / 2;
                float s = (float)Math.Sin(half);
                transform.rotation = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half)) * transform.rotation;
            }
            Vector3 move = m_Velocity * dt;
            transform.position += move;
            return move;
        }
    }

    public static class Physics
    {
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static int version;                  // bumped whenever colliders come, go or move parent
        static int cachedFrame = -1, cachedVersion;
        static List<Collider> cached = new List<Collider>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in RaycastAll(new Ray(origin, direction), maxDistance))
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {

            // The world boxes are taken once a frame, and again when colliders change.
            if (cachedFrame != Engine.frameCount || cachedVersion != version)
            {
                cached = Live();
                foreach (Collider c in cached) c.UpdateBounds();
                cachedFrame = Engine.frameCount;
                cachedVersion = version;
            }
            var hits = new List<RaycastHit>();
            Vector3 dir = ray.direction.normalized;
            foreach (Collider c in cached)
            {
                float d;
                if (SlabTest(ray.origin - (c.min + c.max) / 2, dir, (c.max - c.min) / 2, out d) && d <= maxDistance
                    && c && c.enabled && c.Raycast(ray.origin, dir, out d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.origin + dir * d });
            }
            return hits.ToArray();
        }

        static List<Collider> Live()
        {
            var live = new List<Collider>();
            foreach (Collider c in Engine.colliders)
                if (c.enabled && !c.destroyed && c.gameObject.activeInHierarchy) live.Add(c);
            return live;
        }

        // One fixed step: bodies move (each tested along the segment it moved), then the contacts
        // that began, lasted or ended are reported to both colliders' objects.
        internal static void Step(float dt)
        {
            var moves = new Dictionary<Rigidbody, Vector3>();
            foreach (Rigidbody body in Engine.bodies.ToArray())
                if (!body.destroyed && body.gameObject.activeInHierarchy) moves[body] = body.Integrate(dt);

            List<Collider> live = Live();
            var grid = new Dictionary<long, List<Collider>>();
            var large = new List<Collider>();
            var bodies = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in live)
            {
                c.UpdateBounds();
                Rigidbody body = c.attachedRigidbody;
                if (body != null) bodies[c] = body;
                if (c.max.x - c.min.x > 4 * Cell || c.max.z - c.min.z > 4 * Cell) large.Add(c);
                else foreach (long key in Cells(c.min, c.max)) Bucket(grid, key).Add(c);
            }

            var now = new HashSet<(Collider, Collider)>();
            var seen = new HashSet<Collider>();
            foreach (var pair in bodies)
            {
                Collider a = pair.Key;
                Vector3 move;
                moves.TryGetValue(pair.Value, out move);
                Vector3 sweptMin = Min(a.min, a.min - move), sweptMax = Max(a.max, a.max - move);
                seen.Clear();
                seen.UnionWith(large);
                foreach (long key in Cells(sweptMin, sweptMax))
                {
                    List<Collider> cell;
                    if (grid.TryGetValue(key, out cell)) seen.UnionWith(cell);
                }
                foreach (Collider b in seen)
                {
                    Rigidbody other;
                    bool bIsBody = bodies.TryGetValue(b, out other);
                    if (b == a || other == pair.Value) continue;
                    // A pair of two bodies is met from both sides and kept under one key.
                    var key = bIsBody && b.GetHashCode() < a.GetHashCode() ? (b, a) : (a, b);
                    // A moving collider is tested as its world box swept along move, so a moving
                    // sphere meets anything its bounding box crosses. Unity tests the sphere's own
                    // shape.
                    if (!now.Contains(key) && (move.sqrMagnitude > 0 ? Swept(a, move, b) : BoxesOverlap(a, b) && a.Overlaps(b))) now.Add(key);
                }
            }

            var before = contacts;
            contacts = now;
            // Only OnCollisionEnter is sent for solid contacts. OnCollisionStay and
            // OnCollisionExit are never sent, although Unity sends both.
            foreach (var pair in now)
            {
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                    Report(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
                else if (!before.Contains(pair) && (Dynamic(pair.Item1) || Dynamic(pair.Item2)))
                    Report(pair, "OnCollisionEnter");
            }
            foreach (var pair in before)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && Usable(pair.Item1) && Usable(pair.Item2))
                    Report(pair, "OnTriggerExit");
        }

        static bool Dynamic(Collider c)
        {
            Rigidbody body = c.attachedRigidbody;
            return body != null && !body.isKinematic;
        }

        static bool Usable(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        static void Report((Collider, Collider) pair, string message)
        {
            Send(pair.Item1, pair.Item2, message);
            Send(pair.Item2, pair.Item1, message);
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (!to) return;
            object arg = message == "OnCollisionEnter" ? (object)new Collision { collider = other } : other;
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour && c) Engine.Send((MonoBehaviour)c, message, arg);
        }

        // Did a's box, moving by `move` in this step, meet b's box on the way?
        static bool Swept(Collider a, Vector3 move, Collider b)
        {
            Vector3 h = (a.max - a.min) / 2, end = (a.max + a.min) / 2, start = end - move;
            Vector3 bMin = b.min - h, bMax = b.max + h;
            Vector3 center = (bMin + bMax) / 2;
            float length = move.magnitude, d;
            return SlabTest(start - center, move / length, (bMax - bMin) / 2, out d) && d <= length;
        }

        internal static bool BoxesOverlap(Collider a, Collider b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        // Ray against an axis-aligned box of half-size h around the origin; a start inside hits at 0.
        internal static bool SlabTest(Vector3 o, Vector3 d, Vector3 h, out float distance)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { h.x, h.y, h.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(da[i]) < 1e-9f)
                {
                    if (oa[i] < -ha[i] || oa[i] > ha[i]) return false;
                    continue;
                }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }

        const float Cell = 16f;

        static IEnumerable<long> Cells(Vector3 min, Vector3 max)
        {
            for (long x = (long)Math.Floor(min.x / Cell); x <= (long)Math.Floor(max.x / Cell); x++)
                for (long z = (long)Math.Floor(min.z / Cell); z <= (long)Math.Floor(max.z / Cell); z++)
                    yield return x * 1000003 + z;
        }

        static List<Collider> Bucket(Dictionary<long, List<Collider>> grid, long key)
        {
            List<Collider> list;
            if (!grid.TryGetValue(key, out list)) grid[key] = list = new List<Collider>();
            return list;
        }

        internal static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        internal static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
    }
}
