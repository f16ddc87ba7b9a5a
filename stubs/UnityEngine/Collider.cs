// Stand-in for UnityEngine.Collider, SphereCollider, BoxCollider, CapsuleCollider and PhysicMaterial (PhysX
// shapes, not available here): each shape gives its world axis-aligned bounds from its transform (position,
// rotation, scales up the hierarchy); Physics uses those bounds for contacts and queries (spheres exactly
// for rays and overlaps).
namespace UnityEngine
{
    public class Collider : Component
    {
        bool _enabled = true;
        PhysicMaterial _material;
        bool _ownMaterial;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger { get; set; }

        // Like Unity: reading material gives this collider its own copy of the assigned one ("X (Instance)"), or
        // of the default material when none is assigned.
        public PhysicMaterial material
        {
            get
            {
                if (!_ownMaterial)
                {
                    PhysicMaterial shared = _material ?? new PhysicMaterial("Default");
                    _material = new PhysicMaterial(shared) { name = shared.name + " (Instance)" };
                    _ownMaterial = true;
                }
                return _material;
            }
            set { _material = value; _ownMaterial = false; }
        }

        internal PhysicMaterial sharedMaterial { get { return _material; } }

        internal override void OnCloned(Component original) { _ownMaterial = false; }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World bounds; empty (zero) while the collider is disabled or its object inactive, as in Unity.
        public Bounds bounds
        {
            get { return IsLive ? WorldBounds() : new Bounds(Vector3.zero, Vector3.zero); }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!IsLive) return false;
            float t; Vector3 n;
            if (!RayHit(ray.origin, ray.direction.normalized, 0f, out t, out n) || t > maxDistance) return false;
            hitInfo = new RaycastHit(this, ray.origin + ray.direction.normalized * t, n, t);
            return true;
        }

        internal bool IsLive { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }

        // ---- shape (a plain Collider acts as a unit box) ----
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalHalfExtents(Vector3 scale) { return Abs(Vector3.Scale(new Vector3(0.5f, 0.5f, 0.5f), scale)); }

        internal Vector3 WorldCenter
        {
            get { return transform.position + transform.rotation * Vector3.Scale(LocalCenter, LossyScale); }
        }

        internal virtual Bounds WorldBounds()
        {
            Vector3 h = LocalHalfExtents(LossyScale);
            Quaternion r = transform.rotation;
            Vector3 ax = Abs(r * new Vector3(h.x, 0f, 0f)), ay = Abs(r * new Vector3(0f, h.y, 0f)), az = Abs(r * new Vector3(0f, 0f, h.z));
            return new Bounds(WorldCenter, (ax + ay + az) * 2f);
        }

        // Ray (unit direction) against this shape's world bounds, widened by `radius` (for sphere casts).
        // Hits only from outside, like PhysX: t is the entry distance (>= 0), n the face normal.
        internal virtual bool RayHit(Vector3 origin, Vector3 dir, float radius, out float t, out Vector3 n)
        {
            // Rays are tested against the world axis-aligned box that encloses the shape, so for a
            // rotated BoxCollider or any CapsuleCollider a ray through the empty corners or past
            // the rounded ends counts as a hit here, unlike Unity, which tests the exact box or
            // capsule.
            Bounds b = WorldBounds();
            return Physics.RayBox(origin, dir, b.min - new Vector3(radius, radius, radius), b.max + new Vector3(radius, radius, radius), out t, out n);
        }

        // Does the sphere touch this shape?
        internal virtual bool OverlapsSphere(Vector3 c, float radius)
        {
            // This overlap also uses the enclosing axis-aligned box, so a sphere near the corners
            // of a rotated box or the ends of a capsule overlaps here but not in Unity, which uses
            // the exact shape.
            Bounds b = WorldBounds();
            Vector3 min = b.min, max = b.max;
            Vector3 p = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            return (p - c).sqrMagnitude <= radius * radius;
        }

        internal Vector3 LossyScale
        {
            get
            {
                Vector3 s = Vector3.one;
                for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
                return s;
            }
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalHalfExtents(Vector3 scale) { return Abs(Vector3.Scale(size, scale)) * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter { get { return center; } }

        internal float WorldRadius
        {
            get { Vector3 s = Abs(LossyScale); return Mathf.Abs(radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); }
        }

        internal override Vector3 LocalHalfExtents(Vector3 scale) { float r = WorldRadius; return new Vector3(r, r, r); }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius;
            return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
        }

        internal override bool RayHit(Vector3 origin, Vector3 dir, float radius, out float t, out Vector3 n)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius + radius;
            Vector3 oc = origin - c;
            float b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r;
            t = 0f; n = Vector3.zero;
            if (q <= 0f) return false;                 // starts inside
            float disc = b * b - q;
            if (disc < 0f || b > 0f) return false;     // misses, or points away
            t = -b - Mathf.Sqrt(disc);
            n = (origin + dir * t - c).normalized;
            return true;
        }

        internal override bool OverlapsSphere(Vector3 c, float radius)
        {
            float r = WorldRadius + radius;
            return (WorldCenter - c).sqrMagnitude <= r * r;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;   // 0 = x, 1 = y, 2 = z

        internal override Vector3 LocalCenter { get { return center; } }

        internal override Vector3 LocalHalfExtents(Vector3 scale)
        {
            Vector3 s = Abs(scale);
            float[] k = { s.x, s.y, s.z };
            int a = direction < 0 || direction > 2 ? 1 : direction;
            float rs = 0f;
            for (int i = 0; i < 3; i++) if (i != a) rs = Mathf.Max(rs, k[i]);
            float r = Mathf.Abs(radius) * rs;
            float half = Mathf.Max(Mathf.Abs(height) * k[a] * 0.5f, r);
            return new Vector3(a == 0 ? half : r, a == 1 ? half : r, a == 2 ? half : r);
        }
    }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { dynamicFriction = 0.6f; }
        public PhysicMaterial(string name) : this() { this.name = name; }

        internal PhysicMaterial(PhysicMaterial source)
        {
            name = source.name;
            dynamicFriction = source.dynamicFriction;
            bounciness = source.bounciness;
        }

        public float dynamicFriction { get; set; }
        public float bounciness { get; set; }
    }
}
