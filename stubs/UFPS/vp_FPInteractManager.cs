// Stand-in for UFPS's vp_FPInteractManager: each frame a ray from the player's camera finds the vp_Interactable looked at within its InteractDistance and keeps it told (UpdateSeeing); the INTERACT input uses it (TryInteract).
using UnityEngine;

public class vp_FPInteractManager : MonoBehaviour
{
    // The farthest the ray looks; each interactable has its own, shorter, distance.
    const float MaxDistance = 25f;

    vp_Interactable seen;
    vp_FPCamera fpCamera;

    void Update()
    {
        if (fpCamera == null)
        {
            fpCamera = GetComponentInChildren<vp_FPCamera>();
        }
        vp_Interactable now = fpCamera != null ? Find(fpCamera.transform) : null;
        if (seen != now)
        {
            if (seen != null)
            {
                seen.UpdateSeeing(false);
            }
            seen = now;
            if (seen != null)
            {
                seen.UpdateSeeing(true);
            }
        }
        if (seen != null && Rewired.ReInput.players.GetPlayer(0).GetButtonDown("INTERACT"))
        {
            seen.TryInteract(GetComponent<vp_PlayerEventHandler>());
        }
    }

    void OnDisable()
    {
        if (seen != null)
        {
            seen.UpdateSeeing(false);
            seen = null;
        }
    }

    // The first thing the camera looks at, not the player's own parts: an enabled interactable
    // within its distance, else nothing.
    vp_Interactable Find(Transform eye)
    {
        foreach (RaycastHit hit in Physics.RaycastAll(eye.position, eye.forward, MaxDistance))
        {
            if (hit.collider.GetComponentInParent<vp_FPInteractManager>() == this)
            {
                continue;
            }
            vp_Interactable interactable = hit.collider.GetComponent<vp_Interactable>();
            if (interactable != null && interactable.enabled && hit.distance <= interactable.InteractDistance)
            {
                return interactable;
            }
            return null;
        }
        return null;
    }
}
