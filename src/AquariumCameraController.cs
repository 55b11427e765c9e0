/*
 * Makes a camera orbit and follow a chosen fish. AttachToFish sets the zoom range from the fish's
 * skinned mesh and enables the component. Update turns Rewired input into smoothed values for zoom
 * distance, pivot position and rotation, and LateUpdate writes them to the pivot parent and to the
 * camera's local offset. DetachFromFish disables the component and restores the pivot, offset and
 * field of view saved in Start. Start ends by calling it, so the component stays idle until a fish
 * is attached.
 */
using Rewired;
using UnityEngine;

public class AquariumCameraController : MonoBehaviour, IAquariumCamera {
    [SerializeField]
    private Transform _cameraParent;
    [SerializeField]
    private Camera _camera;
    public Camera Camera => _camera;
    
    [SerializeField]
    private LayerMask _cameraRaycastLayer;
    [SerializeField]
    private float _zoomDistance = 0.5f;
    [SerializeField]
    private float _minFishDistance = 0.1f;
    [SerializeField]
    private float _defaultDistance = 0.5f;
    [SerializeField]
    private float _fishCameraFOV = 60;
    [SerializeField]
    private float _cameraShiftSpeedMultiplier = 0.5f;
    [SerializeField]
    private float _obstacleMinCameraDistance = 0.1f;
    [SerializeField]
    private float _cameraZoomSpeed = 1f;
    [SerializeField]
    private float _cameraZoomSmoothTime = 0.5f;
    [SerializeField]
    private float _cameraPositionSmoothTime = 0.5f;
    [SerializeField]
    private float _cameraRotationSpeed = 1f;
    [SerializeField]
    private float _cameraRotationSmoothTime = 0.5f;
    [SerializeField]
    private bool _rotateHorizontal = true;
    [SerializeField]
    private bool _rotateVertical = true;

    private Vector3 _defaultPosition;
    private Quaternion _defaultRotation;
    private Vector3 _defaultCameraLocalPosition;
    private float _defaultFOV;
    private SchoolChild _currentFish;
    private float _targetCameraDistance;
    private float _currentCameraDistance;
    private float _cameraDistanceVelocity;
    private float _minDistance = 0.5f;
    private float _maxDistance = 2;
    private Vector3 _currentCameraPosition;
    private Vector3 _cameraPositionVelocity;
    /// <summary>
    /// The pivot leads the fish along its forward axis in proportion to its target speed; for
    /// example, speed 2 with multiplier 0.5 puts it 1 unit ahead.
    /// </summary>
    private Vector3 _targetCameraPosition => _currentFish._cacheTransform.position + _currentFish._cacheTransform.forward * _currentFish._targetSpeed * _cameraShiftSpeedMultiplier;
    private Vector3 _targetCameraRotation;
    private Vector3 _currentCameraRotation;
    private Vector3 _cameraRotationVelocity;
    private Player _rewiredPlayer;
    private Transform _cameraTransform;

    void Start() {
        _cameraTransform = _camera.transform;
        _rewiredPlayer = ReInput.players.GetPlayer(0);
        _defaultPosition = _cameraParent.position;
        _defaultRotation = _cameraParent.rotation;
        _defaultCameraLocalPosition = _cameraTransform.localPosition;
        _defaultFOV = _camera.fieldOfView;
        DetachFromFish();
    }
    
    void Update() {
        if (_currentFish == null) {
            return;
        }
        // Zoom
        float cameraChange = _rewiredPlayer.GetAxis("DRAG_CHANGE");
        // A positive drag axis shortens the distance, and the result stays within the range
        // AttachToFish computed.
        _targetCameraDistance = Mathf.Clamp(_targetCameraDistance - cameraChange * _cameraZoomSpeed, _minDistance, _maxDistance);
        // Only the smoothed value is clamped for obstacles; the target keeps the user's chosen
        // distance, so the zoom returns once the obstacle clears.
        _currentCameraDistance = Mathf.SmoothDamp(_currentCameraDistance, ClampCameraDistance(_targetCameraDistance), ref _cameraDistanceVelocity, _cameraZoomSmoothTime);
        
        // Position
        _currentCameraPosition = Vector3.SmoothDamp(_currentCameraPosition, _targetCameraPosition, ref _cameraPositionVelocity, _cameraPositionSmoothTime);
        
        // Rotation
        bool isRotateButton = _rewiredPlayer.GetButton("PUMP");
        // Rotation input only accumulates while PUMP is held; the smoothing below still runs every
        // frame.
        if(isRotateButton) {
            if (_rotateHorizontal) {
                float rotateChange = _rewiredPlayer.GetAxis("LOOK_HORIZONTAL");
                _targetCameraRotation.y += rotateChange * _cameraRotationSpeed;
            }

            if (_rotateVertical) {
                float rotateChange = _rewiredPlayer.GetAxis("LOOK_VERTICAL");
                _targetCameraRotation.x -= rotateChange * _cameraRotationSpeed;
            }
        }
        _currentCameraRotation = Vector3.SmoothDamp(_currentCameraRotation, _targetCameraRotation, ref _cameraRotationVelocity, _cameraRotationSmoothTime);
    }

    private float ClampCameraDistance(float targetDistance) {
        // Only the first hit within 100 units counts, and a hit tagged IgnoreCamera leaves the
        // distance unclamped.
        if (Physics.Raycast(_targetCameraPosition, -transform.forward, out RaycastHit hit, 100, _cameraRaycastLayer) && hit.collider.tag != "IgnoreCamera") {
            var distance = Vector3.Distance(_targetCameraPosition, hit.point);
            // For example, with minimum 0.6, target 1.0 and a hit 0.8 away, the camera sits at
            // 0.8.
            return Mathf.Clamp(targetDistance, _minDistance, distance);
        }

        return targetDistance;
    }

    private void LateUpdate() {
        if (_currentFish == null) {
            return;
        }
        // The pivot moves to the smoothed position and angles, and the camera sits behind it along
        // local back at the smoothed distance.
        _cameraParent.position = _currentCameraPosition;
        _cameraParent.eulerAngles = _currentCameraRotation;
        _cameraTransform.localPosition = Vector3.back * _currentCameraDistance;
    }

    public void AttachToFish(SchoolChild fish) {
        // This fallback minimum applies when the fish has no skinned mesh.
        var defaultMin = 0.5f;
        var skin = fish._cacheTransform.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skin) {
            Vector3 bounds = skin.bounds.extents;
            // For example, extents (0.2, 0.1, 0.4) with _minFishDistance 0.1 give minimum 0.5 and,
            // with zoom 0.5, maximum 1.0.
            defaultMin = Mathf.Max(bounds.x, bounds.y, bounds.z) + _minFishDistance;
        }

        _minDistance = defaultMin;
        _maxDistance = _minDistance + _zoomDistance;
         
        _currentFish = fish;
        _camera.fieldOfView = _fishCameraFOV;
        // _defaultDistance acts as a 0–1 fraction of the range; Lerp(0.5, 1.0, 0.5) gives 0.75.
        _targetCameraDistance = _currentCameraDistance = Mathf.Lerp(_minDistance, _maxDistance, _defaultDistance);
        // Both values start at the target so the camera does not glide over from the previous
        // spot.
        _currentCameraPosition = _targetCameraPosition;
        _currentCameraRotation = _targetCameraRotation = _cameraParent.eulerAngles;
        enabled = true;
    }

    public void DetachFromFish() {
        // Disabling stops Update and LateUpdate; their null checks also cover the cleared fish.
        enabled = false;
        _currentFish = null;
        _cameraParent.position = _defaultPosition;
        _cameraParent.rotation = _defaultRotation;
        _cameraTransform.localPosition = _defaultCameraLocalPosition;
        _camera.fieldOfView = _defaultFOV;
    }

    /// <summary>
    /// Satisfies the interface with the MonoBehaviour's own gameObject.
    /// </summary>
    GameObject IAquariumCamera.gameObject => gameObject;
}
