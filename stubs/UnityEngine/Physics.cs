// Stand-in for Unity's UnityEngine.Physics (with RaycastHit, Collision, ForceMode): rays, casts and overlap queries test the colliders' world bounds (a terrain's ground is flat), triggers included.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return Object.IsNull(m_Collider) ? null : m_Collider.transform; } }
    }

    public class Collision
    {
        internal Collider m_Collider;

        public GameObject gameObject { get { return Object.IsNull(m_Collider) ? null : m_Collider.gameObject; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(origin, direction, Vector3.zero, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.Origin, ray.Direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, Vector3.zero, maxDistance, layerMask).ToArray();
        }

        // The capsule is swept as the box around it; a collider it overlaps at the start is hit at distance 0.
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Bounds capsule = CapsuleBounds(point1, point2, radius);
            return Cast(capsule.center, direction, capsule.extents, maxDistance, layerMask).ToArray();
        }

        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
        {
            Bounds capsule = CapsuleBounds(start, end, radius);
            foreach (Collider collider in Triggers.LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.bounds.Intersects(capsule))
                {
                    return true;
                }
            }
            return false;
        }

        private static Bounds CapsuleBounds(Vector3 point1, Vector3 point2, float radius)
        {
            Bounds b = new Bounds(point1, Vector3.zero);
            b.Encapsulate(point2);
            b.extents += new Vector3(radius, radius, radius);
            return b;
        }

        // The colliders on layerMask that a box of the given half size (none for a ray) meets moving
        // from origin along direction within maxDistance, nearest first. A ray that starts inside a
        // collider's bounds does not hit it; a swept box that starts overlapping one hits it at 0.
        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, Vector3 extents, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
            {
                return hits;
            }
            bool swept = extents != Vector3.zero;
            foreach (Collider collider in Triggers.LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Bounds b = collider.bounds;
                b.extents += extents;
                if (b.Contains(origin))
                {
                    if (swept)
                    {
                        hits.Add(new RaycastHit { m_Collider = collider, normal = -dir, distance = 0f });
                    }
                    continue;
                }
                float distance;
                Vector3 normal;
                if (Enter(b, origin, dir, out distance, out normal) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit { m_Collider = collider, point = origin + dir * distance - Vector3.Scale(normal, extents), normal = normal, distance = distance });
                }
            }
            // Sorting puts every cast's results nearest first here, unlike Unity, where the order
            // of RaycastAll and CapsuleCastAll results is undefined.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Where a ray from outside enters the box (the slab test) and the normal of the face it enters by.
        private static bool Enter(Bounds b, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] min = { b.min.x, b.min.y, b.min.z };
            float[] max = { b.max.x, b.max.y, b.max.z };
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            int nearAxis = 0;
            distance = 0f;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Mathf.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < min[axis] || o[axis] > max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - o[axis]) / d[axis];
                float t2 = (max[axis] - o[axis]) / d[axis];
                if (Mathf.Min(t1, t2) > near)
                {
                    near = Mathf.Min(t1, t2);
                    nearAxis = axis;
                }
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            float[] n = { 0f, 0f, 0f };
            n[nearAxis] = d[nearAxis] > 0f ? -1f : 1f;
            normal = new Vector3(n[0], n[1], n[2]);
            distance = near;
            return near <= far && near >= 0f;
        }

        // The enabled colliders of active objects on layerMask whose world bounds reach into the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            System.Collections.Generic.List<Collider> hits = new System.Collections.Generic.List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0 && collider.bounds.SqrDistance(position) <= radius * radius)
                {
                    hits.Add(collider);
                }
            }
            return hits.ToArray();
        }
    }
}
