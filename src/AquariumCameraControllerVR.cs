/*
 * Makes a VR camera orbit a fish it is following. AttachToFish moves the player's VR camera rig
 * under the camera parent, turns on the water camera effects, sets every smoothed value to its
 * default and enables the component. DetachFromFish reverses these steps. Each frame, Update turns
 * input into target values and eases current values toward them. LateUpdate then writes the
 * results: position and yaw go to the controller parent, and distance and height go to the rig's
 * local z and y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AquariumCameraControllerVR : MonoBehaviour, IAquariumCamera
{
    /// <summary>
    /// Moved to the smoothed fish position and given the smoothed orbit angles in every LateUpdate
    /// while a fish is set.
    /// </summary>
    [SerializeField] private Transform _controllerParent;
    [SerializeField] private Transform _cameraParent;
    /// <summary>
    /// Set only in AttachToFish. The turning and setter methods read it, so they need an attach
    /// first.
    /// </summary>
    private Transform _cameraTransformVR;

    //-----------------
    [SerializeField, Header("Follow Fish")] private float _cameraPositionSmoothTime = 0.2f;
    /// <summary>
    /// Becomes null after DetachFromFish, which makes LateUpdate skip all transform writes.
    /// </summary>
    private SchoolChild _currentFish;
    private Vector3 _currentCameraPosition;
    private Vector3 _cameraPositionVelocity;

    /// <summary>
    /// CalculateCameraPosition reads this every frame, so it needs _currentFish to be assigned.
    /// </summary>
    private Vector3 _targetCameraPosition
    {
        get
        {
            return _currentFish._cacheTransform.position;
        }
    }

    //-----------------
    [SerializeField, Header("Height")] private float _minHeight = -2f;
    [SerializeField] private float _maxHeight = 2f;
    [SerializeField] private float _defaultHeight = -1f;
    [SerializeField] private float _cameraHeightSpeed = 1f;
    [SerializeField] private float _cameraHeightSmoothTime = 0.2f;

    /// <summary>
    /// Height uses a target, current and velocity triple. Input moves the target, SmoothDamp eases
    /// the current value toward it, and the velocity holds SmoothDamp's state between frames.
    /// </summary>
    private float _targetCameraHeight;
    private float _currentCameraHeight;
    private float _cameraHeightVelocity;

    //-----------------
    [SerializeField, Header("Distance")] private float _minDistance = 0.5f;
    [SerializeField] private float _maxDistance = 2f;
    [SerializeField] private float _defaultDistance = 0.75f;
    [SerializeField] private float _cameraZoomSpeed = 1f;
    [SerializeField] private float _cameraZoomSmoothTime = 0.2f;
    /// <summary>
    /// Distance uses the same target, current and velocity pattern as height.
    /// </summary>
    private float _targetCameraDistance;
    private float _currentCameraDistance;
    private float _cameraDistanceVelocity;

    //-----------------
    [SerializeField, Header("Rotation")] private float _cameraRotationSpeed = 1f;
    [SerializeField] private float _cameraRotationSmoothTime = 0.2f;
    /// <summary>
    /// Only the y component is changed by input. The x and z values keep whatever the controller
    /// parent had when the fish was attached.
    /// </summary>
    private Vector3 _targetCameraRotation;
    private Vector3 _currentCameraRotation;
    private Vector3 _cameraRotationVelocity;

    /// <summary>
    /// LateUpdate runs after every Update, so the transform writes use values computed in this same
    /// frame.
    /// </summary>
    void Update()
    {
        // Turn input rotates the VR rig directly. This is separate from the orbit yaw held in
        // _targetCameraRotation.
        UpdateCameraRotation();

        CalculateCameraPosition();
        CalculateCameraDistance();
        CalculateCameraHeight();
        CalculateCameraRotateArund();
    }

    private void LateUpdate()
    {
        // With no fish there is nothing to follow, so no transform is written.
        if (_currentFish == null)
        {
            return;
        }
        SetCameraPosition();
        SetCameraDistance();
        SetCameraHeight();
        SetCameraRoteAround();
    }

    public void AttachToFish(SchoolChild fish)
    {
        _currentFish = fish;

        _cameraTransformVR = TrophyRoomManager.Instance.trophyPlayerVR.vrCameraParent;
        _cameraTransformVR.SetParent(_cameraParent);
        // SetCameraHeight later replaces y with the smoothed height, so this downward offset lasts
        // only until the first LateUpdate.
        _cameraTransformVR.localPosition = Vector3.down * VRManager.Instance.cameraHeight;
        _cameraTransformVR.localRotation = Quaternion.identity;

        TrophyRoomManager.Instance.trophyPlayerVR.ufpsCamera.GetComponent<UltimateWater.WaterCamera>().enabled = true;
        TrophyRoomManager.Instance.trophyPlayerVR.ufpsCamera.GetComponent<UltimateWater.UnderwaterIME>().enabled = true;

        // Current values are set equal to their targets so the camera starts in place instead of
        // easing in. With the default distance of 0.75, for example, the first LateUpdate sets
        // local z to -0.75.
        _currentCameraPosition = _targetCameraPosition;
        _targetCameraDistance = _currentCameraDistance = _defaultDistance;
        _targetCameraHeight = _currentCameraHeight = _defaultHeight;
        // Taking the starting angles from the controller parent stops the first orbit frame from
        // snapping to another yaw.
        _currentCameraRotation = _targetCameraRotation = _controllerParent.eulerAngles;

        // Enabling the component starts Update and LateUpdate, which both depend on the fish and
        // rig assigned above.
        enabled = true;
    }

    public void DetachFromFish()
    {
        // The component is disabled before the fish is cleared, so Update no longer reads the fish
        // position.
        enabled = false;
        _currentFish = null;

        // The rig goes back to the player root with zero local offset, which undoes the distance
        // and height offsets.
        _cameraTransformVR.SetParent(TrophyRoomManager.Instance.trophyPlayerVR.transform);
        _cameraTransformVR.localPosition = Vector3.zero;
        _cameraTransformVR.localRotation = Quaternion.identity;

        TrophyRoomManager.Instance.trophyPlayerVR.ufpsCamera.GetComponent<UltimateWater.WaterCamera>().enabled = false;
        TrophyRoomManager.Instance.trophyPlayerVR.ufpsCamera.GetComponent<UltimateWater.UnderwaterIME>().enabled = false;
    }

    private void CalculateCameraPosition()
    {
        _currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, _targetCameraPosition, ref _cameraPositionVelocity, _cameraPositionSmoothTime);
    }

    private void CalculateCameraDistance()
    {
        float num = UtilitiesInput.GetAxis("MOVE_VERTICAL");
        // Positive vertical move input shortens the distance. With axis 1, speed 1 and deltaTime
        // 0.02, for example, 0.75 becomes 0.73. The result is clamped between _minDistance and
        // _maxDistance.
        _targetCameraDistance = Mathf.Clamp(_targetCameraDistance - num * _cameraZoomSpeed * Time.deltaTime, _minDistance, _maxDistance);
        _currentCameraDistance = Mathf.SmoothDamp(_currentCameraDistance, _targetCameraDistance, ref _cameraDistanceVelocity, _cameraZoomSmoothTime);
    }

    private void CalculateCameraRotateArund()
    {
        float num = UtilitiesInput.GetAxis("MOVE_HORIZONTAL");
        // The yaw target is never wrapped, so it builds up across turns and SmoothDamp eases
        // toward the unwrapped value. With axis 1, speed 1 and deltaTime 0.02, for example, a yaw
        // of 90 becomes 89.98.
        _targetCameraRotation.y -= num * _cameraRotationSpeed * Time.deltaTime;
        _currentCameraRotation = Vector3.SmoothDamp(_currentCameraRotation, _targetCameraRotation, ref _cameraRotationVelocity, _cameraRotationSmoothTime);
    }

    private void CalculateCameraHeight()
    {
        float num = UtilitiesInput.GetAxis("LOOK_VERTICAL");
        // Positive look input raises the height. The result is clamped between _minHeight and
        // _maxHeight.
        _targetCameraHeight = Mathf.Clamp(_targetCameraHeight + num * _cameraHeightSpeed * Time.deltaTime, _minHeight, _maxHeight);
        _currentCameraHeight = Mathf.SmoothDamp(_currentCameraHeight, _targetCameraHeight, ref _cameraHeightVelocity, _cameraHeightSmoothTime);
    }

    private void SetCameraPosition()
    {
        _controllerParent.position = _currentCameraPosition;
    }

    private void SetCameraRoteAround()
    {
        _controllerParent.eulerAngles = _currentCameraRotation;
    }

    private void SetCameraDistance()
    {
        Vector3 v = _cameraTransformVR.localPosition;
        // The camera sits behind the pivot along local negative z, so a larger distance moves it
        // farther back. Only z is replaced.
        v.z = -_currentCameraDistance;
        _cameraTransformVR.localPosition = v;
    }

    private void SetCameraHeight()
    {
        Vector3 v = _cameraTransformVR.localPosition;
        // Only y is replaced, so the distance written to z in the same LateUpdate is kept.
        v.y = _currentCameraHeight;
        _cameraTransformVR.localPosition = v;
    }

    /// <summary>
    /// The style is read from VRManager every frame. The two step styles act once per button press,
    /// while free rotation scales with deltaTime.
    /// </summary>
    private void UpdateCameraRotation()
    {
        if (VRManager.Instance.playerRotateStyle == VRManager.PlayerRotateStyle.STEP)
        {
            if (UtilitiesInput.GetButtonDown("VR_TURN_LEFT") || OVRInput.GetDown(OVRInput.Button.SecondaryThumbstickLeft, OVRInput.Controller.Gamepad) || UtilitiesInput.isRThumbstickLeft)
            {
                // The rig's world yaw changes by turnAngle, and its pitch and roll stay as they
                // were.
                Vector3 eulerAngles = new Vector3(_cameraTransformVR.eulerAngles.x, _cameraTransformVR.eulerAngles.y - VRManager.Instance.turnAngle, _cameraTransformVR.eulerAngles.z);
                SetRotationAquariumCamera(eulerAngles);
            }
            else if (UtilitiesInput.GetButtonDown("VR_TURN_RIGHT") || OVRInput.GetDown(OVRInput.Button.SecondaryThumbstickRight, OVRInput.Controller.Gamepad) || UtilitiesInput.isRThumbstickRight)
            {
                Vector3 eulerAngles = new Vector3(_cameraTransformVR.eulerAngles.x, _cameraTransformVR.eulerAngles.y + VRManager.Instance.turnAngle, _cameraTransformVR.eulerAngles.z);
                SetRotationAquariumCamera(eulerAngles);
            }
        }
        else if (VRManager.Instance.playerRotateStyle == VRManager.PlayerRotateStyle.FADE_STEP)
        {
            if (UtilitiesInput.GetButtonDown("VR_TURN_LEFT") || OVRInput.GetDown(OVRInput.Button.SecondaryThumbstickLeft, OVRInput.Controller.Gamepad) || UtilitiesInput.isRThumbstickLeft)
            {
                Vector3 eulerAngles = new Vector3(_cameraTransformVR.eulerAngles.x, _cameraTransformVR.eulerAngles.y - VRManager.Instance.turnAngle, _cameraTransformVR.eulerAngles.z);
                // Each press starts a new coroutine, so a press made during a fade starts another
                // fade.
                StartCoroutine(SetRotationFadeAquariumCamera(eulerAngles, VRManager.Instance.fadeDuration));
            }
            else if (UtilitiesInput.GetButtonDown("VR_TURN_RIGHT") || OVRInput.GetDown(OVRInput.Button.SecondaryThumbstickRight, OVRInput.Controller.Gamepad) || UtilitiesInput.isRThumbstickRight)
            {
                Vector3 eulerAngles = new Vector3(_cameraTransformVR.eulerAngles.x, _cameraTransformVR.eulerAngles.y + VRManager.Instance.turnAngle, _cameraTransformVR.eulerAngles.z);
                StartCoroutine(SetRotationFadeAquariumCamera(eulerAngles, VRManager.Instance.fadeDuration));
            }
        }
        else if (VRManager.Instance.playerRotateStyle == VRManager.PlayerRotateStyle.FREE)
        {
            // A dead zone: stick deflection of 0.3 or less gives no turn.
            if (Mathf.Abs(UtilitiesInput.lookAxis.x) > 0.3f)
            {
                // The turn is scaled by deflection. With freeTurnSpeed 90, deltaTime 0.02 and x
                // 0.5, for example, the yaw changes by 0.9 degrees this frame.
                Vector3 eulerAngles = new Vector3(_cameraTransformVR.eulerAngles.x, _cameraTransformVR.eulerAngles.y + VRManager.Instance.freeTurnSpeed * Time.deltaTime * UtilitiesInput.lookAxis.x, transform.eulerAngles.z);
                SetRotationAquariumCamera(eulerAngles);
            }
        }
    }

    private void SetRotationAquariumCamera(Vector3 eulerAngles)
    {
        _cameraTransformVR.eulerAngles = eulerAngles;
    }

    private IEnumerator SetRotationFadeAquariumCamera(Vector3 eulerAngles, float fadeDuration)
    {
        // Without a HUD manager there is nothing to fade, so the turn is applied at once.
        if (!HUDManager.Instance)
        {
            SetRotationAquariumCamera(eulerAngles);
        }
        else
        {
            // The screen fades to dark and the turn happens while it is dark. After a 0.05 second
            // hold, the screen fades back in.
            HUDManager.Instance.FadeDark(1f, fadeDuration, false);
            yield return new WaitForSeconds(fadeDuration);
            SetRotationAquariumCamera(eulerAngles);
            yield return new WaitForSeconds(0.05f);
            HUDManager.Instance.FadeDark(0f, fadeDuration, false);
        }
    }

    /// <summary>
    /// IAquariumCamera exposes the component's GameObject through this explicit implementation.
    /// </summary>
    GameObject IAquariumCamera.gameObject => base.gameObject;
}
