/*
 * Runs a first-person angler each frame: Update dispatches on currentState to walking, food and
 * drink, ground bait and the rod pod, the fishing controller, ice drilling, the landing net, boat
 * driving or the attractor, while FixedUpdate and LateUpdate feed the net and set the field of
 * view and head bob. ChangeState handles most transitions: it undoes the old state's camera height
 * or lean, sets gameplay input for the new state and tells the remote mirror and the HUD. A bite
 * arrives through OnCatchBait, and a fight ends either in FishCatch, which runs ShowCatchObject
 * and then FinishCatch, or in LineBreak; ResetFishing and ResetHands bring the line back in.
 * Stamina is drained by AddStrength and restored by CheckStrength. Camera effects run as
 * coroutines whose handles are kept, so a new call stops the running one. Initialize must run
 * after Awake, because isInitialized gates every frame method.
 */
using System.Collections;
using System.Collections.Generic;
using BitStrap;
using Sellaro.IceFishing;
using UltimateWater;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Rendering.PostProcessing;
using UnityStandardAssets.ImageEffects;

// The player in a fishery: the UFPS first-person rig and its cameras, the hand sets (one per
// equipment set), the fish or junk on the line, the player's strength against the fish, the state
// machine that drives the fishing controller each frame, boats, and the catch.
public class FishingPlayer : MonoBehaviour
{
    /// <summary>
    /// Update's switch has no case for NONE, WATCH_FISH or DEATH, so in those states the player
    /// neither walks nor fishes.
    /// </summary>
    public enum PlayerState
    {
        /// <summary>
        /// Held from construction until Initialize calls ChangeState; CanChangeEquipment still
        /// allows equipment changes in it.
        /// </summary>
        NONE,
        /// <summary>
        /// Only a request: ChangeState stores FISHING in its place and also runs the ice-walking
        /// reset for it.
        /// </summary>
        NORMAL,
        /// <summary>
        /// Walking only: Update calls UpdateWalking and nothing else.
        /// </summary>
        IDLE,
        FISHING,
        FISHING_NET,
        ICE_FISHING,
        DRIVING_BOAT,
        /// <summary>
        /// Set by ShowCatchObject for as long as a catch is on display; gameplay input is off.
        /// </summary>
        WATCH_FISH,
        /// <summary>
        /// Walking plus UpdateAttractor each frame, which puts the attractor away when its button
        /// is pressed again.
        /// </summary>
        ATTRACTOR,
        /// <summary>
        /// Lasts the two seconds an exploding junk item plays out before the respawn.
        /// </summary>
        DEATH
    }

    // Kept between fishery scenes, so a player who left in a boat starts in one.
    public static bool playerWasInBoat;

    [ReadOnly]
    public PlayerState currentState = PlayerState.NONE;

    [HideInInspector]
    public GameController gameController;
    [HideInInspector]
    public FishingController fishingController;
    [HideInInspector]
    public DrillingController drillingController;
    [HideInInspector]
    public FishingPlayerRemote fishingPlayerRemote;
    [HideInInspector]
    public TournamentPlayer tournamentPlayer;
    [HideInInspector]
    public BoatSimulator boatSimulator;
    [HideInInspector]
    public Transform startTransform;

    // GameController assigns the transform once; until then (and in the trophy room) reads give
    // the object's own transform.
    private Transform ownTransform;
    /// <summary>
    /// Declared with new, so it hides Component.transform only for code that holds a FishingPlayer
    /// reference; code holding this object as a Component or MonoBehaviour still gets the base
    /// transform. Every transform use inside this class, including moves, rotations and boat
    /// parenting, goes through this property.
    /// </summary>
    public new Transform transform
    {
        // Unity's bool conversion treats a destroyed object as false, so a destroyed assigned
        // transform falls back to the object's own transform.
        get { return ownTransform ? ownTransform : base.transform; }
        set { ownTransform = value; }
    }

    #region Hands
    [Header("Hands")]
    public List<FishingHands> allFishingHands = new List<FishingHands>();
    [HideInInspector]
    public FishingHands currentHands;
    public Transform vrHandsParent;
    #endregion

    #region Catch
    [Header("Catch")]
    [ReadOnly]
    public Fish fish;
    [ReadOnly]
    public Junk junk;
    [ReadOnly]
    public Fish.WatchStyle currentWatchStyle = Fish.WatchStyle.HOOK_LIGHT;
    /// <summary>
    /// Seconds ShowCatchObject shows a catch before letting it go, unless a button ends the display
    /// sooner.
    /// </summary>
    public float watchFishDuration = 5f;
    /// <summary>
    /// Distance along the flattened view direction at which ReleaseWatchedFish puts a let-go fish
    /// back.
    /// </summary>
    public float releaseFishDistance = 2f;
    #endregion

    #region Strength
    [Header("Strength")]
    [ReadOnly]
    public float PlayerFishStrengthDiff;
    [ReadOnly]
    public float DragFishStrengthDiff;
    [ReadOnly]
    public float pullForce;
    public float pullSpeed = 1f;
    public float maxPullForce = 1f;
    [ReadOnly]
    public Vector3 pullDirection = Vector3.zero;
    // Stamina: 1 when rested, drained by reeling (AddStrength) and restored by CheckStrength.
    [ReadOnly]
    public float currentStrength = 1f;
    /// <summary>
    /// Floor of currentStrength in AddStrength; with the default 0.3, heavy reeling never leaves
    /// less than 30% of full strength.
    /// </summary>
    public float minStrength = 0.3f;
    /// <summary>
    /// Stamina per second regained once the delay has passed: from the floor of 0.3 back to 1 takes
    /// 14 s at the default 0.05.
    /// </summary>
    public float strengthRegenSpeed = 0.05f;
    /// <summary>
    /// Seconds of rest after the last drain before regeneration starts; each new drain restarts the
    /// wait.
    /// </summary>
    public float strengthRegenDelay = 1f;
    // Each unlocked strength skill adds this much, as it adds to the far-throw factor.
    public float strengthSkillBonus = 0.1f;
    #endregion

    #region Flags
    [Header("Flags")]
    public bool allowFishing = true;
    /// <summary>
    /// When false, UpdateWalking feeds no run input; Initialize and ResetFishing set it back to
    /// true.
    /// </summary>
    public bool allowRun = true;
    [ReadOnly]
    public bool baitCanBeThrown;
    [ReadOnly]
    public bool isHandsCameraVisible = true;
    [ReadOnly]
    public bool wasJustJerked;
    [ReadOnly]
    public bool isJerkOn;
    [ReadOnly]
    public bool isDrinking;
    [ReadOnly]
    public bool isEating;
    [ReadOnly]
    public bool isThrowingExplosive;
    [ReadOnly]
    public bool isTeleporting;
    [ReadOnly]
    public bool isIceBaitReseted;
    [ReadOnly]
    public bool isHunterVisionOn;
    [ReadOnly]
    public float drunkLevel;
    // Each beer adds this much (drunkLevel runs 0 to 1); it wears off at the speed a second.
    public float drunkLevelPerBeer = 0.25f;
    /// <summary>
    /// Per second, and only while the game runs: Update returns early when timeScale is zero.
    /// </summary>
    public float drunkLevelDecreaseSpeed = 0.005f;
    #endregion

    #region Movement
    [Header("Movement")]
    // x while walking, y while fishing (slower).
    public Vector2 motorAccelerationValues = new Vector2(0.18f, 0.08f);
    [ReadOnly]
    public float currentMotorAcceleration = 0.18f;
    [HideInInspector]
    public Vector3 fishingStartPosition = Vector3.zero;
    [HideInInspector]
    public float vrWheelMoveLastPosition = 1.2f;
    /// <summary>
    /// Added to the starting camera z offset by LeanForward; LeanBack removes it.
    /// </summary>
    public float leanForwardDistance = 0.35f;
    #endregion

    #region Fish distances
    [Header("Fish distances")]
    public int fishDistanceBehavior = 150;
    public float fishDistanceBoatBehavior = 300f;
    public float fishDistanceAnimation = 25f;
    [ReadOnly]
    public float currentFishDistanceBehavior = 150f;
    [ReadOnly]
    public float distanceToBait;
    public Transform fishDistanceBehaviorSphere;
    #endregion

    #region UFPS
    [Header("UFPS")]
    public vp_FPCamera ufpsCamera;
    public Camera ufpsCameraCamera;
    public Camera ufpsWeaponCamera;
    public vp_FPController ufpsController;
    public vp_FPInput ufpsInput;
    public vp_FPWeapon ufpsWeapon;
    public vp_FPWeaponHandler ufpsWeaponHandler;
    public vp_FootstepManager ufpsFootstepManager;
    #endregion

    #region Cameras and effects
    [Header("Cameras")]
    public UnderwaterCamera underwaterCamera;
    public WaterCamera waterCamera;
    public WaterCamera underwaterWaterCamera;
    public FloatCamera floatCamera;
    public Camera baitIndicatorCamera;
    public Camera hunterCamera;
    public CameraFilterPack_Colors_Brightness hunterBrightness;
    public MyFreeCamera freeCamera;
    /// <summary>
    /// Fraction of the field of view used when zoomed in: 0.5 with a 60° setting gives 30°.
    /// </summary>
    public float playersZoom = 0.5f;
    [ReadOnly]
    public float ZoomFieldOfView = 1f;
    /// <summary>
    /// Used when no hunter vision skill level gives a positive duration of its own.
    /// </summary>
    public float hunterVisionDuration = 15f;

    [Header("Effects")]
    public DepthOfField depthOfField;
    public SunShafts sunShafts;
    public AmplifyMotionEffect amplifyMotionEffect;
    public AmplifyOcclusionEffect amplifyOcclusion;
    public AmplifyOcclusionEffect amplifyOcclusionUnderwater;
    public PostProcessingBehaviour postProcessingBehaviour_1;
    public PostProcessLayer postProcessLayer;
    public WaterSimulationArea waterSimulationSpace;
    public GameObject rain;
    public ParticleSystem dustParticles;
    public uNature.Core.Seekers.UNSeeker unSeeker;
    #endregion

    [ReadOnly]
    public bool isInitialized;

    /// <summary>
    /// Makes LateInitialize act on its first call only.
    /// </summary>
    private bool lateInitialized;
    /// <summary>
    /// Set for the whole of ShowCatchObject; FishCatch, BreakLine, ResetFishing and ResetJunk calls
    /// from ResetFishing leave the fish and junk alone while it is on.
    /// </summary>
    private bool isShowingCatchObject;
    /// <summary>
    /// Stops Update before the state switch and keeps the mouse look frozen even when
    /// BlockMouseLook or UnblockMouseLook releases it.
    /// </summary>
    private bool isChatting;
    /// <summary>
    /// Keeps EnterBoat from overlapping itself during its fades and stops UpdateBoatExit from
    /// starting another exit.
    /// </summary>
    private bool isChangingBoat;
    /// <summary>
    /// Set for the length of the fry clip, blocking other food and drink.
    /// </summary>
    private bool isFrying;
    /// <summary>
    /// Seconds left before stamina regenerates; AddStrength sets it, CheckStrength counts it down.
    /// </summary>
    private float strengthUsedTimer;
    /// <summary>
    /// Current forward lean, moved toward leanForwardDistance by LeanForward and zeroed by
    /// LeanBack.
    /// </summary>
    private float currentLean;
    /// <summary>
    /// Replaced in Awake by the camera's own offset; its y is the standing height that SitDown
    /// returns to and its z the upright lean.
    /// </summary>
    private Vector3 startCameraOffset = new Vector3(0f, 1.75f, 0.1f);
    /// <summary>
    /// Restored by LateUpdate whenever the head bob option is on.
    /// </summary>
    private Vector4 startBobAmplitude = Vector4.zero;
    /// <summary>
    /// Fallback for LateUpdate when no GlobalSettings exist.
    /// </summary>
    private float startFieldOfView = 60f;
    /// <summary>
    /// Stiffness TurnOnSpring puts back when the spring is switched on.
    /// </summary>
    private float defaultSpringStiffness = 0.02f;
    /// <summary>
    /// Base sensitivity RefreshInputSettings multiplies by the player's option.
    /// </summary>
    private Vector2 defaultMouseSensitivity = new Vector2(5f, 5f);
    /// <summary>
    /// Each of these handles lets a new call stop the coroutine of the same kind before starting
    /// its own, so two coroutines never write the same value at once.
    /// </summary>
    private Coroutine zoomRoutine;
    private Coroutine lookAtRoutine;
    private Coroutine mouseLookRoutine;
    private Coroutine springRoutine;
    private Coroutine sitRoutine;
    private Coroutine waterSplashRoutine;

    //-----------------------------------------------------------------------------
    // Awake
    //-----------------------------------------------------------------------------
    private void Awake()
    {
        // Only components and starting camera values are gathered here; everything that needs
        // GameController waits for Initialize.
        fishingController = GetComponent<FishingController>();
        drillingController = GetComponent<DrillingController>();

        // References set in the inspector win; a component is searched for only when its field is
        // empty.
        if (ufpsController == null)
            ufpsController = GetComponent<vp_FPController>();
        if (ufpsInput == null)
            ufpsInput = GetComponent<vp_FPInput>();
        if (ufpsCamera == null)
            ufpsCamera = GetComponentInChildren<vp_FPCamera>(true);
        // The camera component is read from the vp_FPCamera's object, and only when that camera
        // was found.
        if (ufpsCameraCamera == null && ufpsCamera)
            ufpsCameraCamera = ufpsCamera.GetComponent<Camera>();
        if (ufpsWeapon == null)
            ufpsWeapon = GetComponentInChildren<vp_FPWeapon>(true);
        if (ufpsWeaponHandler == null)
            ufpsWeaponHandler = GetComponent<vp_FPWeaponHandler>();
        if (ufpsFootstepManager == null)
            ufpsFootstepManager = GetComponent<vp_FootstepManager>();
        if (underwaterCamera == null)
            underwaterCamera = GetComponentInChildren<UnderwaterCamera>(true);
        if (floatCamera == null)
            floatCamera = GetComponentInChildren<FloatCamera>(true);
        if (freeCamera == null)
            freeCamera = GetComponentInChildren<MyFreeCamera>(true);

        // These starting values are what LeanBack, SitDown, LateUpdate's head bob, TurnOnSpring
        // and RefreshInputSettings restore to, so they must be captured before anything moves the
        // camera.
        if (ufpsCamera)
            startCameraOffset = ufpsCamera.PositionOffset;
        if (ufpsCamera)
            startBobAmplitude = ufpsCamera.BobAmplitude;
        if (ufpsCameraCamera)
            startFieldOfView = ufpsCameraCamera.fieldOfView;
        if (ufpsWeapon)
            defaultSpringStiffness = ufpsWeapon.RotationSpringStiffness;
        if (ufpsInput)
            defaultMouseSensitivity = ufpsInput.MouseLookSensitivity;
        // Starts at the walking acceleration; the fishing value in y is not applied here.
        currentMotorAcceleration = motorAccelerationValues.x;
    }

    #region Initialize
    //-----------------------------------------------------------------------------
    // Initialize
    //-----------------------------------------------------------------------------
    // Called by GameController.InitializeStart once the HUD is ready.
    public void Initialize()
    {
        // Later lines read gameController.iceLevel without a null check, so
        // GameController.Instance has to exist when this runs.
        gameController = GameController.Instance;

        if (drillingController)
        {
            // The drilling controller and float camera get their back reference here, before any
            // state change can reach them.
            drillingController.fishingPlayer = this;
        }
        if (floatCamera)
        {
            floatCamera.fishingPlayer = this;
            floatCamera.Initialize();
        }
        if (freeCamera)
        {
            // The free and hunter cameras start off; ChangeFreeCamera and the hunter vision turn
            // them on later.
            freeCamera.enabled = false;
        }
        if (hunterCamera)
        {
            hunterCamera.enabled = false;
        }
        if (hunterBrightness)
        {
            hunterBrightness.enabled = false;
        }

        // Applies the options' mouse sensitivity and Y inversion to the UFPS input.
        RefreshInputSettings();

        allowRun = true;
        currentMotorAcceleration = motorAccelerationValues.x;
        if (ufpsController)
        {
            ufpsController.MotorAcceleration = currentMotorAcceleration;
        }
        // A new fishery starts with full stamina and no zoom.
        currentStrength = 1f;
        ZoomFieldOfView = 1f;

        // The hand sets switch in themselves once all have registered; with fewer sets the
        // current one is taken here.
        if (currentHands == null && allFishingHands.Count > 0)
        {
            // Without GlobalSettings set 0 is used; ChangeHands clamps an out-of-range id.
            ChangeHands(GlobalSettings.Instance ? GlobalSettings.Instance.equipmentManager.currentEquipmentSetId : 0);
        }

        if (startTransform)
        {
            // Runs while isInitialized is still false, so ResetPlayer skips its take-in-the-line
            // step and only moves the player.
            ResetPlayer(startTransform.gameObject);
        }

        isInitialized = true;
        // Ice levels go through NORMAL, which puts the UFPS motor back from its Stop preset and
        // shows the walking driller; other levels start straight in FISHING.
        ChangeState(gameController.iceLevel ? PlayerState.NORMAL : PlayerState.FISHING);

        // Ocean levels, and players who left in a boat, start in the boat whose enter position
        // GameController chose as the start.
        if ((gameController.oceanLevel || playerWasInBoat) && startTransform)
        {
            // Found only when the start point lies inside a boat's hierarchy; otherwise the player
            // simply starts on foot.
            BoatSimulator boat = startTransform.GetComponentInParent<BoatSimulator>();
            if (boat)
            {
                // EnterBoat fades first, so the player appears in the boat about 0.3 s after
                // Initialize returns.
                StartCoroutine(EnterBoat(true, boat));
            }
        }

        if (gameController.iceLevel)
        {
            TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.DRILL_01, 1f);
        }
    }

    // The rods report here every time their attach finishes; only the first report counts.
    public void LateInitialize()
    {
        // The early return makes later reports from the rods cost nothing.
        if (lateInitialized)
        {
            return;
        }
        lateInitialized = true;
        if (gameController)
        {
            gameController.hudManager.UpdateControls();
        }
    }
    #endregion

    #region Update
    //-----------------------------------------------------------------------------
    // Update
    //-----------------------------------------------------------------------------
    // The per-frame driver of the fishing: it runs the controller that fits the state.
    private void Update()
    {
        // With the game paused (timeScale 0) nothing advances, not even the drunk level or the
        // attractor.
        if (!isInitialized || Time.timeScale == 0f)
        {
            return;
        }

        // Distances and HUD are updated before the input check below, so the gauges keep moving
        // while chatting or in a menu.
        UpdateDistances();
        UpdateHUD();
        if (drunkLevel > 0f)
        {
            drunkLevel = Mathf.MoveTowards(drunkLevel, 0f, drunkLevelDecreaseSpeed * Time.deltaTime);
        }

        // The attractor is updated every frame by its owner: its effects fade in while it is on.
        if (currentHands && currentHands.attractor)
        {
            // Runs whatever the state, so the attractor's effects keep fading even while input is
            // blocked.
            currentHands.attractor.MakeUpdate();
        }

        // From here on only input-driven work runs; distances, HUD, drunk fade and attractor above
        // still run while blocked.
        if (isChatting || IsInputBlocked())
        {
            return;
        }

        switch (currentState)
        {
            case PlayerState.FISHING:
                // On ice FISHING means walking with the driller; on open water it runs food and
                // drink, ground bait and the pod, the fishing controller and the boat exit, in
                // that order, each frame.
                UpdateWalking();
                if (gameController.iceLevel)
                {
                    if (currentHands)
                    {
                        UpdateIceWalking();
                    }
                }
                else if (currentHands)
                {
                    UpdateFoodAndDrink();
                    UpdateGroundBaitAndRodPod();
                    fishingController.UpdateFishing();
                    UpdateBoatExit();
                }
                break;
            // Walking stops while sitting at a hole; only the ice fishing input runs.
            case PlayerState.ICE_FISHING:
                if (currentHands)
                {
                    fishingController.UpdateIceFishing();
                }
                break;
            // The net's per-frame input; its physics and camera parts run in FixedUpdate and
            // LateUpdate.
            case PlayerState.FISHING_NET:
                if (currentHands)
                {
                    currentHands.fishingNet.UpdateNetInput();
                }
                break;
            case PlayerState.DRIVING_BOAT:
                // The drive button while driving only leaves the wheel; taking the wheel happens
                // through DriveBoat(true).
                if (UtilitiesInput.GetButtonDown("BOAT_DRIVE"))
                {
                    StartCoroutine(DriveBoat(false));
                }
                break;
            case PlayerState.IDLE:
                UpdateWalking();
                break;
            case PlayerState.ATTRACTOR:
                UpdateWalking();
                UpdateAttractor();
                break;
        }
    }

    private void FixedUpdate()
    {
        if (!isInitialized)
        {
            return;
        }
        // Net input that has to run at the physics rate.
        if (currentState == PlayerState.FISHING_NET && currentHands)
        {
            currentHands.fishingNet.FixedUpdateNetInput();
        }
    }

    private void LateUpdate()
    {
        if (!isInitialized)
        {
            return;
        }
        // Runs after the frame's camera movement.
        if (currentState == PlayerState.FISHING_NET && currentHands)
        {
            currentHands.fishingNet.LateUpdateNetInput();
        }

        // The zoom scales the field of view chosen in the options; VR cameras keep the headset's.
        if (ufpsCameraCamera && !VRManager.IsVROn())
        {
            // Example: a 70° option with ZoomFieldOfView 0.5 gives 35°.
            float fov = GlobalSettings.Instance ? GlobalSettings.Instance.renderSettings.fov : startFieldOfView;
            ufpsCameraCamera.fieldOfView = fov * ZoomFieldOfView;
        }
        // The head bob follows its option: off, the camera keeps still as the player walks.
        if (ufpsCamera && GlobalSettings.Instance)
        {
            // The head bob is forced every frame, so other code that changes BobAmplitude is
            // overridden here.
            ufpsCamera.BobAmplitude = GlobalSettings.Instance.playerSettings.headBob ? startBobAmplitude : Vector4.zero;
        }
    }

    /// <summary>
    /// Input counts as blocked while the bug reporter is open, the quick menu is up or the
    /// multiplayer chat is in input mode.
    /// </summary>
    private bool IsInputBlocked()
    {
        if (BugReporter.Instance && BugReporter.Instance.isVisible)
        {
            return true;
        }
        if (gameController.IsQuickMenu())
        {
            return true;
        }
        // HUDManager.Instance is read without a null check, so a HUD manager must exist while the
        // player updates.
        return HUDManager.Instance.hudMultiplayer.isInInputMode;
    }

    /// <summary>
    /// The UFPS input is stepped by hand through MakeUpdate, so the player only walks in the states
    /// whose Update case calls this.
    /// </summary>
    private void UpdateWalking()
    {
        if (!ufpsInput)
        {
            return;
        }
        if (allowRun)
        {
            ufpsInput.InputRun();
        }
        ufpsInput.MakeUpdate();
    }

    private void UpdateDistances()
    {
        float multiplier = 1f;
        if (GlobalSettings.Instance)
        {
            multiplier = GlobalSettings.Instance.renderSettings.GetQualityDefinition().fishDistanceBehaviorMultiplier;
        }
        // Example: a quality multiplier of 0.8 gives 150 × 0.8 = 120 on foot and 300 × 0.8 = 240
        // in a boat.
        currentFishDistanceBehavior = (boatSimulator ? fishDistanceBoatBehavior : fishDistanceBehavior) * multiplier;

        // The distance is measured only while a bait is out and the rod exists; otherwise it reads
        // zero.
        if (currentHands && currentHands.baitWasThrown && currentHands.fishingRod)
        {
            distanceToBait = currentHands.fishingRod.GetBaitDistance();
        }
        else
        {
            distanceToBait = 0f;
        }
    }

    private void UpdateHUD()
    {
        // The fight gauges are left as they are while no bait is out.
        if (!currentHands || !currentHands.baitWasThrown || !currentHands.bait)
        {
            return;
        }
        HUDFishing hudFishing = gameController.hudManager.hudFishing;
        FishingReel reel = currentHands.reel;
        // A fish on a rod resting on the pod does not count, so its durability reads full and its
        // state empty for the rod in the hands.
        bool fishOn = HasFishOnCurrentRod();
        hudFishing.UpdateDistance(distanceToBait);
        hudFishing.UpdateDepth(currentHands.bait.transform.position.y);
        // The fight's gauges: the line's tension and length, the reel's drag (in percent) and
        // speed, and the stamina and catch style of the fish on this rod.
        hudFishing.UpdateTension(currentHands.fishingLine.currentTension);
        hudFishing.UpdateDrag(reel.currentDrag * 100f, reel.isDragActive);
        hudFishing.UpdateLineLength(currentHands.currentRope.getLengthColliders(), distanceToBait);
        hudFishing.UpdateMaxLineLength(reel.maxLineLength);
        hudFishing.UpdateReelSpeed(currentHands.currentUserReelSpeed);
        hudFishing.UpdateFishDurability(fishOn ? fish.DurabilityCurrentRatio : 1f);
        hudFishing.UpdateFishState(fishOn ? fish.catchStyleCurrent.ToString() : string.Empty);
        // The strike prompt shows only for an unstruck fish on the rod being held, not on a rod
        // resting on the pod.
        gameController.hudManager.UpdateHookPrompt(fishOn && !fish.isJerked && !currentHands.fishingRod.isOnRodStand);
    }
    #endregion

    #region State
    //-----------------------------------------------------------------------------
    // ChangeState
    //-----------------------------------------------------------------------------
    // NORMAL means "back to plain play", which is FISHING: the rod in the hands on open water,
    // walking with the driller on ice (the map, the cursor cheat and the bait indicator check for
    // FISHING).
    public void ChangeState(PlayerState newState)
    {
        // Remembered so that the ice-walking reset below runs only for NORMAL requests and not for
        // plain FISHING ones.
        bool backToNormal = newState == PlayerState.NORMAL;
        if (backToNormal)
        {
            newState = PlayerState.FISHING;
        }

        PlayerState prevState = currentState;

        // Leaving the net state hides the net, straightens the camera and, in a boat with a net
        // sitting height, stands the player back up.
        if (prevState == PlayerState.FISHING_NET && newState != PlayerState.FISHING_NET)
        {
            if (currentHands)
            {
                currentHands.fishingNet.HideNet(false);
            }
            LeanBack();
            if (boatSimulator && boatSimulator.netSitDownHeight > 0f)
            {
                SitDown(startCameraOffset.y, true);
            }
        }
        // Leaving a hole always stands the player up to the starting height.
        if (prevState == PlayerState.ICE_FISHING && newState != PlayerState.ICE_FISHING)
        {
            SitDown(startCameraOffset.y, true);
        }

        // Stored after the old state's cleanup and before the new state's setup, so the setup
        // below already sees the new state.
        currentState = newState;

        switch (newState)
        {
            case PlayerState.FISHING:
            case PlayerState.NORMAL:
            case PlayerState.IDLE:
                // Gameplay input comes back when there are no hands, no line out, or the cast rod
                // rests on the pod; with a line cast from the hands the player stands still.
                SetGameplayInput(!currentHands || !currentHands.baitWasThrown || currentHands.fishingRod.isOnRodStand);
                if (backToNormal && gameController && gameController.iceLevel)
                {
                    // Drilling put the UFPS motor in its "Stop" preset; walking on the ice again.
                    if (ufpsController)
                    {
                        ufpsController.SetState("Stop", false);
                    }
                    if (currentHands)
                    {
                        currentHands.ShowWalkingDriller(true);
                    }
                }
                break;
            case PlayerState.FISHING_NET:
                // Netting locks walking, and the netting cursors are hidden.
                SetGameplayInput(false);
                if (gameController)
                {
                    gameController.hudManager.ShowNetFishCursor(false);
                    gameController.hudManager.ShowPullFishCursor(false);
                }
                // Only boats with a positive net sitting height lower the camera while netting.
                if (boatSimulator && boatSimulator.netSitDownHeight > 0f)
                {
                    SitDown(boatSimulator.netSitDownHeight, true);
                }
                if (currentHands)
                {
                    currentHands.fishingNet.ShowNet();
                }
                break;
            case PlayerState.ICE_FISHING:
                SetGameplayInput(false);
                // The player is moved to the hole only when the drilling controller has one.
                if (drillingController && drillingController.currentHole)
                {
                    SitAtHole(drillingController.currentHole);
                }
                if (currentHands)
                {
                    currentHands.ShowWalkingDriller(false);
                    currentHands.StartIceFishing();
                }
                if (gameController)
                {
                    gameController.hudManager.ShowHudFishing(true);
                }
                TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.ICE_FISHING_01, 1f);
                break;
            case PlayerState.WATCH_FISH:
            case PlayerState.DRIVING_BOAT:
            case PlayerState.DEATH:
                // Each of these locks walking, and SetGameplayInput also stops the UFPS motion.
                SetGameplayInput(false);
                break;
        }

        // Sent after every call, even when the new state equals the old one.
        if (fishingPlayerRemote)
        {
            fishingPlayerRemote.StateChanged();
        }
        if (gameController)
        {
            gameController.hudManager.UpdateControls();
        }
    }

    /// <summary>
    /// Disallowing also stops the controller's current motion; allowing does not restart anything.
    /// </summary>
    private void SetGameplayInput(bool allow)
    {
        if (ufpsInput)
        {
            ufpsInput.AllowGameplayInput = allow;
        }
        if (!allow && ufpsController)
        {
            ufpsController.Stop();
        }
    }
    #endregion

    #region Hands
    //-----------------------------------------------------------------------------
    // Hands
    //-----------------------------------------------------------------------------
    // Puts the hands of equipment set setId in the player's hands; a rod resting on the rod pod
    // keeps its hands where they are.
    public void ChangeHands(int setId)
    {
        // With no hand sets nothing changes, and currentHands stays as it was.
        if (allFishingHands.Count == 0)
        {
            return;
        }
        // Example: with 3 sets an id of 5 becomes 2 and an id of -1 becomes 0.
        setId = Mathf.Clamp(setId, 0, allFishingHands.Count - 1);
        FishingHands newHands = allFishingHands[setId];

        // Calling with the current set again re-prepares it without hiding it.
        if (currentHands && currentHands != newHands)
        {
            currentHands.PrepareOldHands();
            // Old hands whose rod rests on the pod stay active, so that rod keeps fishing.
            if (!currentHands.fishingRod || !currentHands.fishingRod.isOnRodStand)
            {
                currentHands.gameObject.SetActive(false);
            }
        }

        // Activated before PrepareNewHands and SetFishingPlayer run on it.
        newHands.gameObject.SetActive(true);
        newHands.PrepareNewHands();
        newHands.SetFishingPlayer();

        if (gameController)
        {
            // The bait panel and the control hints follow the new set.
            gameController.hudManager.hudBaits.Refresh(newHands);
            gameController.hudManager.UpdateControls();
        }
    }

    // Takes the hands of a rod lifted from the rod pod; the set becomes the current one first,
    // because the hands take their set id from it.
    public void ChangeHandsRodStand(FishingHands hands)
    {
        // Hands that are not in the list are ignored.
        int index = allFishingHands.IndexOf(hands);
        if (index < 0)
        {
            return;
        }
        if (GlobalSettings.Instance)
        {
            GlobalSettings.Instance.equipmentManager.currentEquipmentSetId = hands.equipmentSetId;
        }
        ChangeHands(index);
    }

    public bool CanChangeEquipment()
    {
        // With no hands yet the equipment can always change.
        if (currentHands == null)
        {
            return true;
        }
        // A line out or a catch on the bait blocks changes even when the rod rests on the pod.
        if (currentHands.baitWasThrown || IsSomethingOnBait())
        {
            return false;
        }
        if (isThrowingExplosive || isDrinking || isEating)
        {
            return false;
        }
        return currentState == PlayerState.FISHING || currentState == PlayerState.NORMAL
            || currentState == PlayerState.IDLE || currentState == PlayerState.NONE;
    }

    // True when the set shown in the equipment screen has its rod on the rod pod.
    public bool IsCurrentSetOnStand()
    {
        // Falls back to the current hands when there are no settings or the set id is out of
        // range.
        FishingHands hands = currentHands;
        if (GlobalSettings.Instance)
        {
            int setId = GlobalSettings.Instance.equipmentManager.currentEquipmentSetId;
            if (setId >= 0 && setId < allFishingHands.Count)
            {
                hands = allFishingHands[setId];
            }
        }
        return hands && hands.fishingRod && hands.fishingRod.isOnRodStand;
    }

    public bool HasFishOnCurrentRod()
    {
        // True only for a fish whose stored bait belongs to the hands being held.
        return fish && fish.storedBait && fish.storedBait.fishingHands == currentHands;
    }

    public bool IsSomethingOnBait()
    {
        // Junk always counts, since OnCatchJunk hangs it on the current hands' bait.
        return HasFishOnCurrentRod() || junk;
    }

    public bool IsTrolling()
    {
        if (boatSimulator == null)
        {
            return false;
        }
        // Trolling means the boat keeps moving forward on its own, or the player drives with rods
        // in the boat's pod.
        return boatSimulator.keepMovingForward
            || (boatSimulator.currentState == BoatSimulator.BoatState.PLAYER_DRIVING && boatSimulator.HasRodsOnPod());
    }

    public void ToggleFlashlight()
    {
        // Toggles the light component of the current hands only.
        if (currentHands && currentHands.flashLight)
        {
            currentHands.flashLight.enabled = !currentHands.flashLight.enabled;
        }
    }
    #endregion

    #region Strength
    //-----------------------------------------------------------------------------
    // Strength
    //-----------------------------------------------------------------------------
    // The player's full strength: the profile's strength (0.33 to 0.6) plus the strength skills.
    public float GetMaxStrength()
    {
        // Without GlobalSettings the lowest profile strength, 0.33, is used with no skills.
        if (!GlobalSettings.Instance)
        {
            return 0.33f;
        }
        // Example: profile strength 0.4 with two strength skills unlocked gives 0.4 + 0.1 + 0.1 =
        // 0.6.
        float strength = GlobalSettings.Instance.playerSettings.playersStrength;
        SkillsManager skills = GlobalSettings.Instance.skillsManager;
        if (skills.GetSkill(SkillsManager.SkillType.STRENGTH_1).isUnlocked)
            strength += strengthSkillBonus;
        if (skills.GetSkill(SkillsManager.SkillType.STRENGTH_2).isUnlocked)
            strength += strengthSkillBonus;
        if (skills.GetSkill(SkillsManager.SkillType.STRENGTH_3).isUnlocked)
            strength += strengthSkillBonus;
        return strength;
    }

    // Compared with Fish.GetCurrentStrengthFactor: the fish can be pulled once this is above it.
    public float GetCurrentStrength()
    {
        // Example: full strength 0.6 at stamina 0.5 gives 0.3.
        return GetMaxStrength() * currentStrength;
    }

    // Reeling drains the stamina (negative delta); it never drops below minStrength.
    public void AddStrength(float delta)
    {
        // Example: stamina 0.4 with delta -0.2 clamps to 0.3; a positive delta adds stamina but
        // leaves the rest timer alone.
        currentStrength = Mathf.Clamp(currentStrength + delta, minStrength, 1f);
        if (delta < 0f)
        {
            strengthUsedTimer = strengthRegenDelay;
        }
    }

    // Run once a frame by the fishing controller: stamina comes back while the player rests, and
    // the HUD shows the difference to the fish on the line.
    public void CheckStrength()
    {
        // While the rest timer runs, each call only counts it down; regeneration starts on the
        // call after it reaches zero.
        if (strengthUsedTimer > 0f)
        {
            strengthUsedTimer -= Time.deltaTime;
        }
        else
        {
            currentStrength = Mathf.MoveTowards(currentStrength, 1f, strengthRegenSpeed * Time.deltaTime);
        }

        // A fish on a rod resting on the pod leaves the differences as they are; they are cleared
        // only when no fish is held at all.
        if (HasFishOnCurrentRod())
        {
            gameController.hudManager.hudFishing.UpdateStrengthDifference(PlayerFishStrengthDiff);
        }
        else if (!fish)
        {
            PlayerFishStrengthDiff = 0f;
            DragFishStrengthDiff = 0f;
        }
    }
    #endregion

    #region Catch
    //-----------------------------------------------------------------------------
    // OnCatchBait / OnCatchJunk
    //-----------------------------------------------------------------------------
    // A fish took the bait of hands (the rod in the hands or one on the rod pod).
    public void OnCatchBait(Fish newFish, FishingHands hands)
    {
        // The fish field now refers to the new fish whichever rod it bit.
        fish = newFish;

        // Every bite counts in the fishery statistics, struck or not.
        if (gameController && gameController.fisheryDefinition != null)
        {
            gameController.fisheryDefinition.fisheryStats.bitesAmount++;
        }

        // Computed once at the bite, from the player's stamina at that moment.
        PlayerFishStrengthDiff = GetCurrentStrength() - newFish.GetCurrentStrengthFactor();
        // The bite alarm of a rod on the pod (or of a ground rig) rings or flashes until the rod
        // is struck or lifted (FishingController.MakeFirstJerk, RodStand.RodPlace.TakeRod).
        if (hands && hands.biteIndicator && !hands.biteIndicator.isIndicating && (hands.fishingRod.isOnRodStand || hands.isGroundRig))
        {
            hands.biteIndicator.StartIndicating();
        }
        // The strength gauge and the zoom-out apply only when the bite is on the rod in the hands.
        if (hands == currentHands)
        {
            gameController.hudManager.hudFishing.InitStrengthDifference(newFish);
            if (ZoomFieldOfView != 1f)
            {
                Zoom(false, 0.3f, playersZoom);
            }
        }

        TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.STRIKE_01, 0.5f);
        gameController.hudManager.UpdateControls();
        if (fishingPlayerRemote)
        {
            fishingPlayerRemote.StateChanged();
        }
    }

    // Junk drawn by the JunkManager hangs on the bait until it is reeled in. None is caught while
    // a fish is there: on the line, or on its way to the bait (the fish holding the ticket for it,
    // which goes on to take it).
    public void OnCatchJunk(Junk newJunk)
    {
        // A rejected junk object is destroyed here, so no object is left over from the draw.
        if (junk || fish || currentHands == null || currentHands.bait == null || (Fish.ticket && Fish.ticket.storedBait == currentHands.bait))
        {
            Destroy(newJunk.gameObject);
            return;
        }

        junk = newJunk;
        Transform bait = currentHands.bait.transform;
        // Parented to the bait so it follows the line as it is reeled in.
        junk.transform.parent = bait;
        junk.transform.localRotation = Quaternion.identity;
        junk.transform.position = bait.position;
        // Moves the junk by the gap between its hook point and the bait: with the hook point 0.2
        // above the junk's origin, the junk drops 0.2 and the hook point sits on the bait.
        if (junk.hookPosition)
        {
            junk.transform.position += bait.position - junk.hookPosition.position;
        }

        gameController.hudManager.UpdateControls();
        if (fishingPlayerRemote)
        {
            fishingPlayerRemote.StateChanged();
        }
    }

    //-----------------------------------------------------------------------------
    // FishCatch
    //-----------------------------------------------------------------------------
    // The end of a fight: the fish (the one on the line when null is passed) is landed and shown.
    public void FishCatch(Fish fishOrNull)
    {
        // A second call while a catch is on display does nothing.
        Fish caught = fishOrNull ? fishOrNull : fish;
        if (caught == null || isShowingCatchObject)
        {
            return;
        }
        // The caught fish becomes the stored fish, so ShowCatchObject works on it.
        fish = caught;

        // Marked as watched and with its AI off before the display starts, so BreakLine and
        // ResetFishing no longer free it.
        fish.isWatchingFish = true;
        fish.DisableAI();
        fishingController.fishInNetAreaTimer = 0f;

        // The coroutine sets isShowingCatchObject before its first yield, so the guard above holds
        // from this call on.
        StartCoroutine(ShowCatchObject());
    }

    // Shows the fish or junk on the line in front of the player, pays for it, then lets it go.
    public IEnumerator ShowCatchObject()
    {
        // Nothing is shown when a display is already running or nothing is on the line.
        if (isShowingCatchObject || (!fish && !junk))
        {
            yield break;
        }
        isShowingCatchObject = true;

        // Read once: when both a fish and junk are set, the fish is shown and the junk is only
        // destroyed at the end.
        bool isFish = fish != null;
        // Locks walking and fishing input for the display.
        ChangeState(PlayerState.WATCH_FISH);

        // Zooms out and turns off the underwater and float cameras and the fishing HUD before the
        // catch comes into view.
        if (ZoomFieldOfView != 1f)
        {
            Zoom(false, 0.3f, playersZoom);
        }
        if (underwaterCamera)
        {
            StartCoroutine(underwaterCamera.TurnOn(false, true));
        }
        if (floatCamera)
        {
            floatCamera.TurnOn(false);
        }
        if (gameController)
        {
            gameController.hudManager.ShowNetFishCursor(false);
            gameController.hudManager.ShowPullFishCursor(false);
            gameController.hudManager.ShowHudFishing(false);
        }

        bool exploded = false;
        if (isFish)
        {
            WatchFish(fish);
            RewardFish(fish);
            TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.WATCH_FISH_01, 1f);
        }
        else
        {
            WatchJunk(junk);
            // Grenades and missiles explode and pay nothing; any other junk is paid for at once.
            exploded = junk.junkItem == Junk.JunkItem.GRENADE || junk.junkItem == Junk.JunkItem.MISSILE;
            if (exploded)
            {
                junk.Explode();
            }
            else
            {
                RewardJunk(junk);
            }
        }

        // After an explosion the player dies, waits two seconds, has the line taken in and is
        // respawned.
        if (exploded)
        {
            // Explosive junk goes off in the player's hands: the player starts again at the spawn.
            ChangeState(PlayerState.DEATH);
            yield return new WaitForSeconds(2f);
            ResetJunk();
            // Cleared before the resets that follow, because ResetFishing and BreakLine skip their
            // work while the flag is set.
            isShowingCatchObject = false;
            if (gameController.iceLevel)
            {
                currentHands.StopIceFishing();
            }
            else
            {
                fishingController.FinishFishing();
            }
            // NORMAL is set only after GameController's respawn coroutine has finished.
            yield return StartCoroutine(gameController.ResetPlayer(true));
            ChangeState(PlayerState.NORMAL);
            yield break;
        }

        // Junk spins at 45° a second, so a 5 s display turns it 225°.
        float timer = watchFishDuration;
        bool fishTaken = false;
        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            if (!isFish && junk)
            {
                junk.transform.Rotate(junk.rotationAxis, 45f * Time.deltaTime);
            }
            if (isFish && fish && currentWatchStyle != Fish.WatchStyle.HANDS)
            {
                UpdateWatchFishLine(fish);
            }
            // The timeScale checks keep a button pressed in a paused menu from ending the display.
            if (Time.timeScale > 0f && UtilitiesInput.GetButtonDown("RESET_THROW"))
            {
                break;
            }
            // The watched fish may be kept for the aquarium or filleted instead of let go.
            if (isFish && fish && Time.timeScale > 0f && UtilitiesInput.GetButtonDown("KEEP_FISH") && KeepFish(fish))
            {
                fishTaken = true;
                break;
            }
            if (isFish && fish && Time.timeScale > 0f && UtilitiesInput.GetButtonDown("FILLET_FISH") && CanFillet(fish))
            {
                // The display waits for the whole fillet clip before ending.
                yield return StartCoroutine(FilletFish(fish));
                fishTaken = true;
                break;
            }
            yield return null;
        }

        // Junk has no release step here; it is destroyed by ResetJunk below.
        if (isFish && fish)
        {
            if (fishTaken)
            {
                // Its spawner puts a new fish of its kind at the spawn point in its place.
                fish.ChangeMaterial(false);
                fish.ReleaseFish(true, Vector3.zero, Vector3.zero);
            }
            else
            {
                ReleaseWatchedFish(fish);
            }
        }
        // Cleared after the release, so the fish is no longer tied to the player once FinishCatch
        // resets the line.
        fish = null;
        ResetJunk();
        isShowingCatchObject = false;

        FinishCatch();
    }

    private void WatchFish(Fish watched)
    {
        // A BOAT watch style needs a boat; on foot it falls back to HOOK_HEAVY.
        currentWatchStyle = watched.watchStyle;
        if (currentWatchStyle == Fish.WatchStyle.BOAT && boatSimulator == null)
        {
            currentWatchStyle = Fish.WatchStyle.HOOK_HEAVY;
        }

        Transform watchParent;
        if (currentWatchStyle == Fish.WatchStyle.BOAT)
        {
            watchParent = boatSimulator.watchFishPosition;
        }
        else if (currentWatchStyle == Fish.WatchStyle.HANDS)
        {
            // Fish longer than 1 are held at the big-hands point when the hands have one.
            watchParent = (watched.Length > 1f && currentHands.watchBigHandsPosition) ? currentHands.watchBigHandsPosition : currentHands.watchHandsPosition;
        }
        else
        {
            watchParent = currentHands.watchFishPosition;
        }

        watched.isWatchingFish = true;
        // With no watch point the fish is shown where it already is.
        if (watchParent)
        {
            watched.transform.parent = watchParent;
            watched.transform.localPosition = Vector3.zero;
            watched.transform.localRotation = Quaternion.identity;
        }
        watched.ChangeMaterial(true);
        watched.CheckBehaviorDistance();

        // Hand-held fish get no line; hook and boat styles hang from the rod on the watch ropes.
        if (currentWatchStyle != Fish.WatchStyle.HANDS)
        {
            currentHands.ShowWatchFishRopes();
            UpdateWatchFishLine(watched);
        }
    }

    // A fish watched on the hook hangs from the rod tip on a short line.
    private void UpdateWatchFishLine(Fish watched)
    {
        // Drawn only when the hands have a watch line and the rod has its attach point.
        if (currentHands.watchFishLine && currentHands.fishingRod && currentHands.fishingRod.rodMegaAttachPosition)
        {
            currentHands.UpdateWatchFishLine(watched.transform);
        }
    }

    private void WatchJunk(Junk watched)
    {
        // The junk is placed at the hands' junk point in its own watch rotation, and
        // ShowCatchObject spins it from there.
        watched.transform.parent = currentHands.watchJunkPosition;
        watched.transform.localPosition = Vector3.zero;
        watched.transform.localEulerAngles = watched.watchRotation;
    }

    // Experience, fishery statistics, species records and the tournament (the money is paid when
    // the fish is let go: a kept fish is paid when sold, a filleted one in fillets).
    private void RewardFish(Fish caught)
    {
        // Games from the fishery editor give no progress, but a tournament still counts the catch.
        if (GlobalSettings.Instance && !(gameController && gameController.fisheryEditorGame))
        {
            GlobalSettings settings = GlobalSettings.Instance;
            // The same value goes to experience and to score.
            int expPrize = caught.GetExpPrize();
            settings.playerSettings.AddExperience(expPrize);
            settings.playerSettings.AddScore(expPrize);

            LevelsManager.FisheryDefinition fishery = settings.levelsManager.GetCurrentFishery();
            settings.levelsManager.PlayerCaughtFish(caught);

            FishManager.FishDefinition definition = settings.fishManager.GetFishDefinition(caught.species);
            // Every catch adds to the count and the weight sum; only a strictly heavier fish
            // replaces the record weight, length and fishery.
            if (definition != null)
            {
                definition.caughtCount++;
                definition.caughtWeightSum += caught.Weight;
                if (caught.Weight > definition.weight)
                {
                    definition.weight = caught.Weight;
                    definition.length = caught.Length;
                    definition.fishery = fishery != null ? fishery.name : string.Empty;
                }
            }
            // Both the fish records and the player profile are saved at each catch.
            settings.fishManager.Save();
            settings.playerSettings.Save();
        }

        if (tournamentPlayer)
        {
            tournamentPlayer.CatchFish(caught);
        }
    }

    private void RewardJunk(Junk caught)
    {
        if (GlobalSettings.Instance && !(gameController && gameController.fisheryEditorGame))
        {
            // Mathf.RoundToInt rounds halves to the even number: a price of 2.5 pays 2 and one of
            // 3.5 pays 4.
            GlobalSettings.Instance.playerSettings.AddMoney(Mathf.RoundToInt(caught.price));
            GlobalSettings.Instance.playerSettings.AddExperience(caught.experience);
            GlobalSettings.Instance.playerSettings.Save();
        }
    }

    // The fish goes back into the water in front of the player (its spawner decides if that
    // spot is too shallow), and its money is paid.
    private void ReleaseWatchedFish(Fish released)
    {
        // The money for a fish is paid only here, when it is let go.
        if (GlobalSettings.Instance && !(gameController && gameController.fisheryEditorGame))
        {
            GlobalSettings.Instance.playerSettings.AddMoney(released.GetMoneyPrize());
            GlobalSettings.Instance.playerSettings.Save();
        }
        released.ChangeMaterial(false);
        // Example: standing at (10, 1, 0) and facing +x with the default distance, the fish goes
        // in at (12, -0.3, 0); the height is always -0.3.
        Vector3 position = transform.position + GetForwardVector() * releaseFishDistance;
        position.y = -0.3f;
        // The fish keeps only the player's yaw, so it swims off level.
        Vector3 rotation = new Vector3(0f, transform.eulerAngles.y, 0f);
        released.ReleaseFish(false, position, rotation);
    }

    // Kept fish wait for the aquarium (the aquarium pack's) in no tank yet.
    private bool KeepFish(Fish kept)
    {
        // Without the aquarium pack a message shows and the display keeps running.
        if (!DLCManager.Instance || !DLCManager.Instance.IsDLCInstalled(DLCManager.DLC_ID.AQUARIUM))
        {
            gameController.hudManager.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/AQUARIUM_DLC"), 3.5f);
            return false;
        }
        LevelsManager.FisheryDefinition fishery = GlobalSettings.Instance.levelsManager.GetCurrentFishery();
        FishManager fishManager = GlobalSettings.Instance.fishManager;
        // The kept fish is stored with its species, weight, length and fishery name, then saved at
        // once.
        fishManager.fishKeep.Add(new FishManager.FishKept(kept.species, kept.Weight, kept.Length, fishery != null ? fishery.name : string.Empty, -1));
        fishManager.SaveFishKeep();
        return true;
    }

    private bool CanFillet(Fish filleted)
    {
        // Fish that cannot be filleted are refused without a message; a missing skill shows one.
        if (!filleted.canFillet || !GlobalSettings.Instance)
        {
            return false;
        }
        if (!GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.FILLET_1).isUnlocked)
        {
            gameController.hudManager.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/NO_SKILL"), 3.5f);
            return false;
        }
        return true;
    }

    // The hands' fillet clip (knife, fillet and their sound by its events); the fish's money
    // becomes fillets.
    private IEnumerator FilletFish(Fish filleted)
    {
        // The money prize is read before the clip and passed to AddFillets after it, then saved.
        int fishMoney = filleted.GetMoneyPrize();
        yield return StartCoroutine(PlayHandsClip("Fillet"));
        EquipmentManager equipment = GlobalSettings.Instance.equipmentManager;
        equipment.AddFillets(fishMoney);
        equipment.Save();
        TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.BEER_FOOD_01, 1f);
    }

    // Starts the hands' clip by its bool and waits for its end.
    private IEnumerator PlayHandsClip(string clip)
    {
        // The left arm is shown first, since the clip uses it.
        Animator animator = currentHands.animator;
        currentHands.ShowLeftArm();
        animator.SetBool(clip, true);
        // One frame's wait lets the animator enter the clip's state before it is polled; a clip
        // that never starts ends the wait at once.
        yield return null;
        while (animator.GetCurrentAnimatorStateInfo(0).IsName(clip))
        {
            yield return null;
        }
        // The bool is reset only after layer 0 has left the state, so the clip is not started
        // again.
        animator.SetBool(clip, false);
    }

    // Back to fishing after a catch: on ice the bait goes down the hole again.
    private void FinishCatch()
    {
        // On ice the line is reset quickly and the player keeps sitting at the hole.
        if (gameController && gameController.iceLevel)
        {
            ResetFishing(true);
            // Written directly rather than through ChangeState, so the ICE_FISHING setup (sitting,
            // StartIceFishing, tutorial) is not run again.
            currentState = PlayerState.ICE_FISHING;
            if (currentHands)
            {
                currentHands.InitIceEquipment();
            }
            gameController.hudManager.ShowHudFishing(true);
            gameController.hudManager.UpdateControls();
        }
        else
        {
            // On open water the fishing controller finishes the cast, then the player is back in
            // plain FISHING.
            fishingController.FinishFishing();
            ChangeState(PlayerState.FISHING);
        }
    }

    //-----------------------------------------------------------------------------
    // LineBreak
    //-----------------------------------------------------------------------------
    // The fish (or junk) is lost: the message shows at once, the line goes after delay seconds.
    public void LineBreak(string message, float delay = 0f)
    {
        // The message always shows, even when the break is delayed or skipped.
        if (gameController)
        {
            gameController.hudManager.ShowMessage(message, 3.5f);
        }
        if (delay > 0f)
        {
            // A delayed break does nothing when a catch is already on display by then, since
            // BreakLine checks for it.
            StartCoroutine(LineBreakDelayed(delay));
        }
        else
        {
            BreakLine();
        }
    }

    private IEnumerator LineBreakDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        BreakLine();
    }

    private void BreakLine()
    {
        // A fish or junk on display is never lost.
        if (isShowingCatchObject)
        {
            return;
        }
        Fish lost = fish;
        // The hands come from the fish's bait, so a fish on a rod resting on the pod resets that
        // rod.
        FishingHands hands = (lost && lost.storedBait) ? lost.storedBait.fishingHands : currentHands;
        fish = null;
        // A watched fish is not freed; any other fish gets its AI back and breaks away.
        if (lost && !lost.isWatchingFish)
        {
            lost.EnableAI();
            lost.BreakFree();
        }

        // A fish lost from a rod on the rod pod only resets that rod.
        if (hands && hands != currentHands)
        {
            ResetHands(hands);
            return;
        }
        // The current rod loses its junk too, and a net in use is put away.
        ResetJunk();

        if (currentState == PlayerState.FISHING_NET)
        {
            ChangeState(PlayerState.NORMAL);
        }

        if (gameController && gameController.iceLevel)
        {
            // At a hole the ice gear is set up again; off a hole the whole line is reset.
            if (currentState == PlayerState.ICE_FISHING && currentHands)
            {
                currentHands.InitIceEquipment();
            }
            else
            {
                ResetFishing(true);
            }
        }
        else
        {
            fishingController.FinishFishing();
        }
    }

    //-----------------------------------------------------------------------------
    // ResetFishing
    //-----------------------------------------------------------------------------
    // Takes the line out of the water: no fish, no junk, the bait back at the rod and the player
    // free to walk.
    public void ResetFishing(bool quick)
    {
        // A fish on another rod is kept; a watched fish is only dropped from the field; a fish on
        // the current rod breaks free.
        if (fish && !isShowingCatchObject)
        {
            if (!fish.isWatchingFish && fish.storedBait && fish.storedBait.fishingHands == currentHands)
            {
                fish.EnableAI();
                fish.BreakFree();
                fish = null;
            }
            else if (fish.isWatchingFish)
            {
                fish = null;
            }
        }
        // Junk on display stays until ShowCatchObject ends.
        if (!isShowingCatchObject)
        {
            ResetJunk();
        }

        // The fight values are zeroed so the next bite starts from scratch.
        PlayerFishStrengthDiff = 0f;
        DragFishStrengthDiff = 0f;
        pullForce = 0f;
        wasJustJerked = false;
        baitCanBeThrown = false;
        isIceBaitReseted = true;
        if (fishingController)
        {
            fishingController.fishInNetAreaTimer = 0f;
            fishingController.isCastingFly = false;
        }

        // Only the current hands are reset; rods on the pod keep their lines.
        if (currentHands)
        {
            ResetHands(currentHands);
        }

        // Walking returns to the walking acceleration with running allowed.
        allowRun = true;
        currentMotorAcceleration = motorAccelerationValues.x;
        if (ufpsController)
        {
            ufpsController.MotorAcceleration = currentMotorAcceleration;
        }
        // Input comes back only in the walking states, so netting or watching stays locked.
        if (currentState == PlayerState.FISHING || currentState == PlayerState.NORMAL || currentState == PlayerState.IDLE)
        {
            SetGameplayInput(true);
        }
        // Mouse look unblocked and the hands' spring on, with no timers left running.
        BlockMouseLook(false, 0f);
        TurnOnSpring(true, -1f);

        if (ZoomFieldOfView != 1f)
        {
            // A quick reset drops the zoom at once; otherwise it eases out over 0.3 s.
            Zoom(false, quick ? 0f : 0.3f, playersZoom);
        }
        if (underwaterCamera)
        {
            StartCoroutine(underwaterCamera.TurnOn(false, true));
        }
        if (floatCamera && gameController)
        {
            floatCamera.TurnOn(false);
        }
        if (boatSimulator)
        {
            // The boat starts floating again.
            boatSimulator.PauseFloating(false);
        }

        if (gameController)
        {
            // The fish escape colliders come back and every fishing cursor and slider is hidden.
            gameController.ShowFishEscapeColliders(true);
            gameController.hudManager.ShowNetFishCursor(false);
            gameController.hudManager.ShowPullFishCursor(false);
            gameController.hudManager.hudFishing.ShowThrowSlider(false);
            gameController.hudManager.hudFishing.ShowFlyCastSlider(false);
            gameController.hudManager.UpdateControls();
        }
        if (fishingPlayerRemote)
        {
            fishingPlayerRemote.StateChanged();
        }
    }

    private void ResetHands(FishingHands hands)
    {
        // A feeder taken out of the water stops its cloud and is refilled from the stock.
        if (hands.feeder && hands.baitWasThrown)
        {
            // Only a feeder that was in the water is switched off and refilled.
            hands.feeder.TurnOn(false);
            hands.feeder.PulledFromWater();
        }
        hands.baitWasThrown = false;
        hands.isThrowing = false;
        hands.isThrowingNear = false;
        hands.ResetThrowFakeObject();
        hands.ChangeRopesRadius(false);
        // The bite alarm stops ringing and stops fishing.
        if (hands.biteIndicator)
        {
            hands.biteIndicator.StopIndicating();
            hands.biteIndicator.StopFishing();
        }
        if (hands.fishingFloat)
        {
            hands.fishingFloat.ResetFloat();
        }
        if (hands.bait)
        {
            hands.bait.ResetBait();
            // The bait goes back to the Weapon layer.
            hands.bait.UpdateLayers("Weapon", false);
            if (gameController && gameController.iceLevel)
            {
                // On ice the bait hangs from the rod, kinematic, until it is lowered again.
                hands.bait.transform.parent = hands.fishingRod.baitThrowPosition;
                hands.bait.transform.localPosition = Vector3.zero;
                hands.bait.transform.localRotation = Quaternion.identity;
                if (hands.bait.rigidbody)
                {
                    hands.bait.rigidbody.isKinematic = true;
                }
            }
            else if (hands.throwObject)
            {
                hands.throwObject.transform.position = hands.fishingRod.baitThrowPosition.position;
            }
        }
        if (hands.fishingFloat)
        {
            // Ropes are rebuilt last, after the bait has moved, so they start from its new place.
            hands.floatRope.regenerateRope(true);
        }
        hands.currentRope.regenerateRope(true);
    }

    public void ResetJunk()
    {
        if (junk)
        {
            // Destroys the junk object and clears the field whether or not junk existed, then
            // resets the junk manager's draw.
            Destroy(junk.gameObject);
        }
        junk = null;
        if (gameController && gameController.junkManager)
        {
            gameController.junkManager.ResetJunk();
        }
    }
    #endregion

    #region Ground bait and rod pod
    //-----------------------------------------------------------------------------
    // Ground bait and rod pod
    //-----------------------------------------------------------------------------
    // With no line out (or the rod resting on the pod) THROW_BOILIE throws a ball of the boilies
    // equipped and THROW_EXPLOSIVE a charge, when the hands hold one. ROD_STAND works the pod as
    // the VR quick menu's button does (puts it down, takes the empty pod back) and puts the cast
    // rod in it.
    private void UpdateGroundBaitAndRodPod()
    {
        // Nothing can be thrown while a catch is on the line, a throw is under way or a ball or
        // charge is in the hand.
        if (isThrowingExplosive || fish || junk || currentHands.currentBoilie || currentHands.currentExplosive)
        {
            return;
        }
        // Free hands means no line out, or the cast rod rests on the pod.
        bool handsFree = !currentHands.baitWasThrown || currentHands.fishingRod.isOnRodStand;
        // A ball needs the boilie prefab and boilies equipped; without GlobalSettings the
        // equipment check is skipped.
        if (handsFree && currentHands.boiliePrefab && (!GlobalSettings.Instance || GlobalSettings.Instance.equipmentManager.HasBoilieEquiped()) && UtilitiesInput.GetButtonDown("THROW_BOILIE"))
        {
            currentHands.ThrowBoilie();
        }
        else if (handsFree && currentHands.explosivePrefab && UtilitiesInput.GetButtonDown("THROW_EXPLOSIVE"))
        {
            currentHands.ThrowExplosive();
            // The flag is cleared 2.5 s later only if ThrowExplosive actually set it.
            if (isThrowingExplosive)
            {
                // As after a ball: the hands are free again once the throw is over.
                LeanTween.delayedCall(2.5f, () => { isThrowingExplosive = false; });
            }
        }
        else if (UtilitiesInput.GetButtonDown("ROD_STAND"))
        {
            // The pod button is read even with a line cast from the hands, to put that rod on the
            // pod.
            UseRodPod();
        }
    }

    // With free hands DRINK opens a beer, EAT eats a fillet (a fried one first) and FRY fries a
    // fillet on the gas stove; each takes one from the stock.
    private void UpdateFoodAndDrink()
    {
        // Without GlobalSettings there is no stock to take from, so nothing happens.
        if (!GlobalSettings.Instance || isDrinking || isEating || isFrying || isThrowingExplosive || fish || junk)
        {
            return;
        }
        // A line cast from the hands blocks food; a rod resting on the pod does not.
        if (currentHands.baitWasThrown && !currentHands.fishingRod.isOnRodStand)
        {
            return;
        }
        EquipmentManager equipment = GlobalSettings.Instance.equipmentManager;
        // The else-if chain acts on at most one button a frame, in the order drink, eat,
        // attractor, fry.
        if (UtilitiesInput.GetButtonDown("DRINK"))
        {
            EquipmentObject beer = equipment.FindEquipment(EquipmentObject.EquipmentSubType.BEER, "BEER_01");
            // The beer is taken from the stock and saved before the clip starts.
            if (beer.amount > 0)
            {
                beer.amount--;
                equipment.Save();
                currentHands.ShowLeftArm();
                StartCoroutine(currentHands.Drink());
                // Example: drunk level 0.9 plus one beer clamps to 1.
                drunkLevel = Mathf.Clamp01(drunkLevel + drunkLevelPerBeer);
            }
        }
        else if (UtilitiesInput.GetButtonDown("EAT"))
        {
            EquipmentObject fried = equipment.FindEquipment(EquipmentObject.EquipmentSubType.FILLET_FRIED, "FILLET_FRIED_01");
            // A fried fillet is eaten first; a plain one only when none is fried.
            EquipmentObject food = fried.amount > 0 ? fried : equipment.FindEquipment(EquipmentObject.EquipmentSubType.FILLET, "FILLET_01");
            if (food.amount > 0)
            {
                food.amount--;
                equipment.Save();
                currentHands.ShowLeftArm();
                currentHands.Eat();
            }
        }
        else if (UtilitiesInput.GetButtonDown("ATTRACTOR") && currentHands.attractor)
        {
            currentHands.ShowAttractor();
        }
        else if (UtilitiesInput.GetButtonDown("FRY"))
        {
            EquipmentObject fillet = equipment.FindEquipment(EquipmentObject.EquipmentSubType.FILLET, "FILLET_01");
            // No fillet or no stove bought returns silently; a missing skill shows a message.
            if (fillet.amount <= 0 || !equipment.FindEquipment(EquipmentObject.EquipmentSubType.GAS_STOVE, "GAS_STOVE_01").isBought)
            {
                return;
            }
            if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.FRY_1).isUnlocked)
            {
                // Runs as a coroutine, so isFrying blocks further food until the clip is over.
                StartCoroutine(FryFillet(fillet, equipment.FindEquipment(EquipmentObject.EquipmentSubType.FILLET_FRIED, "FILLET_FRIED_01")));
            }
            else
            {
                gameController.hudManager.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/NO_SKILL"), 3.5f);
            }
        }
    }

    // ATTRACTOR takes the attractor in the left hand and switches it on: it shakes and hums, the
    // camera's aura, anomaly and contrast fade in, and the fish it points at within its reach are
    // told; ATTRACTOR again puts it away.
    private void UpdateAttractor()
    {
        Attractor attractor = currentHands.attractor;
        // False on the frame the button is pressed, which puts the attractor away.
        attractor.useAttractor = !UtilitiesInput.GetButtonDown("ATTRACTOR");
        if (!attractor.useAttractor)
        {
            currentHands.HideAttractor();
            currentHands.HideLeftArm();
            return;
        }
        Vector3 origin = ufpsCamera.transform.position;
        // A capsule with both ends at the camera acts as a sphere cast along the view; every
        // collider hit counts, so a fish with several colliders is told more than once a frame.
        foreach (RaycastHit hit in Physics.CapsuleCastAll(origin, origin, attractor.radius, ufpsCamera.transform.forward, attractor.distance, attractor.fishLayer))
        {
            Fish attracted = hit.collider.GetComponentInParent<Fish>();
            if (attracted)
            {
                attracted.UpdateAttractor();
            }
        }
    }

    // The stove burns and the fillet fries in its pan for the hands' fry clip.
    private IEnumerator FryFillet(EquipmentObject fillet, EquipmentObject fried)
    {
        // The fillet is taken at the start and the fried one added at the end, after the clip.
        isFrying = true;
        fillet.amount--;
        GasStove stove = currentHands.gasStove;
        // The stove, its pan and the fillet are shown and its particles run only for the clip.
        stove.gameObject.SetActive(true);
        stove.fryingPanParent.gameObject.SetActive(true);
        if (stove.fillet)
        {
            stove.fillet.SetActive(true);
        }
        stove.PlayParticles(true);
        yield return StartCoroutine(PlayHandsClip("Fry"));
        stove.PlayParticles(false);
        fried.amount++;
        GlobalSettings.Instance.equipmentManager.Save();
        isFrying = false;
    }

    private void UseRodPod()
    {
        // Only the pod on land can be used: not a boat stand, not from a boat and not with the
        // underwater camera on.
        RodStand stand = FishingHands.rodStand;
        if (stand == null || stand.isBoatStand || boatSimulator || underwaterCamera.isTurnedOn)
        {
            return;
        }
        HUDManager hud = gameController.hudManager;
        // Checked in order: put the pod down if it is away, refuse when over 3 away, put the cast
        // rod in it, refuse when rods are in it, else take it back.
        if (!stand.gameObject.activeSelf)
        {
            stand.PutStand();
        }
        else if (Vector3.Distance(transform.position, stand.transform.position) > 3f)
        {
            hud.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/ROD_POD_FAR"), 3.5f);
        }
        else if (currentHands.baitWasThrown && !currentHands.fishingRod.isOnRodStand)
        {
            // A rod with a fish or junk on it cannot be put on the pod.
            if (!IsSomethingOnBait() && stand.PutRod(currentHands.fishingRod))
            {
                // Back to FISHING, which gives walking back, since the rod now rests on the pod.
                ChangeState(PlayerState.FISHING);
            }
        }
        else if (stand.rodPlacesOccupied > 0)
        {
            hud.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/ROD_POD_NOT_EMPTY"), 3.5f);
        }
        else
        {
            stand.TakeStand();
        }
        hud.UpdateControls();
    }
    #endregion

    #region Ice
    //-----------------------------------------------------------------------------
    // Ice
    //-----------------------------------------------------------------------------
    // On the ice the drilling button opens a hole at the drill point, or starts fishing at a hole
    // that is already there.
    private void UpdateIceWalking()
    {
        // No drilling while a hole is being drilled or without an auger.
        if (drillingController == null || drillingController.Drilling || drillingController.Auger == null)
        {
            return;
        }
        if (!UtilitiesInput.GetButtonDown("DRILLING"))
        {
            return;
        }
        // The skill check is skipped without GlobalSettings.
        if (GlobalSettings.Instance && !GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.USE_DRILLER_1).isUnlocked)
        {
            gameController.hudManager.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/NO_SKILL"), 3.5f);
            return;
        }

        HolesController.HitInfo hit = HolesController.Instance.HitCheck(drillingController.DrillPoint.position, drillingController.Auger.Radius);
        // An occupied spot starts fishing at the first hole found, with the hole's bottom point
        // set below its centre by its depth.
        if (hit.Result == HolesController.HitResult.Occupied && hit.FoundHoles != null && hit.FoundHoles.Count > 0)
        {
            Hole hole = hit.FoundHoles[0];
            drillingController.currentHole = hole;
            // Example: a hole centred at y 0 with depth 0.8 gets centerDown at y -0.8, same x and
            // z.
            hole.centerDown = new Vector3(hole.holeCenter.position.x, hole.holeCenter.position.y - hole.Data.Depth, hole.holeCenter.position.z);
            ChangeState(PlayerState.ICE_FISHING);
        }
        else if (drillingController.CanIDrill())
        {
            // Walking stops and the carried driller is hidden before the auger comes down.
            SetGameplayInput(false);
            currentHands.ShowWalkingDriller(false);
            StartCoroutine(LowerAndDrill());
        }
    }

    // The auger comes down on the spot first and wakes there (its Start readies its sounds) before
    // it turns; DrillingController changes the state when the hole is done.
    private IEnumerator LowerAndDrill()
    {
        drillingController.ShowDriller(true);
        // The one-frame wait lets the shown auger run its Start before drilling begins.
        yield return null;
        if (!drillingController.StartDrilling())
        {
            // If drilling cannot start the auger is hidden and NORMAL shows the walking driller
            // again.
            drillingController.ShowDriller(false);
            ChangeState(PlayerState.NORMAL);
        }
    }

    // The player moves to the hole's sitting distance and faces it.
    private void SitAtHole(Hole hole)
    {
        Vector3 center = hole.holeCenter.position;
        // Example: player at (2, 0, 0), hole at the origin, sit distance 1: away is (1, 0, 0), the
        // player goes to (1, y, 0) and faces -x toward the hole.
        Vector3 away = transform.position - center;
        away.y = 0f;
        // Standing on the centre gives no direction, so the player's backward vector is used and
        // they keep facing the same way.
        if (away.sqrMagnitude < 0.0001f)
        {
            away = -transform.forward;
        }
        away.Normalize();
        Vector3 position = center + away * hole.sitDistance;
        // The player's height is kept; only x and z change.
        position.y = transform.position.y;
        if (ufpsController)
        {
            ufpsController.SetPosition(position);
        }
        else
        {
            transform.position = position;
        }
        transform.rotation = Quaternion.LookRotation(-away);
    }
    #endregion

    #region Boat
    //-----------------------------------------------------------------------------
    // Boat
    //-----------------------------------------------------------------------------
    // Boards (enter) or leaves a boat behind a fade; leaving puts the boat back at its start and
    // the player at the boat's exit.
    public IEnumerator EnterBoat(bool enter, BoatSimulator boat)
    {
        // Boarding while in a boat, leaving while out of one, or overlapping a change does
        // nothing.
        if (boat == null || isChangingBoat || (enter && boatSimulator) || (!enter && !boatSimulator))
        {
            yield break;
        }
        isChangingBoat = true;

        // Falls back to the HUD singleton, since this runs from Initialize before anything else
        // may have set gameController.
        HUDManager hud = gameController ? gameController.hudManager : HUDManager.Instance;
        // The screen goes dark over 0.3 s before the player is moved.
        hud.FadeDark(1f, 0.3f, false);
        yield return new WaitForSeconds(0.3f);

        if (enter)
        {
            boatSimulator = boat;
            playerWasInBoat = true;
            // Walking stops and the UFPS controller is disabled while aboard; LeaveBoat enables it
            // again.
            SetGameplayInput(false);
            if (ufpsController)
            {
                ufpsController.enabled = false;
            }
            // A boat that changes the parent carries the player along as it moves; otherwise the
            // player is only placed once at its seat.
            if (boat.changePlayerParent)
            {
                transform.parent = boat.enterPosition;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
            }
            else
            {
                transform.position = boat.enterPosition.position;
                transform.rotation = boat.enterPosition.rotation;
            }
            boat.fishingPlayer = this;
            boat.EnterBoat(true);
            SetGameplayInput(true);
            TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.BOAT_01, 1f);
        }
        else
        {
            // The wheel is left first, and the exit waits for that.
            if (currentState == PlayerState.DRIVING_BOAT)
            {
                yield return StartCoroutine(DriveBoat(false));
            }
            // The boat's exit point, or the start point when the boat has none.
            Transform exit = boat.exitPosition ? boat.exitPosition : startTransform;
            LeaveBoat();
            if (exit)
            {
                PlaceAt(exit);
            }
            SetGameplayInput(true);
        }

        hud.UpdateControls();
        if (fishingPlayerRemote)
        {
            fishingPlayerRemote.StateChanged();
        }

        // The screen lightens 0.3 s after the change and the guard is cleared only then.
        yield return new WaitForSeconds(0.3f);
        hud.FadeDark(0f, 0.3f, false);
        isChangingBoat = false;
    }

    // Puts the boat back at its start and takes the player out of it, where he stands.
    private void LeaveBoat()
    {
        BoatSimulator boat = boatSimulator;
        // A driver first stops driving, both in the boat and in the player's own state.
        if (currentState == PlayerState.DRIVING_BOAT)
        {
            boat.ChangeState(BoatSimulator.BoatState.PLAYER_FISHING);
            ChangeState(PlayerState.FISHING);
        }
        boat.EnterBoat(false);
        transform.parent = null;
        if (ufpsController)
        {
            ufpsController.enabled = true;
        }
        // A kayak lowers the camera, so leaving one puts the standing height back at once.
        if (boat.isKayak)
        {
            SitDown(startCameraOffset.y, false);
        }
        // Clearing playerWasInBoat makes the next fishery start on foot.
        boatSimulator = null;
        playerWasInBoat = false;
    }

    // Takes (drive) or leaves the wheel of the boat the player is in.
    public IEnumerator DriveBoat(bool drive)
    {
        if (boatSimulator == null)
        {
            yield break;
        }

        if (drive)
        {
            // Taking the wheel while already driving, or leaving it while not driving, does
            // nothing.
            if (currentState == PlayerState.DRIVING_BOAT)
            {
                yield break;
            }
            ChangeState(PlayerState.DRIVING_BOAT);
            if (currentHands)
            {
                // The hands camera is hidden while driving; a kayak shows its paddling hands.
                currentHands.HideHandsCamera(true, false);
                if (boatSimulator.isKayak)
                {
                    currentHands.kayakHandsParent.SetActive(true);
                }
            }
            boatSimulator.ChangeState(BoatSimulator.BoatState.PLAYER_DRIVING);
            if (!boatSimulator.isKayak)
            {
                // Kayaks have no engine sound.
                boatSimulator.PlayEngineStartSound(true);
            }
        }
        else
        {
            if (currentState != PlayerState.DRIVING_BOAT)
            {
                yield break;
            }
            if (!boatSimulator.isKayak)
            {
                boatSimulator.PlayEngineStartSound(false);
            }
            boatSimulator.ChangeState(BoatSimulator.BoatState.PLAYER_FISHING);
            if (currentHands)
            {
                currentHands.kayakHandsParent.SetActive(false);
                // The hands camera comes back unless the minimum equipment is missing.
                currentHands.HideHandsCamera(currentHands.equipmentManager && !currentHands.equipmentManager.CheckMinimumRequiredEquipment(), false);
            }
            ChangeState(PlayerState.FISHING);
        }

        if (fishingPlayerRemote)
        {
            fishingPlayerRemote.StateChanged();
        }
        // Ends one frame later, so a caller that waits on it resumes on the next frame.
        yield return null;
    }

    // Leaves the boat (VR quick menu and the boarding button while in a boat).
    public void ExitBoatCoroutine()
    {
        if (boatSimulator)
        {
            StartCoroutine(EnterBoat(false, boatSimulator));
        }
    }

    // While in a boat the boarding button leaves it, when nothing is cast; ocean fisheries are
    // left only through the port.
    private void UpdateBoatExit()
    {
        // No exit while the boat is changing; on ocean levels the button does nothing.
        if (boatSimulator == null || gameController.oceanLevel || isChangingBoat)
        {
            return;
        }
        // Leaving needs the line in and nothing on the bait.
        if (UtilitiesInput.GetButtonDown("BOAT_ENTER") && !currentHands.baitWasThrown && !IsSomethingOnBait())
        {
            ExitBoatCoroutine();
        }
    }
    #endregion

    #region Player
    //-----------------------------------------------------------------------------
    // Position and rotation
    //-----------------------------------------------------------------------------
    // Moves the player to a spawn or travel point; a cast line is taken in first.
    public void ResetPlayer(GameObject spawnPoint)
    {
        if (spawnPoint == null)
        {
            return;
        }
        // A cast line is taken in only after initialization and only when the rod is in the hands,
        // not on the pod.
        if (currentHands && currentHands.baitWasThrown && !currentHands.fishingRod.isOnRodStand && isInitialized)
        {
            if (gameController.iceLevel)
            {
                ResetFishing(true);
            }
            else
            {
                fishingController.FinishFishing();
            }
        }
        if (boatSimulator)
        {
            // The boat is left at once, with no fade.
            LeaveBoat();
        }
        // Unparented so the player no longer moves with any boat.
        transform.parent = null;
        PlaceAt(spawnPoint.transform);
    }

    private void PlaceAt(Transform point)
    {
        if (ufpsController)
        {
            // Through the UFPS controller when there is one, with its motion stopped so nothing
            // carries over.
            ufpsController.SetPosition(point.position);
            ufpsController.Stop();
        }
        else
        {
            transform.position = point.position;
        }
        // Only the point's yaw is taken; pitch and roll are dropped.
        SetRotation(new Vector3(0f, point.eulerAngles.y, 0f));
    }

    public void SetRotation(Vector3 euler)
    {
        transform.eulerAngles = euler;
    }

    // A turn hidden by a fade (VR comfort turning).
    public IEnumerator SetRotationFade(Vector3 euler, float fadeDuration)
    {
        // The whole turn takes twice fadeDuration: fade out, turn, fade in.
        if (OVRScreenFade.instance)
        {
            OVRScreenFade.instance.FadeOut();
        }
        yield return new WaitForSeconds(fadeDuration);
        SetRotation(euler);
        if (OVRScreenFade.instance)
        {
            OVRScreenFade.instance.FadeIn();
        }
        yield return new WaitForSeconds(fadeDuration);
    }

    // The horizontal direction the player looks in.
    public Vector3 GetForwardVector()
    {
        // Looking straight up or down flattens to almost nothing, so the body's forward is used
        // instead.
        Vector3 forward = ufpsCamera ? ufpsCamera.transform.forward : transform.forward;
        forward.y = 0f;
        if (forward.sqrMagnitude < 0.0001f)
        {
            forward = transform.forward;
            forward.y = 0f;
        }
        return forward.normalized;
    }

    // Fish nearer than this to the camera show their animated (rigged) model.
    public float GetFishDistanceAnimation()
    {
        float multiplier = 1f;
        if (GlobalSettings.Instance)
        {
            multiplier = GlobalSettings.Instance.renderSettings.GetQualityDefinition().fishDistanceAnimationMultiplier;
        }
        // Example: a quality multiplier of 0.6 gives 25 × 0.6 = 15.
        return fishDistanceAnimation * multiplier;
    }

    public void RefreshInputSettings()
    {
        if (ufpsInput == null || !GlobalSettings.Instance)
        {
            return;
        }
        // Example: base 5 with the option at 1.5 gives 7.5 on both axes; a negative invertYAxis
        // inverts the look.
        ufpsInput.MouseLookSensitivity = defaultMouseSensitivity * GlobalSettings.Instance.playerSettings.mouseSensitivity;
        ufpsInput.MouseLookInvert = GlobalSettings.Instance.playerSettings.invertYAxis < 0;
    }

    // Typing in the chat locks the player's own controls.
    public void EnterChat(bool enter)
    {
        isChatting = enter;
        if (ufpsCamera)
        {
            // Chatting also freezes the mouse look.
            ufpsCamera.freezeInput = enter;
        }
        if (currentState == PlayerState.FISHING || currentState == PlayerState.NORMAL || currentState == PlayerState.IDLE)
        {
            // Leaving the chat with a line cast keeps walking off, the rod on the pod included.
            SetGameplayInput(!enter && (!currentHands || !currentHands.baitWasThrown));
        }
    }
    #endregion

    #region Camera
    //-----------------------------------------------------------------------------
    // Zoom
    //-----------------------------------------------------------------------------
    // Zooms the view in to amount of the field of view (out to the full one) over time seconds.
    public void Zoom(bool zoomIn, float time, float amount)
    {
        // A running zoom is stopped, and the new one starts from the present value.
        if (zoomRoutine != null)
        {
            StopCoroutine(zoomRoutine);
            zoomRoutine = null;
        }
        float target = zoomIn ? amount : 1f;
        // Zero time, or an inactive object that cannot run coroutines, jumps straight to the
        // target.
        if (time <= 0f || !gameObject.activeInHierarchy)
        {
            ZoomFieldOfView = target;
            return;
        }
        zoomRoutine = StartCoroutine(ZoomCoroutine(target, time));
    }

    private IEnumerator ZoomCoroutine(float target, float time)
    {
        float start = ZoomFieldOfView;
        float t = 0f;
        while (t < time)
        {
            t += Time.deltaTime;
            // Example: from 1 to 0.5 over 0.3 s, after 0.15 s the value is 0.75.
            ZoomFieldOfView = Mathf.Lerp(start, target, t / time);
            yield return null;
        }
        // Set to the exact target, since the last frame's t can pass time.
        ZoomFieldOfView = target;
        zoomRoutine = null;
    }

    //-----------------------------------------------------------------------------
    // CameraLookAt
    //-----------------------------------------------------------------------------
    // Turns the player (yaw) and the camera (pitch) toward target + offset over time seconds.
    public void CameraLookAt(Vector3 target, Vector3 offset, float time)
    {
        StartLookAt(null, target, offset, time);
    }

    public void CameraLookAt(Transform target, Vector3 offset, float time)
    {
        // A null target is ignored.
        if (target)
        {
            StartLookAt(target, target.position, offset, time);
        }
    }

    private void StartLookAt(Transform target, Vector3 position, Vector3 offset, float time)
    {
        // A running look is stopped first, so the latest call always wins.
        if (lookAtRoutine != null)
        {
            StopCoroutine(lookAtRoutine);
        }
        lookAtRoutine = StartCoroutine(LookAtCoroutine(target, position, offset, time));
    }

    private IEnumerator LookAtCoroutine(Transform target, Vector3 position, Vector3 offset, float time)
    {
        // The starting rotations are taken once and every frame slerps from them, so the turn ends
        // exactly at time.
        Quaternion startYaw = transform.rotation;
        Transform cameraTransform = ufpsCamera ? ufpsCamera.transform : null;
        Quaternion startPitch = cameraTransform ? cameraTransform.localRotation : Quaternion.identity;
        float t = 0f;
        // Runs at least once, so a time of zero or less snaps on the first frame with f = 1.
        do
        {
            t += Time.deltaTime;
            // A Transform target is followed as it moves; a point target stays fixed.
            Vector3 point = (target ? target.position : position) + offset;
            Vector3 eye = cameraTransform ? cameraTransform.position : transform.position;
            Vector3 dir = point - eye;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            float f = time > 0f ? Mathf.Clamp01(t / time) : 1f;
            // A point straight above or below gives no yaw, and the body keeps its turn.
            if (flat.sqrMagnitude > 0.0001f)
            {
                transform.rotation = Quaternion.Slerp(startYaw, Quaternion.LookRotation(flat), f);
            }
            if (cameraTransform)
            {
                // Example: a point 1 above and 1 away gives atan2(1, 1) = 45°, so the pitch is
                // -45°, which looks up.
                float pitch = -Mathf.Atan2(dir.y, flat.magnitude) * Mathf.Rad2Deg;
                cameraTransform.localRotation = Quaternion.Slerp(startPitch, Quaternion.Euler(pitch, 0f, 0f), f);
            }
            yield return null;
        }
        while (t < time);
        lookAtRoutine = null;
    }

    //-----------------------------------------------------------------------------
    // Lean / sit
    //-----------------------------------------------------------------------------
    // Leans the camera forward (while netting) by up to leanForwardDistance, at speed units a second.
    public void LeanForward(float speed)
    {
        if (ufpsCamera == null)
        {
            return;
        }
        // Called every frame while netting: at speed 0.7 the default 0.35 lean is reached in 0.5
        // s.
        currentLean = Mathf.MoveTowards(currentLean, leanForwardDistance, speed * Time.deltaTime);
        Vector3 offset = ufpsCamera.PositionOffset;
        offset.z = startCameraOffset.z + currentLean;
        ufpsCamera.PositionOffset = offset;
        ufpsCamera.Refresh();
    }

    private void LeanBack()
    {
        // The lean is zeroed even without a camera.
        currentLean = 0f;
        if (ufpsCamera == null)
        {
            return;
        }
        Vector3 offset = ufpsCamera.PositionOffset;
        offset.z = startCameraOffset.z;
        ufpsCamera.PositionOffset = offset;
        ufpsCamera.Refresh();
    }

    // Sets the camera height (sitting in a kayak, netting from a boat); animate eases it over
    // half a second.
    public void SitDown(float height, bool animate)
    {
        if (ufpsCamera == null)
        {
            return;
        }
        // A running sit is stopped, so the latest height wins.
        if (sitRoutine != null)
        {
            StopCoroutine(sitRoutine);
            sitRoutine = null;
        }
        // Without animation, or on an inactive object, the height is set at once.
        if (!animate || !gameObject.activeInHierarchy)
        {
            SetCameraHeight(height);
            return;
        }
        sitRoutine = StartCoroutine(SitDownCoroutine(height, 0.5f));
    }

    private IEnumerator SitDownCoroutine(float height, float time)
    {
        // Starts from the present height, so a stopped sit goes on from where it was.
        float start = ufpsCamera.PositionOffset.y;
        float t = 0f;
        while (t < time)
        {
            t += Time.deltaTime;
            SetCameraHeight(Mathf.Lerp(start, height, t / time));
            yield return null;
        }
        SetCameraHeight(height);
        sitRoutine = null;
    }

    private void SetCameraHeight(float height)
    {
        // Only y changes; the lean in z is kept.
        Vector3 offset = ufpsCamera.PositionOffset;
        offset.y = height;
        ufpsCamera.PositionOffset = offset;
        ufpsCamera.Refresh();
    }

    // In VR the head sits on a parent raised to the chosen height.
    public void ChangeVRCameraHeight(float height)
    {
        // Only in VR, and only when the camera has a parent to raise.
        if (!VRManager.IsVROn() || ufpsCamera == null || ufpsCamera.transform.parent == null)
        {
            return;
        }
        ufpsCamera.transform.parent.localPosition = new Vector3(0f, height, 0f);
    }

    //-----------------------------------------------------------------------------
    // Mouse look / weapon spring
    //-----------------------------------------------------------------------------
    // Freezes the mouse look; a block ends by itself after seconds (when above zero).
    public void BlockMouseLook(bool block, float seconds)
    {
        // A running unblock timer is stopped first.
        if (mouseLookRoutine != null)
        {
            StopCoroutine(mouseLookRoutine);
            mouseLookRoutine = null;
        }
        if (ufpsCamera)
        {
            // Chatting keeps the look frozen whatever is passed.
            ufpsCamera.freezeInput = block || isChatting;
        }
        // A block of zero seconds or less stays until it is lifted by another call.
        if (block && seconds > 0f && gameObject.activeInHierarchy)
        {
            mouseLookRoutine = StartCoroutine(UnblockMouseLook(seconds));
        }
    }

    private IEnumerator UnblockMouseLook(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // The release respects chatting, so chat keeps the look frozen.
        if (ufpsCamera)
        {
            ufpsCamera.freezeInput = isChatting;
        }
        mouseLookRoutine = null;
    }

    // The hands' rotation spring follows the view when on; off, the hands keep still (casting).
    // A time above zero switches it back after that many seconds.
    public void TurnOnSpring(bool on, float time)
    {
        if (ufpsWeapon == null)
        {
            return;
        }
        if (springRoutine != null)
        {
            StopCoroutine(springRoutine);
            springRoutine = null;
        }
        // Off means zero stiffness, so the hands ignore the view.
        ufpsWeapon.RotationSpringStiffness = on ? defaultSpringStiffness : 0f;
        ufpsWeapon.Refresh();
        // A time above zero schedules the opposite: TurnOnSpring(false, 1) turns it off now and
        // back on after 1 s.
        if (time > 0f && gameObject.activeInHierarchy)
        {
            springRoutine = StartCoroutine(TurnOnSpringLater(!on, time));
        }
    }

    private IEnumerator TurnOnSpringLater(bool on, float time)
    {
        yield return new WaitForSeconds(time);
        // Cleared before the call, so TurnOnSpring does not stop this coroutine from inside.
        springRoutine = null;
        TurnOnSpring(on, -1f);
    }

    //-----------------------------------------------------------------------------
    // Effects
    //-----------------------------------------------------------------------------
    // Water drops on the camera (a splashing fish or the boat hitting a wave) for duration seconds.
    public void WaterSplash(float strength, float duration)
    {
        if (ufpsCamera == null || strength <= 0f)
        {
            return;
        }
        // Quality levels without camera drops skip the effect.
        if (GlobalSettings.Instance && !GlobalSettings.Instance.renderSettings.GetQualityDefinition().useCameraWaterDrops)
        {
            return;
        }
        // Works only when the water drop filter sits on the camera.
        CameraFilterPack_Distortion_Water_Drop drops = ufpsCamera.GetComponent<CameraFilterPack_Distortion_Water_Drop>();
        if (drops == null)
        {
            return;
        }
        drops.enabled = true;
        // A new splash restarts the timer, so the drops last duration from the latest splash.
        if (waterSplashRoutine != null)
        {
            StopCoroutine(waterSplashRoutine);
        }
        waterSplashRoutine = StartCoroutine(WaterSplashOff(drops, duration));
    }

    private IEnumerator WaterSplashOff(CameraFilterPack_Distortion_Water_Drop drops, float duration)
    {
        yield return new WaitForSeconds(duration);
        if (drops)
        {
            drops.enabled = false;
        }
        waterSplashRoutine = null;
    }

    // Hunter vision shows the fish through the water for a while (the skill's param_1 seconds,
    // or hunterVisionDuration).
    public void TurnOnHunterVision()
    {
        // Does nothing while already on, without a hunter camera or without a game controller.
        if (isHunterVisionOn || hunterCamera == null || gameController == null)
        {
            return;
        }
        float duration = hunterVisionDuration;
        if (GlobalSettings.Instance)
        {
            SkillsManager skills = GlobalSettings.Instance.skillsManager;
            // Checked from the highest level down: the first unlocked level with a positive
            // param_1 gives the duration.
            SkillsManager.SkillType[] levels = { SkillsManager.SkillType.HUNTER_VISION_3, SkillsManager.SkillType.HUNTER_VISION_2, SkillsManager.SkillType.HUNTER_VISION_1 };
            foreach (SkillsManager.SkillType level in levels)
            {
                SkillsManager.Skill skill = skills.GetSkill(level);
                if (skill.isUnlocked && skill.param_1 > 0f)
                {
                    duration = skill.param_1;
                    break;
                }
            }
        }
        StartCoroutine(HunterVisionCoroutine(duration));
    }

    private IEnumerator HunterVisionCoroutine(float duration)
    {
        // The flag stays on for the whole duration, blocking a second start.
        isHunterVisionOn = true;
        gameController.UpdateHunterFishMaterials(true, 1f);
        yield return new WaitForSeconds(duration);
        gameController.UpdateHunterFishMaterials(false, 1f);
        isHunterVisionOn = false;
    }

    // The debug free camera takes over the view from the player's camera.
    public void ChangeFreeCamera(bool on)
    {
        if (freeCamera == null)
        {
            return;
        }
        if (on)
        {
            // Turned on, the free camera leaves its parent at the player's view.
            freeCamera.transform.parent = null;
            if (ufpsCamera)
            {
                freeCamera.transform.position = ufpsCamera.transform.position;
                freeCamera.transform.rotation = ufpsCamera.transform.rotation;
            }
        }
        else
        {
            // Turned off, it detaches from any target and goes back to its parent's origin.
            freeCamera.AttachToTarget(null);
            freeCamera.transform.localPosition = Vector3.zero;
        }
        freeCamera.enabled = on;
        Camera freeCam = freeCamera.GetComponent<Camera>();
        if (freeCam)
        {
            freeCam.enabled = on;
        }
        // The two cameras are switched in opposite ways, so only one renders at a time.
        if (ufpsCameraCamera)
        {
            ufpsCameraCamera.enabled = !on;
        }
        // The player cannot walk while the free camera is on.
        SetGameplayInput(!on);
    }
    #endregion

    #region Tournament
    //-----------------------------------------------------------------------------
    // Tournament
    //-----------------------------------------------------------------------------
    public void SetTournamentPlayer(TournamentPlayer player)
    {
        tournamentPlayer = player;
        if (player)
        {
            // Marked local and not AI before its name is set.
            player.isAi = false;
            player.isLocalPlayer = true;
        }
        UpdateTournamentPlayerName();
    }

    // Online the name is the room name of the player; offline it is the profile's name.
    public void UpdateTournamentPlayerName()
    {
        if (tournamentPlayer == null)
        {
            return;
        }
        // Online needs both the multiplayer flag and a network player; otherwise the profile name
        // is used when settings exist.
        if (gameController && gameController.isMultiplayer && PhotonNetwork.player != null)
        {
            tournamentPlayer.playerName = PhotonNetwork.player.name;
        }
        else if (GlobalSettings.Instance)
        {
            tournamentPlayer.playerName = GlobalSettings.Instance.saveManager.GetCurrentProfile().playerName;
        }
    }
    #endregion
}
