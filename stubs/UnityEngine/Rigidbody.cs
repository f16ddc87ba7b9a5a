// Stand-in for UnityEngine.Rigidbody, ForceMode and CollisionDetectionMode (PhysX bodies, not available here):
// forces and torques are gathered and applied by Physics.Simulate each step (gravity, forces, drag, then the
// velocity moves the transform); contacts are resolved by Physics.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public class Rigidbody : Component
    {
        const float MaxAngularVelocity = 7f;   // Unity's default
        const float SleepEnergy = 0.005f;      // Unity's default sleep threshold (mass-normalised kinetic energy)
        const int SleepSteps = 5;

        Vector3 _velocity, _angularVelocity;
        Vector3 _force, _accel, _impulse, _dv;          // linear: per mode, applied at the next step
        Vector3 _torque, _angAccel, _angImpulse, _angDv;  // angular: likewise
        float _mass = 1f;
        bool _isKinematic;
        int _quietSteps;

        public Vector3 velocity { get { return _velocity; } set { _velocity = value; WakeUp(); } }
        public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; WakeUp(); } }
        public float mass { get { return _mass; } set { _mass = Mathf.Max(value, 1e-7f); } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; WakeUp(); } }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: _force += force; break;
                case ForceMode.Acceleration: _accel += force; break;
                case ForceMode.Impulse: _impulse += force; break;
                default: _dv += force; break;
            }
            WakeUp();
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }

        internal void AddTorque(Vector3 torque, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: _torque += torque; break;
                case ForceMode.Acceleration: _angAccel += torque; break;
                case ForceMode.Impulse: _angImpulse += torque; break;
                default: _angDv += torque; break;
            }
            WakeUp();
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.rotation * torque, mode); }

        // The force acts at a point: besides pushing, it turns the body about its centre.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - CenterOfMass, force), mode);
        }

        // Unity: push away from the (lowered by upwardsModifier) explosion point, falling off linearly to zero at
        // explosionRadius (radius 0 = no fall-off).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 center = CenterOfMass;
            Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 d = center - from;
            float dist = (center - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.up;
            AddForce(dir * (explosionForce * falloff), mode);
        }

        public bool IsSleeping() { return !_isKinematic && _quietSteps >= SleepSteps; }

        void WakeUp() { _quietSteps = 0; }

        // Moves this body's colliders along direction; the first collider of another body (or a static one) they
        // would meet within distance. Colliders already touching at the start are not reported, as in Unity.
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.Sweep(this, direction, maxDistance, out hitInfo);
        }

        internal Vector3 CenterOfMass
        {
            get
            {
                Collider c = gameObject.GetComponent<Collider>();
                return c != null && c.IsLive ? c.WorldCenter : transform.position;
            }
        }

        // One step of free motion (Physics.Simulate).
        internal void Integrate(float dt, Vector3 gravity)
        {
            if (_isKinematic) { ClearForces(); return; }
            float inv = 1f / _mass;
            Vector3 a = _force * inv + _accel + (useGravity ? gravity : Vector3.zero);
            _velocity += a * dt + _impulse * inv + _dv;
            Vector3 alpha = _torque * inv + _angAccel;   // inertia taken as the mass
            _angularVelocity += alpha * dt + _angImpulse * inv + _angDv;
            ClearForces();

            _velocity *= Mathf.Clamp01(1f - drag * dt);
            _angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (_angularVelocity.magnitude > MaxAngularVelocity) _angularVelocity = _angularVelocity.normalized * MaxAngularVelocity;

            transform.position += _velocity * dt;
            float w = _angularVelocity.magnitude;
            if (w > 1e-6f)
                transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, _angularVelocity / w) * transform.rotation;
        }

        // After contacts are resolved: count quiet steps for IsSleeping.
        internal void UpdateSleep()
        {
            float energy = 0.5f * (_velocity.sqrMagnitude + _angularVelocity.sqrMagnitude);
            if (energy < SleepEnergy) { if (_quietSteps < SleepSteps) _quietSteps++; }
            else _quietSteps = 0;
        }

        // Like Unity, a clone starts at rest (velocities are not part of the copied state).
        internal override void OnCloned(Component original)
        {
            _velocity = _angularVelocity = Vector3.zero;
            _quietSteps = 0;
            ClearForces();
        }

        internal Vector3 VelocityRaw { get { return _velocity; } set { _velocity = value; } }

        void ClearForces()
        {
            _force = _accel = _impulse = _dv = Vector3.zero;
            _torque = _angAccel = _angImpulse = _angDv = Vector3.zero;
        }
    }
}
