using UnityEngine;

namespace Sellaro.FootstepPro
{
    [AddComponentMenu("FootprintSystem/Standard Controller")]
    public class StandardController : IFootstepController
    {
        /// <summary>
        /// The callback everytime a foot hits the ground
        /// </summary>
        /// <param name="hitInfo">The ray from foot to ground</param>
        /// <param name="foot">The foot info</param>
        public override void Callback(RaycastHit hitInfo, FootInfo foot)
        {
            // locate what prefab should be used given the surface and foot information
            SurfaceType surfaceType = GetSurfaceType(hitInfo);
            // Surfaces whose type disallows footprints stop here, before any prefab lookup or
            // placement work is done.
            if (!surfaceType.AllowsFootprints) return;
            GameObject prefab = GetPrefab(surfaceType, foot);

            // if there's no prefab then return
            if (prefab == null) return;

            // Position and rotation come from the hit point and foot, so the print lies on the
            // struck surface; the spawned object is not kept or tracked.
            Vector3 position = GetStandardPosition(hitInfo);
            Quaternion rotation = GetStandardRotation(hitInfo, foot);
            GameObject go = Instantiate(prefab, position, rotation);
        }
    }
}
