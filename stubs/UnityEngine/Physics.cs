// Stand-in for the Unity engine (not Unity's code): colliders, character controller, the
// physics queries and the navigation agent. There is no simulation: queries test the
// colliders' bounds (a box around each collider's position), and an agent walks straight
// to its destination at its speed, one step a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Bounds here are a box around the transformed center, sized by scale and not turned with the
    /// transform, unlike Unity, whose bounds enclose the rotated shape.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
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
            hit = new RaycastHit { collider = this, distance = t };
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
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 velocity { get; private set; }
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Extents { get { return Vector3.Scale(transform.lossyScale, new Vector3(radius, height / 2f, radius)); } }
        /// <summary>Moves by speed (units a second) over this frame, ignoring its y, as on flat ground.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            // Nothing blocks the move, no gravity applies and it always reports grounded, unlike
            // Unity's SimpleMove.
            velocity = new Vector3(speed.x, 0f, speed.z);
            transform.position += velocity * Time.deltaTime;
            return true;
        }
    }
    public class BoxCollider2D : Behaviour
    {
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);
        }

        internal static bool Intersect(Bounds b, Ray ray, out float t)
        {
            // tmin starts at 0, so a ray starting inside a box hits it at distance 0; Unity's
            // raycasts miss such colliders.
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
            // Sorted nearest first, which Unity's RaycastAll does not promise.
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
        /// <summary>The colliders within radius of the segment swept from point1/point2 along direction.</summary>
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // Only a sphere at the capsule's midpoint is swept, and an infinite distance sweeps
            // 1000 units, unlike Unity.
            Vector3 start = (point1 + point2) * 0.5f, dir = direction.normalized;
            float len = float.IsInfinity(distance) ? 1000f : distance;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 p = c.bounds.center;
                float along = Mathf.Clamp(Vector3.Dot(p - start, dir), 0f, len);
                Vector3 nearest = start + dir * along;
                if ((c.ClosestPointOnBounds(nearest) - nearest).sqrMagnitude <= radius * radius)
                    hits.Add(new RaycastHit { collider = c, distance = along });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public class NavMeshPath
    {
    }

    public static class NavMesh
    {
        static readonly List<string> s_Layers = new List<string> { "Default", "Not Walkable", "Jump" };
        public static int GetNavMeshLayerFromName(string layerName)
        {
            int i = s_Layers.IndexOf(layerName);
            // An unknown name gets a new index here, where Unity gives -1.
            if (i < 0) { s_Layers.Add(layerName); i = s_Layers.Count - 1; }
            return i;
        }
        public static bool CalculatePath(Vector3 source, Vector3 target, int passableMask, NavMeshPath path)
        {
            // Always succeeds and leaves the path empty, unlike Unity.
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
        public bool autoRepath = true;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public int walkableMask = -1;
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
        public Vector3 pathEndPosition { get { return m_HasPath ? m_Destination : transform.position; } }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(Flat(transform.position), Flat(m_Destination)) : 0f; } }
        public void Stop() { m_Stopped = true; }
        public void Stop(bool stopUpdates) { Stop(); }
        public void Resume() { m_Stopped = false; }
        public void ResetPath() { m_HasPath = false; }
        public void Move(Vector3 offset) { transform.position += offset; }
        public bool CalculatePath(Vector3 target, NavMeshPath p) { return NavMesh.CalculatePath(transform.position, target, walkableMask, p); }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        void Update()
        {
            if (!m_HasPath || m_Stopped) return;
            Vector3 to = Flat(m_Destination) - Flat(transform.position);
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.01f)) return;
            float step = Mathf.Min(speed * Time.deltaTime, dist - Mathf.Max(stoppingDistance - 0.001f, 0f));
            if (updatePosition) transform.position += to / dist * step;
            // Acceleration and angularSpeed are ignored: the agent goes at full speed at once and
            // faces its heading at once.
            if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
