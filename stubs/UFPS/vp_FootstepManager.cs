// Stand-in for UFPS's vp_FootstepManager and vp_SurfaceIdentifier: surface-type lists as holders; terrain texture lookup without splat data.
using System.Collections.Generic;
using UnityEngine;

public class vp_FootstepManager : MonoBehaviour
{
    [System.Serializable]
    public class vp_SurfaceTypes
    {
        public string SurfaceName = string.Empty;
        public List<Texture> Textures = new List<Texture>();
    }

    public List<vp_SurfaceTypes> SurfaceTypes = new List<vp_SurfaceTypes>();

    // The stand-in terrain keeps no splat weights, so its first texture counts as the dominant one.
    public static int GetMainTerrainTexture(Vector3 worldPos, Terrain terrain)
    {
        return 0;
    }
}

public class vp_SurfaceIdentifier : MonoBehaviour
{
}
