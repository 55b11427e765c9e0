using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;

/// <summary>
/// Singleton holding the VR comfort, display and gameplay settings, saved per profile together with
/// the hand settings of VRControllersManager.
/// </summary>
public class VRManager : MonoBehaviour
{
    // The order of the first values follows the entries of the VR style dropdowns, which cast their
    // index to these enums; values after them are not offered there.
    public enum UIInputStyle
    {
        GAZE,
        POINTER
    }

    public enum PlayerWalkStyle
    {
        CONTROLLER,
        GAZE_TELEPORT,
        POINTER_TELEPORT,
        VRCONTROLLERS
    }

    public enum PlayerRotateStyle
    {
        FREE,
        STEP,
        FADE_STEP,
        VRCONTROLLERS
    }

    public enum TeleportStyle
    {
        INSTANT,
        FADE
    }

    public enum HUDRotateStyle
    {
        NONE,
        FREE,
        STEP
    }

    #region Static

    static VRManager instance = null;

    public static VRManager Instance
    {
        get { return instance; }
    }

    //-------------------------------------------------------
    // On only while a VR device is loaded and enabled.
    public static bool IsVROn()
    {
        return XRSettings.enabled && !string.IsNullOrEmpty(XRSettings.loadedDeviceName);
    }

    //-------------------------------------------------------
    public static float GetUIResolutionFactor()
    {
        return instance ? instance.uiResolutionFactor : 1f;
    }

    //-------------------------------------------------------
    // The kind of hand controller of the loaded device; Unknown without one.
    public static OVRInput.OpenVRController GetControllerType(bool primary)
    {
        if (!IsVROn())
        {
            return OVRInput.OpenVRController.Unknown;
        }
        if (XRSettings.loadedDeviceName == "Oculus")
        {
            return OVRInput.OpenVRController.OculusTouch;
        }
        if (XRSettings.loadedDeviceName == "WindowsMR")
        {
            return OVRInput.OpenVRController.WindowsMRController;
        }
        return OVRInput.OpenVRController.Unknown;
    }

    #endregion

    #region Defaults

    /// <summary>
    /// These defaults feed the field initializers, the fallbacks in Load and Reset, so changing one
    /// changes all three.
    /// </summary>
    const UIInputStyle defaultUIInputStyle = UIInputStyle.POINTER;
    const PlayerWalkStyle defaultPlayerWalkStyle = PlayerWalkStyle.CONTROLLER;
    const PlayerRotateStyle defaultPlayerRotateStyle = PlayerRotateStyle.STEP;
    const TeleportStyle defaultTeleportStyle = TeleportStyle.FADE;
    const HUDRotateStyle defaultHUDRotateStyle = HUDRotateStyle.NONE;
    const float defaultTurnAngle = 30f;
    const float defaultCameraHeight = 1.7f;
    const float defaultEyeResolutionScale = 1f;
    const float defaultHUDSize = 1f;
    const float defaultMenuSize = 1f;
    const bool defaultUseCurvedUI = true;
    const bool defaultPlayerFollowCamera = false;
    const bool defaultShowAfpsCounter = false;
    const bool defaultVRReeling = true;
    const bool defaultVRGroundbait = true;
    const bool defaultVRHoldRod = true;
    const bool defaultVRDrilling = true;
    const bool defaultVRFishingNet = true;
    const bool defaultVRDriveBoat = true;
    const bool defaultVRComfortableDriveBoat = false;
    const bool defaultVRAutoReelGrip = false;

    #endregion

    #region Fields

    [Header("Scene")]
    public Transform eyeCenterTransform;
    public Transform trackingSpace;
    public GameObject pointerInputParent;
    public GameObject menuEnviro;
    public float tutorialDistance = 1.5f;

    [Header("Comfort")]
    public UIInputStyle uIInputStyle = defaultUIInputStyle;
    public PlayerWalkStyle playerWalkStyle = defaultPlayerWalkStyle;
    public PlayerRotateStyle playerRotateStyle = defaultPlayerRotateStyle;
    public TeleportStyle teleportStyle = defaultTeleportStyle;
    public HUDRotateStyle hudRotateStyle = defaultHUDRotateStyle;
    public float turnAngle = defaultTurnAngle;
    public float freeTurnSpeed = 90f;
    public float fadeDuration = 0.2f;
    public float cameraHeight = defaultCameraHeight;
    public bool playerFollowCamera = defaultPlayerFollowCamera;

    [Header("Display")]
    public float currentEyeResolutionScale = defaultEyeResolutionScale;
    public float menuEyeResolutionScale = 1f;
    public float uiResolutionFactor = 1f;
    public bool forceVRQuality = false;
    public Vector2 hudSizeMinMax = new Vector2(0.5f, 1.5f);
    public float hudSize = defaultHUDSize;
    public Vector2 menuSizeMinMax = new Vector2(0.5f, 1.5f);
    public float menuSize = defaultMenuSize;
    public bool useCurvedUI = defaultUseCurvedUI;
    public bool showAfpsCounter = defaultShowAfpsCounter;

    [Header("Gameplay")]
    public bool vrReeling = defaultVRReeling;
    public bool vrGroundbait = defaultVRGroundbait;
    public bool vrHoldRod = defaultVRHoldRod;
    public bool vrDrilling = defaultVRDrilling;
    public bool vrFishingNet = defaultVRFishingNet;
    public bool vrDriveBoat = defaultVRDriveBoat;
    public bool vrComfortableDriveBoat = defaultVRComfortableDriveBoat;
    public bool vrAutoReelgGrip = defaultVRAutoReelGrip;
    public bool vrCastOnPress = false;

    [HideInInspector]
    public bool useOculusSDKPublic = false;

    // Debug switches (SROptions).
    [HideInInspector]
    public bool debugLODMax, debugDOF, debugRenderViewportScale, debugFishDistanceBehavior, debugGlobalFog, debugStrongFog, debugTonemapping;

    #endregion

    #region Unity

    //-------------------------------------------------------
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
            // Set only by the first instance, from the device loaded at that moment. LoadDevice
            // updates it later.
            useOculusSDKPublic = XRSettings.loadedDeviceName == "Oculus";
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    //-------------------------------------------------------
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    #endregion

    #region Gameplay styles

    //-------------------------------------------------------
    // Input comes from the VR hand controllers (not a gamepad or keyboard).
    public bool IsControllersInput()
    {
        // Hand-controller input needs VR on and a controllers manager with a primary hand. Each
        // gameplay flag below counts only then.
        return IsVROn() && VRControllersManager.Instance && VRControllersManager.Instance.GetPrimaryController() != OVRInput.Controller.None;
    }

    public bool IsVRReeling() { return IsControllersInput() && vrReeling; }
    public bool IsVRReelingGrip() { return IsControllersInput() && vrAutoReelgGrip; }
    public bool IsVRGroundBait() { return IsControllersInput() && vrGroundbait; }
    public bool IsVRHoldRod() { return IsControllersInput() && vrHoldRod; }
    public bool IsVRFishingNet() { return IsControllersInput() && vrFishingNet; }
    public bool IsVRDriveBoat() { return IsControllersInput() && vrDriveBoat; }
    /// <summary>
    /// The comfortable boat needs VR only, not hand-controller input.
    /// </summary>
    public bool IsComfortableDriveBoat() { return IsVROn() && vrComfortableDriveBoat; }

    public void SetVRReeling(bool on) { vrReeling = on; }
    public void SetVRReelingGrip(bool on) { vrAutoReelgGrip = on; }
    public void SetVRGroundBait(bool on) { vrGroundbait = on; }
    public void SetVRHoldRod(bool on) { vrHoldRod = on; }
    public void SetVRDrilling(bool on) { vrDrilling = on; }
    public void SetVRFishingNet(bool on) { vrFishingNet = on; }
    public void SetVRDriveBoat(bool on) { vrDriveBoat = on; }
    public void SetComfortableDriveBoat(bool on) { vrComfortableDriveBoat = on; }

    #endregion

    #region Comfort

    public void ChangeUIInputStyle(UIInputStyle style) { uIInputStyle = style; }
    public void ChangeWalkStyle(PlayerWalkStyle style) { playerWalkStyle = style; }
    public void ChangeRotateStyle(PlayerRotateStyle style) { playerRotateStyle = style; }
    public void ChangeTeleportStyle(TeleportStyle style) { teleportStyle = style; }
    public void SetHUDRotateStyle(HUDRotateStyle style) { hudRotateStyle = style; }
    public void SetTurnAngle(float angle) { turnAngle = angle; }
    public void SetPlayerFollowCamera(bool follow) { playerFollowCamera = follow; }

    //-------------------------------------------------------
    public void ChangeCameraHeight(float height)
    {
        cameraHeight = height;

        if (IsVROn() && GameController.Instance && GameController.Instance.fishingPlayer)
        {
            // The height is stored in any case, but it is pushed to the player only in VR with a
            // player present.
            GameController.Instance.fishingPlayer.ChangeVRCameraHeight(cameraHeight);
        }
    }

    //-------------------------------------------------------
    // Turns the tracking space about the head so the head looks along the rig's forward, then
    // shifts it so the head is above the rig's origin.
    public void Recenter()
    {
        if (!IsVROn() || trackingSpace == null || eyeCenterTransform == null || trackingSpace.parent == null)
        {
            return;
        }

        Transform rig = trackingSpace.parent;
        Vector3 headForward = Vector3.ProjectOnPlane(eyeCenterTransform.forward, Vector3.up);
        Vector3 rigForward = Vector3.ProjectOnPlane(rig.forward, Vector3.up);
        // Looking almost straight up or down leaves no horizontal direction (length under 0.01),
        // so the turn is skipped but the shift below still runs.
        if (headForward.sqrMagnitude > 0.0001f && rigForward.sqrMagnitude > 0.0001f)
        {
            // SignedAngle gives the turn that brings the head's flat forward onto the rig's. A
            // head turned 90 degrees right of the rig gives -90. Rotating about the head's
            // position keeps the head in place while turning.
            Quaternion turn = Quaternion.AngleAxis(Vector3.SignedAngle(headForward, rigForward, Vector3.up), Vector3.up);
            Vector3 pivot = eyeCenterTransform.position;
            trackingSpace.position = pivot + turn * (trackingSpace.position - pivot);
            trackingSpace.rotation = turn * trackingSpace.rotation;
        }

        Vector3 offset = rig.position - eyeCenterTransform.position;
        // Only the horizontal offset is removed, so the head's height above the rig is kept.
        offset.y = 0f;
        trackingSpace.position += offset;
    }

    //-------------------------------------------------------
    public void OvrRecenter()
    {
        // Recentering here runs only while the Oculus device is in use.
        if (!useOculusSDKPublic)
        {
            return;
        }
        Recenter();
    }

    #endregion

    #region Display

    //-------------------------------------------------------
    public void ChangeEyeTextureResolutionScale(float scale)
    {
        currentEyeResolutionScale = scale;
        // The scale is stored even without VR and reaches XRSettings only while VR is on.
        if (IsVROn())
        {
            XRSettings.eyeTextureResolutionScale = currentEyeResolutionScale;
        }
    }

    //-------------------------------------------------------
    // Menus render at the menu scale, gameplay at the player's chosen scale.
    public void RefreshEyeTextureResolutionScale(bool inMenu)
    {
        if (!IsVROn())
        {
            return;
        }
        // The menu scale is not part of the saved settings.
        XRSettings.eyeTextureResolutionScale = inMenu ? menuEyeResolutionScale : currentEyeResolutionScale;
    }

    //-------------------------------------------------------
    public void SetHUDSize(float size, bool save)
    {
        // The value is clamped to the inspector range, so 2 with the default 0.5 to 1.5 gives 1.5.
        // With save false, writing is left to a later Save.
        hudSize = Mathf.Clamp(size, hudSizeMinMax.x, hudSizeMinMax.y);
        if (save)
        {
            Save();
        }
    }

    //-------------------------------------------------------
    public void SetMenuSize(float size)
    {
        // This never saves, and the value is written only by the next Save.
        menuSize = Mathf.Clamp(size, menuSizeMinMax.x, menuSizeMinMax.y);
    }

    //-------------------------------------------------------
    // With force the curved-UI components are set even when the value did not change.
    public void SetCurvedUI(bool on, bool force = false)
    {
        // An unchanged value touches no component unless forced.
        if (useCurvedUI == on && !force)
        {
            return;
        }
        useCurvedUI = on;

        // Inactive objects are included, but only canvases that exist now. Ones created later keep
        // their own enabled state.
        CurvedUI.CurvedUISettings[] curvedCanvases = FindObjectsOfType<CurvedUI.CurvedUISettings>(true);
        for (int i = 0; i < curvedCanvases.Length; i++)
        {
            curvedCanvases[i].enabled = on;
        }
    }

    //-------------------------------------------------------
    public void ShowPlayerFPSCounter(bool show)
    {
        showAfpsCounter = show;

        // Only the first counter found is switched.
        CodeStage.AdvancedFPSCounter.AFPSCounter fpsCounter = FindObjectOfType<CodeStage.AdvancedFPSCounter.AFPSCounter>();
        if (fpsCounter)
        {
            fpsCounter.counterEnabled = show;
        }
    }

    //-------------------------------------------------------
    // The UI pointer of the hand controllers.
    public void TurnOnUIController(bool on)
    {
        if (pointerInputParent)
        {
            // Without VR the pointer stays off whatever on says.
            pointerInputParent.SetActive(on && IsVROn());
        }
    }

    //-------------------------------------------------------
    // The surroundings shown around the menu in VR.
    public void ShowMenuEnviro(bool show)
    {
        if (menuEnviro)
        {
            menuEnviro.SetActive(show && IsVROn());
        }
    }

    //-------------------------------------------------------
    public void InitializeMainMenu()
    {
        bool vr = IsVROn();
        TurnOnUIController(vr);
        ShowMenuEnviro(vr);
        if (vr)
        {
            RefreshEyeTextureResolutionScale(true);
        }
    }

    //-------------------------------------------------------
    // In VR the shown tutorial is placed in front of the head, facing it.
    public void FixTutorialPosition()
    {
        if (!IsVROn() || eyeCenterTransform == null || TutorialManager.Instance == null || TutorialManager.Instance.currentTutorial == null)
        {
            return;
        }

        Vector3 forward = Vector3.ProjectOnPlane(eyeCenterTransform.forward, Vector3.up);
        if (forward.sqrMagnitude < 0.0001f)
        {
            // Looking straight up or down has no flat forward, so world forward is used and
            // LookRotation never gets a zero vector.
            forward = Vector3.forward;
        }
        forward.Normalize();

        Transform tutorial = TutorialManager.Instance.currentTutorial.transform;
        tutorial.position = eyeCenterTransform.position + forward * tutorialDistance;
        tutorial.rotation = Quaternion.LookRotation(forward);
    }

    //-------------------------------------------------------
    // The headset's keyboard types into the field.
    public void ShowKeyboard(InputField inputField)
    {
        if (!IsVROn() || inputField == null)
        {
            return;
        }
        inputField.ActivateInputField();
    }

    //-------------------------------------------------------
    public IEnumerator LoadDevice(string sdk)
    {
        Debug.Log("VRManager.LoadDevice: " + sdk);
        XRSettings.LoadDeviceByName(sdk);

        // The device is loaded at the end of the frame.
        yield return null;

        // A different loaded name means the load failed, and XR stays as it was.
        if (XRSettings.loadedDeviceName != sdk)
        {
            Debug.LogError("VRManager.LoadDevice failed: " + sdk);
            yield break;
        }

        // XR is enabled only once the requested device is confirmed loaded.
        XRSettings.enabled = true;
        useOculusSDKPublic = sdk == "Oculus";
    }

    #endregion

    #region Debug

    //-------------------------------------------------------
    public void ToggleEyeTextureResolutionScale()
    {
        // Switches between the player's scale and 1. When the player's scale is 1, this changes
        // nothing.
        XRSettings.eyeTextureResolutionScale = XRSettings.eyeTextureResolutionScale == currentEyeResolutionScale ? 1f : currentEyeResolutionScale;
        Debug.Log("eyeTextureResolutionScale: " + XRSettings.eyeTextureResolutionScale);
    }

    //-------------------------------------------------------
    public void ToggleShadows()
    {
        QualitySettings.shadows = QualitySettings.shadows == ShadowQuality.Disable ? ShadowQuality.All : ShadowQuality.Disable;
        Debug.Log("shadows: " + QualitySettings.shadows);
    }

    //-------------------------------------------------------
    public void ToggleShadowsQuality()
    {
        // Steps Low, Medium, High, VeryHigh and back to Low, relying on the enum's order.
        QualitySettings.shadowResolution = QualitySettings.shadowResolution == ShadowResolution.VeryHigh ? ShadowResolution.Low : QualitySettings.shadowResolution + 1;
        Debug.Log("shadowResolution: " + QualitySettings.shadowResolution);
    }

    //-------------------------------------------------------
    public void ToggleVR()
    {
        XRSettings.enabled = !XRSettings.enabled;
        Debug.Log("VR enabled: " + XRSettings.enabled + " device: " + XRSettings.loadedDeviceName);
    }

    //-------------------------------------------------------
    public void ToggleLODBias()
    {
        // Above 1 the bias halves, otherwise it doubles, so 0.5 goes to 1, then 2, then back to 1.
        QualitySettings.lodBias = QualitySettings.lodBias > 1f ? QualitySettings.lodBias * 0.5f : QualitySettings.lodBias * 2f;
        Debug.Log("lodBias: " + QualitySettings.lodBias);
    }

    public void ToggleLODMax() { debugLODMax = !debugLODMax; Debug.Log("LODMax: " + debugLODMax); }
    public void ToggleDOF() { debugDOF = !debugDOF; Debug.Log("DOF: " + debugDOF); }
    public void ToggleRenderViewportScale() { debugRenderViewportScale = !debugRenderViewportScale; Debug.Log("RenderViewportScale: " + debugRenderViewportScale); }
    public void ToggleFishDistanceBehavior() { debugFishDistanceBehavior = !debugFishDistanceBehavior; Debug.Log("FishDistanceBehavior: " + debugFishDistanceBehavior); }
    public void ToggleGlobalFog() { debugGlobalFog = !debugGlobalFog; Debug.Log("GlobalFog: " + debugGlobalFog); }
    public void ToggleStrongFog() { debugStrongFog = !debugStrongFog; Debug.Log("StrongFog: " + debugStrongFog); }
    public void ToggleTonemapping() { debugTonemapping = !debugTonemapping; Debug.Log("Tonemapping: " + debugTonemapping); }

    #endregion

    #region Save

    //-------------------------------------------------------
    public void Save()
    {
        // Without GlobalSettings nothing is written.
        if (GlobalSettings.Instance == null)
        {
            return;
        }

        var id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

        using (ES2Writer writer = ES2Writer.Create(id))
        {
            // Enums are stored as their int, so reordering or inserting enum values changes what
            // saved profiles load as.
            writer.Write((int)uIInputStyle, "vrUIInputStyle");
            writer.Write((int)playerWalkStyle, "vrPlayerWalkStyle");
            writer.Write((int)playerRotateStyle, "vrPlayerRotateStyle");
            writer.Write((int)teleportStyle, "vrTeleportStyle");
            writer.Write((int)hudRotateStyle, "vrHUDRotateStyle");
            writer.Write(turnAngle, "vrTurnAngle");
            writer.Write(cameraHeight, "vrCameraHeight");
            writer.Write(currentEyeResolutionScale, "vrEyeResolutionScale");
            writer.Write(hudSize, "vrHUDSize");
            writer.Write(menuSize, "vrMenuSize");
            writer.Write(useCurvedUI, "vrUseCurvedUI");
            writer.Write(playerFollowCamera, "vrPlayerFollowCamera");
            writer.Write(showAfpsCounter, "vrShowAfpsCounter");

            writer.Write(vrReeling, "vrReeling");
            writer.Write(vrGroundbait, "vrGroundbait");
            writer.Write(vrHoldRod, "vrHoldRod");
            writer.Write(vrDrilling, "vrDrilling");
            writer.Write(vrFishingNet, "vrFishingNet");
            writer.Write(vrDriveBoat, "vrDriveBoat");
            writer.Write(vrComfortableDriveBoat, "vrComfortableDriveBoat");
            // Saved data is keyed by this string, not by the field name, so keep the key when
            // renaming the field.
            writer.Write(vrAutoReelgGrip, "vrAutoReelGrip");

            // The hand settings live on the controllers manager.
            VRControllersManager controllers = VRControllersManager.Instance;
            // Without a controllers manager, the hand keys are left out of this save.
            if (controllers)
            {
                writer.Write(controllers.leftHanded, "vrLeftHanded");
                writer.Write(controllers.handsVisible, "vrHandsVisible");
                writer.Write(controllers.handReelSpeedMultiplier, "vrHandReelSpeedMultiplier");
                writer.Write(controllers.handReelNoFishSpeedMultiplier, "vrHandReelNoFishSpeedMultiplier");
            }

            try
            {
                // A failed write is logged rather than thrown, so callers such as Reset and
                // SetHUDSize carry on.
                writer.Save();
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
            }

            Debug.Log("Save VRManager");
        }
    }

    //-------------------------------------------------------
    public void Load()
    {
        var id = GlobalSettings.Instance.saveManager.GetCurrentProfilePrefix();

        using (ES2Reader reader = ES2Reader.Create(id))
        {
            // Each key falls back to its default when the profile lacks it.
            uIInputStyle = (UIInputStyle)SaveManager.Read(reader, "vrUIInputStyle", (int)defaultUIInputStyle);
            playerWalkStyle = (PlayerWalkStyle)SaveManager.Read(reader, "vrPlayerWalkStyle", (int)defaultPlayerWalkStyle);
            playerRotateStyle = (PlayerRotateStyle)SaveManager.Read(reader, "vrPlayerRotateStyle", (int)defaultPlayerRotateStyle);
            teleportStyle = (TeleportStyle)SaveManager.Read(reader, "vrTeleportStyle", (int)defaultTeleportStyle);
            hudRotateStyle = (HUDRotateStyle)SaveManager.Read(reader, "vrHUDRotateStyle", (int)defaultHUDRotateStyle);
            turnAngle = SaveManager.Read(reader, "vrTurnAngle", defaultTurnAngle);
            cameraHeight = SaveManager.Read(reader, "vrCameraHeight", defaultCameraHeight);
            currentEyeResolutionScale = SaveManager.Read(reader, "vrEyeResolutionScale", defaultEyeResolutionScale);
            hudSize = SaveManager.Read(reader, "vrHUDSize", defaultHUDSize);
            menuSize = SaveManager.Read(reader, "vrMenuSize", defaultMenuSize);
            useCurvedUI = SaveManager.Read(reader, "vrUseCurvedUI", defaultUseCurvedUI);
            playerFollowCamera = SaveManager.Read(reader, "vrPlayerFollowCamera", defaultPlayerFollowCamera);
            showAfpsCounter = SaveManager.Read(reader, "vrShowAfpsCounter", defaultShowAfpsCounter);

            vrReeling = SaveManager.Read(reader, "vrReeling", defaultVRReeling);
            vrGroundbait = SaveManager.Read(reader, "vrGroundbait", defaultVRGroundbait);
            vrHoldRod = SaveManager.Read(reader, "vrHoldRod", defaultVRHoldRod);
            vrDrilling = SaveManager.Read(reader, "vrDrilling", defaultVRDrilling);
            vrFishingNet = SaveManager.Read(reader, "vrFishingNet", defaultVRFishingNet);
            vrDriveBoat = SaveManager.Read(reader, "vrDriveBoat", defaultVRDriveBoat);
            vrComfortableDriveBoat = SaveManager.Read(reader, "vrComfortableDriveBoat", defaultVRComfortableDriveBoat);
            vrAutoReelgGrip = SaveManager.Read(reader, "vrAutoReelGrip", defaultVRAutoReelGrip);

            VRControllersManager controllers = VRControllersManager.Instance;
            if (controllers)
            {
                // These fallbacks repeat the field initializers of VRControllersManager and the
                // values in Reset; keep the three in step.
                controllers.leftHanded = SaveManager.Read(reader, "vrLeftHanded", false);
                controllers.handsVisible = SaveManager.Read(reader, "vrHandsVisible", true);
                controllers.handReelSpeedMultiplier = SaveManager.Read(reader, "vrHandReelSpeedMultiplier", 1f);
                controllers.handReelNoFishSpeedMultiplier = SaveManager.Read(reader, "vrHandReelNoFishSpeedMultiplier", 1f);
            }
        }

        // The loaded scale must be pushed to XRSettings, since reading only sets the field.
        ChangeEyeTextureResolutionScale(currentEyeResolutionScale);
    }

    //-------------------------------------------------------
    public void Reset()
    {
        uIInputStyle = defaultUIInputStyle;
        playerWalkStyle = defaultPlayerWalkStyle;
        playerRotateStyle = defaultPlayerRotateStyle;
        teleportStyle = defaultTeleportStyle;
        hudRotateStyle = defaultHUDRotateStyle;
        turnAngle = defaultTurnAngle;
        cameraHeight = defaultCameraHeight;
        currentEyeResolutionScale = defaultEyeResolutionScale;
        hudSize = defaultHUDSize;
        menuSize = defaultMenuSize;
        useCurvedUI = defaultUseCurvedUI;
        playerFollowCamera = defaultPlayerFollowCamera;
        showAfpsCounter = defaultShowAfpsCounter;

        vrReeling = defaultVRReeling;
        vrGroundbait = defaultVRGroundbait;
        vrHoldRod = defaultVRHoldRod;
        vrDrilling = defaultVRDrilling;
        vrFishingNet = defaultVRFishingNet;
        vrDriveBoat = defaultVRDriveBoat;
        vrComfortableDriveBoat = defaultVRComfortableDriveBoat;
        vrAutoReelgGrip = defaultVRAutoReelGrip;

        VRControllersManager controllers = VRControllersManager.Instance;
        if (controllers)
        {
            controllers.leftHanded = false;
            controllers.handsVisible = true;
            controllers.handReelSpeedMultiplier = 1f;
            controllers.handReelNoFishSpeedMultiplier = 1f;
        }

        // The defaults are written to the current profile at once.
        Save();
    }

    #endregion
}
