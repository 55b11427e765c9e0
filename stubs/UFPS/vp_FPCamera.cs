// Stand-in for UFPS's vp_FPCamera: camera offset and input freeze held; Refresh places the camera at its offset; the look pitches it up and down.
using UnityEngine;

public class vp_FPCamera : MonoBehaviour
{
    public Vector3 PositionOffset = new Vector3(0f, 1.75f, 0.1f);
    public bool freezeInput;

    const float PitchLimit = 80f;

    public void Refresh()
    {
        transform.localPosition = PositionOffset;
    }

    // Pitches the camera by degrees (down is positive), within the limits.
    internal void Look(float degrees)
    {
        float pitch = transform.localEulerAngles.x;
        if (pitch > 180f)
        {
            pitch -= 360f;
        }
        transform.localRotation = Quaternion.Euler(Mathf.Clamp(pitch + degrees, -PitchLimit, PitchLimit), 0f, 0f);
    }
}
