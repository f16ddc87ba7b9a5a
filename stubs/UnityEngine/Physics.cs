// Stand-in for UnityEngine.Physics (PhysX, not available here): a plain step (Simulate) run by Host.Step at
// each fixed step, plus ray/line/sphere queries. Shapes are taken by their world bounds (spheres exactly
// for rays and overlaps). A layerMask argument is a bit mask of GameObject.layer values.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);   // all but "Ignore Raycast"
        const float ContactSlop = 1e-4f;              // shapes this close still touch

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<Pair> _ignored = new HashSet<Pair>();
        static readonly HashSet<int> _ignoredLayers = new HashSet<int>();   // the layer collision matrix, as layer pairs
        static Dictionary<Pair, Contact> _contacts = new Dictionary<Pair, Contact>();

        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore) _ignored.Add(new Pair(collider1, collider2));
            else _ignored.Remove(new Pair(collider1, collider2));
        }

        // Unity's layer collision matrix (the project's physics settings, which the host sets): colliders on two
        // ignored layers neither collide nor trigger. Queries are not affected.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            if (ignore) _ignoredLayers.Add(LayerPair(layer1, layer2));
            else _ignoredLayers.Remove(LayerPair(layer1, layer2));
        }

        static int LayerPair(int l1, int l2) { return Math.Min(l1, l2) * 32 + Math.Max(l1, l2); }

        // ---------------- queries ----------------

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Cast(origin, direction, 0f, maxDistance, layerMask, null, out hit);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, direction, 0f, maxDistance, DefaultRaycastLayers, null, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 d = end - start;
            return Cast(start, d, 0f, d.magnitude, layerMask, null, out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, null, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, ~0); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (Collider c in LiveColliders())
                if (InMask(c, layerMask) && c.OverlapsSphere(position, radius)) found.Add(c);
            return found.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (Collider c in LiveColliders())
                if (InMask(c, layerMask) && c.OverlapsSphere(position, radius)) return true;
            return false;
        }

        // Nearest collider met by a ray (radius 0) or a swept sphere; colliders of `skip` are left out.
        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, Rigidbody skip, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                if (skip != null && ReferenceEquals(c.attachedRigidbody, skip)) continue;
                float t; Vector3 n;
                if (!c.RayHit(origin, dir, radius, out t, out n) || t > best) continue;
                best = t; found = true;
                hitInfo = new RaycastHit(c, origin + dir * t - n * radius, n, t);
            }
            return found;
        }

        // Rigidbody.SweepTest: each collider of the body, as its bounds, moved along direction.
        internal static bool Sweep(Rigidbody body, Vector3 direction, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 dir = direction.normalized;
            List<Collider> all = LiveColliders();
            bool found = false;
            float best = maxDistance;
            foreach (Collider own in all)
            {
                if (!ReferenceEquals(own.attachedRigidbody, body)) continue;
                Bounds ob = own.WorldBounds();
                foreach (Collider c in all)
                {
                    if (ReferenceEquals(c.attachedRigidbody, body)) continue;
                    Bounds b = c.WorldBounds();
                    float t; Vector3 n;
                    if (!RayBox(ob.center, dir, b.min - ob.extents, b.max + ob.extents, out t, out n) || t > best) continue;
                    best = t; found = true;
                    Vector3 at = ob.center + dir * t - Vector3.Scale(n, ob.extents);
                    hitInfo = new RaycastHit(c, at, n, t);
                }
            }
            return found;
        }

        // Slab test of a ray (unit direction) against a box; only from outside.
        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 n)
        {
            t = 0f; n = Vector3.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = At(o, i), di = At(d, i), lo = At(min, i), hi = At(max, i);
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                float s = -1f;                     // entering through the low face: normal points down the axis
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0f || tmax < 0f) return false;   // starts inside (or behind)
            t = tmin;
            n = Axis(axis, sign);
            return true;
        }

        // ---------------- the step ----------------

        internal static void Simulate(float dt)
        {
            if (dt <= 0f) return;

            var bodies = new List<Rigidbody>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
            {
                var rb = (Rigidbody)o;
                if (rb != null && rb.gameObject.activeInHierarchy) bodies.Add(rb);
            }
            foreach (Rigidbody rb in bodies) rb.Integrate(dt, gravity);

            List<Collider> colliders = LiveColliders();
            int n = colliders.Count;
            var bodyOf = new Rigidbody[n];
            var box = new Bounds[n];
            for (int i = 0; i < n; i++) { bodyOf[i] = colliders[i].attachedRigidbody; box[i] = colliders[i].WorldBounds(); }

            var now = new Dictionary<Pair, Contact>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodyOf[i], rb = bodyOf[j];
                    if (ra == null && rb == null) continue;            // two static shapes never meet
                    if (ra != null && ReferenceEquals(ra, rb)) continue; // parts of one body
                    var key = new Pair(a, b);
                    if (_ignored.Contains(key) || _ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer))) continue;
                    Vector3 overlap;
                    if (!Overlap(box[i], box[j], out overlap)) continue;

                    var contact = new Contact { a = a, b = b };
                    if (a.isTrigger || b.isTrigger) { contact.trigger = true; now[key] = contact; continue; }
                    if (!Dynamic(ra) && !Dynamic(rb)) continue;           // kinematic/static pairs do not collide

                    // normal along the axis of least overlap, pointing from b towards a
                    int axis = 0;
                    for (int k = 1; k < 3; k++) if (At(overlap, k) < At(overlap, axis)) axis = k;
                    // The normal comes from the axis where the two bounds overlap least, so it
                    // always lies along x, y or z, while PhysX takes it from the shapes' real
                    // geometry. For example, overlaps of (0.5, 0.1, 0.3) pick y, and the normal is
                    // +y when a's center is at or above b's.
                    Vector3 normal = Axis(axis, At(box[i].center, axis) >= At(box[j].center, axis) ? 1f : -1f);
                    Vector3 lo = Max(box[i].min, box[j].min), hi = Min(box[i].max, box[j].max);
                    contact.point = (lo + hi) * 0.5f;
                    contact.normal = normal;
                    contact.relativeVelocity = Vel(ra) - Vel(rb);
                    now[key] = contact;

                    // Only positions and linear velocities change in this response, so an
                    // off-center hit never sets a body spinning as it would in PhysX.
                    if (Resolve(ra, rb, a, b, normal, Mathf.Max(0f, At(overlap, axis))))
                    {
                        // bodies moved: refresh the bounds of their colliders
                        for (int k = 0; k < n; k++)
                            if (bodyOf[k] != null && (ReferenceEquals(bodyOf[k], ra) || ReferenceEquals(bodyOf[k], rb)))
                                box[k] = colliders[k].WorldBounds();
                    }
                }

            foreach (Rigidbody rb in bodies) rb.UpdateSleep();

            Dictionary<Pair, Contact> before = _contacts;
            _contacts = now;
            foreach (var kv in now)
            {
                bool stay = before.ContainsKey(kv.Key);
                Send(kv.Value, stay ? "Stay" : "Enter");
            }
            // Like Unity, a pair that ends because a collider was disabled, deactivated or destroyed sends no Exit.
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key) && kv.Value.a != null && kv.Value.b != null && kv.Value.a.IsLive && kv.Value.b.IsLive)
                    Send(kv.Value, "Exit");
        }

        internal static void Reset() { _ignored.Clear(); _ignoredLayers.Clear(); _contacts = new Dictionary<Pair, Contact>(); gravity = new Vector3(0f, -9.81f, 0f); }

        // Push the dynamic bodies apart and take out their approach speed along the normal (with the materials'
        // bounciness and dynamic friction averaged). Returns whether anything moved.
        static bool Resolve(Rigidbody ra, Rigidbody rb, Collider a, Collider b, Vector3 normal, float depth)
        {
            float ia = Dynamic(ra) ? 1f / ra.mass : 0f, ib = Dynamic(rb) ? 1f / rb.mass : 0f;
            float sum = ia + ib;
            if (sum <= 0f) return false;
            if (depth > 0f)
            {
                if (ia > 0f) ra.transform.position += normal * (depth * ia / sum);
                if (ib > 0f) rb.transform.position -= normal * (depth * ib / sum);
            }
            Vector3 va = Vel(ra), vb = Vel(rb);
            float vn = Vector3.Dot(va - vb, normal);
            if (vn < 0f)
            {
                float bounce = (Bounciness(a) + Bounciness(b)) * 0.5f;
                // Friction uses only the averaged dynamic friction, with 0.6 for a collider
                // without a material, as in Unity's default material; static friction plays no
                // part here.
                float friction = (Friction(a) + Friction(b)) * 0.5f;
                float j = -(1f + bounce) * vn / sum;
                va += normal * (j * ia); vb -= normal * (j * ib);
                Vector3 rel = va - vb;
                Vector3 tangent = rel - normal * Vector3.Dot(rel, normal);
                float vt = tangent.magnitude;
                if (vt > 1e-6f)
                {
                    float jt = Mathf.Min(vt / sum, friction * j);
                    Vector3 tdir = tangent / vt;
                    va -= tdir * (jt * ia); vb += tdir * (jt * ib);
                }
                if (ia > 0f) ra.VelocityRaw = va;
                if (ib > 0f) rb.VelocityRaw = vb;
            }
            return depth > 0f;
        }

        // OnTrigger*(other) / OnCollision*(Collision) to each side's object and, if elsewhere, its body's object.
        static void Send(Contact c, string phase)
        {
            if (c.trigger)
            {
                Deliver(c.a, "OnTrigger" + phase, c.b);
                Deliver(c.b, "OnTrigger" + phase, c.a);
            }
            else
            {
                // Each Collision here carries a single contact point, the center of the region
                // where the two bounds overlap, whereas Unity can report several contact points
                // for one collision.
                Deliver(c.a, "OnCollision" + phase, new Collision(c.b, c.relativeVelocity * -1f,
                    new[] { new ContactPoint(c.point, c.normal, c.a, c.b) }));
                Deliver(c.b, "OnCollision" + phase, new Collision(c.a, c.relativeVelocity,
                    new[] { new ContactPoint(c.point, c.normal * -1f, c.b, c.a) }));
            }
        }

        static void Deliver(Collider receiver, string message, object arg)
        {
            if (receiver == null) return;
            GameObject go = receiver.gameObject;
            if (go != null) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = receiver.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // ---------------- helpers ----------------

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                var c = (Collider)o;
                if (c != null && c.IsLive) list.Add(c);
            }
            return list;
        }

        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        static bool Dynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }
        static Vector3 Vel(Rigidbody rb) { return rb != null ? rb.VelocityRaw : Vector3.zero; }

        static float Bounciness(Collider c) { PhysicMaterial m = c.sharedMaterial; return m != null ? m.bounciness : 0f; }
        static float Friction(Collider c) { PhysicMaterial m = c.sharedMaterial; return m != null ? m.dynamicFriction : 0.6f; }

        static bool Overlap(Bounds p, Bounds q, out Vector3 overlap)
        {
            Vector3 lo = Max(p.min, q.min), hi = Min(p.max, q.max);
            overlap = hi - lo;
            return overlap.x >= -ContactSlop && overlap.y >= -ContactSlop && overlap.z >= -ContactSlop;
        }

        static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        static Vector3 Axis(int i, float sign) { return new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f); }
        static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z)); }
        static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z)); }

        struct Contact
        {
            public Collider a, b;
            public bool trigger;
            public Vector3 point, normal, relativeVelocity;   // normal from b towards a; velocity of a relative to b
        }

        // An unordered pair of colliders, compared by reference.
        struct Pair : IEquatable<Pair>
        {
            readonly Collider _a, _b;
            public Pair(Collider a, Collider b) { _a = a; _b = b; }
            public bool Equals(Pair o)
            {
                return (ReferenceEquals(_a, o._a) && ReferenceEquals(_b, o._b)) || (ReferenceEquals(_a, o._b) && ReferenceEquals(_b, o._a));
            }
            public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(_a) ^ RuntimeHelpers.GetHashCode(_b); }
        }
    }
}
