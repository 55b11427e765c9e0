// Stand-in for UFPS's vp_FPController: walks the player over the ground below him (a ray down), at a speed of its motor acceleration, while enabled; SetPosition moves the transform, Stop clears the velocity, SetState presets are no-ops.
using UnityEngine;

public class vp_FPController : MonoBehaviour
{
    public float MotorAcceleration = 0.18f;
    public float PhysicsSlopeSlidiness = 0.15f;
    public bool AllowMoveInput = true;

    // Metres a second for each unit of motor acceleration; running doubles it.
    const float SpeedPerAcceleration = 20f;
    const float RunFactor = 2f;
    // The highest step up onto ground, and how far below the feet ground is looked for.
    const float StepHeight = 0.5f;
    const float GroundSearch = 50f;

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

    // One frame's walk by the move input (x right, y forward), kept on the ground below: where
    // the ground ends (open water, a drop-off too high to step up) the player stays. A disabled
    // controller (the player in a boat) moves nothing.
    internal void Move(Vector2 input, bool run)
    {
        if (!enabled)
        {
            return;
        }
        Vector3 move = Vector3.zero;
        if (AllowMoveInput && input != Vector2.zero)
        {
            Vector3 forward = transform.forward;
            forward.y = 0f;
            Vector3 right = transform.right;
            right.y = 0f;
            move = (forward.normalized * input.y + right.normalized * input.x) * MotorAcceleration * SpeedPerAcceleration * (run ? RunFactor : 1f);
        }
        Vector3 target = transform.position + move * Time.deltaTime;
        float ground;
        if (!FindGround(target, out ground))
        {
            target = transform.position;
            move = Vector3.zero;
            if (!FindGround(target, out ground))
            {
                velocity = Vector3.zero;
                return;
            }
        }
        velocity = move;
        transform.position = new Vector3(target.x, ground, target.z);
    }

    // The top of the nearest solid collider under the point, not the player's own.
    bool FindGround(Vector3 point, out float height)
    {
        height = 0f;
        foreach (RaycastHit hit in Physics.RaycastAll(point + Vector3.up * StepHeight, Vector3.down, StepHeight + GroundSearch))
        {
            if (!hit.collider.isTrigger && hit.collider.GetComponentInParent<vp_FPController>() != this)
            {
                height = hit.point.y;
                return true;
            }
        }
        return false;
    }
}
