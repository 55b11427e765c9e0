// Stand-in for UFPS's vp_FPCamera: camera offset and input freeze held; Refresh places the camera at its offset; the look pitches it up and down; while the player walks the camera bobs up and down by its bob amplitude.
using UnityEngine;

public class vp_FPCamera : MonoBehaviour
{
    public Vector3 PositionOffset = new Vector3(0f, 1.75f, 0.1f);
    // The bob's reach: y up and down in metres (the other axes are not simulated); zero keeps the camera still.
    public Vector4 BobAmplitude = Vector4.zero;
    public bool freezeInput;

    const float PitchLimit = 80f;
    // Bob cycles a second while walking.
    const float BobRate = 2f;

    vp_FPController controller;
    Vector3 lastPosition;
    float bobTime;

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

    // While the player walks (his controller moved him this frame) the camera bobs about its
    // offset; when he stops it is back at the offset.
    void LateUpdate()
    {
        if (controller == null)
        {
            controller = GetComponentInParent<vp_FPController>();
            if (controller == null)
            {
                return;
            }
            lastPosition = controller.transform.position;
        }
        bool walking = controller.Velocity != Vector3.zero && controller.transform.position != lastPosition && BobAmplitude != Vector4.zero;
        lastPosition = controller.transform.position;
        if (!walking && bobTime == 0f)
        {
            return;
        }
        bobTime = walking ? bobTime + Time.deltaTime : 0f;
        transform.localPosition = PositionOffset + Vector3.up * BobAmplitude.y * Mathf.Sin(bobTime * BobRate * 2f * Mathf.PI);
    }
}
