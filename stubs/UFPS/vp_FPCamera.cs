// Stand-in for UFPS's vp_FPCamera: camera offset and input freeze are holders; Refresh places the camera at its offset.
using UnityEngine;

public class vp_FPCamera : MonoBehaviour
{
    public Vector3 PositionOffset = new Vector3(0f, 1.75f, 0.1f);
    public bool freezeInput;

    public void Refresh()
    {
        transform.localPosition = PositionOffset;
    }
}
