// Stand-in for the Unity engine: colliders, rigidbodies, the character controller, joints and physics queries.
// No physics solver: queries answer from the colliders' world shapes; PhysicsWorld.cs runs the fixed step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2,
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2,
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
        CollidedSides = 1,
        CollidedAbove = 2,
        CollidedBelow = 4,
    }

    public class Collider : UnityEngine.Component
    {
        private bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set { if (value != m_Enabled) { m_Enabled = value; EnabledChanged(); } }
        }
        internal virtual void EnabledChanged() { }
        public bool isTrigger { get; set; }

        // World axis-aligned bounds of the collider's shape (read-only in Unity; the setter is ignored).
        public UnityEngine.Bounds bounds
        {
            get { return WorldShape().WorldBounds(); }
            set { }
        }

        public UnityEngine.Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public bool Raycast(UnityEngine.Ray ray, out UnityEngine.RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = PMath.Normalize(ray.direction);
            if (PMath.Dot(dir, dir) < 0.5f || !PhysicsWorld.IsLive(this)) return false;
            Vector3 point, normal;
            float t = PMath.Cast(ray.origin, dir, 0f, WorldShape(), out point, out normal);
            if (t < 0f || t > maxDistance) return false;
            hitInfo = new RaycastHit(this, point, normal, t);
            return true;
        }

        // The shape in world space, from the transform's position, rotation and scale.
        internal virtual PhysicsShape WorldShape()
        {
            return PhysicsWorld.BoxShape(transform, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
        }
    }

    public class BoxCollider : UnityEngine.Collider
    {
        public UnityEngine.Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
        public UnityEngine.Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override PhysicsShape WorldShape()
        {
            return PhysicsWorld.BoxShape(transform, center, size);
        }
    }

    public class SphereCollider : UnityEngine.Collider
    {
        public UnityEngine.Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
        public float radius { get; set; } = 0.5f;

        internal override PhysicsShape WorldShape()
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = PhysicsWorld.AxisScales(transform, center);
            return PhysicsShape.Capsule(c, c, Math.Abs(radius) * PMath.MaxComp(s));
        }
    }

    public class CapsuleCollider : UnityEngine.Collider
    {
        public UnityEngine.Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
        public int direction { get; set; } = 1;
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;

        internal override PhysicsShape WorldShape()
        {
            int axis = direction < 0 || direction > 2 ? 1 : direction;
            Vector3 c = transform.TransformPoint(center);
            Vector3 axisVec = transform.TransformPoint(center + PMath.Unit(axis)) - c;
            return PhysicsWorld.CapsuleShape(c, axisVec, PhysicsWorld.AxisScales(transform, center), axis, radius, height);
        }
    }

    public class MeshCollider : UnityEngine.Collider
    {
        /// <summary>
        /// convex is stored, but WorldShape below never reads it. In Unity, a convex mesh collider
        /// collides as the mesh's convex hull and a non-convex one as its triangles.
        /// </summary>
        public bool convex { get; set; }

        // A mesh collider stands as the box of its mesh's bounds (the MeshFilter's mesh), else a unit box.
        internal override PhysicsShape WorldShape()
        {
            Vector3 centre, size;
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? (filter.sharedMesh != null ? filter.sharedMesh : filter.mesh) : null;
            if (!PhysicsWorld.MeshBounds(mesh, out centre, out size))
            {
                centre = new Vector3(0f, 0f, 0f);
                size = new Vector3(1f, 1f, 1f);
            }
            return PhysicsWorld.BoxShape(transform, centre, size);
        }
    }

    public class CharacterController : UnityEngine.Collider
    {
        public UnityEngine.Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float slopeLimit { get; set; } = 45f;
        /// <summary>
        /// isGrounded, collisionFlags and velocity can be set by any caller in this stub. On
        /// Unity's CharacterController all three are read-only.
        /// </summary>
        public bool isGrounded { get; set; }
        public UnityEngine.CollisionFlags collisionFlags { get; set; }
        public UnityEngine.Vector3 velocity { get; set; }

        // Unity's controller keeps its own position (transforms are not auto-synced into physics): a transform
        // moved by a script while the controller is enabled is taken up at the next physics step or when it is
        // enabled again; until then Move starts from the controller's own position. (What the host sets between
        // frames is taken up at the frame's start.)
        internal bool hasSimPosition;
        internal UnityEngine.Vector3 simPosition;
        internal override void EnabledChanged() { hasSimPosition = false; }

        // Moves by the vector, stopping (and sliding) against solid colliders in the way; sets isGrounded,
        // collisionFlags and velocity.
        public UnityEngine.CollisionFlags Move(UnityEngine.Vector3 motion)
        {
            return PhysicsWorld.MoveController(this, motion);
        }

        // The capsule stays upright (world Y) whatever the rotation, as Unity's controller does.
        internal override PhysicsShape WorldShape()
        {
            Vector3 c = transform.TransformPoint(center);
            return PhysicsWorld.CapsuleShape(c, new Vector3(0f, 1f, 0f), PhysicsWorld.AxisScales(transform, center), 1, radius, height);
        }
    }

    public struct SoftJointLimit
    {
        public float bounciness { get; set; }
        public float limit { get; set; }
    }

    public class Joint : UnityEngine.Component
    {
        public UnityEngine.Rigidbody connectedBody { get; set; }
        public bool enablePreprocessing { get; set; } = true;
    }

    public class CharacterJoint : UnityEngine.Joint
    {
        public bool enableProjection { get; set; }
        public UnityEngine.SoftJointLimit highTwistLimit { get; set; }
        public UnityEngine.SoftJointLimit lowTwistLimit { get; set; }
        public UnityEngine.SoftJointLimit swing1Limit { get; set; }
        public UnityEngine.SoftJointLimit swing2Limit { get; set; }
        public UnityEngine.Vector3 swingAxis { get; set; } = new Vector3(0f, 1f, 0f);
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
        }

        public UnityEngine.Vector3 normal { get; set; }
        public UnityEngine.Vector3 point { get; set; }
        public UnityEngine.Collider thisCollider { get; set; }
        public UnityEngine.Collider otherCollider { get; set; }
    }

    // What OnCollisionEnter/Stay receive: the other collider and its body, seen from the receiver.
    public class Collision
    {
        private Transform _transform;

        public UnityEngine.Collider collider { get; set; }
        public UnityEngine.Rigidbody rigidbody { get; set; }
        public UnityEngine.ContactPoint[] contacts { get; set; } = new ContactPoint[0];
        public UnityEngine.Vector3 relativeVelocity { get; set; }

        public UnityEngine.Transform transform
        {
            get
            {
                if (_transform != null) return _transform;
                if (rigidbody != null) return rigidbody.transform;
                return collider != null ? collider.transform : null;
            }
            set { _transform = value; }
        }

        public UnityEngine.GameObject gameObject
        {
            get { Transform t = transform; return t != null ? t.gameObject : null; }
        }
    }

    public struct RaycastHit
    {
        private Collider _collider;
        private Transform _transform;

        public RaycastHit() { _collider = null; _transform = null; point = default; normal = default; distance = 0f; }

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            _collider = collider;
            _transform = null;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        /// <summary>
        /// collider and transform have setters in this stub. On Unity's RaycastHit both are
        /// read-only.
        /// </summary>
        public UnityEngine.Collider collider { get { return _collider; } set { _collider = value; } }
        public UnityEngine.Vector3 normal { get; set; }
        public UnityEngine.Vector3 point { get; set; }
        public float distance { get; set; }
        public UnityEngine.Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }

        // Unity: the transform of the rigidbody that was hit, else of the collider.
        public UnityEngine.Transform transform
        {
            get
            {
                if (_transform != null) return _transform;
                if (_collider == null) return null;
                Rigidbody rb = _collider.attachedRigidbody;
                return rb != null ? rb.transform : _collider.transform;
            }
            set { _transform = value; }
        }
    }

    public class Rigidbody : UnityEngine.Component
    {
        internal Vector3 pendingVelocity = new Vector3(0f, 0f, 0f);        // added at the next fixed step
        internal Vector3 pendingAcceleration = new Vector3(0f, 0f, 0f);    // times the fixed step
        internal Vector3 pendingAngularVelocity = new Vector3(0f, 0f, 0f);
        internal Vector3 pendingAngularAcceleration = new Vector3(0f, 0f, 0f);
        internal Vector3 impactVelocity = new Vector3(0f, 0f, 0f);          // velocity this step before landing
        private bool _isKinematic;

        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public UnityEngine.RigidbodyConstraints constraints { get; set; }
        public UnityEngine.Vector3 velocity { get; set; }
        public UnityEngine.Vector3 angularVelocity { get; set; }

        public bool isKinematic
        {
            get { return _isKinematic; }
            set { _isKinematic = value; if (value) ClearPending(); }
        }

        /// <summary>
        /// Setting position or rotation moves the transform at once in this stub. In Unity the
        /// Rigidbody setters change the body, and the transform follows after the next physics
        /// step.
        /// </summary>
        public UnityEngine.Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public UnityEngine.Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>
        /// MovePosition and MoveRotation set the transform at once here. Unity applies them during
        /// the next physics step.
        /// </summary>
        public void MovePosition(UnityEngine.Vector3 position) { transform.position = position; }
        public void MoveRotation(UnityEngine.Quaternion rot) { transform.rotation = rot; }

        public void AddForce(UnityEngine.Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

        public void AddForce(UnityEngine.Vector3 force, UnityEngine.ForceMode mode)
        {
            if (_isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration = pendingAcceleration + force * (1f / m); break;
                case ForceMode.Acceleration: pendingAcceleration = pendingAcceleration + force; break;
                case ForceMode.Impulse: pendingVelocity = pendingVelocity + force * (1f / m); break;
                case ForceMode.VelocityChange: pendingVelocity = pendingVelocity + force; break;
            }
        }

        public void AddExplosionForce(float explosionForce, UnityEngine.Vector3 explosionPosition, float explosionRadius)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        }

        // Pushes away from the explosion, fading linearly to nothing at the radius (full force when radius is 0).
        void AddExplosionForce(float explosionForce, UnityEngine.Vector3 explosionPosition, float explosionRadius, float upwardsModifier, UnityEngine.ForceMode mode)
        {
            Vector3 centre = transform.position;
            Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 d = centre - from;
            float dist = PMath.Length(d);
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float magnitude = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            Vector3 dir = dist > 1e-6f ? d * (1f / dist) : new Vector3(0f, 1f, 0f);
            AddForce(dir * magnitude, mode);
        }

        public void AddTorque(UnityEngine.Vector3 torque) { AddTorque(torque, ForceMode.Force); }

        /// <summary>
        /// In the Force and Impulse modes this stub divides the torque by mass. Unity divides
        /// torque by the body's inertia tensor, so there the turn rate also depends on the
        /// colliders' shape and size.
        /// </summary>
        void AddTorque(UnityEngine.Vector3 torque, UnityEngine.ForceMode mode)
        {
            if (_isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: pendingAngularAcceleration = pendingAngularAcceleration + torque * (1f / m); break;
                case ForceMode.Acceleration: pendingAngularAcceleration = pendingAngularAcceleration + torque; break;
                case ForceMode.Impulse: pendingAngularVelocity = pendingAngularVelocity + torque * (1f / m); break;
                case ForceMode.VelocityChange: pendingAngularVelocity = pendingAngularVelocity + torque; break;
            }
        }

        public void AddRelativeTorque(UnityEngine.Vector3 torque) { AddTorque(transform.rotation * torque, ForceMode.Force); }

        /// <summary>
        /// Does nothing here, as this stub keeps no center of mass. Unity recomputes the center of
        /// mass from the attached colliders.
        /// </summary>
        public void ResetCenterOfMass() { }

        internal void ClearPending()
        {
            pendingVelocity = new Vector3(0f, 0f, 0f);
            pendingAcceleration = new Vector3(0f, 0f, 0f);
            pendingAngularVelocity = new Vector3(0f, 0f, 0f);
            pendingAngularAcceleration = new Vector3(0f, 0f, 0f);
        }
    }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static UnityEngine.Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        public static void IgnoreCollision(UnityEngine.Collider collider1, UnityEngine.Collider collider2) { PhysicsWorld.SetIgnore(collider1, collider2, true); }

        // ---- Raycast ----
        public static bool Raycast(UnityEngine.Ray ray, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }
        public static bool Raycast(UnityEngine.Ray ray, out UnityEngine.RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }
        public static bool Raycast(UnityEngine.Ray ray, out UnityEngine.RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }
        public static bool Raycast(UnityEngine.Vector3 origin, UnityEngine.Vector3 direction, out UnityEngine.RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }
        public static bool Raycast(UnityEngine.Vector3 origin, UnityEngine.Vector3 direction, out UnityEngine.RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }
        public static bool Raycast(UnityEngine.Vector3 origin, UnityEngine.Vector3 direction, out UnityEngine.RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }
        public static bool Raycast(UnityEngine.Vector3 origin, UnityEngine.Vector3 direction, out UnityEngine.RaycastHit hitInfo, float maxDistance, int layerMask, UnityEngine.QueryTriggerInteraction queryTriggerInteraction)
        {
            return PhysicsWorld.CastFirst(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static UnityEngine.RaycastHit[] RaycastAll(UnityEngine.Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, UnityEngine.QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.CastAll(ray.origin, ray.direction, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }
        public static UnityEngine.RaycastHit[] RaycastAll(UnityEngine.Vector3 origin, UnityEngine.Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, UnityEngine.QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.CastAll(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        // ---- Linecast ----
        public static bool Linecast(UnityEngine.Vector3 start, UnityEngine.Vector3 end)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }
        public static bool Linecast(UnityEngine.Vector3 start, UnityEngine.Vector3 end, int layerMask)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask, QueryTriggerInteraction.UseGlobal);
        }
        static bool Linecast(UnityEngine.Vector3 start, UnityEngine.Vector3 end, out UnityEngine.RaycastHit hitInfo, int layerMask, UnityEngine.QueryTriggerInteraction queryTriggerInteraction)
        {
            Vector3 d = end - start;
            return PhysicsWorld.CastFirst(start, d, 0f, PMath.Length(d), layerMask, queryTriggerInteraction, out hitInfo);
        }

        // ---- SphereCast ----
        public static bool SphereCast(UnityEngine.Ray ray, float radius, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return PhysicsWorld.CastFirst(ray.origin, ray.direction, radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal, out hit);
        }
        public static bool SphereCast(UnityEngine.Vector3 origin, float radius, UnityEngine.Vector3 direction, out UnityEngine.RaycastHit hitInfo, float maxDistance)
        {
            return SphereCast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }
        public static bool SphereCast(UnityEngine.Vector3 origin, float radius, UnityEngine.Vector3 direction, out UnityEngine.RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(origin, radius, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }
        public static bool SphereCast(UnityEngine.Vector3 origin, float radius, UnityEngine.Vector3 direction, out UnityEngine.RaycastHit hitInfo, float maxDistance, int layerMask, UnityEngine.QueryTriggerInteraction queryTriggerInteraction)
        {
            return PhysicsWorld.CastFirst(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static UnityEngine.RaycastHit[] SphereCastAll(UnityEngine.Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, UnityEngine.QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.CastAll(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }
        public static UnityEngine.RaycastHit[] SphereCastAll(UnityEngine.Vector3 origin, float radius, UnityEngine.Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, UnityEngine.QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.CastAll(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        // ---- Overlaps ----
        public static UnityEngine.Collider[] OverlapSphere(UnityEngine.Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, AllLayers, QueryTriggerInteraction.UseGlobal);
        }
        public static UnityEngine.Collider[] OverlapSphere(UnityEngine.Vector3 position, float radius, int layerMask)
        {
            return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal);
        }
        public static UnityEngine.Collider[] OverlapSphere(UnityEngine.Vector3 position, float radius, int layerMask, UnityEngine.QueryTriggerInteraction queryTriggerInteraction)
        {
            return PhysicsWorld.OverlapSphere(position, radius, layerMask, queryTriggerInteraction).ToArray();
        }

        public static bool CheckSphere(UnityEngine.Vector3 position, float radius, int layerMask = DefaultRaycastLayers, UnityEngine.QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return PhysicsWorld.OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Count > 0;
        }
    }
}
