// Stand-in for UFPS's vp_FPInput: input permission and mouse-look settings as holders; the per-frame input steps read nothing headless.
using UnityEngine;

public class vp_FPInput : MonoBehaviour
{
    public bool AllowGameplayInput = true;
    public Vector2 MouseLookSensitivity = new Vector2(5f, 5f);
    public bool MouseLookInvert;

    // UFPS reads its own keyboard/mouse bindings here; the headless start drives the game through
    // Rewired actions instead, so there is nothing to read.
    public void InputRun()
    {
    }

    public void MakeUpdate()
    {
    }
}
