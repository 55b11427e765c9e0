// Stand-in for Unity's UnityEngine.GeometryUtility: real camera frustum planes and plane/box culling tests.
using System;

namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Six inward-facing planes (left, right, bottom, top, near, far) of a perspective camera.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position;
            Quaternion q = t.rotation;
            Vector3 f = q * Vector3.forward;
            Vector3 u = q * Vector3.up;
            Vector3 r = q * Vector3.right;
            float fov = camera.fieldOfView > 0f ? camera.fieldOfView : 60f;
            float aspect = camera.aspect > 0f ? camera.aspect : 16f / 9f;
            float near = camera.nearClipPlane;
            float far = camera.farClipPlane > near ? camera.farClipPlane : near + 1000f;
            float halfV = (float)Math.Tan(fov * 0.5f * Mathf.Deg2Rad);
            float halfH = halfV * aspect;
            return new Plane[]
            {
                new Plane(r + f * halfH, p),
                new Plane(-r + f * halfH, p),
                new Plane(u + f * halfV, p),
                new Plane(-u + f * halfV, p),
                new Plane(f, p + f * near),
                new Plane(-f, p + f * far),
            };
        }

        // False when the box lies wholly on the outer side of any plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center;
            Vector3 e = bounds.extents;
            for (int i = 0; i < planes.Length; i++)
            {
                Vector3 n = planes[i].normal;
                float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
                if (Vector3.Dot(n, c) + planes[i].distance + reach < 0f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
