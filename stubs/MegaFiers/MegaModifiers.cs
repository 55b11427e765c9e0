// Stand-in for MegaFiers' MegaModifiers/MegaModifyObject: the mesh-deformer stack settings of a rod part (nothing is deformed headless).
using UnityEngine;

public class MegaModifiers : MonoBehaviour
{
    public static bool ThreadingOn;

    public bool Enabled = true;
    public bool recalcnorms = true;
    public bool DrawGizmos = true;
}

public class MegaModifyObject : MegaModifiers
{
}
