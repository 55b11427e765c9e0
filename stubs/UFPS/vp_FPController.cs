// Stand-in for UFPS's vp_FPController: motor settings are holders; SetPosition moves the transform, Stop clears the velocity, SetState presets are no-ops.
using UnityEngine;

public class vp_FPController : MonoBehaviour
{
    public float MotorAcceleration = 0.18f;
    public float PhysicsSlopeSlidiness = 0.15f;
    public bool AllowMoveInput = true;

    Vector3 velocity;

    public Vector3 Velocity
    {
        get { return velocity; }
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void Stop()
    {
        velocity = Vector3.zero;
    }

    // UFPS presets (e.g. "Stop") tune the motor, which is not simulated headless.
    public void SetState(string state, bool enabled)
    {
    }
}
