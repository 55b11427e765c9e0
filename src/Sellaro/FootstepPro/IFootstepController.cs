/*
 * Base class for the component that receives placed steps from Foot. Its Up vector sets the
 * raycast direction and trigger plane in Foot. Subclasses implement Callback and can use the
 * helpers to get the surface type, prefab, position and a rotation aligned to the surface.
 */
namespace Sellaro.FootstepPro
{
    using UnityEngine;
    [System.Serializable]
    public abstract class IFootstepController : MonoBehaviour
    {
        public Vector3 Up
        {
            get
            {
                return transform.up;
            }
        }

        public abstract void Callback(RaycastHit hitInfo, FootInfo footInfo);

        protected GameObject GetPrefab(SurfaceType surfaceType, FootInfo footInfo)
        {
            return footInfo.Data.GetPrefab(surfaceType);
        }

        protected SurfaceType GetSurfaceType(RaycastHit hitInfo)
        {
            // Assumes the collider has a Surface; the hits Foot passes in are already filtered to
            // such colliders.
            return hitInfo.collider.GetComponent<Surface>().Type;
        }

        protected Vector3 GetStandardPosition(RaycastHit hitInfo)
        {
            return hitInfo.point;
        }

        protected Quaternion GetStandardRotation(RaycastHit hitInfo, FootInfo footInfo)
        {
            var q1 = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
            var originalRotation = footInfo.Rotation.eulerAngles;
            var up = transform.up.normalized;
            // Each Euler component of the foot is scaled by the matching component of this
            // transform's up. Example: with up (0,1,0), only the foot's yaw survives, and q1 then
            // tilts it onto the surface normal.
            var q2 = Quaternion.Euler(new Vector3(originalRotation.x * up.x, originalRotation.y * up.y, originalRotation.z * up.z));
            return (q1) * q2;
        }

        protected float GetSurfaceDistance(RaycastHit hitInfo, FootInfo footInfo)
        {
            return Vector3.Distance(hitInfo.point, footInfo.Position);
        }

    }
}
