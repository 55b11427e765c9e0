/*
 * Drives one fish: it rolls its size-based stats, sets the behavior tree's shared variables,
 * decides whether the player's bait is worth biting, and moves the fish while it jumps, fights, is
 * held on the bait or is released. Initialize (or InitializeTrophyRoom for display fish) derives
 * Length, Weight, Strength, baitSize, durability and speeds from one normalized size value. It
 * also registers the bait-scoring curves the first time it runs. Each frame, Update reads the
 * tree's "Target" variable and competes for the static ticket, which lets one fish at a time
 * pursue the bait. LateUpdate then pins a hooked fish to the bait's catch point.
 * CheckBehaviorDistance switches AI, colliders, rigged model and pooled copies by distance, and
 * FillFishCopy and SetParamFromCopy carry state in and out of the pool.
 */
using UnityEngine;
using BitStrap;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UltimateWater;

/// <summary>
/// The static fields below are shared by every Fish instance, so changing one at runtime affects
/// all fish at once.
/// </summary>
public class Fish : MonoBehaviour
{
    /// <summary>
    /// Set in Initialize from the static counter, which goes up on every Initialize call, so a fish
    /// rerolled by ChangeSize or ReleaseFish gets a new, higher id.
    /// </summary>
    public int welteriaFishId;

	/// <summary>
	/// Read-only view of initialized, which turns true at the end of Initialize or
	/// InitializeTrophyRoom; many setup blocks in those methods run only while it is still false.
	/// </summary>
	public bool isInitialized
	{
		get
		{
			return initialized;
		}
	}

    public static float MAX_FIGHT_DISTANCE = 20.0f;
	public static bool useAvoidance = true;
	public static float jerkDuration = 5.0f;
	public static float jerkDurationThreshold = 3.5f;
	public static float DurabilityMin = 0.1f;
	/// <summary>
	/// Hunger drops by this much per second in Update while the fish is neither fighting nor being
	/// watched; at 0.002 a hunger of 0.5 reaches zero after 250 seconds.
	/// </summary>
	[HideInInspector] public static float HungerLevelSpeed = 0.002f;
	/// <summary>
	/// These ranges set both the default spans of the matching curves below and the input ranges
	/// passed to fbe.AddElement; fields with no initializer are 0, so the bait-depth span is -10 to
	/// 0 and wind runs from 0 to 100.
	/// </summary>
	private static float minBaitDepth = -10.0f;
	private static float maxBaitDepth;
	private static float minTemperature = -30.0f;
	private static float maxTemperature = 50.0f;
	private static float minWind;
	private static float maxWind = 100.0f;
	private static float minPressure = 950.0f;
	private static float maxPressure = 1050.0f;
	/// <summary>
	/// Fallback level used by UpdateRotationDepthStyle when the depth ray found no terrain.
	/// </summary>
	public static float minimumDepth = -15.0f;

    public string welteriaFishLogs = string.Empty;
    /// <summary>
    /// Cleared at the end of the first Update call that gets past all the early returns.
    /// </summary>
    private bool firstUpdate = true;
    /// <summary>
    /// While true, LikesBait skips both the isVisibleToFishTimer rejection and the
    /// baitHitWaterTimer rejection.
    /// </summary>
    private static bool welteriaIgnorPopularExit = true;

    public bool useCollisionRaycasts = true;
	public bool allowSearch = true;

	/// <summary>
	/// While true, Update returns right after the ripple step, and LateUpdate moves the fish so its
	/// mouth sits on storedBait.catchPosition.
	/// </summary>
	public bool isBaitUpdate;

	/// <summary>
	/// Local offset captured by AttachToBoat and reapplied every Update while isBoatUpdate is set.
	/// </summary>
	private Vector3 boatAttachPosition = Vector3.zero;

	public bool isBoatUpdate;

	/// <summary>
	/// When set, CheckBehaviorDistance keeps every fish's behavior tree off whatever the distance;
	/// SetParamFromCopy writes it back from a pooled copy, which changes it for all fish.
	/// </summary>
	public static bool disableLogic;
	public static bool disableLogic2;

	[HideInInspector]
	public FishSpawner fishSpawner;

	/// <summary>
	/// COUNT is the last enum member, so a prefab left at this default has no real species.
	/// </summary>
	public Species species = Species.COUNT;

	public GameObject modelNormal;
	public GameObject modelRig;
	public SkinnedMeshRenderer rigRenderer;
	/// <summary>
	/// Slot index into rigRenderer's materials: 0 swaps through .material, any other value through
	/// a copied sharedMaterials array in ChangeMaterial.
	/// </summary>
	public int mainMaterialId;
	public Material mainMaterial;
	public List<Material> additionalMainMaterials = new List<Material>();
	public Material watchMaterial;
	public Material transparentMaterial;
	public float vrMaterialSmoothness = 0.8f;

	[Header("Helpers")]
	public bool isSaltwater;
	public bool useFishingNet;

	public bool canBeYoung = true;
	[ReadOnly] public bool isYoung;
    [HideInInspector]
    public bool isAttracted;
	[ReadOnly] public bool isJerked;
	[ReadOnly] public bool isReleasing;
	[ReadOnly] public bool isInNetArea;
	[ReadOnly] public bool isOnGround;
    [ReadOnly] public bool isTryingBait;
    [ReadOnly] public bool isNearBait;
	[ReadOnly] public Vector3 prevPosition = Vector3.zero;
	public bool canFillet = true;


    [ReadOnly] public float jerkTimer;

    [HideInInspector]
	public bool fastDurabilityDrain;

	[HideInInspector] public Vector3 pullOutPosition = Vector3.zero;

	[HideInInspector]
	public bool isAvoiding;
	[HideInInspector]
	public bool withinSightBug;

	/// <summary>
	/// Seconds until the next jump attempt; Update counts it down and calls Jump when it crosses
	/// zero, so -1 (before Initialize) never triggers. Jump or JumpEnd sets the next value.
	/// </summary>
	[ReadOnly] public float jumpTimer = -1.0f;
    [Header("Jump")]
	[ReadOnly] public bool isJumping;
	[ReadOnly] public Vector3 jumpTarget = Vector3.zero;
	public bool useJumps = true;
	public bool useFightJumps = false;
	public float jumpMaxHeight = 1.0f;
	public Vector2 jumpDelay = new Vector2(5.0f, 6.0f);
	public float jumpGravity = 4.0f;
	public Vector2 jumpRotateSpeed = new Vector2(5.0f, 5.0f);
	[ReadOnly] public bool jumpedOverWater;

    public int indexInFishSpawner = -1;

    [Header("Swim Style")]
	public DepthStyle normalDepthStyle = DepthStyle.FREE;
	public float normalDepthLevel = 1.0f;
	public DepthStyle fightDepthStyle = DepthStyle.FREE;
	public float fightDepthLevel = 1.0f;
	public HuntStyle huntStyle = HuntStyle.NORMAL;

	[Header("Styles")]
	public CatchStyle catchStyleCurrent = CatchStyle.SWIM;
	public CatchStyle catchStyleNormal = CatchStyle.SWIM;
	public CatchStyle catchStyleFloat = CatchStyle.STOP;
	public CatchStyle catchStyleGround = CatchStyle.STOP;
	public CatchStyle catchStyleFly = CatchStyle.SWIM;

	public WatchStyle watchStyle = WatchStyle.HOOK_LIGHT;
	[ReadOnly] public bool useDifferentWatchStyles = false;

	/// <summary>
	/// Debug marker whose color UpdateStateIndicator sets; Initialize rescales it to a world scale
	/// of 0.2 whatever the fish length.
	/// </summary>
	[HideInInspector] public Renderer stateIndicator;
    [HideInInspector]
    public Color idleColor = Color.blue;
    [HideInInspector]
    public Color hungryColor = Color.grey;
    [HideInInspector]
    public Color fightColor = Color.red;
    [HideInInspector]
    public Color followColor = Color.green;
    [HideInInspector]
    public Color boilieColor = new Color(0.7058824f, 1f, 0.7058824f);
    [HideInInspector]
    public Color plantColor = new Color(0.627451f, 0.627451f, 1f);
    [HideInInspector]
    public Color caughtColor = Color.black;

    public Transform mouth;
	/// <summary>
	/// Mouth position in the fish's own local space, measured in Initialize by briefly parenting
	/// the mouth to the fish.
	/// </summary>
	public Vector3 vectorToMouth = Vector3.zero;
	public BoxCollider boxCollider;

	/// <summary>
	/// Negative height of the box collider, lowered by another 0.65 on ice levels.
	/// </summary>
	[HideInInspector] public float minDepth;

    [ReadOnly]
    public bool notPulling;
	[Header("Fight")]
    public Vector2 DurabilityStartRange = new Vector2(3.0f, 5.0f);
    [SerializeField]
    private bool useConstansDurabilityStartRange = false;
    [ReadOnly] public float DurabilityStart = 4.0f;
    [ReadOnly] public float DurabilityCurrent = 1.0f;
    [ReadOnly]
    public float DurabilityCurrentRatio = 1.0f;
    [HideInInspector]
    public float DurabilityFightSpeed = 1.0f;
    [ReadOnly] public float DurabilityIdleSpeed = 0.15f;
    [ReadOnly] public float DurabilityJerkFactor = 0.1f;
    [HideInInspector]
    public float DurabilityJerkSpeed = 2.0f;
    [HideInInspector]
    public float DurabilityHandsRotationFactor = 0.3f;
    /// <summary>
    /// Remaining DurabilityBoost uses; each boost uses up one, and at zero DurabilityBoost does
    /// nothing.
    /// </summary>
    public int DurabilityBoostAmountCurrent = 1;
    /// <summary>
    /// The player-to-bait distance below which a nearly exhausted fighting fish gets a boost; it is
    /// rolled again to 10 to 35 after each boost while uses remain.
    /// </summary>
    [ReadOnly] public float DurabilityBoostDistance = 10.0f;
    [ReadOnly] public bool isBeingPulled;

    [ReadOnly] public float StrengthForceState;
    [ReadOnly] public float StrengthForceTimer;
    [ReadOnly] public float StrengthForce;
    /// <summary>
    /// 1, 2 or 3 from the normalized size (thresholds 0.33 and 0.66); LikesBait compares it with
    /// the spinning level.
    /// </summary>
    [ReadOnly] public int SizeLevel = 0;

    [ReadOnly]
    public float notPullingTimer = 1.0f;

    [ReadOnly]
    public float targetSpeed;
	[ReadOnly]
	public float currentSpeed;

    public BehaviorTree bt;

    [ReadOnly]
    public float pullForce;
    [HideInInspector]
    public bool pullingUp;
    [ReadOnly]
    public float fightForce;
    [HideInInspector]
    public float fightLevel;

    [HideInInspector]
    public static Fish ticket;
    public static int ticketCount;
    [HideInInspector]
    public bool outOfWater;
    [ReadOnly]
    public bool isSeeingBait;
    [ReadOnly]
    public bool isWatchingFish;
    [ReadOnly]
    public bool isWatchingFishReady;
    [ReadOnly]
    public bool isInBoilieTrigger;
    [ReadOnly]
    public bool isInPlantTrigger;
    [ReadOnly]
    public GameObject currentTarget;
    private vp_SurfaceIdentifier surfaceType;
    private Transform terrainTransform;
    /// <summary>
    /// Base seconds between full LikesBait evaluations, plus 0 to 4 seconds of random jitter per
    /// fish; with no initializer it starts at 0.
    /// </summary>
    public static float baitEvaluationFrequency;

    [ReadOnly]
    public Bait storedBait;
    [ReadOnly]
    public bool isFighting;
    /// <summary>
    /// Set in LikesBait from bait.CheckFishSize; while the fish sees the bait, the indicator shows
    /// black instead of white when it is set.
    /// </summary>
    private bool isToSmoll;


    [Header("Params")]
    [ReadOnly] public float Weight = 5.0f;
	public Vector2 WeightMinMax = new Vector2(4.0f, 6.0f);
    [ReadOnly] public float Length = 1.0f;
    public Vector2 LengthMinMax = new Vector2(1.0f, 2.0f);
	/// <summary>
	/// Normally 0 to 1, the range of the hunger curve; CatchBait sets it to 2, and it only falls
	/// again while the fish is not fighting or being watched.
	/// </summary>
	[ReadOnly] public float HungerLevel = 0.5f;
	[HideInInspector]
	public float Aggressiveness = 0.5f;
	public float AggressivenessFight = 0.5f;
	public float DepthAggressiveness = 0.5f;
	public float DepthAggressivenessFight = 0.5f;
	public float FromPlayerAggressiveness = 0.5f;
	public float Strength = 1.0f;
	[ReadOnly]
	public float StartStrength = 1.0f;
    [ReadOnly]
    public float PrefabStrength = 1.0f;
    /// <summary>
    /// Bait-size class 1 to 5 from Length: under 0.4 m gives 1, under 0.7 m gives 2, under 1.3 m
    /// gives 3, under 2.6 m gives 4, otherwise 5.
    /// </summary>
    [ReadOnly]
	public int baitSize = 3;
    /// <summary>
    /// Weighted curve scorer: Initialize adds its elements once, and LikesBait fills in time, rain,
    /// wind and clouds before each Evaluate.
    /// </summary>
    private FishBaitEvaluator fbe = new FishBaitEvaluator();
    public float fishSpieceSpeed = 0.5f;
    [ReadOnly]
    public Vector3 fishSpeed = Vector3.one;

    [ReadOnly] public float TurnRate = 0.5f;
    [ReadOnly] public float ViewAngle = 90.0f;
    [ReadOnly] public float ViewDistance = 5.0f;
    /// <summary>
    /// -1 selects every layer; Initialize replaces it with the Terrain, Default, Boat and
    /// MovingPlatform layers only while it is still -1, so a mask set on the prefab is kept.
    /// </summary>
    [ReadOnly]
    public LayerMask collisionMask = -1;
    [ReadOnly]
    public Vector2 targetLookRotation = Vector2.zero;
    [ReadOnly]
    public Vector2 currentLookRotation = Vector2.zero;
    public float fishAngleSpeed = 2.0f;
    public float fishMaxAngle = 100.0f;

    public Vector2 swimSpeedFactor = Vector2.one;
	public Vector2 swimAngleFactor = Vector2.one;
	public float changeDirectionDelay = 0.2f;

	/// <summary>
	/// Position at first initialization; BreakFree points targetDirection back toward it.
	/// </summary>
	[HideInInspector] public Vector3 Origin = Vector3.zero;

	[HideInInspector] public Vector3 lastTargetPosition = Vector3.zero;
	/// <summary>
	/// Starts at -10 so SeenTargetRecently is false at start; it is stamped with Time.time while a
	/// valid bait target is in the water.
	/// </summary>
	[HideInInspector] public float lastTargetTime = -10.0f;
	[HideInInspector] public Vector3 pullDirection = Vector3.zero;

	/// <summary>
	/// 666 marks "no ground below"; UpdateDepthSensor sets it when its downward ray misses.
	/// </summary>
	[HideInInspector] public float waterDepth = 666.0f;
	[HideInInspector] public Vector3 terrainLevel = Vector3.zero;
	[HideInInspector]
	public float fishHalfHeight = 0.5f;
	[ReadOnly] public Vector3 targetDirection = Vector3.forward;
	private float nextTerrainCheck = -1.0f;
	private float terrainCheckFrequency = 2.0f;
	private float nextBaitEvaluation = -1.0f;
	/// <summary>
	/// Answer LikesBait returns unchanged until nextBaitEvaluation passes.
	/// </summary>
	[ReadOnly] public bool lastBaitTest = true;
	/// <summary>
	/// -1 means no valid distance: there is no bait in the water, the player already has a fish, or
	/// StopSeeingBait ran.
	/// </summary>
	[ReadOnly] public float distanceToBait = -1;

	[Space(10.0f)]
	public float moneyFactor = 1.0f;
	public float expFactor = 1.0f;
	public string fishName = string.Empty;
	public string fishDescription = string.Empty;


	[Header("Terrain preferences")]
	[Space(10.0f)]
	public float GravelChance = 1.0f;
	public float GrassChance = 0.5f;
	public float RockChance = 0.0f;

	private vp_FootstepManager footstepManager;
	[HideInInspector] public string terrainType;


	[Header("Bait variables")]
	[Space(10.0f)]
	public float timeWeight = 1.0f;
	public float hungerWeight = 1.0f;
	public float baitDepthWeight = 1.0f;
	public float temperatureWeight = 1.0f;
	public float windWeight = 1.0f;
	public float pressureWeight = 1.0f;
	public float cloudinessWeight = 1.0f;
	public float rainWeight = 1.0f;
	public float baitSpeedWeight = 1.0f;

	/// <summary>
	/// As initialized this curve is 0 at both ends and eases between them, so it evaluates to 0 at
	/// every hour.
	/// </summary>
	public AnimationCurve timeCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 24.0f, 0.0f);
	public AnimationCurve hungerCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve baitDepthCurve = AnimationCurve.EaseInOut(minBaitDepth, 0.0f, maxBaitDepth, 1.0f);
	public AnimationCurve temperatureCurve = AnimationCurve.EaseInOut(minTemperature, 0.0f, maxTemperature, 1.0f);
	public AnimationCurve windCurve = AnimationCurve.EaseInOut(minWind, 0.0f, maxWind, 1.0f);
	public AnimationCurve pressureCurve = AnimationCurve.EaseInOut(minPressure, 0.0f, maxPressure, 1.0f);
	public AnimationCurve cloudinessCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 4.0f, 1.0f);
	public AnimationCurve rainCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	public AnimationCurve baitSpeedCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 4.0f, 1.0f);
	public AnimationCurve waterPlant = AnimationCurve.EaseInOut(0.0f, 0.0f, 24.0f, 0.0f);

	/// <summary>
	/// LikesBait indexes this list with the integer value of the current SpinningMethod, so it
	/// needs an entry for every method a spinning rig can report.
	/// </summary>
	public List<float> spinningMethodFactor = new List<float>();
	public float floatMethodFactor = 0.5f;

	[Header("Animation")]
	[Space(10.0f)]
	public WaterForce waterRipples;
	public WaterInteractive waterInteractive;
    public FishAnimationController animController;
    [HideInInspector]
    public LTDescr swimTween;
    [HideInInspector]
    public float currentSwimAngle;
    [HideInInspector]
    public ParticleSystem particleSwim;
    [ReadOnly]
    public float changeDirectionTimer;
    public FishDebugMarker debugMarker;
    private float depthSensorCheckTimer = 0;
	public bool debugLog = false;
	[HideInInspector]
	public GameController gameController;
	[HideInInspector]
	public FishingPlayer fishingPlayer;
    /// <summary>
    /// These two fields hide the inherited component members; transform is cached from GetComponent
    /// in Awake.
    /// </summary>
    public Rigidbody rigidbody;
    [HideInInspector] public KGFMapIcon fishMapIcon;
    [HideInInspector]
    public FishFight fishFight;
    [HideInInspector]
    public Transform transform;
    private static int welteriaNumFish;

    /// <summary>
    /// Reused by UpdateDepthSensor for each depth raycast.
    /// </summary>
    private RaycastHit hit = default(RaycastHit);
    [ReadOnly]
    public string welteriaDontLike = string.Empty;
    /// <summary>
    /// "black" means no color has been chosen yet; the first LikesBait call replaces it with a
    /// random name from GetRandomColor.
    /// </summary>
    public string logColor = "black";

    /// <summary>
    /// Runs before Initialize, so PrefabStrength keeps the prefab's own Strength, and every later
    /// Initialize scales from that value instead of a previously scaled one.
    /// </summary>
    void Awake()
	{
        CheckMouth();
        transform = GetComponent<Transform>();
		PrefabStrength = Strength;
	}

	/// <summary>
	/// Debug.Break pauses play mode in the editor, so a prefab with no mouth is caught before
	/// Initialize tries to use it.
	/// </summary>
	private void CheckMouth()
	{
		if (!mouth)
		{
			Debug.LogError("No mouth in fish " + name);
			Debug.Break();
		}
	}

	private bool initialized = false;

    /// <summary>
    /// Called again by ChangeSize and ReleaseFish. Blocks guarded by !initialized run only the
    /// first time: component lookup, map icon, curves, terrain modifiers, behavior tree variables
    /// and particles. Everything else, including size, stats, timers and durability, is rolled
    /// again on every call.
    /// </summary>
    public void Initialize()
    {
        welteriaNumFish++;
        welteriaFishId = welteriaNumFish;

        if (this.transform == null)
        {
            UnityEngine.Debug.LogError("No transform in " + base.name);
        }
        // A fish with no parent is switched off and left uninitialized; note the id counter has
        // already gone up.
        if (this.transform.parent == null)
        {
            base.gameObject.SetActive(false);
            return;
        }

        if (!initialized)
        {
            gameController = GameController.Instance;
            fishingPlayer = gameController.fishingPlayer;

            #region setup rigidbody
            if (rigidbody == null)
            {
                rigidbody = GetComponent<UnityEngine.Rigidbody>();
            }
            #endregion
            allowSearch = true;
            ChangeMaterial(false);
        }

        // The map icon is created only once; later calls keep the existing one.
        if (gameController.hudManager && gameController.hudManager.kgfMapSystem && !initialized)
		{
			fishMapIcon = GameObject.Instantiate(gameController.hudManager.fishMapIconPrefab);
			fishMapIcon.transform.parent = this.transform;
			fishMapIcon.transform.localPosition = Vector3.zero;
			ShowIcon(false);
		}

		if (!initialized)
		{
			// Unregisters and disables every per-object motion blur component under the fish,
			// inactive children included.
			AmplifyMotionObjectBase[] foundMotionObjects = GetComponentsInChildren<AmplifyMotionObjectBase>(true);
			if (foundMotionObjects != null)
			{
				foreach (AmplifyMotionObjectBase motionObj in foundMotionObjects)
				{
					AmplifyMotionEffect.Instance.Unregister(motionObj.gameObject);
					motionObj.enabled = false;
				}
			}
		}

		isYoung =  this.canBeYoung ? UnityEngine.Random.Range(0.0f, 1.0f) < gameController.youngFishChance : false;
		isYoung = false;
		if (isYoung)
		{
			watchStyle = WatchStyle.HOOK_LIGHT;
		}

		float size = 0.0f;
		if (!!GlobalSettings.Instance)
		{
			// Normalized size limits for this species; the random size is drawn between them.
			Vector2 fishLevelLimits = GlobalSettings.Instance.fishManager.GetFishLevelSize(species);

			// On ice levels, if the species' largest allowed size would exceed 1.4 m, the upper
			// limit becomes 1.4 divided by the maximum length; with LengthMinMax (1, 2) the limit
			// becomes 0.7.
			if (gameController.iceLevel)
			{
				float maxLength = 1.4f;
				if (Mathf.Lerp(this.LengthMinMax.x, this.LengthMinMax.y, fishLevelLimits.y) > maxLength)
				{
					fishLevelLimits.y = maxLength / this.LengthMinMax.y;
				}
			}

			size = UnityEngine.Random.Range(fishLevelLimits.x, fishLevelLimits.y);
		}
		else
		{
			if (isYoung)
			{
				size = UnityEngine.Random.Range(0.0f, 0.2f);
			}
			else
			{
				Vector2 sizeRange = new Vector2(0, 1);
				if (this.gameController.iceLevel)
				{
					float maxLength = 1.2f;
					if (Mathf.Lerp(this.LengthMinMax.x, this.LengthMinMax.y, sizeRange.y) > maxLength)
					{
						sizeRange.y = maxLength / this.LengthMinMax.y;
					}
				}
				size = UnityEngine.Random.Range(sizeRange.x, sizeRange.y);
			}
		}

		// Global and per-spawner multipliers scale the roll before the clamp, so a multiplier
		// above 1 pushes more fish to the full size of 1.
		if (!isYoung)
		{
			size *= gameController.fishSizeMultiplier;
			size *= fishSpawner.fishSizeMultiplier;
		}

		size = Mathf.Clamp(size, 0, 1);

		// For example, size 0.5 gives SizeLevel 2 and size 0.7 gives 3.
		if (size > 0.66f)
		{
			this.SizeLevel = 3;
		}
		else if (size > 0.33f)
		{
			this.SizeLevel = 2;
		}
		else
		{
			this.SizeLevel = 1;
		}

		Length = Mathf.Lerp(LengthMinMax.x, LengthMinMax.y, size);
		// With WeightMinMax (4, 6) and size 0.5, the weight is 4 + 2 × 0.125 = 4.25 kg.
		Weight = Mathf.Lerp(WeightMinMax.x, WeightMinMax.y, size * size * size);

		// Strength grows with length from 0.1 m to 2 m, where it reaches PrefabStrength; longer
		// fish add up to 1 more by 5.5 m. With prefab strength 1, a 1.05 m fish gets 0.5 and a
		// 3.75 m fish gets 1 + 0.5 = 1.5.
		Strength = PrefabStrength * Mathf.InverseLerp(0.1f, 2.0f, Length);
		if (Length > 2.0f)
		{
			Strength += Mathf.InverseLerp(2.0f, 5.5f, Length);
		}

		if (Length < 0.4f || isYoung)
		{
			baitSize =1;
		}
		else if (Length < 0.7f)
		{
			baitSize = 2;
		}
		else if (Length < 1.3f)
		{
			baitSize = 3;
		}
		else if (Length < 2.6f)
		{
			baitSize = 4;
		}
		else
		{
			baitSize = 5;
		}

		// Fish not set to BOAT are handled by hand above 8 kg (or in the net test) and on the
		// light hook otherwise. BOAT fish become HOOK_LIGHT when small, HANDS under 1.8 m, and
		// stay BOAT only above that. Ice levels force the light hook.
		if (this.watchStyle != WatchStyle.BOAT)
		{
			watchStyle = (Weight > 8.0f || gameController.fishingNetTest) ? WatchStyle.HANDS : WatchStyle.HOOK_LIGHT;
		}
		else if (Weight < 8.0f && Length < 1.0f)
		{
			watchStyle = WatchStyle.HOOK_LIGHT;
		}
		else if (Length < 1.8f)
		{
			watchStyle = WatchStyle.HANDS;
		}
		if (gameController.iceLevel)
		{
			watchStyle = WatchStyle.HOOK_LIGHT;
		}

		if (isYoung)
		{
			Weight *= gameController.youngSizeFactor;
			Length *= gameController.youngSizeFactor;
			Strength *= gameController.youngSizeFactor;
		}

		if (fishMapIcon != null)
		{
			// Icon scale follows length up to 3.5 m, e.g. 1.75 m gives 0.0525; Lerp clamps longer
			// fish at 0.085.
			fishMapIcon.itsDataMapIcon.itsIconScale = Mathf.Lerp(0.02f, 0.085f, Length / 3.5f);
		}
		StartStrength = Strength;

		transform.localScale = Vector3.one * Length;
		// Multiplying by 0.2 over the current world scale leaves the marker at world scale 0.2
		// even though the fish was just rescaled.
		stateIndicator.transform.localScale *= 0.2f / stateIndicator.transform.lossyScale.x;
		if (isYoung)
		{
			stateIndicator.transform.localScale *= gameController.youngSizeFactor;
		}

		if (!useConstansDurabilityStartRange) {
            // Start durability runs from 4 for a 0.1 m fish to 190 for a 5 m fish; a 2.55 m fish
            // gets about 97.
            DurabilityStartRange = Vector2.one * Mathf.Lerp(4, 190, Mathf.InverseLerp(0.1f, 5, Length));
        }
		if (fastDurabilityDrain)
		{
			DurabilityStart = 0.1f;
		}
		else
		{
			DurabilityStart = UnityEngine.Random.Range(DurabilityStartRange.x, DurabilityStartRange.y);
		}
		if (isYoung)
		{
			DurabilityStart *= gameController.youngSizeFactor;
		}
		// Non-casual players face 20 % more durability.
		if (!!GlobalSettings.Instance && !GlobalSettings.Instance.playerSettings.IsCasual())
		{
			DurabilityStart *= 1.2f;
		}

		fishSpeed.x = 2;
		fishSpeed.y = 8;
		fishSpeed.z = 6;
		// With fishSpieceSpeed 0.5 and size 0.5, the speeds become (2, 8, 6) × 0.5 × 0.7 = (0.7,
		// 2.8, 2.1).
		fishSpeed *= fishSpieceSpeed;
		if (isYoung)
		{
			fishSpeed *= gameController.youngSizeFactor;
		}
		else
		{
			fishSpeed *= Mathf.Lerp(0.4f, 1.0f, size);
        }



		HungerLevel = UnityEngine.Random.value * 0.5f;
		if (baitSize == 1)
		{
			HungerLevel *= 0.5f;
		}

		HungerLevel = 0.0f;

		// The jump test mode jumps every 5 to 6 seconds; normal play waits 2 to 6 minutes.
		if (GameController.Instance.jumpTest)
		{
			jumpTimer = UnityEngine.Random.Range(5.0f, 6.0f);
		}
		else
		{
			jumpTimer = UnityEngine.Random.Range(120.0f, 360.0f);
		}
		// These fight and jump constants replace prefab values on every Initialize.
		jumpGravity = 2.0f;
		jumpRotateSpeed.x = 5.0f;
		jumpRotateSpeed.y = 0.0f;

		notPulling = true;
		notPullingTimer = 20.0f;

		DurabilityFightSpeed = 1.0f;
		
		DurabilityJerkFactor = .009f;
        DurabilityJerkSpeed = 1.5f;
        DurabilityHandsRotationFactor = 0.3f;

        changeDirectionDelay = 0.1f;

        if (!initialized)
        {
            // Added only once; repeated Initialize calls would otherwise grow the list.
            terrainModifiers.Add(new TerrainMod("Gravel", GravelChance));
            terrainModifiers.Add(new TerrainMod("Grass", GrassChance));
            terrainModifiers.Add(new TerrainMod("Rock", RockChance));
        }

		
		if (!initialized)
		{
			// Elements are registered only once so that repeated initialization does not add
			// duplicates; LikesBait later sets their input values by these names.
			fbe.AddElement("time", timeCurve, 0, 24, timeWeight);
			fbe.AddElement("hunger", hungerCurve, 0, 1, hungerWeight);
			fbe.AddElement("baitDepth", baitDepthCurve, minBaitDepth, maxBaitDepth, baitDepthWeight);
			fbe.AddElement("temperature", temperatureCurve, minTemperature, maxTemperature, temperatureWeight);
			fbe.AddElement("wind", windCurve, minWind, maxWind, windWeight);
			fbe.AddElement("pressure", pressureCurve, minPressure, maxPressure, pressureWeight);
			fbe.AddElement("clouds", cloudinessCurve, 0, 1, cloudinessWeight);
			fbe.AddElement("rain", rainCurve, 0, 1, rainWeight);
			fbe.AddElement("baitSpeed", baitSpeedCurve, 0, 4, baitSpeedWeight);
		}

		if (collisionMask == -1)
		{
			collisionMask = LayerMask.GetMask("Terrain", "Default", "Boat", "MovingPlatform");
		}

		if (boxCollider == null)
		{
			boxCollider = GetComponent<BoxCollider>();
		}

		minDepth = -boxCollider.size.y * 1.0f;
		if (gameController.iceLevel)
		{
			this.minDepth -= 0.65f;
		}
		// The mouth is briefly parented to the fish to read its local offset and then put back, so
		// vectorToMouth is measured in fish space whatever the mouth's real parent is.
		Transform fishParent = mouth.parent;
		mouth.parent = transform;
		vectorToMouth = mouth.localPosition;
		mouth.parent = fishParent;

		if (!initialized)
		{
			Origin = transform.position;
			targetDirection = transform.forward;
		}

		// Staggers the first bait evaluation by up to 4 seconds so fish spawned together do not
		// all evaluate on the same frame.
		nextBaitEvaluation = Time.time + baitEvaluationFrequency + UnityEngine.Random.Range(0.0f, 4.0f);


		// Fight aggressiveness is snapped to three steps: under 0.3 gives 0.1, under 0.7 gives
		// 0.5, anything else gives 1.0. For example, 0.6 becomes 0.5, so FromPlayerAggressiveness
		// is 0.5.
		if (AggressivenessFight < 0.3f)
		{
			AggressivenessFight = 0.1f;
		}
		else if (AggressivenessFight < 0.7f)
		{
			AggressivenessFight = 0.5f;
		}
		else
		{
			AggressivenessFight = 1.0f;
		}

		if (DepthAggressivenessFight < 0.3f)
		{
			DepthAggressivenessFight = 0.1f;
		}
		else if (DepthAggressivenessFight < 0.7f)
		{
			DepthAggressivenessFight = 0.5f;
		}
		else
		{
			DepthAggressivenessFight = 1.0f;
		}
		FromPlayerAggressiveness = 1.0f - AggressivenessFight;

		if (normalDepthStyle == DepthStyle.WATER_LEVEL && normalDepthLevel > 0.0f)
		{
			normalDepthLevel = 0.0f;
		}
		else if (normalDepthStyle == DepthStyle.GROUND_LEVEL && normalDepthLevel < 0.5f)
		{
			normalDepthLevel = 0.5f;
		}

		if (fightDepthStyle == DepthStyle.WATER_LEVEL && fightDepthLevel > 0.0f)
		{
			fightDepthLevel = 0.0f;
		}
		else if (fightDepthStyle == DepthStyle.GROUND_LEVEL && fightDepthLevel < 1.0f)
		{
			fightDepthLevel = 1.0f;
		}


		// Behavior tree variables are pushed only on the first call; later ViewDistance changes
		// are synced in Update.
		if (!initialized)
		{
			if (bt == null)
			{
				bt = this.transform.GetComponent<BehaviorTree>();
			}
			ViewDistance = gameController.fishViewDistance;
			bt.SetVariable("ViewDistance", (SharedFloat)ViewDistance);
			bt.SetVariable("ViewAngle", (SharedFloat)ViewAngle);
			bt.SetVariable("TurnRate", (SharedFloat)TurnRate);
			bt.SetVariable("Origin", (SharedVector3)Origin);
			bt.SetVariable("IsFighting", (SharedBool)false);
			bt.SetVariable("TargetDirection", (SharedVector3)(transform.forward));
			bt.SetVariable("ArriveDistance", (SharedFloat)0.05f);

			stateIndicator.material.color = idleColor;

			if (animController == null)
			{
				animController = GetComponent<FishAnimationController>();
			}

			animController.Initialize();

			ShowRigged(false);
		}



		// On ice levels jumps are switched off for both normal swimming and fights.
		if (gameController)
		{
			stateIndicator.gameObject.SetActive(gameController.showFishIndicator);
			if (gameController.iceLevel)
			{
				float factor = 0.7f;
				factor = 1.0f;
				DurabilityStart *= factor;
				Strength *= factor;
				Aggressiveness *= factor;
				AggressivenessFight *= factor;
				DepthAggressiveness *= factor;
				DepthAggressivenessFight *= factor;
				fishSpeed *= factor;
				this.useJumps = false;
				this.useFightJumps = false;
			}
		}

		// A reroll leaves the fish fully rested at its new start durability.
		DurabilityCurrent = DurabilityStart;

		lastTargetTime = -10.0f;

        if (!initialized)
        {
            // The swim particle is created once and re-attached to the mouth on every call.
            particleSwim = Instantiate<ParticleSystem>(GameController.Instance.waterEffectsManager.GetSwimParticlePrefab(WaterEffectsManager.SplashSize.SMALL));
        }

		particleSwim.Stop();
		particleSwim.transform.parent = mouth;
		particleSwim.transform.localPosition = Vector3.zero;
        if (!initialized)
        {
            GameController.Instance.waterEffectsManager.InitParticleDisplacement(particleSwim);
        }

        if (waterInteractive == null)
		{
			waterInteractive = GetComponentInChildren<WaterInteractive>();
		}
		waterInteractive.Multiplier = 2.5f;
		if (!!waterRipples)
		{
			waterRipples.gameObject.SetActive(false);
		}
		// The interaction mesh gets the shared water material once and is hidden on ice levels.
		if (!!waterInteractive && !initialized)
		{
			waterInteractive.GetComponent<MeshRenderer>().material = gameController.waterInteractiveMaterial;
			if (GameController.Instance.iceLevel)
			{
				waterInteractive.gameObject.SetActive(false);
			}
		}


		if (!initialized)
		{
			Utilities.SetLayerRecursively(this.gameObject, "Fish");
			Utilities.SetLayerRecursively(this.stateIndicator.gameObject, "Debug");
			footstepManager = fishingPlayer.ufpsFootstepManager;
		}

		// depthSensorCheckTimer starts at 0, so this first call runs the raycast and fills
		// waterDepth and terrainLevel at once.
		UpdateDepthSensor();
        initialized = true;
	}

	/// <summary>
	/// Display variant for the trophy room: it takes Length and Weight from the definition instead
	/// of rolling them, skips the game systems (map icon, particles, curves, durability), and ends
	/// with the rigged model shown and AI, collider and search on.
	/// </summary>
	public void InitializeTrophyRoom(FishManager.FishDefinition fishDefinition)
    {
        if (!initialized)
        {
            #region setup rigidbody
            if (rigidbody == null)
            {
                rigidbody = GetComponent<UnityEngine.Rigidbody>();
            }
            #endregion
            allowSearch = true;
            ChangeMaterial(false);
        }

        if (!initialized)
        {
            AmplifyMotionObjectBase[] foundMotionObjects = GetComponentsInChildren<AmplifyMotionObjectBase>(true);
            if (foundMotionObjects != null)
            {
                foreach (AmplifyMotionObjectBase motionObj in foundMotionObjects)
                {
                    AmplifyMotionEffect.Instance.Unregister(motionObj.gameObject);
                    motionObj.enabled = false;
                }
            }
        }

        isYoung = false;

        float size = 0.5f;
        
        if (fishDefinition != null)
        {
            Length = fishDefinition.length;
            Weight = fishDefinition.weight;

            // The size is recovered from the stored length and only scales swim speed; e.g. 1.5 m
            // with LengthMinMax (1, 2) gives 0.5.
            size = Mathf.InverseLerp(LengthMinMax.x, LengthMinMax.y, Length);
        }
        else
        {
            // Without a definition the fish is built at the middle size 0.5, with weight from the
            // cubed size.
            Length = Mathf.Lerp(LengthMinMax.x, LengthMinMax.y, size);
            Weight = Mathf.Lerp(WeightMinMax.x, WeightMinMax.y, size * size * size);
        }

        transform.localScale = Vector3.one * Length;
        stateIndicator.transform.localScale *= 0.2f / stateIndicator.transform.lossyScale.x;

        fishSpeed.x = 2;
        fishSpeed.y = 8;
        fishSpeed.z = 6;
        fishSpeed *= fishSpieceSpeed;
        fishSpeed *= Mathf.Lerp(0.4f, 1.0f, size);

        changeDirectionDelay = 0.1f;

       
        if (collisionMask == -1)
        {
            collisionMask = LayerMask.GetMask("Terrain", "Default", "Boat", "MovingPlatform");
        }

        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider>();
        }

        minDepth = -boxCollider.size.y * 1.0f;
        Transform fishParent = mouth.parent;
        mouth.parent = transform;
        vectorToMouth = mouth.localPosition;
        mouth.parent = fishParent;

        if (!initialized)
        {
            Origin = transform.position;
            targetDirection = transform.forward;
        }

        nextBaitEvaluation = Time.time + baitEvaluationFrequency + UnityEngine.Random.Range(0.0f, 4.0f);



        if (normalDepthStyle == DepthStyle.WATER_LEVEL && normalDepthLevel > 0.0f)
        {
            normalDepthLevel = 0.0f;
        }
        else if (normalDepthStyle == DepthStyle.GROUND_LEVEL && normalDepthLevel < 0.5f)
        {
            normalDepthLevel = 0.5f;
        }

        if (fightDepthStyle == DepthStyle.WATER_LEVEL && fightDepthLevel > 0.0f)
        {
            fightDepthLevel = 0.0f;
        }
        else if (fightDepthStyle == DepthStyle.GROUND_LEVEL && fightDepthLevel < 1.0f)
        {
            fightDepthLevel = 1.0f;
        }


        if (!initialized)
        {
            if (bt == null)
            {
                bt = this.transform.GetComponent<BehaviorTree>();
            }
            bt.SetVariable("ViewDistance", (SharedFloat)ViewDistance);
            bt.SetVariable("ViewAngle", (SharedFloat)ViewAngle);
            bt.SetVariable("TurnRate", (SharedFloat)TurnRate);
            bt.SetVariable("Origin", (SharedVector3)Origin);
            bt.SetVariable("IsFighting", (SharedBool)false);
            bt.SetVariable("TargetDirection", (SharedVector3)(transform.forward));
            bt.SetVariable("ArriveDistance", (SharedFloat)0.05f);

            stateIndicator.material.color = idleColor;

            if (animController == null)
            {
                animController = GetComponent<FishAnimationController>();
            }

            animController.Initialize();

            ShowRigged(false);
        }



        lastTargetTime = -10.0f;


        if (waterInteractive == null)
        {
            waterInteractive = GetComponentInChildren<WaterInteractive>();
        }
        waterInteractive.Multiplier = 2.5f;
        if (!!waterRipples)
        {
            waterRipples.gameObject.SetActive(false);
        }

        // The water interaction mesh is always hidden in the trophy room.
        waterInteractive.gameObject.SetActive(false);


        if (!initialized)
        {
            Utilities.SetLayerRecursively(this.gameObject, "Fish");
            Utilities.SetLayerRecursively(this.stateIndicator.gameObject, "Debug");
        }

        ShowRigged(true);

        this.bt.enabled = true;
        this.boxCollider.enabled = true;

        allowSearch = true;

        initialized = true;
	}

	/// <summary>
	/// Inspector button that re-runs Initialize to roll a new size and stats.
	/// </summary>
	[Button]
	public void ChangeSize()
	{
		Initialize();
	}

	private void OnEnable()
    {

    }

    /// <summary>
    /// Hides the debug marker only when a game controller is present.
    /// </summary>
    private void OnDisable()
    {
        if (!!gameController)
        {
            stateIndicator.gameObject.SetActive(false);
            ShowIcon(false);
        }
    }

    /// <summary>
    /// The frame order matters: view distance and animation are handled first, then the VR hold,
    /// fight and catch style, particles, the bait and boat early returns, bait competition, depth
    /// sensing, targeting, jumps, hunger and timers.
    /// </summary>
    private void Update()
    {
        // gameController is assigned only in Initialize, so outside the trophy room a fish that
        // updates before Initialize turns itself and its AI off.
        if (!TrophyRoomManager.Instance)
        {
            if (gameController == null)
            {
                this.enabled = false;
                bt = this.transform.GetComponent<BehaviorTree>();
                DisableAI();
                this.stateIndicator.gameObject.SetActive(false);
                return;
            }

            if (fishingPlayer == null)
            {
                return;
            }
        }

        if (!!gameController && ViewDistance != gameController.fishViewCurrentDistance)
        {
            ViewDistance = gameController.fishViewCurrentDistance;
            bt.SetVariable("ViewDistance", (SharedFloat)ViewDistance);
        }


		if (modelRig != null && modelRig.activeSelf)
        {
            animController.SwimAnimationUpdate();
        }

        // While held on the light hook in VR, the fish is pulled toward the hold point by a step
        // of distance × 6 (10 on ice) × deltaTime. At 60 fps it covers a tenth of the gap each
        // frame, so it slows as it gets close.
        if (this.isWatchingFishReady)
        {
            if (this.watchStyle == WatchStyle.HOOK_LIGHT && VRManager.Instance.IsVRHoldRod())
            {
                Vector3 vrBaitPosition = fishingPlayer.currentHands.fishingRod.GetVRBaitHoldPosition(true);
                float distToPoint = Vector3.Distance(this.transform.position, vrBaitPosition);

                this.transform.position = Vector3.MoveTowards(this.transform.position, vrBaitPosition, distToPoint * (this.gameController.iceLevel ? 10 : 6) * Time.deltaTime);
            }
        }

        // Everything after this needs an active behavior tree; CheckBehaviorDistance switches it
        // by distance.
        if (!bt.enabled)
        {
            return;
        }

		if (isFighting)
        {
            this.CalcSpeedForce();
        }

        if (this.storedBait != null)
        {
            if (this.storedBait.fishingHands.fishingPlayer.IsTrolling() && this.storedBait.fishingHands.fishingPlayer.boatSimulator.HasRodsOnPod())
            {
                this.catchStyleCurrent = this.catchStyleNormal;
            }
            else if (this.storedBait.HasAnyLiveBait())
            {
                this.catchStyleCurrent = this.catchStyleNormal;
            }
            else if (this.storedBait.fishingHands.fishingFloat)
            {
                this.catchStyleCurrent = this.catchStyleFloat;
            }
            else if (this.storedBait.fishingHands.isGroundRig)
            {
                this.catchStyleCurrent = this.catchStyleGround;
            }
            else
            {
                this.catchStyleCurrent = this.catchStyleNormal;
            }
        }

        if (this.particleSwim)
        {
            // The splash trail plays only while fighting near the surface (y ≥ -0.5) and outside
            // the net, tries and watch mode; its sound gets louder with length, from 0.5 at 0.1 m
            // to 1.0 at 5 m.
            if (!gameController.iceLevel && !isWatchingFish && !isInNetArea && !isTryingBait && isFighting && this.transform.position.y >= -0.5f)
            {
                particleSwim.transform.position = new Vector3
                    (
                        mouth.position.x, 
                        mouth.position.y + 0.7f, 
                        mouth.position.z
                        );
                particleSwim.transform.position += this.transform.forward * 0.4f;
                particleSwim.transform.eulerAngles = new Vector3(-90.0f, 0f, 0);

                if (!particleSwim.isPlaying && !isInNetArea)
                {
                    particleSwim.Play();
                    AudioController.Play(
                        "SplashFish_01",
                        Mathf.Lerp(0.5f, 1.0f, Mathf.InverseLerp(0.1f, 5.0f, Length)),
                        0,
                        0
                        );
                }
            }
            else
            {
                particleSwim.Stop();
            }
        }

        if (isFighting)
        {
            gameController.waterEffectsManager.SplashWakeLoopeEffect
                (
                    particleSwim.isPlaying && !isInNetArea,
                    particleSwim.transform.position,
                    9
                );
        }

        UpdateWaterRipples();

		if (isBaitUpdate)
        {
            return;
        }


        // While attached to a boat the fish keeps its captured local offset, but its world height
        // is pinned at -1.
        if (isBoatUpdate)
        {
            transform.localPosition = boatAttachPosition;
            transform.position = new Vector3(transform.position.x, -1, transform.position.z);
            return;
        }
        


        // A fish that sees or targets the bait drops it when the player already holds a fish, or
        // when the bait is out of the water and no rod sits in a stand. It also drops it when
        // another ticket holder is between 0 and 7 m from the bait.
        if (isSeeingBait ||
            ((SharedGameObject)bt.GetVariable("Target")).Value != null)
        {
                distanceToBait = Vector3.Distance(fishingPlayer.currentHands.bait.transform.position, transform.position);
            if (!!fishingPlayer.fish)
            {
                StopSeeingBait();
                welteriaFishPanel.AddFishText(this, "StopSeeingBait(playerHasFish[" + fishingPlayer.fish + "])", logColor);
            }
            else if (!fishingPlayer.currentHands.bait.isOnWater && (!FishingHands.rodStand || FishingHands.rodStand.rodPlacesOccupied == 0))
            {
                StopSeeingBait();
                welteriaFishPanel.AddFishText(this, "StopSeeingBait(baitNotIsOnWater)", logColor);
            }
            else if(!!Fish.ticket && Fish.ticket!=this)
            {
                if (Fish.ticket.distanceToBait > 0 && Fish.ticket.distanceToBait < 7.0f)
                {
                    UnityEngine.Debug.Log("StopSeeingBait");
                    welteriaFishPanel.AddFishText(this, "StopSeeingBait(ticket.distanceToBait=" + ticket.distanceToBait + ")", logColor);
                    StopSeeingBait();
                }
            }
        }

        UpdateStateIndicator();

        if (useAvoidance)
        {
            UpdateDepthSensor();
        }


        UpdateTargetPosition();
        SwimToBoilieOrPlant();

        if(firstUpdate)
        {
            firstUpdate = false;
        }

		// Jumps use useJumps outside fights and useFightJumps during fights; the timer runs only
		// while it is positive.
		if ((useJumps && !isFighting) || (useFightJumps && isFighting))
		{
			if (jumpTimer > 0.0f)
			{
				jumpTimer -= Time.deltaTime;
				if (jumpTimer <= 0.0f)
				{
					this.Jump();
				}
			}
		}

		if (!isFighting && !isWatchingFish)
		{
			HungerLevel -= HungerLevelSpeed * Time.deltaTime;
			if (HungerLevel < 0.0f)
			{
				HungerLevel = 0.0f;
			}
		}

		if (changeDirectionTimer > 0.0f)
		{
			changeDirectionTimer -= Time.deltaTime;
		}

		// A fighting fish has to show its rigged model; this puts it back if distance culling hid
		// it.
		if (isFighting && !modelRig.activeSelf)
		{
			Utilities.LogError("isFighting && modelRig.activeSelf == false", "orange");
			ShowRigged(true);
		}
	}

	/// <summary>
	/// Picks one debug color in priority order: disabled tree (caught), fight (yellow toward red by
	/// fightForce), following a target, seeing the bait, hungry above 0.3, then idle.
	/// </summary>
	public void UpdateStateIndicator()
	{
        GameObject sharedTarget = null;
        if (bt != null)
        {
            sharedTarget = ((SharedGameObject)bt.GetVariable("Target")).Value;
        }

        if (!!gameController && gameController.showFishIndicator)
        {
            if (bt == null || !bt.enabled)
            {
                stateIndicator.material.color = caughtColor;
            }
            else if (isFighting)
            {
                stateIndicator.material.color = Color.Lerp(Color.yellow, fightColor, fightForce);
            }
            else if (sharedTarget != null || SeenTargetRecently())
            {
                if (sharedTarget != null && MultiTagsHelperMethods.HasTag(sharedTarget, "BOILIE"))
                {
                    stateIndicator.material.color = boilieColor;
                }
                else if (Fish.ticket == this)
                {
                    stateIndicator.material.color = Color.cyan;
                }
                else
                {
                    stateIndicator.material.color = followColor;
                }
            }
            else if (isSeeingBait)
            {
                if (!isToSmoll)
                    stateIndicator.material.color = Color.white;
                else
                    stateIndicator.material.color = Color.black;
            }
            else if (HungerLevel > 0.3f)
            {
                stateIndicator.material.color = hungryColor;
            }
            else if (!isAttracted && stateIndicator.material.color == Color.magenta)
            {
                stateIndicator.material.color = caughtColor;
            }
            else
            {
                stateIndicator.material.color = idleColor;
            }
        }
    }

    /// <summary>
    /// Runs after Update, so the hooked-fish snap below overrides any movement made during the
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        if (fishingPlayer == null)
        {
            return;
        }

        if (isBaitUpdate && !isWatchingFish)
		{
			// Keeps the held bait at least 0.1 below the water surface.
			if(this.storedBait.transform.position.y > -0.1f)
			{
				this.storedBait.transform.position = 
					new Vector3
					(
					this.storedBait.transform.position.x,
					-0.1f,
					this.storedBait.transform.position.z
					);

				UnityEngine.Debug.LogError("Bait over water");
			}

			// Moves the fish by the gap between the catch point and its mouth, so the mouth ends
			// up exactly on the catch point.
			transform.position = storedBait.catchPosition.position + (transform.position - mouth.position);

			Vector3 angle = storedBait.catchPosition.eulerAngles;
			// Pitch is flipped and limited to ±20 degrees, and yaw turns 180 degrees, so the fish
			// faces back along the catch point's direction.
			angle.x = Mathf.Clamp(-angle.x, -20, 20);
			angle.y += 180;

            transform.eulerAngles = angle;
        }

        if (isInNetArea && !isWatchingFish)
        {
            transform.position = storedBait.catchPosition.position + (transform.position - mouth.position);
            transform.position = Vector3.MoveTowards(transform.position, storedBait.catchPosition.position + (transform.position - mouth.position), 0.2f);

            // In the net, roll turns toward 0 or -90 degrees (depending on the swim animation's
            // axis) by at most 1.5 degrees per frame.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, animController.fishAnimSwim.useXAxisForSwim ? 0 : -90)), 1.5f);
            return;
        }

		if (!bt.enabled)
		{
			return;
		}

		// Outside watch mode, roll is leveled toward zero by at most 2 degrees per frame.
		if (!isWatchingFish)
		{
			if (isBaitUpdate)
			{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0)), 2);
			}
			else
			{
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0)), 2);
			}
		}

		DurabilityCurrentRatio = DurabilityCurrent / DurabilityStart;
	}

	public void UpdateWaterRipples()
	{
	}

	/// <summary>
	/// Handles the single bait ticket: it drops the ticket when the pursuit has gone stale, and
	/// claims it when the bait is in the water at or below 0.05 and nobody holds it or the holder
	/// is far away.
	/// </summary>
	private void UpdateTargetPosition()
	{
		if (isFighting || isWatchingFish)
		{
			return;
		}


		GameObject bait = ((SharedGameObject)bt.GetVariable("Target")).Value;

		Bait baitScript = null;

		if (!!bait)
		{
			baitScript = bait.GetComponent<Bait>();
		}

		// The holder lets go if it has not seen the target for 2.5 s, or the target has no Bait
		// component, has left the water, is near the player or has risen above 0.05. Other fish
		// then reappear and the holder goes back to automatic speed.
		if (Fish.ticket == this)
        {
            if (!SeenTargetRecently() || !baitScript || !baitScript.isOnWater || baitScript.isNearPlayer || (baitScript.transform.position.y > 0.05f) || isWatchingFish)
            {
                lastTargetTime = -1;
                storedBait = null;
                ticket = null;
                if (!!fishSpawner)
                {
                    fishSpawner.HideOtherDuringFight(this, false);
                }
                UpdateTargetSpeed(-1);
                return;
            }
		}

		if (!!baitScript)
        {
            if (baitScript.isOnWater)
            {
				if (baitScript.transform.position.y <= 0.05f)
				{
					lastTargetPosition = bait.transform.position;
					lastTargetTime = Time.time;

					// The ticket changes hands only when the holder is over 5 m from the bait and
					// this fish is closer. For example, a holder at 6 m loses to a fish at 4 m,
					// but a holder at 4 m keeps it.
					bool shouldChangeTicket = Fish.ticket == null;

					if (Fish.ticket != null)
					{
						if (Fish.ticket.distanceToBait > 5.0f && distanceToBait < Fish.ticket.distanceToBait)
						{
                            UnityEngine.Debug.Log("Change Fish Ticket: " + distanceToBait);

							Fish.ticket.storedBait = null;
							shouldChangeTicket = true;
						}
					}

					if (shouldChangeTicket)
					{
						storedBait = baitScript;
						ticket = this;
						if (!!fishSpawner)
						{
							fishSpawner.HideOtherDuringFight(this, true);
						}
						UpdateTargetSpeed(-1);
					}
				}
            }
        }
    }
 

	/// <summary>
	/// Swaps between the static and rigged models only when the state actually changes, and turns
	/// the swim animation on only with the rig.
	/// </summary>
	public void ShowRigged(bool show)
	{
		if(modelRig && modelRig.activeSelf != show)
		{
			modelNormal.SetActive(!show);
			modelRig.SetActive(show);
			
			animController.fishAnimSwim.enabled = show;
		}
	}

	/// <summary>
	/// Zwarca zwaloryzowaną anty-cenę tzn im większa tym ryba jest cenniejsza.
	/// </summary>
	/// <returns>Wartość monetarna</returns>
	public int GetMoneyPrize()
	{
        // In the fishery editor game a fish is worth nothing.
        if (gameController.fisheryEditorGame)
        {
            return 0;
        }

		if(!!GlobalSettings.Instance)
		{
			return GlobalSettings.Instance.playerSettings.GetFishToMoney(Weight, moneyFactor);
		}
		// Without GlobalSettings the prize falls back to the weight rounded to an integer, so 4.6
		// kg gives 5.
		return Mathf.RoundToInt(Weight);
	}

	/// <summary>
	/// Zwarca zwaloryzowaną antycene w expach
	/// </summary>
	/// <returns>ilość uzyskanego experuence</returns>
	public int GetExpPrize()
	{
        // Unlike GetMoneyPrize, this also checks for a missing gameController before reading it.
        if (gameController && gameController.fisheryEditorGame)
        {
            return 0;
        }

		if(!!GlobalSettings.Instance)
		{
			return GlobalSettings.Instance.playerSettings.GetFishToExp(Weight, expFactor);
		}
		return Mathf.RoundToInt(Weight);
	}

	/// <summary>
	/// Zwraca prawde jeżeli ryba chwilę temu goniła przynętę
	/// </summary>
	/// <returns></returns>
	public bool SeenTargetRecently()
	{
		// True for 2.5 seconds after the last stamp: a stamp at 10 s stays true until 12.5 s.
		return (lastTargetTime + 2.5f) > Time.time;
	}

	/// <summary>
	/// Raycasts every 0.2 s, or every frame during a fight. The ray starts at y = 10 and goes 50 m
	/// down through the Terrain and Default layers. waterDepth is hit.distance minus 10, so hitting
	/// ground 13 m down means 3 m below y = 0. A miss gives 666 and terrain at -50.
	/// </summary>
	public void UpdateDepthSensor()
	{
		depthSensorCheckTimer -= Time.deltaTime;
		if (isFighting || depthSensorCheckTimer <= 0.0f)
		{
			depthSensorCheckTimer = 0.2f;
		}
		else
		{
			return;
		}

		Vector3 wLevel = transform.position;
		wLevel.y = 10;

		LayerMask lm = LayerMask.GetMask("Terrain", "Default");

		if (Physics.Raycast(wLevel, -Vector3.up, out hit, 50.0f, lm.value))
		{
			waterDepth = hit.distance - wLevel.y;
			terrainLevel = hit.point;
			terrainTransform = hit.transform;
		}
		else
		{
			waterDepth = 666;
			terrainLevel.y = -50;
			terrainTransform = null;
		}
	}

	private void UpdateTerrainType()
	{
		// Runs at most once every terrainCheckFrequency seconds, and only when the depth ray hit
		// something.
		if (nextTerrainCheck < Time.time && terrainTransform != null)
		{
			Terrain terrain = terrainTransform.GetComponent<Terrain>();
			Texture2D tex = null;
			if (terrain != null)
			{
				int mainTerrainTexture = vp_FootstepManager.GetMainTerrainTexture(transform.position, terrain);
				// The dominant splat texture is matched against every surface type's textures;
				// break leaves only the inner loop, so a later surface that also lists the texture
				// wins.
				if (mainTerrainTexture <= terrain.terrainData.splatPrototypes.Length - 1)
				{
					tex = terrain.terrainData.splatPrototypes[mainTerrainTexture].texture;
					if (!!footstepManager)
					{
						foreach (vp_FootstepManager.vp_SurfaceTypes surfaces in footstepManager.SurfaceTypes)
						{
							foreach (Texture t in surfaces.Textures)
							{
								if (t == tex)
								{
									terrainType = surfaces.SurfaceName;
									break;
								}
							}
						}
					}
				}
			}

			nextTerrainCheck = Time.time + terrainCheckFrequency;
		}
	}

	public bool IsUnderGround()
	{
		// Within 0.3 of the sensed terrain height already counts as underground.
		return transform.position.y < (terrainLevel.y + 0.3f);
	}

	/// <summary>
	/// Removes any upward part of the swim direction without normalizing again, so the vector gets
	/// shorter; jumps are left alone.
	/// </summary>
	public void CorrectDirection()
	{
		if (isJumping)
		{
			return;
		}

		if (targetDirection.y > 0.0f)
		{
			targetDirection = new Vector3(targetDirection.x, 0.0f, targetDirection.z);
		}
	}

	/// <summary>
	/// Undoes hook and fight state. It re-enables the bait collider, drops the bait, clears the
	/// tree's Bait variable and the ticket, and restores full durability. It then sends the fish
	/// back toward Origin under the spawner and shows the other fish again. CheckBehaviorDistance
	/// at the end reapplies the distance-based switches.
	/// </summary>
	public void BreakFree()
	{
		this.ChangeUpdateToBait(false);
		
		this.outOfWater = false;
		isJerked = false;
		isInNetArea = false;
		isOnGround = false;
		if (!!storedBait)
		{
			storedBait.collider.enabled = true;
			storedBait = null;
		}
		welteriaFishPanel.AddFishText(this, "StopSeeingBait(BreakFree)", logColor);
		StopSeeingBait();
		pullForce = 0.0f;
		isFighting = false;
		isBaitUpdate = false;

		notPullingTimer = 20.0f;
		withinSightBug = false;

        if (bt)
        {
            bt.SetVariableValue("Bait", null);
            DurabilityCurrent = DurabilityStart;
            ticket = null;
            pullingUp = false;
        }

		targetDirection = (Origin - transform.position).normalized;
		
		if (fishMapIcon != null)
			fishMapIcon.SetColor(gameController.hudManager.fishMapIconPrefab.GetColor());
		UpdateTargetSpeed(-1);

		transform.parent = fishSpawner.transform;

		if (!!fishSpawner)
		{
			fishSpawner.HideOtherDuringFight(this, false);
		}

		this.animController.ChangeAnimation(FishAnimationController.AnimType.SWIM);
		this.animController.fishAnimSwim.FishTryingFeeder(false);

		CheckBehaviorDistance();
	}

    /// <summary>
    /// Call this only with storedBait set. It starts the fight and disables the bait collider so
    /// the bait stops colliding while the fish holds it; without GlobalSettings, tireAtCatch starts
    /// the fish at minimum durability.
    /// </summary>
    public void CatchBait()
    {
        this.fishingPlayer.OnCatchBait(this, this.storedBait.fishingHands);

        this.isFighting = true;
        this.storedBait.collider.enabled = false;
        this.HungerLevel = 2;
        if (!GlobalSettings.Instance && gameController.tireAtCatch)
        {
            this.DurabilityCurrent = DurabilityMin;
        }

        if (fishMapIcon != null)
            fishMapIcon.SetColor(Color.red);
        UpdateTargetSpeed(-1);
    }

    public void FirstJerk()
	{
		TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.FIGHT_01, 1.0f);

		if (!!storedBait.fishingHands.fishingFloat || storedBait.fishingHands.isGroundRig)
		{
			// For float and ground rigs the underwater camera backs off 1.5 × length, capped at 3
			// m of length, so a 2.5 m fish gives 3.75.
			fishingPlayer.underwaterCamera.SetDistanceAway(Mathf.Clamp(Length, 0, 3) * 1.5f, 1.0f);
		}
		animController.ChangeAnimation(FishAnimationController.AnimType.SWIM);
		isJerked = true;
		gameController.hudManager.UpdateControls();
		Debug.Log("Proper Jerk");
	}

	/// <summary>
	/// Puts a caught fish back. Without a spawner it does nothing. A custom release point is
	/// checked against the floor first. The AI is restarted, hook state cleared by BreakFree, and
	/// the stats rolled again through ChangeSize, so the released fish does not keep its caught
	/// size.
	/// </summary>
	public void ReleaseFish(bool atSpawnPoint, Vector3 releasePosition, Vector3 releaseRotation)
	{
		if (this.fishSpawner == null)
		{
			return;
		}

		transform.parent = fishSpawner.transform;

		bool underShallow = false;

		if (!atSpawnPoint)
		{
			RaycastHit hit = new RaycastHit();
			if (UnityEngine.Physics.Raycast(releasePosition, Vector3.down, out hit, 2 + releasePosition.y, this.collisionMask.value))
			{
				// hit.distance minus the start height gives the floor depth below y = 0. For
				// example, releasing at -0.5 with the floor 0.5 below gives 1.0, which is the
				// shallow case.
				float distanceToFloor = hit.distance - releasePosition.y;

				// Under 0.75 m the release moves to the spawner's point. Under 1.25 m, or under
				// 1.25 × length, the fish is set just under the surface with level pitch.
				if (distanceToFloor < 0.75f)
				{
					atSpawnPoint = true;
					UnityEngine.Debug.LogError("Fish release tooShallow atSpawnPoint: " + distanceToFloor);
				}
				else if (distanceToFloor < 1.25f || distanceToFloor < Length * 1.25f)
				{
					underShallow = true;
					releasePosition.y = -0.1f;
					releaseRotation.x = 0;
					UnityEngine.Debug.LogError("Fish release tooShallow: " + distanceToFloor);
				}
			}
		}

		if (atSpawnPoint)
		{
			transform.localPosition = Vector3.zero;
		}
		else
		{
			transform.position = releasePosition;
		}


		transform.eulerAngles = releaseRotation;

		Utilities.SetLayerRecursively(this.gameObject, "Fish");
		Utilities.SetLayerRecursively(this.stateIndicator.gameObject, "Debug");

		EnableAI();
		BreakFree();
		ChangeSize();

		// isReleasing is set only for a release at a deep custom point, and Jump refuses to run
		// while it is set.
		isReleasing = !underShallow && !atSpawnPoint;

	}

	/// <summary>
	/// Starts a jump only when the fish is free (not watched, netted, releasing, trying or seeing
	/// bait, targeting, young) and between 3 m and 0.5 m deep. Otherwise it just schedules the next
	/// attempt through JumpEnd.
	/// </summary>
	public void Jump()
	{
		if(isWatchingFish || isInNetArea || isReleasing || isTryingBait || isJumping 
			|| isSeeingBait || currentTarget || isYoung)
		{
			JumpEnd();
			return;
		}
		if (transform.position.y > -0.5f || transform.position.y < -3.0f)
		{
			JumpEnd();
			return;
		}

		jumpedOverWater = false;

		bool goodJump = true;

		Vector3 jumpDirection = new Vector3(transform.forward.x, 0, transform.forward.z).normalized;

		float normTargetSpeed = Random.Range(0.4f, 1);
		float jumpLength = Mathf.Lerp(0.0f, fishSpeed.y * 0.75f, normTargetSpeed);
		// Deeper fish jump shorter: at y -1 the length is (3 - 1) × 3 = 6, clamped to 5; at y -2.5
		// it is 1.5, raised to 3.
		jumpLength = Mathf.Clamp((3 - Mathf.Abs(transform.position.y)) * 3, 3, 5);
		if (jumpLength < 0.0f)
		{
			UnityEngine.Debug.LogError("jumpLength < 0.0f");
			JumpEnd();
			return;
		}
		jumpTarget = transform.position + jumpDirection * jumpLength;
		jumpTarget.y = Mathf.Clamp(1 * Mathf.Abs(transform.position.y), 0.8f, 1.0f);
		jumpTarget.y = 0.6f;

		// The re-entry point lies three jump lengths beyond the peak at 1.5 m depth; both legs are
		// tested with a capsule of collider height and a ray.
		Vector3 exitTarget = jumpTarget + jumpDirection * jumpLength * 3;
		exitTarget.y = -1.5f;

		if (!GlobalSettings.Instance)
		{
			Debug.DrawLine(transform.position, jumpTarget, Color.red, 8);
			Debug.DrawLine(jumpTarget, exitTarget, Color.blue, 8);
		}

		RaycastHit hit = new RaycastHit();
		if (Physics.CheckCapsule(transform.position, jumpTarget, boxCollider.size.y, collisionMask.value)
			|| Physics.Raycast(transform.position, jumpTarget - transform.position, out hit, Vector3.Distance(jumpTarget, transform.position), collisionMask.value))
		{
			goodJump = false;
		}
		else if (Physics.CheckCapsule(jumpTarget, exitTarget, boxCollider.size.y, collisionMask.value)
			|| Physics.Raycast(jumpTarget, exitTarget - jumpTarget, out hit, Vector3.Distance(exitTarget, jumpTarget), collisionMask.value))
		{
			goodJump = false;
		}

		if (goodJump)
		{
			isJumping = true;
			// A cleared jump sets the speed to 1.3 × max speed, limited to 2 to 4.5.
			this.targetSpeed = Mathf.Clamp(fishSpeed.y * 1.3f, 2.0f, 4.5f);
			if (!GlobalSettings.Instance && isFighting)
			{
                UnityEngine.Debug.Log("Jump"); 
			}
        }
        else
        {
			JumpEnd();
		}
	}

	public void JumpEnd()
	{
		isJumping = false;

		if (GameController.Instance.jumpTest)
		{
			jumpTimer = UnityEngine.Random.Range(5.0f, 6.0f);
		}
		else
		{
			jumpTimer = UnityEngine.Random.Range(120.0f, 360.0f);
		}
	}

	/// <summary>
	/// Per-frame jump motion. Once the fish rises above its threshold (0 in a fight, otherwise the
	/// collider height) it is treated as airborne. The target then moves 1.7 m ahead and drops
	/// jumpRotateSpeed.x per second, while the fish sinks at jumpGravity per second. The jump ends
	/// below -0.7 once the target is under water.
	/// </summary>
	public void JumpUpdate()
	{
		if (jumpedOverWater)
		{
			float currentYjumpTarget = jumpTarget.y;
			jumpTarget = (transform.position + transform.forward * 1.7f);
			jumpTarget.y = currentYjumpTarget - (Time.deltaTime * jumpRotateSpeed.x);
		}

		if (jumpTarget.y < 0)
		{
			if (transform.position.y < -0)
			{
				UpdateTargetSpeed(-1);
			}
		}

		if (jumpTarget.y < 0 && transform.position.y < -0.7f)
		{
			JumpEnd();
			UpdateTargetSpeed(-1);
		}
		else if (transform.position.y > (isFighting ? 0 : boxCollider.size.y) || jumpedOverWater)
		{
            jumpedOverWater = true;

			float yPosTrasform = transform.position.y > 0 ? transform.position.y : 0;

			yPosTrasform = 1;

			transform.position += Vector3.down * Time.deltaTime * jumpGravity * yPosTrasform;
		}

		if (!GlobalSettings.Instance)
		{
			Debug.DrawLine(transform.position, jumpTarget, Color.green, 0.1f);
		}

		// Splashes whenever the fish crosses y = 0 in either direction compared with its previous
		// position.
		if (prevPosition.y < 0 && transform.position.y >= 0)
		{
			this.WaterSplash(particles: true, ripples: true, sound: true, strength: -1);
		}
		else if (prevPosition.y > 0 && transform.position.y <= 0)
		{
            this.WaterSplash(particles: true, ripples: true, sound: true, strength: -1);
		}
	}

	/// <summary>
	/// Acts only on changes: starting to pull clears notPulling, and stopping sets it again and
	/// rolls a fresh 18 to 22 second timer.
	/// </summary>
	public void SetPulling(bool isPulling)
	{
		if (notPulling && isPulling)
		{
			notPulling = false;
		}
		else if (!notPulling && !isPulling)
		{
			notPulling = true;

			notPullingTimer = UnityEngine.Random.Range(18.0f, 22.0f);
		}
	}

	public void SetPullForce(Vector3 pullDirection, float pullForce, bool inPullRadius)
	{
		this.pullForce = pullForce;
		this.pullDirection = pullDirection;
	}

	public bool TerrainCollision()
	{
		// Less than half a meter of water under the fish counts as touching terrain.
		return waterDepth < 0.5f;
	}

	public bool AllowPlantTest()
	{
		return true;
	}

	/// <summary>
	/// Any existing plant is accepted unless the fish is jumping.
	/// </summary>
	public bool LikesPlant(GameObject go)
	{
		if (isJumping)
		{
			return false;
		}
		if(!!go)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rejects a boilie that already has its maximum number of fish. alwaysWantBait accepts even
	/// without a Boilie component; otherwise the species' interest has to reach 0.5.
	/// </summary>
	public bool LikesBoilie(GameObject go)
	{
		if (isJumping)
		{
			return false;
		}
		if (!!go)
		{
			Boilie boilie = go.GetComponentInParent<Boilie>();

			if (!!boilie)
			{
				if (boilie.fishCounter >= boilie.maxFishes)
				{
					return false;
				}
			}
            else
            {
                UnityEngine.Debug.Log("no bollie script");
            }
            UnityEngine.Debug.Log("LikesBoilie");
			if (GameController.Instance.alwaysWantBait)
				return true;
			return !!boilie && boilie.GetFishInterest(species) >= 0.5f;
		}
		return false;
	}

	public bool LikesTerrain()
	{
		return true;
	}

    /// <summary>
    /// Gate order: jumping, missing bait or tutorial block, no Bait component, bait unavailable,
    /// wrong size, another fish's ticket, recent visibility. Then the cached answer between
    /// evaluations, ticket holder acceptance, a fresh splash, trolling speed, and finally the
    /// weighted score. Most rejections call StopSeeingBait, which clears the tree's target.
    /// </summary>
    public bool LikesBait(GameObject g)
    {
		if (logColor == "black")
		{
			logColor = GetRandomColor();
		}

		welteriaFishPanel.AddFishText(this, string.Empty, logColor, true);

        if (isJumping)
        {
			StopSeeingBait();
			welteriaFishPanel.AddFishText(this, "FALSE(isJumping)", logColor);
			return false;
        }

        if (g == null || TutorialManager.Instance.helpDontCatchAnything)
		{
			StopSeeingBait();

			welteriaFishPanel.AddFishText(this, "FALSE(noBaitObject/helpDontCatchAnything)", logColor);
			return false;
		}

		Bait bait = g.GetComponent<Bait>();

		if(!bait)
		{
			StopSeeingBait();
			UnityEngine.Debug.LogWarning("<color=" + logColor + ">LIKESBAIT : no bait component in bait game object</color>");
			welteriaFishPanel.AddFishText(this, "FALSE(noBaitComponent)", logColor);
			return false;
		}

       if(!bait.isOnWater || bait.isNearPlayer || bait.fish != null || fishingPlayer.junk != null)
        {
            StopSeeingBait();
			UnityEngine.Debug.LogWarning("WELTERIA LikesBait " + this.name + " " + g.name + " !bait.isOnWater " + !bait.isOnWater + " bait.isNearPlayer " + bait.isNearPlayer + " bait.fish != null(" + bait.fish + ") fishingPlayer.junk != null(" + fishingPlayer.junk + ")");

			string reason = "FALSE(";

			if(!bait.isOnWater){reason += "BitOutOfWater,";}
			if(bait.isNearPlayer){reason += "baitIsNearPlayer,";}
			if(bait.fish != null){reason += "bait.fish=null,";}
			if(fishingPlayer.junk != null){reason += "junk=null";}

			reason += ")";

			welteriaFishPanel.AddFishText(this, reason, logColor);
			return false;
        }

		// A nonzero size check rejects here without calling StopSeeingBait, so isSeeingBait and
		// the target are left as they were.
		if(bait.CheckFishSize(this) != 0)
		{
			return false;
		}

		// Another ticket holder blocks this fish while it is within 7 m of the bait, or while this
		// fish itself is within 5 m.
		if(!!ticket && ticket != this)
		{
			if(ticket.distanceToBait < 7.0f || distanceToBait < 5.0f)
			{
				StopSeeingBait();
				if (ticket.distanceToBait < 7.0f)
				{
					welteriaFishPanel.AddFishText(this, "FALSE(Fish.ticket.distanceToBait < 7.0f)", logColor);
				}
				else
				{
					welteriaFishPanel.AddFishText(this, "FALSE(this.distanceToBait < 5.0f)", logColor);
				}
				return false;
			}
		}

		if (!welteriaIgnorPopularExit && bait.isVisibleToFishTimer > 0 && !gameController.alwaysWantBait)
        {
			StopSeeingBait();
			welteriaFishPanel.AddFishText(this, "FALSE(bait.isVisibleToFishTimer > " + bait.isVisibleToFishTimer + " )", logColor);
			return false;
		}

		// Between evaluations the last answer is repeated without changing isSeeingBait or
		// rescheduling.
		if (nextBaitEvaluation > Time.time)
		{
            welteriaFishPanel.AddFishText(this, "FALSE(nextBaitEvaluation = " + nextBaitEvaluation + " lastBaitTest = " + lastBaitTest + ")", logColor);
            return lastBaitTest;
		}

        isSeeingBait = true;
		// The ticket holder accepts without scoring while within 15 m of the bait.
		if(Fish.ticket == this && distanceToBait < 15.0f)
        {
            welteriaFishPanel.AddFishText(this, "!!! TRUE !!! Fish.ticket=this, this.distanceToBait = " + distanceToBait, logColor);
            return true;
        }

		if (!welteriaIgnorPopularExit && FishingController.baitHitWaterTimer > 0 && fishingPlayer.currentState != FishingPlayer.PlayerState.DRIVING_BOAT)
		{
            StopSeeingBait();
            welteriaDontLike = "StopSeeingBait";
            welteriaFishPanel.AddFishText(this, "FALSE(StopSeeingBait[baitHitWaterTimer])", logColor);
			return false;
		}

		if (fishingPlayer.IsTrolling())
		{
			// When trolling, a fish whose top speed is below the boat's minimum trolling speed
			// cannot follow the lure.
			if (fishSpeed.y < fishingPlayer.boatSimulator.minFishTrollingSpeed)
			{
				UnityEngine.Debug.LogError("<color=" + logColor + ">LIKESBAIT : Trolling fish too slow</color>");
				welteriaFishPanel.AddFishText(this, "FALSE(Trolling fish too slow)", logColor);
				return false;
			}
		}

		bool result = true;

		int  baitSize = bait.CheckFishSize(this);
		isToSmoll = (baitSize != 0 );

        UnityEngine.Debug.LogWarning("WELTERIA LikesBait " + this.name + " " + g.name + " size " + baitSize);
		welteriaFishPanel.AddFishText(this, "BaitSize(" + baitSize + ")", logColor);

		if (baitSize == 0 && HUDManager.Instance.hookSizeInfoCounter != 0)
		{
			// Moves the hook-size hint counter two steps toward zero, e.g. 5 becomes 3.
			HUDManager.Instance.hookSizeInfoCounter = (int)Mathf.MoveTowards(HUDManager.Instance.hookSizeInfoCounter, 0, 2);
		}
		//on jig
		if (!!bait.fishingHands.fishingFloat && bait.baitParts.Count == 0 && !gameController.alwaysWantBait)
		{
			welteriaDontLike = "bait.fishingHands.fishingFloat && bait.baitParts.Count == 0";
			result = false;
		}
		else
		{
			// Only time, rain, wind and clouds are fed in before Evaluate; the result is then
			// scaled by how well this fish likes the bait's taste.
			fbe.Clear();
			fbe.SetCurveTime("time", gameController.weatherLevelManager.GetFullTime());
			fbe.SetCurveTime("rain", gameController.weatherLevelManager.GetPercipitation());
			fbe.SetCurveTime("wind", gameController.weatherLevelManager.GetWindSpeed());
			fbe.SetCurveTime("clouds", gameController.weatherLevelManager.GetCloudiness());
			float eval = fbe.Evaluate();
			eval *= bait.CheckTaste(this);

			welteriaFishPanel.AddFishText(this, "Eval0(" + eval + ")", logColor);

			if (!!bait.fishingHands.fishingFloat)
			{
			}
			//feeder
			else if (bait.fishingHands.isGroundRig)
			{
				if (!!bait.fishingHands.feeder.boilie)
				{
					// A feeder's boilie adds up to 0.2, scaled by the species' interest in it.
					eval += bait.fishingHands.feeder.boilie.GetFishInterest(this.species) * 0.2f;
				}

				welteriaFishPanel.AddFishText(this, "Eval1(" + eval + ")", logColor);
			}
			else
			{
				if (!gameController.iceLevel)
				{
					SpinningMethodController.SpinningMethod spinningMethod = bait.fishingHands.spinningMethodController.currentSpinningMethod;
					float spinningMultiplyer = 0;

					// With no spinning method the multiplier is 0, so the score drops to 0 and the
					// fish refuses unless alwaysWantBait or helpCatchAnything overrides. A
					// spinning level below SizeLevel keeps 80 % of the method's factor.
					if (spinningMethod == SpinningMethodController.SpinningMethod.NONE)
					{
						spinningMultiplyer = 0;
					}
					else
					{
						if (bait.fishingHands.spinningMethodController.currentSpinningLevel < this.SizeLevel)
						{
							spinningMultiplyer = spinningMethodFactor[(int)spinningMethod] * 0.8f;
						}
						else
						{
							spinningMultiplyer = spinningMethodFactor[(int)spinningMethod];
						}
					}

					eval *= spinningMultiplyer;
					UnityEngine.Debug.Log("<color=" + logColor + ">LIKESBAIT : multiplier: " + spinningMultiplyer + " fishCatchMethodLevel: " + bait.fishingHands.spinningMethodController.currentSpinningLevel + " SizeLevel: " + SizeLevel + " method: " + SpinningMethodController.GetSpinningMethodName(spinningMethod) + " " + this.fishName + "</color>");

					welteriaFishPanel.AddFishText(this, "Eval2(" + eval + "),SpinningMethod(" + spinningMethod + ")", logColor);
				}
			}

			FishingLine line = bait.fishingHands.fishingLine;

			// Only fly lines scare fish: scareFactor 0 keeps the full score, 0.5 keeps 80 % and 1
			// keeps 60 %.
			float scareMultiplier = Mathf.Lerp(0.6f, 1.0f, (1.0f - line.scareFactor));

			if (line.lineType == FishingLine.LineType.FLY)
			{
				UnityEngine.Debug.Log("<color=" + logColor + ">LIKESBAIT : Line eval: " + eval + " scareMultiplier: " + scareMultiplier + " new eval: " + eval * scareMultiplier + "</color>");
				eval *= scareMultiplier;
			}

			welteriaFishPanel.AddFishText(this, "Eval3(" + eval + ")", logColor);

			// The score needed to bite is 0.29 for casual play or without GlobalSettings, and 0.4
			// otherwise.
			if (eval < (!GlobalSettings.Instance || GlobalSettings.Instance.playerSettings.IsCasual() ? 0.29f : 0.4f))
			{
				this.welteriaDontLike = "evalToLow";
				result = false;
			}

			if (gameController.alwaysWantBait || TutorialManager.Instance.helpCatchAnything)
			{
				result = true;
			}

			UnityEngine.Debug.Log("<color=" + logColor + ">LIKESBAIT : " + fishName + " Bait Fish Interest: " + result + " eval: " + eval + "</color>");
			welteriaFishPanel.AddFishText(this, "LIKESBAIT: " + fishName + " Bait Fish Interest: " + result + " eval: " + eval, logColor);
		}
		lastBaitTest = result;
		// Each full evaluation caches its answer and schedules the next one after
		// baitEvaluationFrequency plus 0 to 4 seconds.
		nextBaitEvaluation = Time.time + baitEvaluationFrequency + UnityEngine.Random.Range(0.0f, 4.0f);

        if(result)
        {
            HUDManager.Instance.hookSizeInfoCounter = 0;
        }

        if (result)
		{
			welteriaFishPanel.AddFishText(this, "!!! TRUE !!!", logColor);
		}
		else
		{
			welteriaFishPanel.AddFishText(this, "FALSE(" + welteriaDontLike + ")", logColor);
		}

		return result;
	}

	private string GetRandomColor()
	{
		string[] colors = new string[]
		{
			"red",
			"blue",
			"yellow",
			"cyan",
			"green",
			"magenta"
		};

		// The integer Random.Range excludes its upper bound, so each of the six names can be
		// picked.
		return colors[UnityEngine.Random.Range(0, colors.Length)];
	}

	private void OnCollisionEnter(UnityEngine.Collision col)
	{
		UnityEngine.Debug.Log("Fish collide with: " + col.gameObject.name + " at pos: " + transform.position.y);
	}

	/// <summary>
	/// Restarts the behavior tree and clears watch, net and ground state; the marker reappears only
	/// when indicators are enabled.
	/// </summary>
	public void EnableAI()
    {
        bt.EnableBehavior();
        isWatchingFish = false;
        isWatchingFishReady = false;
        isInNetArea = false;
        isOnGround = false;
        if (gameController.showFishIndicator)
        {
            stateIndicator.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the tree and gives up the bait ticket if this fish holds it.
    /// </summary>
    public void DisableAI()
    {
        if (!!bt)
        {
            bt.DisableBehavior(true);
            if (ticket == this)
            {
                ticket = null;
            }
        }
    }

    /// <summary>
    /// Fish that are out of search range (allowSearch false) make no splash at all.
    /// </summary>
    public void WaterSplash(bool particles = true, bool ripples = true, bool sound = true, float strength = -1)
    {
        if (!allowSearch)
        {
            return;
        }

        if (particles)
        {
            this.gameController.waterEffectsManager.PlaySplashParticle
                (
                    WaterEffectsManager.SplashSize.MEDIUM,
                    new Vector3(transform.position.x, 0.2f, transform.position.z),
                    new Vector3(-90f, 0f, 0f),
                    null
                );
        }

		// Splash volume follows length: 0.3 m gives 0.3, 2 m or more gives 0.7, and 1.15 m gives
		// 0.5.
		float ratio = Mathf.InverseLerp(0.3f, 2.0f, Length);

		if (sound)
		{
			AudioController.Play(
				"SplashFish_01",
				this.transform.position,
				this.transform,
				Mathf.Lerp(0.3f, 0.7f, ratio),
				0,
				0
				);
		}

		if (ripples)
        {
			if(strength >= 0)
			{
				gameController.PlayWaterRipple(transform.position, Mathf.Lerp(15, 40, ratio), 1);
			}
			else
			{
				gameController.PlayWaterRipple(transform.position, strength, 1);
			}
        }
    }

	/// <summary>
	/// Maps a 0 to 1 factor onto the speed range, clamped by Lerp; with speeds (0.7, 2.8), a factor
	/// of 0.5 gives 1.75.
	/// </summary>
	public float GetSpeedValue(float factor)
	{
		return Mathf.Lerp(fishSpeed.x, fishSpeed.y, factor);
	}

	/// <summary>
	/// Current effective strength, e.g. strength 2 at 40 % durability gives 0.8.
	/// </summary>
	public float GetCurrentStrengthFactor()
	{
		return Strength * DurabilityCurrentRatio;
	}

	/// <summary>
	/// A value of 0 or more is a normalized speed factor, -666 stops the fish, and any other
	/// negative value picks a speed from the current state. For example, a fish fighting at
	/// durability ratio 0.5 with no pull gets factor 0.665 before any drag reduction.
	/// </summary>
	public void UpdateTargetSpeed(float newSpeed = -1)
    {
		if (bt == null) { return; }

		if (newSpeed >= 0)
		{
			targetSpeed = GetSpeedValue(newSpeed);
			return;
		}
		if (newSpeed == -666)
		{
			targetSpeed = 0;
			return;
		}

		GameObject _target = ((SharedGameObject)bt.GetVariable("Target")).Value;

        if (Fish.ticket == this && !isFighting)
		{
			// The ticket holder approaches float and ground rigs at 60 % of its speed range and
			// other rigs at 85 %.
			if (!!storedBait.fishingHands.fishingFloat || storedBait.fishingHands.isGroundRig)
			{
				targetSpeed = GetSpeedValue(0.6f);
			}
			else
			{
				targetSpeed = GetSpeedValue(0.85f);
			}
		}
		else if (_target != null && MultiTagsHelperMethods.HasTag(_target, "BOILIE"))
		{
			if (isInBoilieTrigger)
			{
				targetSpeed = GetSpeedValue(0.1f);
			}
			else
			{
				targetSpeed = GetSpeedValue(0.3f);
			}
		}
		else if (_target != null && MultiTagsHelperMethods.HasTag(_target, "WATER_PLANT"))
		{
			targetSpeed = GetSpeedValue(0.3f);
		}
		else if (Fish.ticket != this && !isFighting)
		{
			targetSpeed = GetSpeedValue(UnityEngine.Random.Range(0.0f, 0.5f));
		}
		else if (isFighting)
		{
			// While the line pulls, the speed follows the reel speed times the line multiplier
			// directly instead of the fish's own speed range.
			if (pullForce > 0)
			{
				targetSpeed = storedBait.fishingHands.currentReelSpeed * storedBait.fishingHands.FLC.fishTargetSpeedPullMultiplier;
			}
			else
			{
				float factor = 1;

				factor *= Mathf.Lerp(0.33f, 1.0f, DurabilityCurrentRatio);

				if(pullForce > 0)
                {
					factor *= Mathf.Lerp(0.33f, 1.0f, 1.0f - pullForce);
				}
				else
				{
					if (!!storedBait)
					{
						// With the line stretched and drag winning over the fish, lower drag slows
						// the fish further, down to nothing at full drag.
						if(storedBait.fishingHands.fishingLine.stretchToDistance > 0.05f && storedBait.fishingHands.fishingPlayer.DragFishStrengthDiff < 0)
						{
                            factor *= Mathf.Lerp(0, 0.9f, 1.0f - storedBait.fishingHands.reel.GetDragForce());
                        }
					}
				}
				targetSpeed = GetSpeedValue(factor);
			}
		}

	}

    public void TurnAround()
    {
        targetDirection = -targetDirection;
        Debug.Log("TurnAround");
    }

    public void SelectRandDirection()
    {
        if (isJumping)
        {
            return;
        }

		// Yaw can turn anywhere; pitch is limited to ±30 degrees times DepthAggressiveness, or ±5
		// degrees when a depth style keeps the fish near a level.
		float angleX = UnityEngine.Random.Range(-30.0f, 30.0f) * DepthAggressiveness;
		float angleY = UnityEngine.Random.Range(-180.0f, 180.0f);

		if (normalDepthStyle != DepthStyle.FREE)
		{
			angleX = UnityEngine.Random.Range(-5.0f, 5.0f);
		}

        
        targetDirection = Utilities.RotateVector(transform.forward,
            new Vector3(angleX, angleY, 0));

        targetDirection = UpdateRotationDepthStyle(targetDirection, this.normalDepthStyle, this.normalDepthLevel);

        UpdateTargetSpeed(-1); 
	}

	/// <summary>
	/// Steers dir.y toward the style's level with a dead band of ±0.5 m. WATER_LEVEL uses
	/// depthLevel as an absolute height; GROUND_LEVEL adds it to the sensed terrain, or uses
	/// minimumDepth when there is no terrain. In every style, diving is cancelled within 0.5 m of
	/// the floor.
	/// </summary>
	public Vector3 UpdateRotationDepthStyle(Vector3 dir, DepthStyle depthStyle, float depthLevel)
	{
		float level = depthLevel;
		if(depthStyle != DepthStyle.FREE)
		{
			const float levelRange = 0.5f;
			float angle = Utilities.GetAngle180Range(transform.eulerAngles.x);

			if(depthStyle == DepthStyle.GROUND_LEVEL)
			{
				if(!!terrainTransform)
				{
					level = terrainLevel.y + depthLevel;
				}
				else
				{
					level = minimumDepth;
				}
			}
            if ((transform.position.y < level - levelRange) && angle >= 0.0f)
			{
				// The climb or dive strength grows with distance from the level, 0.1 to 0.7 over
				// 10 m; 5 m below the level gives 0.4, and it is only applied when the current
				// pitch does not already point that way.
				dir.y = Mathf.Lerp(0.1f, 0.7f, (Mathf.Abs(transform.position.y - level) / 10));
			}
            else if ((transform.position.y > level + levelRange) && angle <= 0.0f)
            {
                dir.y = -Mathf.Lerp(0.1f, 0.7f, (Mathf.Abs(transform.position.y - level) / 10));
            }
			// Fights push 2.5 times harder toward the depth level.
			if (isFighting)
			{
				dir.y *= 2.5f;
			}
		}

		if (dir.y < 0)
		{
			if (!!terrainTransform)
			{
				level = terrainLevel.y;
			}
			else
			{
				level = minimumDepth;
			}

            if (transform.position.y < level + 0.5f)
			{
				dir.y = 0;
			}
		}
		return dir;
	}

	public void ShowIcon(bool show)
    {
    }

    /// <summary>
    /// Applies distance-based switches. A watched fish shows its rig with AI off, and a fighting
    /// fish keeps everything on and may get a durability boost. Any other fish is activated, pooled
    /// or hidden by distance to the active camera or the bait; then its tree, collider, rig detail
    /// and random splashes follow that distance.
    /// </summary>
    public void CheckBehaviorDistance()
    {
		if(fishingPlayer == null)
		{
			//should only be on editor
			return;
		}


		if (isWatchingFish)
		{
			this.animController.ChangeAnimation(FishAnimationController.AnimType.WATCH);
			this.ShowRigged(true);
			this.bt.enabled = false;
			this.boxCollider.enabled = false;
			this.allowSearch = false;
            return;
        }


        if (isFighting)
        {
            this.ShowRigged(true);
            this.bt.enabled = true;
            this.boxCollider.enabled = true;
            this.allowSearch = true;
			if(DurabilityCurrentRatio <= 0.15f && fishingPlayer.distanceToBait < DurabilityBoostDistance)
            {
				DurabilityBoost();
            }
            return;
        }


        float distanceBehavior = Vector3.Distance(fishingPlayer.underwaterCamera.isTurnedOn ? fishingPlayer.underwaterCamera.transform.position : fishingPlayer.ufpsCamera.transform.position, transform.position);

		// distanceToBait is recomputed here and stays -1 while the player holds a fish or the bait
		// is out of the water.
		distanceToBait = -1;
		if(!!fishingPlayer.currentHands && !fishingPlayer.fish && fishingPlayer.currentHands.bait.isOnWater)
        {
			distanceToBait = Vector3.Distance(fishingPlayer.currentHands.bait.transform.position, this.transform.position);
		}

		// A fish is in range when it is close to the camera or within 70 m of a bait in the water.
		bool inSearchDistance = distanceBehavior < fishingPlayer.currentFishDistanceBehavior || (distanceToBait > -1 && distanceToBait < 70.0f);

        if (!GameController.Instance.useFishesPool)
        {
			if (fishingPlayer.isHunterVisionOn)
			{
				gameObject.SetActive(inSearchDistance && distanceBehavior < 110.0f);
			}
			else if (!fishSpawner.hideOtherDuringFight || !fishingPlayer.fish)
			{
				gameObject.SetActive(inSearchDistance);
			}
		}
        else
        {
            if (fishingPlayer.isHunterVisionOn)
            {
                bool setActive = (inSearchDistance && distanceBehavior < 110.0f);

				// The pool toggles this fish by its index in the spawner's list, so the entry has
				// to be found first.
				for(int fi = 0; fi < fishSpawner.fishList.Count; fi++)
                {
					if(fishSpawner.fishList[fi] == this)
                    {
						ObjectPool.Instance.SetFishActive(ref fishSpawner.fishList, ref fishSpawner.fishCopies, fi, setActive);
						break;
                    }
                }

                if (!setActive)
                {
                    return;
                }
            }
            else if (!fishSpawner.hideOtherDuringFight || !fishingPlayer.fish)
            {
                if (!inSearchDistance)
                {
					for (int fi = 0; fi < fishSpawner.fishList.Count; fi++)
					{
						if (fishSpawner.fishList[fi] == this)
						{
							ObjectPool.Instance.SetFishActive(ref fishSpawner.fishList, ref fishSpawner.fishCopies, fi, inSearchDistance);
							return;
						}
					}
                }
            }
		}

		if (!this.gameObject.activeSelf)
		{
			return;
		}

		if (gameController.showFishIndicator)
		{
			this.stateIndicator.gameObject.SetActive(distanceBehavior < 150);
			this.fishMapIcon.gameObject.SetActive(distanceBehavior<70);
		}
		
		if (disableLogic)
		{
			bt.enabled = false;
		}
		else
		{
			bt.enabled = inSearchDistance;
		}

		boxCollider.enabled = inSearchDistance;
		allowSearch = inSearchDistance;

		// Rig detail distance: 15 m with the underwater camera, 30 m for fish near the surface, 40
		// m for fish over 2 m, otherwise the player's animation distance.
		if (fishingPlayer.underwaterCamera.isTurnedOn)
		{
			ShowRigged(distanceBehavior < 15);
		}
		else if (transform.position.y > -1.5f)
		{
			ShowRigged(distanceBehavior < 30);
		}
		else if(Length > 2.0f)
		{
			ShowRigged(distanceBehavior < 40);
		}
		else
		{
			ShowRigged(distanceBehavior < fishingPlayer.GetFishDistanceAnimation());
		}

        // Random surface splashes come only from fish 10 to 30 m away and shallower than 5 m, when
        // the shared splash timer has run out.
        if (!gameController.iceLevel
            && gameController.waterEffectsManager.randomFishSplashTimer <= 0.0f && distanceBehavior < 30 && distanceBehavior > 10)
        {
            if (transform.position.y > -5)
            {
                gameController.waterEffectsManager.MakeRandomFishSplash(this, distanceBehavior);
            }
        }

    }

    public void ChangeUpdateToBait(bool baitUpdate)
    {
    }

	/// <summary>
	/// Hands control between the AI and the bait's physics. Turning it on stops the AI and makes
	/// the bait a non-kinematic body with Z rotation frozen and its collider on; turning it off
	/// reverses that. Nothing happens without a bait or when the state is unchanged.
	/// </summary>
	public void ChangeUpdateToBaitNew(bool baitUpdate)
	{
		if (storedBait == null)
		{
			return;
		}

		if (isBaitUpdate == baitUpdate)
		{
			return;
		}

		if (baitUpdate)
		{
			DisableAI();
		}
		else
		{
			EnableAI();
			Debug.Log("EnableAI 1");
		}

		storedBait.rigidbody.velocity = Vector3.zero;
		storedBait.rigidbody.angularVelocity = Vector3.zero;

		storedBait.rigidbody.isKinematic = !baitUpdate;
		if (baitUpdate)
		{
			storedBait.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;
		}
		else
		{
			storedBait.rigidbody.constraints = RigidbodyConstraints.None;
		}


		storedBait.collider.enabled = baitUpdate;
		isBaitUpdate = baitUpdate;
	}

	/// <summary>
	/// Runs all of its work in the first step and then ends. It moves the fish toward the rod's
	/// start point, projected to y = 0, by the force after scaling. The fish is never lifted above
	/// the surface.
	/// </summary>
	public IEnumerator PullForce(float force)
    {
        if (storedBait != null)
		{
            // A stronger, fresher fish resists more: strength factor 0.4 keeps 40 % of the force,
            // and a factor of 0.67 or more cancels it.
            force *= Mathf.Lerp(1.0f, 0.0f, GetCurrentStrengthFactor() * 1.5f);

            // Equipment durability up to 1 scales the force between 0.1 and 1; above 1, Lerp
            // clamps to a doubled force.
            if (storedBait.fishingHands.GetEquipmentDurability() <= 1)
            {
                force *= Mathf.Lerp(0.1f, 1.0f, storedBait.fishingHands.GetEquipmentDurability());
            }
            else
            {
                force *= Mathf.Lerp(1.0f, 2.0f, storedBait.fishingHands.GetEquipmentDurability());
            }
            force *= storedBait.fishingHands.reel.GetDragForce();

            Vector3 vectorToBoat = storedBait.fishingHands.fishingRod.ropeStartPosition.position;
                vectorToBoat.y = 0;
                vectorToBoat = (vectorToBoat - transform.position).normalized;
                

			vectorToBoat = vectorToBoat * (force * 1.0f);
			
			Vector3 outPos = transform.position;
			outPos += vectorToBoat;

            if(outPos.y > 0)
            {
                outPos.y = 0;
            }

            transform.position = outPos;
		}
		yield break;
	}

	// A fish whose target is a ball or a plant swims along targetDirection at targetSpeed (the
	// boilie and plant tasks steer it there).
	private void SwimToBoilieOrPlant()
	{
		GameObject target = ((SharedGameObject)bt.GetVariable("Target")).Value;
		if (isFighting || isWatchingFish || isJumping || target == null || !(MultiTagsHelperMethods.HasTag(target, "BOILIE") || MultiTagsHelperMethods.HasTag(target, "WATER_PLANT")))
		{
			return;
		}
		// Speed changes toward the target by up to fishSpeed.y per second, and heading turns by at
		// most TurnRate degrees per frame.
		currentSpeed = Mathf.MoveTowards(currentSpeed, targetSpeed, fishSpeed.y * Time.deltaTime);
		transform.position += targetDirection.normalized * currentSpeed * Time.deltaTime;
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(targetDirection), TurnRate);
	}

	private void CalcSpeedForce()
	{
	}

	/// <summary>
	/// Gives a nearly beaten fish a second wind: durability drops to 25 % of its start value and
	/// tweens over 3 seconds up to 50 to 75 %. For example, start 100 drops to 25 and climbs to
	/// between 50 and 75.
	/// </summary>
	public void DurabilityBoost()
    {
		if(DurabilityBoostAmountCurrent <= 0)
        {
			return;
        }

		Debug.Log("DurabilityBoost");
		DurabilityBoostAmountCurrent--;

		float startValue = DurabilityStart * UnityEngine.Random.Range(0.5f, 0.75f);
		DurabilityCurrent = DurabilityStart * 0.25f;

		LeanTween.value(DurabilityCurrent, startValue, 3.0f).setOnUpdate((float val) =>
		{
			DurabilityCurrent = val;
		});

		this.animController.fishAnimSwim.FightSquirm();

		if(this.transform.position.y > -0.1f)
        {
            this.WaterSplash(particles: true, ripples: true, sound: true, strength: -1);
        }

		if(DurabilityBoostAmountCurrent > 0)
        {
			DurabilityBoostDistance = UnityEngine.Random.Range(10.0f, 35.0f);
		}
    }

	/// <summary>
	/// Watch mode swaps the main slot to watchMaterial and switches the transparent material to
	/// cutout blending; normal mode restores mainMaterial and opaque blending.
	/// </summary>
	public void ChangeMaterial(bool watch)
    {
		if (!rigRenderer) return;

		if(mainMaterialId == 0)
        {
			rigRenderer.material = watch ? watchMaterial : mainMaterial;
		}
        else
        {
			// Changing another slot takes editing a copy of the array and assigning it back,
			// because assigning one element of the returned array does not change the renderer.
			Material[] materials = rigRenderer.sharedMaterials;
			materials[mainMaterialId] = watch ? watchMaterial : mainMaterial;
			rigRenderer.sharedMaterials = materials;
		}

		if (transparentMaterial != null)
        {
			Utilities.SetupMaterialWithBlendMode(transparentMaterial, (!watch ? Utilities.BlendMode.Opaque : Utilities.BlendMode.Cutout));
		}
		
    }

	[Button]
	public void SetRigRenderer()
    {
		if (modelRig)
		{
			rigRenderer = modelRig.GetComponentInChildren<SkinnedMeshRenderer>();
		}
	}

	/// <summary>
	/// Fish of 0.1 kg or less count as tiny.
	/// </summary>
	public bool IsItTinyFish()
	{
		return Weight <= 0.1f;
	}
	
	/// <summary>
	/// With a boat, the fish follows it at its current local offset, which Update keeps reapplying;
	/// with null it returns under the spawner.
	/// </summary>
	public void AttachToBoat(BoatSimulator boatSimulator)
    {
		if (boatSimulator)
		{
			transform.parent = boatSimulator.transform;
			boatAttachPosition = transform.localPosition;
			isBoatUpdate = true;
		}
		else
		{
			transform.parent = fishSpawner.transform;
			isBoatUpdate = false;
		}
		UnityEngine.Debug.Log("AttachToBoat: " + (boatSimulator != null ? boatSimulator.ToString() : "null"));
	}

	/// <summary>
	/// Stops the AI and floats the body to the surface over 4 seconds per meter of depth, so 2 m
	/// down takes 8 seconds. Then it hands control to physics, FishInteractive and WaterFloat.
	/// Meanwhile it rolls onto its side over 2 seconds and then freezes rotation.
	/// </summary>
	public void Kill()
    {
		DisableAI();
		LeanTween.moveY(gameObject, 0, -transform.position.y * 4).setOnComplete(() => 
		{
			GetComponent<FishInteractive>().enabled = true;
			rigidbody.isKinematic = false;
			if (GetComponent<WaterFloat>()) GetComponent<WaterFloat>().enabled = true;
		});

		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z);
		LeanTween.rotateZ(gameObject, 90, 2).setOnComplete(() =>
		{
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		});

		if (swimTween != null) swimTween.pause();
		animController.ChangeAnimation(FishAnimationController.AnimType.NONE);
	}

	/// <summary>
	/// Marks the fish magenta; UpdateStateIndicator later turns that into caughtColor because
	/// isAttracted is cleared here.
	/// </summary>
	public void UpdateAttractor()
	{
		stateIndicator.material.color = Color.magenta;
		isAttracted = false;
	}

    /// <summary>
    /// Clearing the tree's Target ends Update's bait checks and target tracking until the tree
    /// picks a new target.
    /// </summary>
    public void StopSeeingBait()
    {
        this.distanceToBait = -1;
        this.isSeeingBait = false;
        ((SharedGameObject)this.bt.GetVariable("Target")).Value = null;
		welteriaFishPanel.AddFishText(this, "StopSeeingBait()", logColor);
	}

	private void OnDrawGizmosSelected()
	{
	}

	/// <summary>
	/// Snapshot used by the object pool. isInSearchDistance is stored as false, so a fish restored
	/// from this copy starts with its tree, collider and search off until the pool or
	/// CheckBehaviorDistance turns them on.
	/// </summary>
	public void FillFishCopy(ref ObjectPool.stFishCopy fishCopy)
	{
		fishCopy.position = transform.position;
		fishCopy.rotation = transform.rotation;
		fishCopy.scale = transform.localScale;
		fishCopy.weight = Weight;
		fishCopy.length = Length;
		fishCopy.strength = Strength;
		fishCopy.isYoung = isYoung;
		fishCopy.baitSize = baitSize;
		fishCopy.watchStyle = watchStyle;
		fishCopy.startStrength = StartStrength;
		fishCopy.durabilityStartRange = DurabilityStartRange;
		fishCopy.durabilityStart = DurabilityStart;
		fishCopy.fishSpeed = fishSpeed;
		fishCopy.hungerLevel = HungerLevel;
		fishCopy.jumpTimer = jumpTimer;
		fishCopy.jumpGravity = jumpGravity;
		fishCopy.jumpRotateSpeed = jumpRotateSpeed;
		fishCopy.notPulling = notPulling;
		fishCopy.notPullingTimer = notPullingTimer;
		fishCopy.durabilityFightSpeed = DurabilityFightSpeed;
		fishCopy.durabilityJerkFactor = DurabilityJerkFactor;
		fishCopy.durabilityJerkSpeed = DurabilityJerkSpeed;
		fishCopy.durabilityHandsRotationFactor = DurabilityHandsRotationFactor;
		fishCopy.changeDirectionDelay = changeDirectionDelay;
		fishCopy.targetDirection = targetDirection;
		fishCopy.nextBaitEvaluation = nextBaitEvaluation;
		fishCopy.fishSpawner = fishSpawner;
		fishCopy.aggressivenessFight = AggressivenessFight;
		fishCopy.depthAggressivenessFight = DepthAggressivenessFight;
		fishCopy.fromPlayerAggressiveness = FromPlayerAggressiveness;
		fishCopy.normalDepthStyle = normalDepthStyle;
		fishCopy.normalDepthLevel = normalDepthLevel;
		fishCopy.fightDepthStyle = fightDepthStyle;
		fishCopy.fightDepthLevel = fightDepthLevel;
		fishCopy.aggressiveness = Aggressiveness;
		fishCopy.depthAggressiveness = DepthAggressiveness;
		fishCopy.useJumps = useJumps;
		fishCopy.useFightJumps = useFightJumps;
		fishCopy.durabilityCurrent = DurabilityCurrent;
		fishCopy.lastTargetTime = lastTargetTime;
		fishCopy.waterInteractive_Multiplier = waterInteractive.Multiplier;
		fishCopy.depthSensorCheckTimer = depthSensorCheckTimer;
		fishCopy.isFighting = isFighting;
		fishCopy.waterDepth = waterDepth;
		fishCopy.terrainLevel = terrainLevel;
		fishCopy.terrainTransform = terrainTransform;
		fishCopy.nextTerrainCheck = nextTerrainCheck;
		fishCopy.isWatchingFish = isWatchingFish;
		fishCopy.distanceToBait = distanceToBait;
		fishCopy.isInSearchDistance = false;
		fishCopy.disableLogic = disableLogic;
		fishCopy.isBoatUpdate = isBoatUpdate;
		fishCopy.fishSpawner = fishSpawner;
		fishCopy.parent = transform.parent;
	}

	/// <summary>
	/// Restores a pooled snapshot. Because disableLogic is static, restoring it changes it for
	/// every fish; tree, collider and search follow the copy's isInSearchDistance.
	/// </summary>
	public void SetParamFromCopy(ObjectPool.stFishCopy fishCopy)
	{
		transform.position = fishCopy.position;
		transform.rotation = fishCopy.rotation;
		transform.localScale = fishCopy.scale;
		Weight = fishCopy.weight;
		Length = fishCopy.length;
		Strength = fishCopy.strength;
		isYoung = fishCopy.isYoung;
		baitSize = fishCopy.baitSize;
		watchStyle = fishCopy.watchStyle;
		StartStrength = fishCopy.startStrength;
		DurabilityStartRange = fishCopy.durabilityStartRange;
		DurabilityStart = fishCopy.durabilityStart;
		fishSpeed = fishCopy.fishSpeed;
		HungerLevel = fishCopy.hungerLevel;
		jumpTimer = fishCopy.jumpTimer;
		jumpGravity = fishCopy.jumpGravity;
		jumpRotateSpeed = fishCopy.jumpRotateSpeed;
		notPulling = fishCopy.notPulling;
		notPullingTimer = fishCopy.notPullingTimer;
		DurabilityFightSpeed = fishCopy.durabilityFightSpeed;
		DurabilityJerkFactor = fishCopy.durabilityJerkFactor;
		DurabilityJerkSpeed = fishCopy.durabilityJerkSpeed;
		DurabilityHandsRotationFactor = fishCopy.durabilityHandsRotationFactor;
		changeDirectionDelay = fishCopy.changeDirectionDelay;
		targetDirection = fishCopy.targetDirection;
		nextBaitEvaluation = fishCopy.nextBaitEvaluation;
		fishSpawner = fishCopy.fishSpawner;
		AggressivenessFight = fishCopy.aggressivenessFight;
		DepthAggressivenessFight = fishCopy.depthAggressivenessFight;
		FromPlayerAggressiveness = fishCopy.fromPlayerAggressiveness;
		normalDepthStyle = fishCopy.normalDepthStyle;
		normalDepthLevel = fishCopy.normalDepthLevel;
		fightDepthStyle = fishCopy.fightDepthStyle;
		fightDepthLevel = fishCopy.fightDepthLevel;
		Aggressiveness = fishCopy.aggressiveness;
		DepthAggressiveness = fishCopy.depthAggressiveness;
		useJumps = fishCopy.useJumps;
		useFightJumps = fishCopy.useFightJumps;
		DurabilityCurrent = fishCopy.durabilityCurrent;
		lastTargetTime = fishCopy.lastTargetTime;
		waterInteractive.Multiplier = fishCopy.waterInteractive_Multiplier;
		depthSensorCheckTimer = fishCopy.depthSensorCheckTimer;
		isFighting = fishCopy.isFighting;
		waterDepth = fishCopy.waterDepth;
		terrainLevel = fishCopy.terrainLevel;
		terrainTransform = fishCopy.terrainTransform;
		nextTerrainCheck = fishCopy.nextTerrainCheck;
		isWatchingFish = fishCopy.isWatchingFish;
		distanceToBait = fishCopy.distanceToBait;
		disableLogic = fishCopy.disableLogic;
		bt.enabled = disableLogic ? false : fishCopy.isInSearchDistance;
		boxCollider.enabled = fishCopy.isInSearchDistance;
		allowSearch = fishCopy.isInSearchDistance;
		isBoatUpdate = fishCopy.isBoatUpdate;
		transform.parent = fishCopy.parent;
	}

	/// <summary>
	/// Pairs a terrain surface name with a preference weight; Initialize adds one each for gravel,
	/// grass and rock from the chance fields.
	/// </summary>
	public class TerrainMod
	{
		public string terrainType;
		public float utility;

		public TerrainMod(string terrainType, float utility)
		{
			this.terrainType = terrainType;
			this.utility = utility;
		}
	}

	public List<TerrainMod> terrainModifiers = new List<TerrainMod>();

	public enum CatchStyle
	{
		SWIM,
		STOP,
		DOWN
	}

	/// <summary>
	/// FREE lets the fish move vertically on its own, WATER_LEVEL keeps it near an absolute height,
	/// and GROUND_LEVEL keeps it near an offset above the sensed terrain.
	/// </summary>
	public enum DepthStyle
	{
		FREE,
		WATER_LEVEL,
		GROUND_LEVEL
	}

	public enum HuntStyle
	{
		NORMAL,
		PREDATOR
	}

	/// <summary>
	/// Unity stores enum fields as integers, so inserting or reordering members changes which
	/// species every existing serialized value means; COUNT is the last member and the default.
	/// </summary>
	public enum Species
	{
		RAINBOW_TROUT,
		BROWN_TROUT,
		LAKE_TROUT,
		BROOK_TROUT,
		BULL_TROUT,
		LAKE_WHITEFISH,
		MOUNTAIN_WHITEFISH,
		old_SAILFISH,
		BLACK_MARLIN,
		BLUE_MARLIN,
		STRIPED_MARLIN,
		WHITE_MARLIN,
		DORADO,
		AMBERJACK,
		RAINBOW_RUNNER,
		BARRACUDA,
		PIKE,
		PERCH,
		BAIKAL_OMUL,
		old_BLACK_GRAYLING,
		old_WHITE_GRAYLING,
		BLUEGILL,
		CHANNEL_CATFISH,
		BLACK_CRAPPIE,
		WALLEYE,
		LARGEMOUTH_BASS,
		SMALLMOUTH_BASS,
		STRIPPED_BASS,
		SPOTTED_BASS,
		BREAM,
		CHUB,
		GRASS_CARP,
		MIRROR_CARP,
		CRUCIAN_CARP,
		STURGEON,
		CUTTHROAT_TROUT,
		old_YELLOWFIN_TUNA,
		ROOSTERFISH,
		old_GIANT_TREVALLY,
		old_SEA_BREAM,
		ZANDER,
		BARBEL,
		HUCHEN,
		NASE,
		SAUGER,
		YELLOW_PERCH,
		GOLDEN_TROUT,
		TIGER_TROUT,
		AFRICAN_TIGERFISH,
		ELECTRIC_CATFISH,
		VUNDU_CATFISH,
		AFRICAN_CATFISH,
		REDBREASTED_TILAPIA,
		KARIBA_TILAPIA,
		THREESPOT_TILAPIA,
		GREEN_BREAM,
		PINK_BREAM,
		RAINBOW_BREAM,
		ZAMBEZI_BREAM,
		AFRICAN_BARB,
		PURPLE_LABEO,
		LARGESCALED_YELLOWFISH,
		KAFUE_KILLIFISH,
		CAPRIVI_KILLIFISH,
		ATLANTIC_SALMON,
		ATLANTIC_COD,
		GREENLAND_COD,
		ATLANTIC_HALIBUT,
		GREENLAND_HALIBUT,
		FOURHORNED_SCULPIN,
		CAPELIN,
		ATLANTIC_WOLFFISH,
		GREENLAND_SHARK,
		GOBLIN_SHARK,
		LUMPFISH,
		DEEPWATER_REDFISH,
		NARWAHL,
		ALIGATOR_GAR,
		AMAZON_WOLFFISH,
		APAPA,
		ARAPAIMA,
		AROWANA,
		BARBA_CHATA_CATFISH,
		ELECTRIC_EEL,
		JAU_CATFISH,
		JUNDIRA_CATFISH,
		OSCAR,
		PAYARA,
		PEACOCK_BASS,
		PIRAIBA_CATFISH,
		PIRANHA,
		REDTAIL_CATFISH,
		SURUBIM,
		TAMBAQUI,
		VAMPIRE_FISH,
		CARP_KOI,
		GIANT_BARB,
		JAPANESE_EEL,
		SNAKEHEAD,
		SOCKEYE_SALMON,
		SPOTTED_SEATROUT,
		TENCH,
		WAKASAGI,
		WELS_CATFISH,
		BEAKED_CORAL_FISH,
		BLACKTIP_REEF_SHARK,
		COMMON_LIONFISH,
		CROCODILE_NEEDLEFISH,
		GIANT_GROUPER,
		GREAT_BARRACUDA,
		GREYFACE_MORAY_EEL,
		GREY_SNAPER,
		INDIAN_THREADFISH,
		LONGFIN_BANNERFISH,
		MALABAR_GROUPER,
		YELLOWTAIL_BARRACUDA,
		ASP,
		BLACK_GRAYLING,
		BLEAK,
		BURBOT,
		FLATHEAD_CATFISH,
		GIANT_TRAVELLY,
		IDE,
		PUMPKINSEED,
		ROACH,
		SAILFISH,
		SEA_BREAM,
		SILVER_BREAM,
		SILVER_CARP,
		WHITE_CRAPPIE,
		WHITE_GRAYLING,
		YELLOWFIN_TUNA,
		TENCH_B,
		RUDD,
		KOI_CARP,
		FLATHEAD_GREY_MULLET,
		RAINBOW_TROUT_B,
		BROWN_TROUT_B,
		BROOK_TROUT_B,
		GIANT_KOKOPU,
		BROWN_BULLHEAD_CATFISH,
		SOCKEYE_SALMON_B,
		LONGFIN_EEL,
		CHINOOK_SALMON,
		COUNT
	}

	/// <summary>
	/// Initialize picks the style from weight and length, and ice levels force the light hook.
	/// </summary>
	public enum WatchStyle
	{
		HOOK_LIGHT,
		HOOK_HEAVY,
		HANDS,
		BOAT
	}
}
