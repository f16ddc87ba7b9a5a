// Stand-in for UnityEngine.Collision, ContactPoint and RaycastHit (PhysX results, not available here): filled
// by the Physics stand-in for OnCollision* messages and ray/sphere casts.
namespace UnityEngine
{
    public class Collision
    {
        readonly Collider _collider;
        readonly Vector3 _relativeVelocity;
        readonly ContactPoint[] _contacts;

        internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
        {
            _collider = other; _relativeVelocity = relativeVelocity; _contacts = contacts;
        }

        // All about the other object; as in Unity, gameObject/transform are its body's when it has one.
        public Collider collider { get { return _collider; } }
        public Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
        public GameObject gameObject { get { Rigidbody rb = rigidbody; return rb != null ? rb.gameObject : _collider != null ? _collider.gameObject : null; } }
        public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : _collider != null ? _collider.transform : null; } }
        public Vector3 relativeVelocity { get { return _relativeVelocity; } }
        public ContactPoint[] contacts { get { return _contacts; } }
    }

    public struct ContactPoint
    {
        readonly Vector3 _point, _normal;
        readonly Collider _this, _other;

        internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
        {
            _point = point; _normal = normal; _this = thisCollider; _other = otherCollider;
        }

        public Vector3 point { get { return _point; } }
        // Points from the other collider towards this one (up, for something resting on the ground).
        public Vector3 normal { get { return _normal; } }
        public Collider thisCollider { get { return _this; } }
        public Collider otherCollider { get { return _other; } }
    }

    public struct RaycastHit
    {
        Collider _collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            _collider = collider; this.point = point; this.normal = normal; this.distance = distance;
        }

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return _collider; } }
        public Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
        // As in Unity: the hit body's transform when it has one, else the collider's.
        public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : _collider != null ? _collider.transform : null; } }
    }
}
