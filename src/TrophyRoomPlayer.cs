/*
 * Drives the trophy room player for both desktop and VR. Start finds the first-person input,
 * controller and camera components and the OVR player controller, hands the first-person ones to
 * the linked FishingPlayer, lifts VR cameras to the configured height and applies mouse settings.
 * Each frame it runs movement input, field of view and VR turning in that order. Enable fades the
 * VR screen out, switches the player's pointer and teleport on or off, runs callbacks while the
 * screen is black, then fades back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrophyRoomPlayer : MonoBehaviour
{
    [HideInInspector]
    public vp_FPInput ufpsInput;
    [HideInInspector]
    public vp_FPCamera ufpsCamera;
    [HideInInspector]
    public vp_FPController ufpsController;
    [HideInInspector]
    public OVRPlayerController ovrPlayerController;

    public FishingPlayer fishingPlayer;
    public Transform vrCameraParent;

    public GameObject vrTeleport;
    public GameObject vrPlayerController;
    public GameObject vrPointer;

    /// <summary>
    /// Extra seconds the screen stays black after the switch, on top of the fade time.
    /// </summary>
    public float fadedOutTime = 0.5f;

    private void Start()
    {
        ufpsInput = GetComponent<vp_FPInput>();
        ufpsController = GetComponent<vp_FPController>();
        ufpsCamera = GetComponentInChildren<vp_FPCamera>(true);

        ovrPlayerController = GetComponentInChildren<OVRPlayerController>(true);

        if (fishingPlayer)
        {
            fishingPlayer.ufpsInput = ufpsInput;
            fishingPlayer.ufpsController = ufpsController;
            fishingPlayer.ufpsCamera = ufpsCamera;

            if (VRManager.IsVROn())
            {
                ufpsCamera.transform.parent.localPosition = new Vector3(0, VRManager.Instance.cameraHeight, 0);
                ovrPlayerController.transform.localPosition = new Vector3(0, VRManager.Instance.cameraHeight, 0);
            }
        }
        if (GlobalSettings.Instance)
        {
            // Multiplies the inspector sensitivity by the saved setting, so it assumes Start runs
            // once per player.
            ufpsInput.MouseLookSensitivity *= GlobalSettings.Instance.playerSettings.mouseSensitivity;
            // Any negative saved value turns on inverted look; zero or positive leaves it off.
            ufpsInput.MouseLookInvert = GlobalSettings.Instance.playerSettings.invertYAxis < 0;
        }
    }

    private void OnDestroy()
    {
    }

    // Update is called once per frame
    void Update()
    {
        UpdateMovement();
        UpdateFOV();
        UpdateRotation();
        // Reset every frame so the first-person controller never slides the player on slopes.
        ufpsController.PhysicsSlopeSlidiness = 0.0f;
    }

    void UpdateMovement()
    {
        // On desktop, or in VR with controller walking, the first-person input is pumped by hand
        // here; other VR walk styles skip it.
        if (!VRManager.IsVROn() || VRManager.Instance.playerWalkStyle == VRManager.PlayerWalkStyle.CONTROLLER)
        {
            ufpsInput.InputRun();
            ufpsInput.MakeUpdate();
        }
    }

    void UpdateFOV()
    {
        if (GlobalSettings.Instance && !VRManager.IsVROn())
        {
            // Desktop only; in VR the field of view is left to the headset.
            ufpsCamera.GetComponent<Camera>().fieldOfView = GlobalSettings.Instance.renderSettings.fov;
        }
    }

    void UpdateRotation()
    {
        if (fishingPlayer && VRManager.IsVROn())
        {
            if (VRManager.Instance.playerRotateStyle == VRManager.PlayerRotateStyle.STEP)
            {
                // Step turning reacts to a button press or a thumbstick flick, turning left or
                // right by turnAngle at once.
                if (UtilitiesInput.GetButtonDown("VR_TURN_LEFT") || OVRInput.GetDown(OVRInput.Button.SecondaryThumbstickLeft, OVRInput.Controller.Gamepad) || UtilitiesInput.isRThumbstickLeft)
                {
                    Vector3 v = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - VRManager.Instance.turnAngle, transform.eulerAngles.z);
                    fishingPlayer.SetRotation(v);
                }
                else
                if (UtilitiesInput.GetButtonDown("VR_TURN_RIGHT") || OVRInput.GetDown(OVRInput.Button.SecondaryThumbstickRight, OVRInput.Controller.Gamepad) || UtilitiesInput.isRThumbstickRight)
                {
                    Vector3 v = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + VRManager.Instance.turnAngle, transform.eulerAngles.z);
                    fishingPlayer.SetRotation(v);
                }
            }
            else if (VRManager.Instance.playerRotateStyle == VRManager.PlayerRotateStyle.FADE_STEP)
            {
                if (UtilitiesInput.GetButtonDown("VR_TURN_LEFT") || OVRInput.GetDown(OVRInput.Button.SecondaryThumbstickLeft, OVRInput.Controller.Gamepad) || UtilitiesInput.isRThumbstickLeft)
                {
                    Vector3 v = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - VRManager.Instance.turnAngle, transform.eulerAngles.z);
                    // Same turn as above, but the coroutine started on this component fades the
                    // view while rotating.
                    StartCoroutine(fishingPlayer.SetRotationFade(v, VRManager.Instance.fadeDuration));
                }
                else
                if (UtilitiesInput.GetButtonDown("VR_TURN_RIGHT") || OVRInput.GetDown(OVRInput.Button.SecondaryThumbstickRight, OVRInput.Controller.Gamepad) || UtilitiesInput.isRThumbstickRight)
                {
                    Vector3 v = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + VRManager.Instance.turnAngle, transform.eulerAngles.z);
                    StartCoroutine(fishingPlayer.SetRotationFade(v, VRManager.Instance.fadeDuration));
                }
            }
            else if (VRManager.Instance.playerRotateStyle == VRManager.PlayerRotateStyle.FREE)
            {
                // Acts as a 0.3 dead zone. With freeTurnSpeed 90, a 0.02 s frame and axis 0.5 the
                // player turns 0.9 degrees that frame.
                if (Mathf.Abs(UtilitiesInput.lookAxis.x) > 0.3f)
                {
                    Vector3 v = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + (VRManager.Instance.freeTurnSpeed) * Time.deltaTime * UtilitiesInput.lookAxis.x, transform.eulerAngles.z);
                    fishingPlayer.SetRotation(v);
                }
            }
        }
    }

    IEnumerator EnableCoroutine(bool enabled, System.Action onFadeOut, System.Action onFadingIn)
    {
        // fade to black
        OVRScreenFade.instance.FadeOut();
        // Waits the full fade so the switch below happens while the screen is black.
        yield return new WaitForSeconds(OVRScreenFade.instance.fadeTime);

        if (!enabled)
        {
            this.enabled = false;
            vrPointer.SetActive(false);
            vrTeleport.SetActive(false);
        }

        if (enabled)
        {
            this.enabled = true;
            vrPointer.SetActive(true);
            vrTeleport.SetActive(true);
            gameObject.SetActive(true);
        }

        if (onFadeOut != null)
            onFadeOut();

        yield return new WaitForSeconds(fadedOutTime);

        // When disabling, the object is deactivated only after onFadeOut has run and the black
        // pause has passed.
        if (!enabled)
            gameObject.SetActive(enabled);

        if (onFadingIn != null)
            onFadingIn();

        // fade back
        OVRScreenFade.instance.FadeIn();
    }

    public void Enable(MonoBehaviour context, bool enabled, System.Action onFadeOut, System.Action onFadingIn = null)
    {
        // The coroutine runs on context, not on this player, so it keeps going after this object
        // is deactivated; stopping all of context's coroutines first cancels any earlier fade it
        // was running.
        context.StopAllCoroutines();
        context.StartCoroutine(EnableCoroutine(enabled, onFadeOut, onFadingIn));
    }
}
