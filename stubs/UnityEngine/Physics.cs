// Stand-in for the Unity engine (not Unity's code): colliders, character controller, the
// physics queries and the navigation agent. There is no simulation: queries test the
// colliders' bounds (a box around each collider's position), and an agent walks straight
// to its destination at its speed, one step a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        internal virtual Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, Vector3.one) * 0.5f; } }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        public Bounds bounds { get { return new Bounds(transform.TransformPoint(Center), Extents * 2f); } }
        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Bounds b = bounds;
            return Vector3.Max(b.min, Vector3.Min(b.max, p));
        }
        public bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            float t;
            if (!Physics.Intersect(bounds, ray, out t) || t > distance) return false;
            hit = new RaycastHit { collider = this, distance = t, point = ray.GetPoint(t), normal = -ray.direction };
            return true;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, size) * 0.5f; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Extents { get { return transform.lossyScale * radius; } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, new Vector3(radius, height / 2f, radius)); } }
    }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public float slopeLimit = 45f;
        public float stepOffset = 0.3f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get { return true; } }
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, new Vector3(radius, height / 2f, radius)); } }
        /// <summary>Moves by speed (units a second) over this frame, ignoring its y, as on flat ground.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            velocity = new Vector3(speed.x, 0f, speed.z);
            transform.position += velocity * Time.deltaTime;
            return true;
        }
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.Below;
        }
    }
    public class BoxCollider2D : Behaviour
    {
        public Vector2 center;
        public Vector2 size = Vector2.one;
        public bool isTrigger;
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;
        public bool detectCollisions = true;
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.deltaTime / mass; }
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public void Sleep() { velocity = Vector3.zero; }
        public void WakeUp() { }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider, otherCollider;
    }
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        /// <summary>The layer of a name; a name not seen before gets the next free layer.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = s_Names.IndexOf(layerName);
            if (i < 0 && s_Names.Count < 32) { s_Names.Add(layerName); i = s_Names.Count - 1; }
            return i;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Count ? s_Names[layer] : ""; }
        public static int GetMask(params string[] names) { int m = 0; foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);
        }

        internal static bool Intersect(Bounds b, Ray ray, out float t)
        {
            float tmin = 0f, tmax = float.MaxValue;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => (c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit h;
                if (c.Raycast(ray, out h, distance)) hits.Add(h);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), distance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Raycast(new Ray(origin, direction), out h, distance, layerMask);
        }
        /// <summary>The colliders within radius of the segment swept from point1/point2 along direction.</summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 start = (point1 + point2) * 0.5f, dir = direction.normalized;
            float len = float.IsInfinity(distance) ? 1000f : distance;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 p = c.bounds.center;
                float along = Mathf.Clamp(Vector3.Dot(p - start, dir), 0f, len);
                Vector3 nearest = start + dir * along;
                if ((c.ClosestPointOnBounds(nearest) - nearest).sqrMagnitude <= radius * radius)
                    hits.Add(new RaycastHit { collider = c, distance = along, point = nearest, normal = -dir });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static void IgnoreCollision(Collider a, Collider b) { }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
        public static void IgnoreLayerCollision(int a, int b, bool ignore) { }
    }

    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
        public NavMeshPathStatus status;
        public void ClearCorners() { corners = new Vector3[0]; }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }

    public static class NavMesh
    {
        static readonly List<string> s_Layers = new List<string> { "Default", "Not Walkable", "Jump" };
        public static int GetNavMeshLayerFromName(string layerName)
        {
            int i = s_Layers.IndexOf(layerName);
            if (i < 0) { s_Layers.Add(layerName); i = s_Layers.Count - 1; }
            return i;
        }
        public static bool CalculatePath(Vector3 source, Vector3 target, int passableMask, NavMeshPath path)
        {
            path.corners = new[] { source, target };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            return true;
        }
    }

    /// <summary>Walks straight to its destination at its speed, one step each frame, and stops just
    /// inside its stopping distance (as the engine's agent does), so remainingDistance &lt;= stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public bool autoBraking = true;
        public bool autoRepath = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public int walkableMask = -1;
        public int avoidancePriority = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        bool m_HasPath, m_Stopped;
        Vector3 m_Destination;

        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            m_Stopped = false;
            return true;
        }
        public bool hasPath { get { return m_HasPath; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return true; } }
        public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public NavMeshPath path { get { var p = new NavMeshPath(); NavMesh.CalculatePath(transform.position, m_Destination, walkableMask, p); return p; } set { } }
        public Vector3 nextPosition { get { return transform.position; } set { } }
        public Vector3 steeringTarget { get { return m_Destination; } }
        public Vector3 pathEndPosition { get { return m_HasPath ? m_Destination : transform.position; } }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(Flat(transform.position), Flat(m_Destination)) : 0f; } }
        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity { get { return velocity; } }
        public void Stop() { m_Stopped = true; velocity = Vector3.zero; }
        public void Stop(bool stopUpdates) { Stop(); }
        public void Resume() { m_Stopped = false; }
        public void ResetPath() { m_HasPath = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool CalculatePath(Vector3 target, NavMeshPath p) { return NavMesh.CalculatePath(transform.position, target, walkableMask, p); }
        public void SetLayerCost(int layer, float cost) { }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        void Update()
        {
            if (!m_HasPath || m_Stopped) return;
            Vector3 to = Flat(m_Destination) - Flat(transform.position);
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.01f)) { velocity = Vector3.zero; return; }
            float step = Mathf.Min(speed * Time.deltaTime, dist - Mathf.Max(stoppingDistance - 0.001f, 0f));
            velocity = to / dist * speed;
            if (updatePosition) transform.position += to / dist * step;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
