// Stand-in for UFPS's vp_FPInput: reads the game's move and look axes (Rewired) each frame and walks the controller and turns the body and the camera; input permission and mouse-look settings held.
using UnityEngine;

public class vp_FPInput : MonoBehaviour
{
    public bool AllowGameplayInput = true;
    public Vector2 MouseLookSensitivity = new Vector2(5f, 5f);
    public bool MouseLookInvert;

    bool run;
    bool driven;
    vp_FPController controller;
    vp_FPCamera fpCamera;

    // The run input, read for this frame's step (the game calls it when running is allowed).
    public void InputRun()
    {
        run = Input().GetButton("RUN");
    }

    // One frame of walking and looking, called by the game's player each frame it may walk.
    public void MakeUpdate()
    {
        driven = true;
        Step();
    }

    // Where no game script drives the input (a body without the angler), it drives itself.
    void Update()
    {
        if (!driven)
        {
            Step();
        }
    }

    void Step()
    {
        if (controller == null)
        {
            controller = GetComponent<vp_FPController>();
            fpCamera = GetComponentInChildren<vp_FPCamera>(true);
        }
        Rewired.Player input = Input();
        bool running = run;
        run = false;
        if (controller == null)
        {
            return;
        }
        if (!AllowGameplayInput)
        {
            controller.Move(Vector2.zero, false);
            return;
        }
        controller.Move(new Vector2(input.GetAxis("MOVE_HORIZONTAL"), input.GetAxis("MOVE_VERTICAL")), running);
        if (fpCamera != null && !fpCamera.freezeInput)
        {
            float yaw = input.GetAxis("LOOK_HORIZONTAL") * MouseLookSensitivity.x;
            float pitch = input.GetAxis("LOOK_VERTICAL") * MouseLookSensitivity.y * (MouseLookInvert ? 1f : -1f);
            if (yaw != 0f || pitch != 0f)
            {
                transform.rotation = Quaternion.Euler(0f, yaw, 0f) * transform.rotation;
                fpCamera.Look(pitch);
            }
        }
    }

    static Rewired.Player Input()
    {
        return Rewired.ReInput.players.GetPlayer(0);
    }
}
