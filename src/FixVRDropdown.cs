/*
 * When VR is off, strips the OVRRaycaster and Canvas from this object as soon as it is enabled, so
 * the dropdown falls back to the parent canvas.
 */
using UnityEngine;

public class FixVRDropdown : MonoBehaviour
{
    void OnEnable()
    {
        if (VRManager.IsVROn())
        {
            return;
        }

        // The raycaster goes first because it requires a Canvas on the same object, which blocks
        // removing the Canvas while it exists.
        var ovrRaycaster = GetComponent<OVRRaycaster>();
        if (ovrRaycaster)
        {
            DestroyImmediate(ovrRaycaster);
        }

        var canvas = GetComponent<Canvas>();
        if (canvas)
        {
            DestroyImmediate(canvas);
        }        
    }
}
