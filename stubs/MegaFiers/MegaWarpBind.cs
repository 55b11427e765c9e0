// Stand-in for MegaFiers' MegaWarpBind: binds a mesh to a warp object; holds the bound warp object.
using UnityEngine;

public class MegaWarpBind : MonoBehaviour
{
    public bool DisplayGizmo = true;
    public GameObject warpObject;

    public void SetTarget(GameObject target)
    {
        warpObject = target;
    }
}
