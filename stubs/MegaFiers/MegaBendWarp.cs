// Stand-in for MegaFiers' MegaBendWarp: the rod-bend warp settings (angle, direction, region) held as values.
using UnityEngine;

public class MegaBendWarp : MonoBehaviour
{
    public bool Enabled = true;
    public bool DisplayGizmo = true;
    public float Length = 1.0f;
    public float angle;
    public float dir;
    public bool doRegion;
    public float from;
}
