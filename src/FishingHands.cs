/*
 * Builds and drives the first-person hands that hold the fishing tackle. It instantiates the rod,
 * reel, line, float, bait, float weights, feeder, bite indicator and rod stand from the equipment
 * manager's current selection, falling back to the serialized prefabs, and wires each piece to the
 * rope objects and line meshes. Build order matters: the reel mounts on the rod, the line reads
 * both, and the bait, rope targets and float weights need the line and float, so each Change
 * method calls its dependents. Each frame it updates reel speed, jerk blend, hand sway, float
 * weights and the left arm on the reel handle. Animation-driven actions (casting, explosives,
 * boilies, drinking, eating, attractor) set animator flags and finish in the matching handler
 * methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BitStrap;

/// <summary>
/// One instance exists per hand rig. SetFishingPlayer registers it with the player, and the player
/// switches between registered instances, so most references below point to objects owned by
/// whichever set is active.
/// </summary>
public class FishingHands : MonoBehaviour {

	/// <summary>
	/// Cleared on the first unpaused Update, which then enables only the rope that matches the
	/// level type.
	/// </summary>
	[HideInInspector]
	public bool firstUpdate = true;

	[HideInInspector]
	public Animator animator;

	[Space (10)]
	[ReadOnly]
	public FishingPlayer fishingPlayer;
	/// <summary>
	/// Parent captured when the hands register with the player; OnEnable re-attaches to it after
	/// each activation.
	/// </summary>
	[ReadOnly]
	public Transform startParent;
	[HideInInspector]
	public EquipmentManager equipmentManager;
	[ReadOnly]
	public int equipmentSetId = 0;
	public float equipmentDurability = 0.5f;

	[Header("Prefabs")]
	[ReadOnly]
	public bool hasRequiredEquipments = true;
	[ReadOnly]
	public bool baitWasThrown;
	[Header ("Ropes")]
	public Rigidbody throwFakeObject;
	/// <summary>
	/// The object that is actually cast: the float when one is rigged, otherwise the bait. The
	/// water ripple and the fake throw position follow it.
	/// </summary>
	[ReadOnly]
	public GameObject throwObject;
	[ReadOnly] public bool isThrowing;
	[ReadOnly]
	public bool isThrowingNear;
	public Light flashLight;

	[Space (10)]
	[ReadOnly]
	public FishingRod fishingRod;
	public FishingRod fishingRodPrefab;
	public FishingRod fishingIceRodPrefab;
	public Transform fishingRodMountPosition;
	[HideInInspector]
	public FishingRodController FRC;
	/// <summary>
	/// Animator speed range for casts, interpolated by throw strength 0..1.
	/// </summary>
	public Vector2 throwAnimSpeed = new Vector2(0.4f, 1.2f);
	/// <summary>
	/// Overwritten in ChangeRod with the ice or normal value; ChangeFloat uses its y to drop the
	/// new float below the rod tip.
	/// </summary>
	public Vector2 baitStartPosition = Vector2.zero;
	public Vector2 baitNormalStartPosition = new Vector2 (1.95f, 1.8f);
	public Vector2 baitIceStartPosition = new Vector2 (0.2f, 0.2f);
	public float rodBendDelay = 20;

	[Space (10)]
	[ReadOnly]
	public FishingReel reel;
	public FishingReel reelPrefab;
	public Transform reelLineParent;
	public MeshRenderer reelLine;
	public MeshRenderer reelLineIdle;
	public Transform flyReelLineParent;
	public MeshRenderer flyReelLine;
	public Transform fly2ReelLineParent;
	public MeshRenderer fly2ReelLine;
	public Vector2 reelSpeed = new Vector2 (1f, 2.5f);
	public Vector2 reelIceSpeed = new Vector2 (0.2f, 1f);
	/// <summary>
	/// Reel speed chosen by input, 0..1. UpdateCurrentReelSpeed derives targetReelSpeed from it and
	/// eases currentReelSpeed toward that target.
	/// </summary>
	[ReadOnly]
	public float currentUserReelSpeed = 0.5f;
	[ReadOnly]
	public float currentReelSpeed = 0.5f;
	[ReadOnly]
	public float targetReelSpeed = 0.5f;
	public float changeReelSpeedFactor = 3f;

	[Space (10)]
	[ReadOnly]
	public Bait bait;
	public Bait baitPrefab;
	public UltimateWater.WaterInteractive baitWaterRipple;
	public float dragRotateSpeed = 1.5f;
	public Vector3 baitWaterRippleStartScale = Vector3.one;
	public List<BaitPart> baitPartsPrefabs = new List<BaitPart> ();

	[HideInInspector]
	public SpinningMethodController spinningMethodController;

	[Space (10)]
	[ReadOnly]
	public FishingFloat fishingFloat;
	public FishingFloat fishingFloatPrefab;
	public FishingFloat fishingFloatTestPrefab;
	public Vector3 floatRopeDistance = new Vector3 (0, 0.5f, 0);
	/// <summary>
	/// Float-to-bait distance. ChangeFloat and UpdateFloatDepth derive it from the stored depth
	/// setting; ChangeRopeTargets picks the float rope segment length from it.
	/// </summary>
	public float floatRopeDepth = 30;
	public float maxFloatDistFight = 1.5f;
    public float floatSizeMultiplier = 1f;

	[Space (10)]
	[ReadOnly]
	public FishingLine fishingLine;
	public FishingLine fishingLinePrefab;
	[HideInInspector]
	public FishingLineController FLC;
	[ReadOnly]
	public float totalFloatWeights = 0f;

	[Space (10)]
	public FishingNet fishingNet;
	public FishingNet fishingNetPrefab;
	public Transform fishingNetMountPosition;
	public GameObject fishingNetArm;

	[Space (10)]
	[ReadOnly]
	public Sellaro.IceFishing.Auger driller;
	public Sellaro.IceFishing.Auger drillerPrefab;
	public Sellaro.IceFishing.Auger drillerWalking;

	[Space (10)]
	[ReadOnly]
	public BiteIndicator biteIndicator;
	public BiteIndicator biteIndicatorPrefab;
	public BiteIndicator biteIndicatorNonePrefab;

	[Space (10)]
	public RodStand rodStandPrefab;
	/// <summary>
	/// Static, so it is shared by every hands instance. ChangeRodStand replaces it only when the
	/// player is not on a boat.
	/// </summary>
	public static RodStand rodStand = null;
	public static RodStand rodStandFromEquipment;

	[Space (10)]
	[ReadOnly]
	public Feeder feeder;
	public Feeder feederPrefab;
	public Boilie feederBaitPrefab;

	[Space (10)]
	[ReadOnly]
	public bool isSpinningRig = false;
	[ReadOnly]
	public bool isFloatRig = false;
	[ReadOnly]
	public bool isGroundRig = false;
	[ReadOnly]
	public bool isFlyRig = false;

	[Space (10)]
	public List<FloatWeight> floatWeightsPrefabs = new List<FloatWeight> ();
	[ReadOnly]
	public List<FloatWeight> floatWeights = new List<FloatWeight> ();

	[Space (10)]
	public Explosive explosivePrefab;
	[HideInInspector]
	public Explosive currentExplosive;

	public Boilie boiliePrefab;
	[HideInInspector]
	public Boilie currentBoilie;

	public Attractor attractorPrefab;
	[HideInInspector]
	public Attractor attractor;

	[Header ("Hands")]
	public GameObject rightArm;
	public GameObject leftArm;
	public Vector3 rightArmWalkingPos = Vector3.zero;
	public Vector3 rightArmFishingPos = Vector3.zero;
	public Vector3 rightArmMultiplikatorPos = Vector3.zero;
	public Vector3 rightArmFlyFishingPos = Vector3.zero;
	public List<SkinnedMeshRenderer> armsMeshRenderers = new List<SkinnedMeshRenderer> ();
	public Material vrHandsMaterial;

	public Transform leftArmReelParent;
	public Transform leftArmReelParentOffset;
	public Vector3 leftArmReelParentStartPos = Vector3.zero;
	public Vector3 leftArmIdleOffset = new Vector3 (-0.1f, -0.15f, 0.1f);
	public Transform flyArmStartPos;
	public Transform flyArmFinishPos;
	public Transform flyArmPullPos;
	public Transform flyArmThumb;
	[ReadOnly]
	public bool updateLeftArmPos = false;
	[ReadOnly]
	public bool updateLeftArmFly = false;

	public Transform jerkTargetTransform;
	public float handsAreMoving = 0;

	public Vector2 handsFovPosition = Vector2.zero;
	public Vector2 handsFovPositionFishing = Vector2.zero;
	public Vector2 handsFovPositionWatch = Vector2.zero;

	[Space (10)]
	public Transform shakeReelingParent;
	public Vector3 shakeReelingVector = new Vector3 (0, 5, 0);
	public Vector2 shakeReelingTime = new Vector2 (0.2f, 0.6f);
	/// <summary>
	/// Looping ping-pong rotation created paused in Awake; ShakeHandsWhileReeling resumes, pauses
	/// and retimes it.
	/// </summary>
	LTDescr leanShakeReeling;

	[Header ("Jerk")]
	[ReadOnly]
	public float currentJerkBlend = 0;
	[ReadOnly]
	public float targetJerkBlend = 0;
	[ReadOnly]
	public bool jerkCanBeStopped = true;
	public float jerkBlendInc = 0.35f;
	public Vector2 jerkBlendSpeed = new Vector2 (1, 1);
	public AnimationCurve jerkBendCurve = AnimationCurve.EaseInOut (0, 0f, 1, 1f);
	[ReadOnly]
	public float currentJerkSpeed = 1;
	[HideInInspector]
	public bool isSmalllJerking = false;
	/// <summary>
	/// While positive, UpdateJerkBlend refuses to lower the blend. This holds the rod up briefly
	/// after a jerk is released.
	/// </summary>
	[ReadOnly]
	public float freezeJerkDownTimer = 0f;

	[Space (10)]
	public float pullForceJerk = 100.0f;
	public float pullForceReel = 0.1f;
	public float pullForceMove = 1.0f;

	[Header ("Lines")]
	[ReadOnly]
	public PhysicsTools.Rope currentRope;
	public PhysicsTools.Rope normalRope;
	public PhysicsTools.Rope iceRope;
	public PhysicsTools.Rope floatRope;
	public MeshRenderer fakeStraightLine;
	public MeshRenderer fakeIceLine;
	public MeshRenderer fakeFloatLine;
	public MeshRenderer fakeLeaderLine;
	public MeshRenderer watchFishLine;
	public float fakeStraightLineThreshold = 30;
	public Transform fakeLineIceTarget;
	public Vector4 ropeReelInSpeed = Vector4.zero;
	public float lineLeaderLength = 1;
	[ReadOnly]
	public Vector2 fakeStraightLineThickness = Vector2.zero;
	/// <summary>
	/// Reel scale as it comes from the prefab, saved before mounting so FixVRReelScale can restore
	/// its absolute values.
	/// </summary>
	Vector3 vrReelScale = Vector3.one;
	public Transform swivel;

	[Header ("Kayak")]
	public GameObject kayakHandsParent;
	public Transform kayakHandsAnimation;
	[HideInInspector]
	public Animator kayakHandsAnimator;
	public Vector3 kayakHandsSwimPos = Vector3.zero;

	[Header ("Net")]
	public float netMoveSpeed = 1;
	public float netRotateSpeed = 1;
	public Vector2 netMoveMaxX = Vector2.one;
	public Vector2 netMoveMaxY = Vector2.one;
	public Vector2 netMoveMaxZ = Vector2.one;

	[Header ("Rod Bend")]
	public MegaBendWarp megaBendWarp;
	public List<GameObject> bendObjects = new List<GameObject> ();
	public Vector2 startBend = new Vector2 (-90, 0);
	public Vector2 maxBend = new Vector2 (30, 50);
	public Vector2 bendFactor = new Vector2 (1, 0.5f);

	[Header ("Hands Rotation")]
	public bool useHandsRotation = true;
	public float handsRotationFactor = 1f;
	public float maxHandsRotation = 45;
	public float handsLerpSpeed = 1;
	public Vector3 handsMaxLeftPos = Vector3.zero;
	public Vector3 handsMaxLeftRot = Vector3.zero;
	public Vector3 handsMaxRightPos = Vector3.zero;
	public Vector3 handsMaxRightRot = Vector3.zero;
	public AnimationCurve handLerpCurve = AnimationCurve.EaseInOut (0, 0f, 1, 1f);
	/// <summary>
	/// Signed hand sway target in -1..1; negative leans toward the left pose, positive toward the
	/// right. SetHandsRotation writes it.
	/// </summary>
	public float targetHandsLerp = 0;
	[ReadOnly]
	public float currentHandsLerp = 0.0f;

	[Header ("Mount Positions")]
	public Transform watchFishPosition;
	public float watchFishFlySpeed = 1f;
	public Transform watchJunkPosition;
	public float watchFishJunkSpeed = 1f;
	public Transform watchHandsPosition;
	public Transform watchBigHandsPosition;
	public Transform explosiveParent;
	public Transform boilieParent;
	public Transform drinkParent;
	public Transform foodParent;
	public Transform filletParent;
	public Transform attractorParent;
	public Transform knifeParent;
	public GasStove gasStove;

	[Header("Rods test")]
	public List<GameObject> rodsList = new List<GameObject>();
	[ReadOnly]
	public int currentRod = 0;

	[Header("Shirt test")]
	public List<Material> shirtMaterials = new List<Material> ();
	public List<SkinnedMeshRenderer> shirtObjects = new List<SkinnedMeshRenderer> ();
	[ReadOnly]
	public int currentShirtMaterial = 0;

	[HideInInspector]
	public AudioObject audioDrinking;
	[HideInInspector]
	public AudioObject audioEating;

	[HideInInspector]
	public Transform transform;

	/// <summary>
	/// Furthest distance the VR fly hand has moved from the grabbed point on the line during the
	/// current grip; a new maximum counts as pulling line in.
	/// </summary>
	[ReadOnly]
	public float vrRopeMaxDistanceFromStart = 0;
	[ReadOnly]
	public Vector3 vrRopeCatchPosition = Vector3.zero;
	[ReadOnly]
	public bool vrRopeIsReelingIn = false;
	[ReadOnly]
	public float vrRopePullDelay = 0;

	/// <summary>
	/// Every setup step depends on GameController, so without it the component stays inert. Tackle
	/// is built in dependency order: rod, then reel (which builds the line), then float (which
	/// builds bait, rope targets and weights), then the extras. Rig flags are derived last.
	/// </summary>
	void Awake () {

		if (!GameController.Instance) {
			return;
		}

		transform = GetComponent<Transform> ();
		if (GlobalSettings.Instance) {
			equipmentManager = GlobalSettings.Instance.equipmentManager;
		}
		animator = GetComponent<Animator> ();
		kayakHandsAnimator = kayakHandsAnimation.GetComponent<Animator> ();
		spinningMethodController = GetComponent<SpinningMethodController> ();
		FLC = GetComponent<FishingLineController> ();

		if (GameController.Instance.iceLevel) {
			ChangeShirtMaterial (1);
		} else {
			ChangeShirtMaterial (0);
		}

		// Selected before ChangeRod because ChangeRod and ChangeLine assign the rod attach point
		// and materials to this rope.
		currentRope = GameController.Instance.iceLevel ? iceRope : normalRope;

		ChangeRod ();
		ChangeReel ();
		ChangeLine ();
		ChangeFloat ();
		ChangeBoilie ();
		ChangeBiteIndicator ();
		ChangeRodStand ();
		ChangeFeeder ();
		UpdateRigType ();

		fishingNet.fishingHands = this;
		fishingNet.Initialize ();
		// The landing net is created hidden and only shown by its own logic later.
		fishingNet.HideNet (true);

		if (GameController.Instance.iceLevel) {
			// The ice auger in use is spawned inactive. SetFishingPlayer later hands it to the
			// drilling controller, and only the walking auger model is shown here.
			driller = Instantiate (drillerPrefab) as Sellaro.IceFishing.Auger;
			driller.gameObject.SetActive (false);
			ShowWalkingDriller (true);
		} else {
			ShowWalkingDriller (false);
		}

		kayakHandsParent.SetActive (false);

		if (attractorPrefab) {
			attractor = Instantiate (attractorPrefab) as Attractor;
			attractor.transform.parent = attractorParent;
			attractor.transform.localRotation = Quaternion.identity;
			// Offsets the attractor by its negated grab point so that point lands on
			// attractorParent's origin.
			attractor.transform.localPosition = -attractor.grabPosition.localPosition;
			attractor.InitShake ();
		}

		if (megaBendWarp) {
			// Each active bend object gets a warp binding to the rod bend modifier; inactive ones
			// are skipped and stay unbent.
			foreach (var bendObject in bendObjects) {
				if (!bendObject.activeSelf) {
					continue;
				}
				MegaWarpBind bind = bendObject.AddComponent<MegaWarpBind> ();
				bind.SetTarget (megaBendWarp.gameObject);
				bind.DisplayGizmo = false;
			}
		}

		CalculateEquipmentDurability ();

		currentRope.regenerateRope (true);

		// Rotates shakeReelingParent back and forth by shakeReelingVector with a shake ease,
		// repeating forever, but starts paused until reeling needs it.
		leanShakeReeling = LeanTween.rotateLocal (shakeReelingParent.gameObject, shakeReelingParent.localEulerAngles + shakeReelingVector, shakeReelingTime.y).setLoopPingPong().setEase (LeanTweenType.easeShake).setRepeat (-1).pause ();

		flashLight.enabled = true;
		throwFakeObject.gameObject.SetActive (false);

		// Detached from the hands so the ice line target keeps its place when the hands move or
		// are deactivated.
		fakeLineIceTarget.parent = GameController.Instance.transform;
	}
 
	/// <summary>
	/// Finishes setup that needs the scene hierarchy. Hands without a parent are logged and
	/// disabled, because registration sorts instances by their grandparent's name.
	/// </summary>
	void Start () {

		if (!GameController.Instance) {
			return;
		}

		if (transform.parent == null) {
			Debug.LogError ("transform.parent == null)");
			gameObject.SetActive (false);
			return;
		}

		HideLeftArm ();

		// Attached here, after Awake has chosen throwObject, so the ripple rides the cast object
		// at its origin.
		baitWaterRipple.transform.parent = throwObject.transform;
		baitWaterRipple.transform.localPosition = Vector3.zero;
		baitWaterRipple.GetComponent<MeshRenderer> ().material = GameController.Instance.waterInteractiveMaterial;

		if (GlobalSettings.Instance) {
            // Maps the player's float-size setting to a multiplier; for example, a setting of 2
            // gives 1 + 2 × 0.25 = 1.5.
            floatSizeMultiplier = 1 + GlobalSettings.Instance.playerSettings.floatSizeMultiplier * 0.25f;
			rodBendDelay = GlobalSettings.Instance.renderSettings.GetQualityDefinition ().rodBendDelay;
		}

		if (fishingPlayer == null && GameController.Instance.fishingPlayer) {
			SetFishingPlayer ();
		}

		HUDManager.Instance.hudBaits.Refresh (this);
		// Refreshes the bait HUD again one second later as well as immediately.
		LeanTween.delayedCall (1, () =>
			{
				HUDManager.Instance.hudBaits.Refresh (this);
			}
		);

		MegaModifiers.ThreadingOn = true;

		if (VRManager.IsVROn ()) {
			ToggleVRArmRenderers ();
		}
	}

	/// <summary>
	/// Re-attaches to startParent with zeroed local pose 0.01 s after enabling, on unscaled time so
	/// it still runs while the game is paused.
	/// </summary>
	void OnEnable () {
		LeanTween.delayedCall (.01f, () =>
			{
				if (startParent) {
					transform.parent = startParent;
					transform.localPosition = Vector3.zero;
					transform.localEulerAngles = Vector3.zero;
				}
			}
		).setIgnoreTimeScale(true);
	}

	/// <summary>
	/// Detaches and parks the hands at -666 on the y axis 0.01 s after disabling. The null checks
	/// cover the object having been destroyed before the delayed call fires.
	/// </summary>
	void OnDisable () {
		LeanTween.delayedCall (.01f, () =>
			{
				if (this == null || !transform) {
					return;
				}
				transform.parent = null;
				transform.localPosition = -Vector3.up * 666;
			}
		).setIgnoreTimeScale(true);
	}

    /// <summary>
    /// Lets the line restore its material when the hands are destroyed; ChangeLine gives each line
    /// its own material copies.
    /// </summary>
    void OnDestroy () {
        if (fishingLine) {
            fishingLine.ResetMaterial ();
        }
    }

	[Button]
	public void ChangeEquipmentButton () {
		// Unity cannot start a coroutine on an inactive GameObject, so the object is activated
		// first.
		gameObject.SetActive (true);
		StartCoroutine (ChangeEquipment ());
	}

	/// <summary>
	/// Rebuilds only the tackle whose changed flag is set, then clears the flags. Rebuilding the
	/// rod via flag 0 or 1 already cascades into reel, float and bite indicator, so the flags for
	/// those are skipped in that case. Ice fishing is reset before the rebuild and set up again
	/// afterwards.
	/// </summary>
	public IEnumerator ChangeEquipment () {
		Debug.Log ("ChangeEquipment");

		if (fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING) {
			fishingPlayer.ResetFishing (true);
		}
		if (equipmentManager.equipmentChanged [0] || equipmentManager.equipmentChanged [1]) {
			ChangeRod ();
		} else {
			// ChangeReel rebuilds the line itself, so flag 3 is only checked when the reel is
			// unchanged.
			if (equipmentManager.equipmentChanged [2]) {
				ChangeReel ();
			} else if (equipmentManager.equipmentChanged [3]) {
				ChangeLine ();
			}
			if (equipmentManager.equipmentChanged [4]) {
				ChangeFloat ();
			} else if (equipmentManager.equipmentChanged [5]) {
                if (fishingFloat) {
                    ChangeFloat ();
                } else {
                    ChangeBait ();
                }
			} else if (equipmentManager.equipmentChanged [6]) {
				ChangeBaitParts ();
			}
		}
		if (equipmentManager.equipmentChanged [8]) {
			ChangeBoilie ();
		}
		if (equipmentManager.equipmentChanged [9]) {
			ChangeRodStand ();
		}
		if (equipmentManager.equipmentChanged [10] || equipmentManager.equipmentChanged [11]) {
			ChangeFeeder ();
		}
		if (equipmentManager.equipmentChanged [12]) {
			ChangeBiteIndicator ();
		}
		equipmentManager.ResetChanged ();

		HUDManager.Instance.UpdateControls ();
		CheckHasHook ();

		if (fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING) {
			ShowRod ();
			ShowRopes (true);
			InitIceEquipment ();
		}
		UpdateRigType ();
		// Hides the hands without a message when the minimum tackle is missing, or shows them
		// again otherwise.
		HideHandsCamera (equipmentManager && !equipmentManager.CheckMinimumRequiredEquipment (), false);

		transform.localScale = Vector3.one;

		// Second bait HUD refresh, two seconds after the change.
		LeanTween.delayedCall (2f, () => 
			{
				HUDManager.Instance.hudBaits.Refresh (this);
			}
		);
		yield return null;
	}

	[Button]
	public void ChangeRod () {
		bool alreadyChanged = fishingRod == null ? false : true;

		if (alreadyChanged) {
			// The ripple and the fake straight line holder may be parented under the old rod;
			// ChangeLine puts the line holder under its attach point. They are detached so
			// DestroyImmediate does not take them along.
			baitWaterRipple.transform.parent = null;
			fakeStraightLine.transform.parent.parent = null;
			DestroyImmediate (fishingRod.gameObject);
		}

		if (GameController.Instance.iceLevel) {
			if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ICE_ROD) != null && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ICE_ROD).prefab) {
				fishingRod = Instantiate (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ICE_ROD).prefab.GetComponent<FishingRod> ()) as FishingRod;
			} else {
				fishingRod = Instantiate (fishingIceRodPrefab) as FishingRod;
			}
		} else {
			if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ROD) != null && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ROD).prefab) {
				fishingRod = Instantiate (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ROD).prefab.GetComponent<FishingRod> ()) as FishingRod;
			} else {
				fishingRod = Instantiate (fishingRodPrefab) as FishingRod;
			}
		}

		fishingRod.fishingHands = this;

        if (VRManager.IsVROn () && fishingRod.rodType != FishingRod.RodType.FLY_FISHING && fishingRod.rodType != FishingRod.RodType.ICE_FISHING) {
			fishingRod.handMountPosition.localPosition = new Vector3 (fishingRod.handMountPosition.localPosition.x, fishingRod.reelMountPosition.localPosition.y + 0.025f, fishingRod.handMountPosition.localPosition.x);
		}
		fishingRod.transform.parent = fishingRodMountPosition;
		// Placing the rod at the negated hand mount offset puts its hand mount point on
		// fishingRodMountPosition's origin.
		fishingRod.transform.localPosition = -fishingRod.handMountPosition.localPosition;
		fishingRod.transform.localRotation = Quaternion.identity;

        if (VRManager.IsVROn ()) {
			if (fishingPlayer && fishingRod.rodType != FishingRod.RodType.ICE_FISHING) {
				// Under the scaled VR hands parent the rod is scaled by the inverse of that
				// parent's y scale so it keeps its size; ice rods keep scale 1.
				fishingRod.transform.localScale = Vector3.one * (1 / fishingPlayer.vrHandsParent.localScale.y);
			} else {
				fishingRod.transform.localScale = Vector3.one * 1;
			}
		}

		FRC = GetComponent<FishingRodController> ();
		FRC.fishingRod = fishingRod;
		FRC.Initialize ();

        Utilities.SetLayerRecursively (fishingRod.gameObject, "Weapon");

		// The main rope starts at the new rod's attach point; ChangeRopeTargets later sets its end
		// objects.
		currentRope.startPosition = fishingRod.rodMegaAttachPosition;

        baitStartPosition = GameController.Instance.iceLevel ? baitIceStartPosition : baitNormalStartPosition;

		if (alreadyChanged) {
			ChangeReel ();
			ChangeFloat ();
			ChangeBiteIndicator ();
			SetFishingPlayer ();
			if (GameController.Instance.iceLevel) {
				fishingPlayer.currentHands.HideRod ();
			}
		}
	}

	public void ChangeReel () {
		// In ice levels the reel comes with the rod (mountedReel) and is not instantiated.
		// Otherwise the selected REEL prefab or reelPrefab is mounted on the rod. The old reel is
		// only destroyed when it is not the rod's own mounted reel. Ends by rebuilding the line,
		// which needs the new reel.
		bool alreadyChanged = reel == null ? false : true;

		if (alreadyChanged && reel != fishingRod.mountedReel) {
			DestroyImmediate (reel.gameObject);
		}

		if (GameController.Instance.iceLevel) {
			reel = fishingRod.mountedReel;
		} else {
			if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.REEL) != null && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.REEL).prefab) {
				reel = Instantiate (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.REEL).prefab.GetComponent<FishingReel> ()) as FishingReel;
			} else {
				reel = Instantiate (reelPrefab) as FishingReel;
			}

			vrReelScale = reel.transform.localScale;
			reel.transform.parent = fishingRod.reelMountPosition;
			// Mount offset is multiplied by the reel's world x scale, so scaled reels still land
			// with their mount point on the rod's reel seat.
			reel.transform.localPosition = -reel.mountPosition.localPosition * reel.transform.lossyScale.x;
			reel.transform.localRotation = Quaternion.identity;

			FixVRReelScale ();
		}

		reel.fishingHands = this;

		// LINE_COUNTER reels turn the rod 180° about y and hold it by handMultiMountPosition when
		// the rod has one; other reels use the normal hand mount and orientation.
		if (reel.reelType == FishingReel.ReelType.LINE_COUNTER) {
			fishingRod.transform.localEulerAngles = new Vector3 (0, 180, 0);
			if (fishingRod.handMultiMountPosition) {
				fishingRod.transform.localPosition = - fishingRod.handMultiMountPosition.localPosition;
			}
		} else {
			fishingRod.transform.localEulerAngles = Vector3.zero;
			fishingRod.transform.localPosition = -fishingRod.handMountPosition.localPosition;
		}

        Utilities.SetLayerRecursively (reel.gameObject, "Weapon");

		ChangeLine();
	}

	[Button]
	public void FixVRReelScale () {
		if (VRManager.IsVROn ()) {
			reel.transform.localScale = new Vector3 (Mathf.Abs(vrReelScale.x), Mathf.Abs(vrReelScale.y), Mathf.Abs(vrReelScale.z));
		}
	}

	/// <summary>
	/// Rebuilds the float, or clears it when none is selected, then rebuilds bait, rope targets and
	/// float weights that depend on it. Outside ice levels a float comes from the FLOAT equipment
	/// when an equipment manager exists, otherwise from fishingFloatPrefab. Ice levels never get a
	/// float.
	/// </summary>
	public void ChangeFloat () {
		bool alreadyChanged = fishingFloat == null ? false : true;

		// Old weights, ripple parenting and ripple scale are cleared before the float is
		// destroyed, because the ripple may be attached to it.
		if (alreadyChanged) {
            for (int i = 0; i < floatWeights.Count; i++) {
                DestroyImmediate (floatWeights [i]);
            }
            floatWeights.Clear ();

            baitWaterRipple.transform.parent = null;
            baitWaterRipple.transform.localScale = baitWaterRippleStartScale;
            DestroyImmediate (fishingFloat.gameObject);
        }

        if (!GameController.Instance.iceLevel) {
            if (equipmentManager) {                
                EquipmentObject float_po = equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.FLOAT);
                if (float_po != null && float_po.prefab) {
                    fishingFloat = Instantiate (float_po.prefab.GetComponent<FishingFloat> ()) as FishingFloat;
				}
			} else if (fishingFloatPrefab) {
                fishingFloat = Instantiate (fishingFloatPrefab) as FishingFloat;
			}

			if (fishingFloat) {
				if (GlobalSettings.Instance) {
					// Depth setting is scaled by 0.01 and raised by 0.001; for example, a stored
					// depth of 150 gives floatRopeDepth 1.501.
					floatRopeDepth = GlobalSettings.Instance.equipmentManager.currentSetSpecificParameters.currentFloatDepth;
					floatRopeDepth *= 0.01f;
					floatRopeDepth += 0.001f;
					Debug.Log ("currentFloatDepth: " + GlobalSettings.Instance.equipmentManager.currentSetSpecificParameters.currentFloatDepth + " floatRopeDepth: " + floatRopeDepth);
					fishingFloat.currentBurden = GlobalSettings.Instance.equipmentManager.currentSetSpecificParameters.currentFloatWeight;
				} else {
					fishingFloat.currentBurden = fishingFloat.optimalBurden;
				}
				fishingFloat.fishingHands = this;
				fishingFloat.transform.parent = transform;
				// New floats start below the rod tip by twice baitStartPosition.y.
				fishingFloat.transform.position = fishingRod.rodEndPosition.position + Vector3.down * baitStartPosition.y * 2;
				if (!GameController.Instance.iceLevel) {
					fishingFloat.model.localScale = Vector3.one * 2;
				}
			}
		}

		if (fishingFloat) {
			Utilities.SetLayerRecursively (fishingFloat.gameObject, "Weapon");
		}

		// Bait must exist before ChangeRopeTargets (which ends the float rope on it) and before
		// ChangeFloatWeights (which places weights relative to it).
		ChangeBait ();
		ChangeRopeTargets ();
		baitWaterRipple.transform.localScale = baitWaterRippleStartScale;
        baitWaterRipple.transform.parent = throwObject.transform;
        baitWaterRipple.transform.localPosition = Vector3.zero;

		currentRope.regenerateRope (true);
		CalculateEquipmentDurability ();

		ChangeFloatWeights ();
	}

	/// <summary>
	/// Refreshes only floatRopeDepth from the depth setting, with the same 0.01 scale and 0.001
	/// offset as ChangeFloat; rope targets are not rebuilt.
	/// </summary>
	public void UpdateFloatDepth () {
		if (fishingFloat && GlobalSettings.Instance) {
			floatRopeDepth = GlobalSettings.Instance.equipmentManager.currentSetSpecificParameters.currentFloatDepth;
			floatRopeDepth *= 0.01f;
			floatRopeDepth += 0.001f;
		}
	}

	/// <summary>
	/// Replaces the hook or lure. With an equipment manager and no HOOK selected, or with no
	/// manager at all, baitPrefab is used; otherwise the HOOK prefab when it has one. The bait ends
	/// up under GameController's transform, or under the rod in ice levels, and throwObject is
	/// recomputed. Rope, ripple, feeder and durability are refreshed only when replacing an
	/// existing bait.
	/// </summary>
	public void ChangeBait () {
		bool alreadyChanged = bait == null ? false : true;

		if (alreadyChanged) {
			baitWaterRipple.transform.parent = null;
			baitWaterRipple.transform.localScale = baitWaterRippleStartScale;
			if (feeder) {
				// The feeder may hang on the old bait, so it is detached before the bait is
				// destroyed.
				feeder.transform.parent = null;
			}
			DestroyImmediate (bait.gameObject);
		}

		if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.HOOK) == null) {			
			bait = Instantiate (baitPrefab) as Bait;
		} else if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.HOOK).prefab) {
			bait = Instantiate (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.HOOK).prefab.GetComponent<Bait> ()) as Bait;
		} else {
			bait = Instantiate (baitPrefab) as Bait;
		}

		bait.fishingHands = this;
		bait.transform.parent = fishingFloat ? fishingFloat.transform : transform;
		bait.transform.parent = GameController.Instance.transform;
		bait.Initialize ();

		// The float is cast when present; otherwise the bait itself.
		throwObject = fishingFloat ? fishingFloat.gameObject : bait.gameObject;
		spinningMethodController.bait = bait;
		spinningMethodController.fishingFloat = fishingFloat;
		spinningMethodController.fishingHands = this;

		// Fly baits on a fly line take their float height from the line type: DRY holds them at
		// -0.2, SINK_TIP at -0.7. Other fly line types keep the bait's own values.
		if (fishingLine.lineType == FishingLine.LineType.FLY && bait.flyType != Bait.FlyType.NONE) {
			switch (fishingLine.flyLineType) {
			case FishingLine.FlyLineType.DRY:
				bait.targetHeight = -0.2f;
				bait.targetSwimHeight = -0.2f;
				break;
			case FishingLine.FlyLineType.SINK_TIP:
				bait.targetHeight = -0.7f;
				bait.targetSwimHeight = -0.7f;
				break;
			}
		}

		ChangeBaitParts ();
		bait.UpdateLayers ("Weapon", false);

		if (alreadyChanged) {
			if (fishingFloat) {
				fishingFloat.Initialize ();
				fishingFloat.ResetFloat ();
			}
			bait.ResetBait ();
			ChangeRopeTargets ();
			baitWaterRipple.transform.localScale = baitWaterRippleStartScale;
	        baitWaterRipple.transform.parent = throwObject.transform;
	        baitWaterRipple.transform.localPosition = Vector3.zero;
			if (feeder) {
				feeder.UpdateFeederPosition (false);
			}
			// With a float the float rope is regenerated; otherwise the main rope.
			if (fishingFloat) {
				floatRope.regenerateRope (true);
			} else {
				currentRope.regenerateRope (true);
			}

			CalculateEquipmentDurability ();
		}

		if (GameController.Instance.iceLevel) {
			// In ice levels the bait hangs kinematic at the rod's throw position, and the ice rope
			// is regenerated to it.
			bait.transform.parent = fishingRod.baitThrowPosition;
			bait.transform.localPosition = Vector3.zero;
			bait.transform.localRotation = Quaternion.Euler (0, 0, 0);
			bait.rigidbody.isKinematic = true;

			currentRope.regenerateRope (true);
		}
	}

	/// <summary>
	/// Only updates boiliePrefab from the BOILIE equipment; nothing is instantiated here. When none
	/// is selected or it has no prefab, boiliePrefab becomes null and ThrowBoilie and
	/// ThrowBoilieIce refuse to throw.
	/// </summary>
	public void ChangeBoilie () {
        if (!equipmentManager) {
            return;
        }
        
        if (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.BOILIE) == null) {
			boiliePrefab = null;
            Debug.Log ("equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.BOILIE) == null");
		} else if (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.BOILIE).prefab) {
			boiliePrefab = equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.BOILIE).prefab.GetComponent<Boilie> ();
		} else {
			boiliePrefab = null;
            Debug.Log ("equipmentManager.GetCurrentEquipment(EquipmentObject.EquipmentType.BOILIE).prefab == null");
        }
	}

	/// <summary>
	/// Spawns split-shot weights for the current float burden, totals their weight and places them
	/// on the line. Without a float nothing happens.
	/// </summary>
	public void ChangeFloatWeights () {
        if (!fishingFloat) {
            return;
        }

		for (int i = 0; i < floatWeights.Count; i++) {
			DestroyImmediate (floatWeights [i].gameObject);
		}
		floatWeights.Clear ();

		// One weight per 5 burden units, rounded up, at most 6; zero or negative burden gives
		// none. For example, burden 12 gives ceil(2.4) = 3 weights, and burden 40 gives 8, capped
		// to 6. floatWeightsPrefabs needs at least that many entries, since weight i uses prefab
		// i.
		int weightCount = fishingFloat.currentBurden <= 0 ? 0 : Mathf.Min (Mathf.CeilToInt (fishingFloat.currentBurden / 5), 6);

		for (int i = 0; i < weightCount; i++) {
			FloatWeight tempFloatWeight = null;
			tempFloatWeight = Instantiate (floatWeightsPrefabs [i]) as FloatWeight;
			tempFloatWeight.transform.parent = null;
			floatWeights.Add (tempFloatWeight);
		}

		totalFloatWeights = 0;
		for (int i = 0; i < floatWeights.Count; i++) {
			floatWeights [i].Initialize ();
			totalFloatWeights += floatWeights [i].weight;
            Utilities.SetLayerRecursively (floatWeights [i].gameObject, "Default");
		}

		UpdateFloatWeightPosition (false);
	}

	/// <summary>
	/// Spaces the weights along the line above the bait. Each gap shrinks by a factor 0.7, so the
	/// cumulative offsets are 0.1, 0.17, 0.219 and so on. Above water they hang under the bait
	/// along the bait-to-float direction; underwater they are moved to the underwater camera's
	/// float line at the same offsets on local z.
	/// </summary>
	public void UpdateFloatWeightPosition (bool underwater) {
        if (!fishingFloat) {
            return;
        }
        
		float offset = 0.1f;
		float currentDist = 0f;
		float distFactor = 0.7f;

		Vector3 directionLure = (fishingFloat.transform.position - bait.transform.position).normalized;

		for (int i = 0; i < floatWeights.Count; i++) {
			currentDist += offset * Mathf.Pow (distFactor, i);
			if (underwater) {
				floatWeights [i].transform.parent = fishingPlayer.underwaterCamera.lineUnderwaterFloat.transform.parent;
				floatWeights [i].transform.localPosition = new Vector3 (0, 0, currentDist);
			} else {
				floatWeights [i].transform.parent = bait.transform;
				floatWeights [i].transform.position = bait.transform.position + directionLure * currentDist;
			}
		}
	}

	/// <summary>
	/// Passes the selected bait parts to the bait, keeping one entry per equipment slot with null
	/// for empty slots. Without an equipment manager the serialized default parts are used.
	/// </summary>
	public void ChangeBaitParts () {
		List<BaitPart> parts = new List<BaitPart> ();
		if (equipmentManager) {
			foreach (EquipmentObject po in equipmentManager.GetCurrentEquipmentBaits ()) {
				if (po != null && po.prefab) {
					parts.Add (po.prefab.GetComponent<BaitPart> ());
				} else {
					parts.Add (null);
				}
			}
			bait.InitBaitParts (parts);
		} else {
			bait.InitBaitParts (baitPartsPrefabs);
		}
	}

	/// <summary>
	/// Replaces the line and restyles every line mesh from it: rope materials, the rod's static
	/// line, the reel line pieces, the fly lines, and the fake, ice, watch-fish and float lines.
	/// Needs fishingRod, reel and currentRope to be set. A fly line also rebuilds the bait, whose
	/// float height depends on the fly line type.
	/// </summary>
	public void ChangeLine () {
		bool alreadyChanged = fishingLine == null ? false : true;

		if (alreadyChanged) {
			DestroyImmediate (fishingLine.gameObject);
		}

		if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.LINE) != null && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.LINE).prefab) {
			fishingLine = Instantiate (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.LINE).prefab.GetComponent<FishingLine> ()) as FishingLine;
		} else {
			fishingLine = Instantiate (fishingLinePrefab) as FishingLine;
		}

		fishingLine.gameController = GameController.Instance;
		fishingLine.transform.parent = GameController.Instance.transform;
		fishingLine.transform.localPosition = Vector3.zero;
		fishingLine.transform.localRotation = Quaternion.identity;
		fishingLine.fishingRod = fishingRod;
		fishingLine.fishingReel = reel;
		fishingLine.fishingHands = this;
		fishingLine.FLC = FLC;
		fishingLine.currentRope = currentRope;
        fishingLine.floatRope = floatRope;

		// Materials are copied so colour and emission changes affect only this line instance, not
		// the shared prefab material.
		fishingLine.lineMaterial = new Material (fishingLine.lineMaterial);
        fishingLine.lineMaterialOpaque = new Material (fishingLine.lineMaterialOpaque);
		fishingLine.lineMaterial.color = fishingLine.lineColor;
		fishingLine.lineMaterial.SetColor ("_EmissionColor", fishingLine.emissionColor);
        fishingLine.lineMaterialOpaque.color = fishingLine.lineColor;
        // The opaque variant's emission is blended 45% of the way toward black.
        fishingLine.lineMaterialOpaque.SetColor ("_EmissionColor", Color.Lerp(fishingLine.emissionColor, Color.black, 0.45f));

		if (GameController.Instance.iceLevel) {
			fishingLine.lineMaterial.color = fishingLine.lineColor * 3;
            fishingLine.lineMaterialOpaque.color = fishingLine.lineColor * 3;
		}

		// Thick-line mode forces thickness to 0.2 in ice levels and 0.4 elsewhere, and makes the
		// line fully opaque.
		if (GameController.Instance.thickLine) {
            fishingLine.thiknessDynamic = GameController.Instance.iceLevel ? 0.2f : 0.4f;
			Color col = fishingLine.lineMaterial.color;
			col.a = 1;
			fishingLine.lineMaterial.color = col;
		}

		currentRope.continuousMaterial = floatRope.continuousMaterial = fishingLine.lineMaterial;

		ChangeRopesRadius (false);

		// Mesh width from thickness; for example, thickness 0.4 gives 0.004, or 0.0018 in ice
		// levels after the 0.45 factor.
		float lineWidth = fishingLine.thiknessDynamic * 0.01f;
		if (GameController.Instance.iceLevel) {
			lineWidth *= 0.45f;
		}

		Color lrColor = fishingLine.lineMaterial.color;
		Color rrmColor = reel.line.GetComponent<MeshRenderer> ().material.color;
        float cacheAlphaLR = rrmColor.a;
        // Outside ice levels the reel's line is drawn fully opaque; in ice levels it keeps the
        // alpha its material already had.
        if (!GameController.Instance.iceLevel) {
            lrColor.a = 1;
        } else {
            lrColor.a = cacheAlphaLR;
        }
        reel.line.GetComponent<MeshRenderer> ().material.color = lrColor;

		// Non-LINE_COUNTER reels use the rod's lineStatic and LINE_COUNTER reels its
		// lineStaticTop. x and z are scaled by lineWidth × 100, which equals the thickness, or
		// 0.45 of it on ice.
		if (fishingRod.lineStatic && reel.reelType != FishingReel.ReelType.LINE_COUNTER) {
			fishingRod.lineStatic.material = fishingLine.lineMaterial;
			fishingRod.lineStatic.transform.localScale = new Vector3 (lineWidth * 100f, fishingRod.lineStatic.transform.localScale.y, lineWidth * 100f);
		} else if (fishingRod.lineStaticTop && reel.reelType == FishingReel.ReelType.LINE_COUNTER) {
			fishingRod.lineStaticTop.material = fishingLine.lineMaterial;
			fishingRod.lineStaticTop.transform.localScale = new Vector3 (lineWidth * 100f, fishingRod.lineStaticTop.transform.localScale.y, lineWidth * 100f);
		}
		if (fishingRod.lineStatic) {
			// lineStatic stays visible unless a LINE_COUNTER reel has a top static line to use
			// instead.
			fishingRod.lineStatic.gameObject.SetActive ((reel.reelType != FishingReel.ReelType.LINE_COUNTER || !fishingRod.lineStaticTop));
		}
		if (fishingRod.lineStaticTop) {
			fishingRod.lineStaticTop.gameObject.SetActive ((reel.reelType == FishingReel.ReelType.LINE_COUNTER));
		}

		// Both fly line holders are switched on while they are restyled and switched off again
		// after, so after any line change the fly lines stay hidden until ShowFlyLines.
		flyReelLineParent.gameObject.SetActive (true);
		fly2ReelLineParent.gameObject.SetActive (true);

		if (reelLineParent && reel.reelLineFinish) {
			if (reel.reelType == FishingReel.ReelType.WATER && fishingRod.lineStatic) {
				fishingRod.reelLineAttach.transform.position = fishingRod.lineStatic.transform.position;
			} else if (reel.reelType == FishingReel.ReelType.LINE_COUNTER && fishingRod.lineStaticTop) {
				fishingRod.reelLineAttach.transform.position = fishingRod.lineStaticTop.transform.position;
			}

			reelLine.material = fishingLine.lineMaterial;
			reelLineIdle.material = fishingLine.lineMaterial;

			// The reel line's y scale is the distance from the rod attach point to the reel's line
			// exit, so it spans that gap; the idle line keeps that length at 0.2 of the width, or
			// 0.4 for fly lines.
			reelLine.transform.localScale = new Vector3 (lineWidth * 0.7F, Vector3.Distance (fishingRod.reelLineAttach.position, reel.reelLineFinish.position), lineWidth * 0.7f);
			if (fishingLine.lineType != FishingLine.LineType.FLY) {
                reelLineIdle.transform.localScale = new Vector3 (lineWidth * 0.2f, reelLine.transform.localScale.y, lineWidth * 0.2f);
			} else {
				reelLineIdle.transform.localScale = new Vector3 (lineWidth * 0.4f, reelLine.transform.localScale.y, lineWidth * 0.4f);
			}
			if (reel.shortLine) {
				reel.shortLine.material = fishingLine.lineMaterial;
				// The reel's short line is 1.6 times as wide as the idle line.
				reel.shortLine.transform.localScale = new Vector3 (reelLineIdle.transform.localScale.x * 1.6f, reel.shortLine.transform.localScale.y, reelLineIdle.transform.localScale.z * 1.6f);
			}

			flyReelLine.material = fishingLine.lineMaterial;
			fly2ReelLine.material = fishingLine.lineMaterial;
			flyReelLine.transform.localScale = reelLine.transform.localScale;
			// The second fly line gets a fixed 1.5 length here; LateUpdate stretches it in VR.
			fly2ReelLine.transform.localScale = new Vector3 (flyReelLine.transform.localScale.x, 1.5f, flyReelLine.transform.localScale.z);

			reelLineParent.position = reel.reelLineFinish.position;
		}

		flyReelLineParent.gameObject.SetActive (false);
		fly2ReelLineParent.gameObject.SetActive (false);

		swivel.gameObject.SetActive (fishingLine.lineType == FishingLine.LineType.FLY);
		fakeLeaderLine.gameObject.SetActive (fishingLine.lineType == FishingLine.LineType.FLY && !GameController.Instance.iceLevel);

		float width = GameController.Instance.iceLevel ? 0.25f : 0.55f;
		fakeStraightLine.material = fishingLine.lineMaterial;
		// Width is thickness × rope cylinder radius × 0.25 in ice levels or 0.55 elsewhere; x and
		// z only, since y is the stretched length.
		fakeStraightLine.transform.localScale = new Vector3 (fishingLine.thiknessDynamic * currentRope.segPropertiesCylinder.radius * width, 1, fishingLine.thiknessDynamic * currentRope.segPropertiesCylinder.radius * width);
		fakeStraightLine.transform.parent.parent = fishingRod.rodMegaAttachPosition.transform;
		fakeStraightLine.transform.parent.localPosition = Vector3.zero;
		fakeStraightLine.enabled = false;

        fakeIceLine.material = fishingLine.lineMaterialOpaque;
		// Ice line is 0.45 as wide as the fake straight line and hangs from the detached ice
		// target.
		fakeIceLine.transform.localScale = fakeStraightLine.transform.localScale * 0.45f;
		fakeIceLine.transform.parent.parent = fakeLineIceTarget.transform;
		fakeIceLine.transform.parent.localPosition = Vector3.zero;
		fakeIceLine.enabled = false;

		watchFishLine.material = fishingLine.lineMaterial;
		watchFishLine.transform.parent.position = fishingRod.ropeStartPosition.transform.position;
        // Watch-fish line width is lineWidth × 0.6 in ice levels or × 0.4 otherwise; the fake
        // float line copies it.
        watchFishLine.transform.localScale = Vector3.one * lineWidth * (GameController.Instance.iceLevel ? 0.6f : 0.4f);
        watchFishLine.gameObject.SetActive (false);

		fakeFloatLine.material = fishingLine.lineMaterial;
		fakeFloatLine.transform.localScale = watchFishLine.transform.localScale;
        fakeFloatLine.enabled = false;

        fakeStraightLineThickness.x = watchFishLine.transform.localScale.x;
        fakeStraightLineThickness.y = fakeStraightLine.transform.localScale.x;

        Utilities.SetLayerRecursively (fishingLine.gameObject, "Weapon");
		Utilities.SetLayerRecursively (fakeIceLine.gameObject, "Default");

		if (alreadyChanged) {
			CalculateEquipmentDurability ();
		}

		// Each rope's gameplay type is reassigned on every line change, whichever rope is current.
		if (normalRope) {
			normalRope.ropeGameplayType = PhysicsTools.Rope.RopeGameplayType.NORMAL;
		}
		if (floatRope) {
			floatRope.ropeGameplayType = PhysicsTools.Rope.RopeGameplayType.FLOAT;
		}
		if (iceRope) {
			iceRope.ropeGameplayType = PhysicsTools.Rope.RopeGameplayType.ICE;
		}

		if (fishingLine.lineType == FishingLine.LineType.FLY) {
			ChangeBait ();
		}
	}

	/// <summary>
	/// With a float, the main rope runs from the rod to the float and the float rope from the float
	/// to the bait. Without one, the main rope runs straight to the bait and the float rope is
	/// disabled. Float rope segments are 0.2 long when the float depth is under 0.6 and 0.4
	/// otherwise.
	/// </summary>
	public void ChangeRopeTargets () {
		if (fishingFloat) {
			fishingFloat.Initialize ();
			currentRope.controlPoints [0].obj = fishingRod.ropeStartPosition.gameObject;
			currentRope.controlPoints [1].obj = fishingFloat.gameObject;
			floatRope.controlPoints [0].obj = fishingFloat.gameObject;
			floatRope.controlPoints [1].obj = bait.gameObject;
			floatRope.startPosition = floatRope.controlPoints [0].obj.transform;
			if (floatRopeDepth < 0.6f) {
				floatRope.segPropertiesCylinder.length = 0.2f;
			} else {
				floatRope.segPropertiesCylinder.length = 0.4f;
			}
			floatRope.gameObject.SetActive (true);
		} else {
			currentRope.controlPoints [0].obj = fishingRod.ropeStartPosition.gameObject;
			currentRope.controlPoints [1].obj = bait.gameObject;
			floatRope.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Rope radius is line thickness times 0.55 while fishing and 0.13 otherwise, always 0.26 in
	/// ice levels; for example, thickness 0.4 while fishing gives 0.22.
	/// </summary>
	public void ChangeRopesRadius (bool isFishing) {
		float temp = isFishing ? 0.55f : 0.13f;

		if (GameController.Instance.iceLevel) {
			temp = 0.26f;
		}

		currentRope.radiusFactor = floatRope.radiusFactor = fishingLine.thiknessDynamic * temp;
	}

	/// <summary>
	/// Not used on ice. Uses the selected BITE_INDICATOR prefab, else biteIndicatorPrefab when no
	/// equipment manager exists, else the placeholder biteIndicatorNonePrefab. So with a manager
	/// but nothing selected, the placeholder is used.
	/// </summary>
	public void ChangeBiteIndicator () {
		if (GameController.Instance.iceLevel) {
			return;
		}

		if (biteIndicator) {
			DestroyImmediate (biteIndicator.gameObject);
		}

		if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.BITE_INDICATOR) != null && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.BITE_INDICATOR).prefab) {
			biteIndicator = Instantiate (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.BITE_INDICATOR).prefab.GetComponent<BiteIndicator> ()) as BiteIndicator;
		} else if (!equipmentManager && biteIndicatorPrefab) {
			biteIndicator = Instantiate (biteIndicatorPrefab) as BiteIndicator;
		} else {
			biteIndicator = Instantiate (biteIndicatorNonePrefab) as BiteIndicator;
		}

		if (biteIndicator) {
			biteIndicator.fishingRod = fishingRod;
			biteIndicator.Initialize ();
			Utilities.SetLayerRecursively (biteIndicator.gameObject, "Weapon");
		}
	}

	/// <summary>
	/// Not used on ice. A new stand is instantiated for the selection, but the static rodStand is
	/// only replaced, with the old one taken back and destroyed, when the player is not on a boat.
	/// On a boat the new stand is only kept in rodStandFromEquipment.
	/// </summary>
	public void ChangeRodStand () {
		if (GameController.Instance.iceLevel) {
			return;
		}

		if (rodStand) {
			if (fishingPlayer == null || fishingPlayer.boatSimulator == null) {
				rodStand.TakeStand ();
				DestroyImmediate (rodStand.gameObject);
			}
		}

		if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ROD_STAND) != null && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ROD_STAND).prefab) {
			rodStandFromEquipment = Instantiate (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.ROD_STAND).prefab.GetComponent<RodStand> ()) as RodStand;
		} else if (!equipmentManager && rodStandPrefab) {
			rodStandFromEquipment = Instantiate (rodStandPrefab) as RodStand;
		}

		if (fishingPlayer == null || fishingPlayer.boatSimulator == null) {
			rodStand = rodStandFromEquipment;
			if (rodStand) {
				rodStand.Initialize ();
			}
		}
	}

	/// <summary>
	/// Not used on ice. Rebuilds the feeder from FEEDER equipment, or feederPrefab when no
	/// equipment manager exists; with a manager and nothing selected, no feeder remains. Its bait
	/// comes from FEEDER_BAIT equipment or feederBaitPrefab.
	/// </summary>
	public void ChangeFeeder () {
		if (GameController.Instance.iceLevel) {
			return;
		}

		if (feeder) {
			DestroyImmediate (feeder.gameObject);
		}

		if (equipmentManager && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.FEEDER) != null && equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.FEEDER).prefab) {
			feeder = Instantiate (equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.FEEDER).prefab.GetComponent<Feeder> ()) as Feeder;
		} else if (!equipmentManager && feederPrefab) {
			feeder = Instantiate (feederPrefab) as Feeder;
		}

		if (feeder) {
			if (equipmentManager) {
				feeder.feederBaitEquipmentObject = equipmentManager.GetCurrentEquipment (EquipmentObject.EquipmentType.FEEDER_BAIT);
			} else if (feederBaitPrefab != null) {
				feeder.feederBait = feederBaitPrefab;
			}
			feeder.fishingHands = this;
			feeder.Initialize ();
		}
	}

	/// <summary>
	/// Derived from which tackle exists: a float makes it a float rig, a feeder a ground rig, and a
	/// FLY reel a fly rig. Spinning is set only when none of those apply. Float and ground can both
	/// be true at once.
	/// </summary>
	void UpdateRigType () {
		isFloatRig = fishingFloat ? true : false;
		isGroundRig = feeder ? true : false;
		isFlyRig = reel && reel.reelType == FishingReel.ReelType.FLY ? true : false;
		isSpinningRig = !isFloatRig && !isGroundRig && !isFlyRig; 
	}

	/// <summary>
	/// Gathers bait, float, line, ice target and both ropes under the hands, so they share the
	/// hands' active state; SetFishingPlayer calls this just before deactivating the hands.
	/// </summary>
	public void ParentAllObjects () {

		if (bait) {
			bait.transform.parent = transform;
			bait.transform.localPosition = Vector3.zero;
		}
		if (fishingFloat) {
			fishingFloat.transform.parent = transform;
			fishingFloat.transform.localPosition = Vector3.zero;
		}
		fishingLine.transform.parent = transform;
		fakeLineIceTarget.transform.parent = transform;
		normalRope.transform.parent = transform;
		floatRope.transform.parent = transform;

		normalRope.regenerateRope (true);
		floatRope.regenerateRope (true);
	}

	public void PrepareNewHands () {
		fishingRod.ResetBend ();
		flashLight.enabled = false;
	}

	public void PrepareOldHands () {
	}

	/// <summary>
	/// First call for an instance registers it in the player's hand list, sorted by grandparent
	/// name, stores the start parent, parks its objects and deactivates it. When the fifth instance
	/// registers, the player switches to the saved equipment set, or set 0. Later calls, once
	/// registered, make this instance the player's current hands and link the player to the rod,
	/// auger and attractor.
	/// </summary>
	public void SetFishingPlayer () {
		fishingPlayer = GameController.Instance.fishingPlayer;
		if (!fishingPlayer.allFishingHands.Contains (this)) {
			fishingPlayer.allFishingHands.Add (this);
			fishingPlayer.allFishingHands.Sort (delegate(FishingHands p1, FishingHands p2) {
				return p1.transform.parent.parent.name.CompareTo (p2.transform.parent.parent.name);
			});
			startParent = transform.parent;
			ParentAllObjects ();
			gameObject.SetActive (false);

			if (fishingPlayer.allFishingHands.Count == 5) {

				if (GlobalSettings.Instance) {
					fishingPlayer.ChangeHands (GlobalSettings.Instance.equipmentManager.currentEquipmentSetId);
				} else {
					fishingPlayer.ChangeHands (0);
				}
			}

			// In VR the rig's great-grandparent is moved under the player's VR hands parent, and
			// the weapon's spring, shake, bob and step motion is switched off.
			if (VRManager.IsVROn () && transform.parent) {
				transform.parent.parent.parent = fishingPlayer.vrHandsParent;
			}
			if (VRManager.IsVROn () && transform.parent) {
				vp_FPWeapon fpw = GetComponentInParent<vp_FPWeapon> ();
				if (fpw != null) {
					fpw.PositionPivotSpringDamping = 1;
					fpw.PositionSpringDamping = 1;
					fpw.PositionSpring2Damping = 1;
					fpw.RotationPivotSpringDamping = 1;
					fpw.RotationSpringDamping = 1;
					fpw.RotationSpring2Damping = 1;
					fpw.ShakeSpeed = 0;
					fpw.ShakeAmplitude = Vector3.zero;
					fpw.BobRate = Vector4.zero;
					fpw.BobAmplitude = Vector4.zero;
					fpw.StepPositionForce = Vector3.zero;
					fpw.StepRotationForce = Vector3.zero;
					fpw.StepForceScale = 0;
					fpw.Refresh ();
				} else {
					Debug.LogError ("vp_FPWeapon == null");
				}
				flashLight.transform.parent = fishingPlayer.ufpsCamera.transform;
				flashLight.enabled = false;
			}
		} else {
            if (equipmentManager) {
                equipmentSetId = equipmentManager.currentEquipmentSetId;
            }
            fishingPlayer.currentHands = this;
			fishingPlayer.fishingController.fishingHands = this;

			CheckHasHook ();
			// Hides the hands with the missing-tackle message when the minimum equipment is
			// absent, and shows them otherwise.
			HideHandsCamera (equipmentManager && !equipmentManager.CheckMinimumRequiredEquipment (), true);

			fishingRod.fishingPlayer = fishingPlayer;
			fishingPlayer.drillingController.Auger = driller;
			if (attractor) {
				attractor.fishingPlayer = fishingPlayer;
			}
		}
	}

	public void Update () {
        if (!GameController.Instance) {
            return;
        }

		// Paused when the time scale is zero; nothing below runs.
		if (Time.timeScale == 0) { // PAUSE
			return;
		}

		if (firstUpdate) {
			firstUpdate = false;
			iceRope.gameObject.SetActive (GameController.Instance.iceLevel);
			normalRope.gameObject.SetActive (!GameController.Instance.iceLevel);
			if (GameController.Instance.iceLevel) {
				currentRope.regenerateRope (false);
				HideRod ();
			}
		}

		// Rebend setup is retried every frame until the rod has its bend attachment.
		if (!fishingRod.rodMegaAttach) {
			fishingRod.InitBend ();
		}

		// While the bug reporter or quick menu is open, input, reel speed and jerk updates stop,
		// but the one-time setup above has already run.
		if (BugReporter.Instance && BugReporter.Instance.isVisible) {
			return;
		}

		if (GameController.Instance.IsQuickMenu ()) {
			return;
		}

		if (!HUDManager.Instance.hudMultiplayer.isInInputMode && fishingPlayer) {
			if (fishingPlayer.currentState == FishingPlayer.PlayerState.FISHING ||
				fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING)
			{
				// Reel input and the left arm only follow once the bait has been cast and while
				// the rod is held rather than on a stand.
				if (baitWasThrown && !fishingRod.isOnRodStand) {
					UpdateReelArm ();
					reel.UpdateInput ();
				}
			}
		}

		if (fishingPlayer) {
			UpdateCurrentReelSpeed ();
			UpdateWaterRipples ();
			UpdateJerkBlend ();
		}
	}

	/// <summary>
	/// Runs after animation so arm, line and weight positions use this frame's animated pose.
	/// </summary>
	void LateUpdate () {
        if (!GameController.Instance) {
            return;
        }
        
		if (VRManager.IsVROn () && isFlyRig && fly2ReelLineParent.gameObject.activeSelf) {
			fly2ReelLineParent.transform.position = reelLineParent.position;
			fly2ReelLineParent.transform.LookAt (reel.reelLineFinish);
			// The fly line's y scale is divided by the VR hands parent's y scale, so its local
			// length matches the world distance to the reel's line exit.
			fly2ReelLine.transform.localScale = new Vector3 (fly2ReelLine.transform.localScale.x, Vector3.Distance (fly2ReelLine.transform.position, reel.reelLineFinish.position) / fishingPlayer.vrHandsParent.localScale.y, fly2ReelLine.transform.localScale.z);
		}

		StartCoroutine (fishingRod.InitAttach ());

		if (fishingPlayer && baitWasThrown) {
			UpdateHandsRotation ();
		}

		// Float weights and feeder are repositioned above water here; while the underwater camera
		// is on they are not updated here.
		if (fishingPlayer && !fishingPlayer.underwaterCamera.isTurnedOn) {
			if (fishingFloat) {
				UpdateFloatWeightPosition (false);
			}
			if (feeder) {
				feeder.UpdateFeederPosition (false);
			}
		}

		if (!HUDManager.Instance.hudMultiplayer.isInInputMode && fishingPlayer) {
			if (fishingPlayer.currentState == FishingPlayer.PlayerState.FISHING ||
				fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING)
			{
				if (baitWasThrown && !fishingRod.isOnRodStand) {
					// Fly rigs only pin the left arm here once a fish is on; before that
					// UpdateReelArm runs from Update alone.
					if (!isFlyRig || fishingPlayer.fish) {
						UpdateReelArm ();
					}
				}
			}
		}
	}

	public void UpdateWaterRipples () {
	}

	/// <summary>
	/// Turns the angle to the bait into targetHandsLerp in -1..1. Inactive on ice. It is reset to 0
	/// when nothing is hooked and the cast object is above y 0, or when the cast object is within 3
	/// units. With nothing hooked the angle is reduced to 40%. For example, with a maximum of 45
	/// and 30° unhooked, 12° gives InverseLerp 0.633 and a target of 0.267.
	/// </summary>
	public void SetHandsRotation (float degreesToBait) {
        if (fishingPlayer.gameController.iceLevel) {
            return;
        }

		if (!fishingPlayer.IsSomethingOnBait ()) {
			if (throwObject.transform.position.y > 0) {
				targetHandsLerp = 0;
				return;
			}
		}

		handsAreMoving = 1;

		if (fishingRod.GetThrowObjectDistance () < 3f) {
			targetHandsLerp = 0;
			return;
		}

		if (handsAreMoving == 0) {
			return;
		}

		if (!fishingPlayer.IsSomethingOnBait ()) {
			degreesToBait *= 0.4f;
		}

		degreesToBait = Mathf.Clamp(degreesToBait, -maxHandsRotation, maxHandsRotation);
		targetHandsLerp = Mathf.InverseLerp(-maxHandsRotation, maxHandsRotation, degreesToBait);
		targetHandsLerp = 2f * targetHandsLerp - 1;
	}

	/// <summary>
	/// Eases currentHandsLerp toward the target at handsLerpSpeed per second and poses the hands.
	/// The curve is evaluated on the absolute value; the sign picks the right or left pose. Zero,
	/// VR, or disabled rotation keep the neutral pose.
	/// </summary>
	public void UpdateHandsRotation() {
        if (fishingPlayer.gameController.iceLevel) {
            return;
        }
        
		if (!useHandsRotation || VRManager.IsVROn ()) {
			transform.localPosition = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;
			return;
		}

		currentHandsLerp = Mathf.MoveTowards (currentHandsLerp, targetHandsLerp, handsLerpSpeed * Time.deltaTime);

		float tempBend = handLerpCurve.Evaluate (currentHandsLerp >= 0 ? currentHandsLerp : -currentHandsLerp);
		if (currentHandsLerp > 0) {
            transform.localPosition = Vector3.Lerp (Vector3.zero, handsMaxRightPos * handsRotationFactor, tempBend);
            transform.localEulerAngles = Vector3.Lerp (Vector3.zero, handsMaxRightRot * handsRotationFactor, tempBend);
		} else if (currentHandsLerp < 0) {
            transform.localPosition = Vector3.Lerp (Vector3.zero, handsMaxLeftPos * handsRotationFactor, tempBend);
            transform.localEulerAngles = Vector3.Lerp (Vector3.zero, handsMaxLeftRot * handsRotationFactor, tempBend);
		} else {
			transform.localPosition = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Opens the bail first when the reel has one, waiting 0.4 s for it. It then clears all throw
	/// and end flags and, after another 0.5 s, allows a cast and shows the throw slider. Fly rigs
	/// do not set StartFishing.
	/// </summary>
	public IEnumerator StartFishing () {
		if (reel.arch) {
			reel.OpenArch (true);
			yield return new WaitForSeconds(0.4f);
		}

		if (!isFlyRig) {
			animator.SetBool ("StartFishing", true);
		}
		animator.SetBool ("EndFishing", false);
		animator.SetBool ("QuickEndFishing", false);
		animator.SetBool ("Throw", false);
		animator.SetBool ("ThrowNear", false);
		animator.SetBool ("ThrowFly", false);
		animator.speed = 1;
		fishingPlayer.gameController.hudManager.hudFishing.UpdateThrowStrength (0.0f);

		yield return new WaitForSeconds (0.5f);
		fishingPlayer.baitCanBeThrown = true;
		fishingPlayer.gameController.hudManager.hudFishing.ShowThrowSlider (true);

		RightArmFishing ();
	}

	public void StartIceFishing () {
        // When the rod is held by a VR controller, ice fishing starts directly with no animation;
        // otherwise the animator flags start it.
        if (VRManager.Instance.IsVRHoldRod ()) {
			ShowRod ();
			InitIceEquipment ();
			ThrowBaitNoSound ();
		} else {
			animator.SetBool ("StartIceFishing", true);
			animator.SetBool ("EndIceFishing", false);
		}
	}

	/// <summary>
	/// Sets animator speed from throw strength; for example, strength 0.5 with the default 0.4..1.2
	/// range gives 0.8. Fly casts apply that speed only after a one-second delay.
	/// </summary>
	public void Throw (float speed) {
		isThrowing = false;
		isThrowingNear = false;
		if (isFlyRig) {
			LeanTween.delayedCall (1f, () =>
				{
					animator.speed = Mathf.Lerp (throwAnimSpeed.x, throwAnimSpeed.y, speed);
				}
			);
			animator.SetBool ("ThrowFly", true);
		} else {
			animator.speed = Mathf.Lerp (throwAnimSpeed.x, throwAnimSpeed.y, speed);
			animator.SetBool ("Throw", true);
		}

		if (fishingFloat) {
			fishingFloat.StartThrowFloat ();
		}
		bait.StartThrowBait ();

		if (TutorialManager.Instance) {
			TutorialManager.Instance.helpBlockNearThrow = false;
		}
	}

	/// <summary>
	/// Near casts start at the rod's throw position at normal speed, so the ropes are regenerated
	/// from there and the rod starts bending immediately.
	/// </summary>
	public void ThrowNear () {
		isThrowingNear = true;
		animator.speed = 1;
		animator.SetBool ("ThrowNear", true);
		animator.SetBool ("EndFishing", false);
		animator.SetBool ("QuickEndFishing", false);

		throwObject.transform.position = fishingRod.baitThrowPosition.position;

		currentRope.regenerateRope (true);
		if (fishingFloat) {
			floatRope.regenerateRope (true);
		}

		RightArmFishing ();

		if (fishingFloat) {
			fishingFloat.StartThrowFloat ();
		}
		bait.StartThrowBait ();
		fishingRod.StartBend ();
	}

	public void ThrowBait () {
        // With a VR-held rod the cast object keeps its current position instead of being moved to
        // the rod's throw point.
        if (!VRManager.Instance.IsVRHoldRod ()) {
            throwObject.transform.position = fishingRod.baitThrowPosition.position;
        }
		fishingPlayer.fishingController.ThrowBait (false);

		AudioController.Play ("Throw_01", transform.position);

		animator.SetBool ("ThrowNear", false);
		animator.SetBool ("ThrowFly", false);
	}

	public void ThrowBaitNear () {
		fishingPlayer.fishingController.ThrowBait (true);

		AudioController.Play ("Throw_Near_01", transform.position);

		animator.SetBool ("ThrowNear", false);
		animator.SetBool ("ThrowFly", false);
	}

	public void ThrowBaitFly () {
		fishingPlayer.fishingController.ThrowBait (false);

		AudioController.Play ("Throw_01", transform.position);

		animator.SetBool ("ThrowNear", false);
		animator.SetBool ("ThrowFly", false);
		animator.SetBool ("ThrowFlyCast", false);
	}

	public void ThrowBaitFlyCasting () {
		fishingPlayer.fishingController.ThrowBaitFlyCasting ();
	}

	public void PrepareBaitNear () {
		fishingRod.ShowReelLine (true);
	}

	public void ThrowBaitNoSound () {
	}

	/// <summary>
	/// Resets ice fishing, then drops the bait and bends the rod straight away.
	/// </summary>
	public void InitIceEquipment () {
        fishingPlayer.ResetFishing (true);
        fishingPlayer.fishingController.ThrowBait (false);
		fishingRod.StartBend ();
	}

	public void InitFlyCasting () {
		animator.SetBool ("ThrowFly", false);
		fishingPlayer.fishingController.InitFlyCasting ();
	}

	public void StartFlyCasting () {
		animator.SetBool ("ThrowFlyCast", true);
	}

	/// <summary>
	/// Quick stops tween the hands back to neutral over 0.3 s; normal stops snap them. Both clear
	/// the sway state and pause reel audio.
	/// </summary>
	public void StopFishing (bool quick) {
		animator.SetBool ("StartFishing", false);
		if (quick) {
			animator.SetBool ("QuickEndFishing", true);
		} else {
			animator.SetBool ("EndFishing", true);
		}
		animator.SetBool ("BaitHitWater", false);
		fishingRod.ResetBend ();
        if (reel && reel.rotationAudioObject) {
            reel.rotationAudioObject.Pause ();
            reel.spoolAudioObject.Pause ();
        }

		targetHandsLerp = 0;
		currentHandsLerp = 0;

		if (quick) {
			LeanTween.moveLocal (gameObject, Vector3.zero, 0.3f);
			LeanTween.rotateLocal (gameObject, Vector3.zero, 0.3f);
		} else {
			transform.localPosition = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;
		}

		if (VRManager.IsVROn ()) {
			DestroyArmJoint ();
		}

		RightArmWalking ();
	}

	public void StopIceFishing () {
        // The ice animation flags are only used when the rod is not held by a VR controller;
        // VR-held rods are hidden along with the ropes instead.
        if (!VRManager.Instance.IsVRHoldRod ()) {
			animator.SetBool ("StartIceFishing", false);
			animator.SetBool ("EndIceFishing", true);
        }
        fishingRod.ResetBend ();
        fishingPlayer.ResetFishing (true);
        iceRope.regenerateRope (false);
        // The cast object is made kinematic so it stays where the reset left it.
        throwObject.GetComponent<Rigidbody> ().isKinematic = true;
        if (reel && reel.rotationAudioObject) {
            reel.rotationAudioObject.Pause ();
            reel.spoolAudioObject.Pause ();
        }
        if (VRManager.Instance.IsVRHoldRod ()) {
            HideRod ();
            HideRopes ();
        }
	}

	public void RestAnimSpeed () {
		animator.speed = 1;
	}

	public void CloseArch () {
		reel.OpenArch (false);
	}

	/// <summary>
	/// Has no effect in VR; ToggleVRArmRenderers handles VR arm visibility.
	/// </summary>
	public void ShowArmRenderers (bool show)
	{
		if (VRManager.IsVROn ()) {
			return;
		}
		foreach (SkinnedMeshRenderer smr in armsMeshRenderers)
		{
			smr.enabled = show;
		}
	}

    public void ToggleArmRenderers () {
        // Uses the first arm renderer's state as the current one, so the list must not be empty.
        ShowArmRenderers (!armsMeshRenderers [0].enabled);
    }

    /// <summary>
    /// Keeps only the renderers named hand_left and hand_right, giving them the VR hand material,
    /// and disables the rest.
    /// </summary>
    public void ToggleVRArmRenderers () {
        foreach (SkinnedMeshRenderer smr in armsMeshRenderers) {
            if (smr.name == "hand_left" || smr.name == "hand_right") {
                smr.material = vrHandsMaterial;
            } else {
                smr.enabled = false;
            }
        }
    }

	public void ShowLeftArm () {
        leftArm.SetActive (true);
	}

	/// <summary>
	/// Also hides every left-hand prop and clears the drinking and eating flags, so any left-hand
	/// action is cancelled.
	/// </summary>
	public void HideLeftArm () {
		leftArm.SetActive (false);
		animator.speed = 1;
		drinkParent.gameObject.SetActive (false);
		foodParent.gameObject.SetActive (false);
		filletParent.gameObject.SetActive (false);
		attractorParent.gameObject.SetActive (false);
		gasStove.gameObject.SetActive (false);
		gasStove.fryingPanParent.gameObject.SetActive (false);
		knifeParent.gameObject.SetActive (false);
		if (fishingPlayer) {
			fishingPlayer.isDrinking = false;
			fishingPlayer.isEating = false;
		}
		Debug.Log ("HideLeftArm");
	}

	public void ShowRightArm () {
		rightArm.SetActive (true);

		ActivateRopes (true);
	}

	public void HideRightArm () {
		rightArm.SetActive (false);

		ActivateRopes (false);
	}

	/// <summary>
	/// Float and float rope follow the main rope's state only when a float is rigged.
	/// </summary>
	public void ActivateRopes (bool activate) {
		currentRope.gameObject.SetActive (activate);
		if (fishingFloat) {
			fishingFloat.gameObject.SetActive (activate);
			floatRope.gameObject.SetActive (activate);
		}
	}

	public void RightArmDown () {
	}

	public void RightArmUp () {
	}

	public void RightArmWalking () {
		if (VRManager.IsVROn ()) {
			return;
		}
		LeanTween.moveLocal (rightArm.gameObject, rightArmWalkingPos, 0.5f);
	}

	public void RightArmFishing () {
		if (VRManager.IsVROn ()) {
			return;
		}
		// Fly rigs move the arm over 1.5 s; others over 0.5 s, using the multiplier pose for
		// LINE_COUNTER reels.
		if (isFlyRig) {
			LeanTween.moveLocal (rightArm.gameObject, rightArmFlyFishingPos, 1.5f);
		} else {
			LeanTween.moveLocal (rightArm.gameObject, reel.reelType == FishingReel.ReelType.LINE_COUNTER ? rightArmMultiplikatorPos : rightArmFishingPos, 0.5f);
		}
	}

	public void ShowWalkingDriller (bool show) {
        // Without the DRILLER_01 item bought, the walking auger is never shown. When it is shown,
        // the left arm is hidden and the arm renderers are turned off.
        if (GlobalSettings.Instance && !GlobalSettings.Instance.equipmentManager.FindEquipment(EquipmentObject.EquipmentType.OTHER, "DRILLER_01").isBought) {
            show = false;
        }
		if (drillerWalking) {
			drillerWalking.gameObject.SetActive (show);
		}
		if (show) {
			HideLeftArm ();
		}
		ShowArmRenderers (!show);
	}

	public void PlaySoundShowArm () {
		AudioController.Play ("ArmShow_01", transform);
	}

	public void PlaySoundHideArm () {
		AudioController.Play ("ArmHide_01", transform);
	}

	public void PlaySoundFillet () {
		AudioController.Play ("MakeFilletShort_01", transform);
	}

	public void PlaySoundEat () {
		AudioController.Play ("EatShort_01", transform);
	}

	/// <summary>
	/// Adds or removes the Weapon layer on the hands camera, or the main camera in VR, only when
	/// visibility actually changes. The isHandsCameraVisible check stops the mask being edited
	/// twice. Hiding while ice fishing ends the ice session.
	/// </summary>
	public void HideHandsCamera (bool hide, bool withMessage = true) {
		if (hide) {
            if (fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING) {
                fishingPlayer.fishingController.FinishIceFishing ();
            }

            if (withMessage) {
                fishingPlayer.gameController.hudManager.ShowMessageWindow (true, Utilities.GetTranslation ("HUD_MESSAGE/NO_ROD_REEL_LINE"));
			}

            if (fishingPlayer.isHandsCameraVisible == hide) {
				if (VRManager.IsVROn ()) {
					fishingPlayer.ufpsCameraCamera.cullingMask = Utilities.RemoveFromLayerMask (fishingPlayer.ufpsCameraCamera.cullingMask, "Weapon");
				} else {
					fishingPlayer.ufpsWeaponCamera.cullingMask = Utilities.RemoveFromLayerMask (fishingPlayer.ufpsWeaponCamera.cullingMask, "Weapon");
				}
			}
		} else {
            if (fishingPlayer.isHandsCameraVisible == hide) {
				if (VRManager.IsVROn ()) {
					fishingPlayer.ufpsCameraCamera.cullingMask = Utilities.AddToLayerMask (fishingPlayer.ufpsCameraCamera.cullingMask, "Weapon");
				} else {
					fishingPlayer.ufpsWeaponCamera.cullingMask = Utilities.AddToLayerMask (fishingPlayer.ufpsWeaponCamera.cullingMask, "Weapon");
				}
			}
		}
		fishingPlayer.isHandsCameraVisible = !hide;
	}

	public void HideHandsLayer (bool hide) {
		// Reel line stays on Weapon even when the rest of the hands go to TransparentFX.
		Utilities.SetLayerRecursively (this.gameObject, LayerMask.NameToLayer(hide ? "TransparentFX" : "Weapon"));
		Utilities.SetLayerRecursively (reelLineParent.gameObject, LayerMask.NameToLayer("Weapon"));
	}

	/// <summary>
	/// Moves the rope, float, float rope and weights to TransparentFX but keeps the bait on Weapon.
	/// </summary>
	public void ShowWatchFishRopes () {
		Utilities.SetLayerRecursively (currentRope.gameObject, "TransparentFX");
		if (bait) {
			bait.UpdateLayers ("Weapon", false);
		}
		for (int i = 0; i < floatWeights.Count; i++) {
			Utilities.SetLayerRecursively (floatWeights [i].gameObject, "TransparentFX");
		}
		if (fishingFloat) {
			Utilities.SetLayerRecursively (floatRope.gameObject, "TransparentFX");
			Utilities.SetLayerRecursively (fishingFloat.gameObject, "TransparentFX");
		}
	}

	public void ShowRopes (bool show) {
		Utilities.SetLayerRecursively (currentRope.gameObject, show ? "Weapon" : "TransparentFX");
		if (bait) {
			// On ice a shown bait uses the Bait layer instead of Weapon.
			bait.UpdateLayers (show ? (GameController.Instance.iceLevel ? "Bait" : "Weapon") : "TransparentFX", false);
		}
		if (fishingFloat) {
			Utilities.SetLayerRecursively (floatRope.gameObject, show ? "Weapon" : "TransparentFX");
			Utilities.SetLayerRecursively (fishingFloat.gameObject, show ? "Weapon" : "TransparentFX");
		}
	}

	[Button]
	public void HideRopes () {
		ShowRopes (false);
	}

	public void ShowRod () {
		if (fishingRod) {
			Utilities.SetLayerRecursively (fishingRod.gameObject, "Weapon");
			// On ice the ropes go to Default rather than Weapon.
			Utilities.SetLayerRecursively (currentRope.gameObject, fishingPlayer.gameController.iceLevel ? "Default" : "Weapon");
			Utilities.SetLayerRecursively (floatRope.gameObject, fishingPlayer.gameController.iceLevel ? "Default" : "Weapon");
			Utilities.SetLayerRecursively (reelLineParent.gameObject, "Weapon");
		}
	}

	public void HideRod () {
		if (fishingRod) {
			Utilities.SetLayerRecursively (fishingRod.gameObject, "TransparentFX");
			Utilities.SetLayerRecursively (currentRope.gameObject, "TransparentFX");
			Utilities.SetLayerRecursively (floatRope.gameObject, "TransparentFX");
			Utilities.SetLayerRecursively (reelLineParent.gameObject, "TransparentFX");
		}
	}

	public void ShowKnife () {
		knifeParent.gameObject.SetActive (true);
	}

	public void HideKnife () {
		knifeParent.gameObject.SetActive (false);
	}

	public void ShowFillet () {
		filletParent.gameObject.SetActive (true);
	}

	public void HideFillet () {
		filletParent.gameObject.SetActive (false);
	}

	public void ShowFlyLines (bool show) {
		fly2ReelLineParent.gameObject.SetActive (show);
	}

	/// <summary>
	/// Starts a fly cast with the left hand. In VR controller reeling the hand follows the
	/// controller's fly hand; otherwise it is tweened out and back. Strength 0..1 sets distance and
	/// time; for example, 0.5 moves it 0.65 along -x from flyArmStartPos over 0.65 s. On completion
	/// it returns after 1 s and, outside VR, calls Throw.
	/// </summary>
	public void CreateFlyArmJoint (float throwStrength) {
		leftArmReelParent.position = reel.handMountPosition.position;
		if (VRManager.Instance.IsVRReeling ()) {
			leftArmReelParent.transform.parent = VRControllersManager.Instance.GetVRController (VRControllersManager.Instance.GetSecondaryController()).flyHandTransform;
			leftArmReelParent.localPosition = Vector3.zero;
			leftArmReelParent.localEulerAngles = Vector3.zero;
		}
        ShowLeftArm ();
		updateLeftArmFly = !VRManager.Instance.IsVRReeling ();

		watchHandsPosition.parent.localEulerAngles = new Vector3 (-5, -10, -25);
		watchHandsPosition.parent.parent.localEulerAngles = new Vector3 (0, 10, 4);

		reel.spoolAudioObject.pitch = 1;
		// Spool audio plays at 40% of its configured item and sub-item volume while line pays out.
		reel.spoolAudioObject.volume = reel.spoolAudioObject.audioItem.Volume * reel.spoolAudioObject.subItem.Volume * 0.4f;
		reel.spoolAudioObject.Unpause ();
		reel.isReelingOut = true;

		if (!VRManager.Instance.IsVRReeling ()) {
			Vector3 target = flyArmStartPos.localPosition - Vector3.right * Mathf.Lerp (-0.2f, 1.5f, throwStrength);
			LTDescr desc = LeanTween.moveLocal (leftArmReelParent.gameObject, target, Mathf.Lerp (0.4f, 0.9f, throwStrength)).setOnUpdate (
				(Vector3 value) => {
					reel.isReelingOut = true;
				}
			).setOnComplete (
				() => {
					LeanTween.moveLocal (leftArmReelParent.gameObject, flyArmStartPos.localPosition, 0.5f).setEaseInOutElastic().setDelay(1f);
					if (!VRManager.IsVROn ()) {
						Throw (throwStrength);
					}
				}
			).setEaseInOutQuad ();
		}

		ShowFlyLines (true);
	}

	/// <summary>
	/// Puts the left hand on the reel. On ice it snaps there at once. A fly rig not yet following
	/// only turns following and input on. Otherwise the hand starts at the idle offset and moves at
	/// 0.6 units/s for 0.3 s. After that it starts following, unpauses boat floating and restores
	/// input and mouse look outside ice levels.
	/// </summary>
	public void CreateArmJoint () {
        if (fishingPlayer.gameController.iceLevel) {
            leftArmReelParent.gameObject.transform.position = reel.handMountPosition.position;
            ShowLeftArm ();
			updateLeftArmPos = true;
        } else if (isFlyRig && !updateLeftArmPos) {
			updateLeftArmPos = true;
			fishingPlayer.ufpsInput.AllowGameplayInput = true;
		} else {
			updateLeftArmFly = false;
            leftArmReelParent.position = reel.handMountPosition.position + leftArmIdleOffset;
			if (!VRManager.Instance.IsVRReeling ()) {
            	ShowLeftArm ();
			}
			ShowFlyLines (false);
            LeanTween.value (0, 1, 0.3f).setOnUpdate ((float var) =>
                    {
                        leftArmReelParent.position = Vector3.MoveTowards (leftArmReelParent.position, reel.handMountPosition.position, 0.6f * Time.deltaTime);
                    }
                ).setOnComplete (
                () => {
					updateLeftArmPos = true;
                    if (fishingPlayer.boatSimulator != null) {
                        fishingPlayer.boatSimulator.PauseFloating (false);
                    }
                    if (!fishingPlayer.gameController.iceLevel) {
                        fishingPlayer.ufpsInput.AllowGameplayInput = true;
                        fishingPlayer.BlockMouseLook (false, 2);
                        fishingPlayer.TurnOnSpring (true, -1);
                    }
                }
            );
        }
	}

	/// <summary>
	/// Stops the left hand following the reel. On ice it returns at once; elsewhere, outside VR, it
	/// is tweened away by (-0.7, -0.5, 0) over 0.9 s before snapping to its start position.
	/// </summary>
	public void DestroyArmJoint () {
		if (VRManager.IsVROn ()) {
			leftArmReelParent.transform.parent = leftArm.transform;
			leftArmReelParent.localEulerAngles = Vector3.zero;
		}
        if (fishingPlayer.gameController.iceLevel) {
            leftArmReelParent.localPosition = leftArmReelParentStartPos;
        } else {
			if (!VRManager.IsVROn ()) {
            	LeanTween.moveLocal (leftArmReelParent.gameObject, leftArmReelParent.localPosition + new Vector3 (-0.7f, -0.5f, 0), 0.9f).setOnComplete (
                () => {
                    leftArmReelParent.localPosition = leftArmReelParentStartPos;
                }
            );
			}
        }
		updateLeftArmPos = false;
		updateLeftArmFly = false;
		ShowFlyLines (false);
	}

	/// <summary>
	/// Same reset as DestroyArmJoint but with no tween.
	/// </summary>
	public void DestroyArmJointQuick () {
		if (VRManager.IsVROn ()) {
			leftArmReelParent.transform.parent = leftArm.transform;
			leftArmReelParent.localEulerAngles = Vector3.zero;
		}
        leftArmReelParent.localPosition = leftArmReelParentStartPos;
		updateLeftArmPos = false;
		updateLeftArmFly = false;
		ShowFlyLines (false);
	}

	/// <summary>
	/// Runs only while updateLeftArmPos is set. Without a fish on a fly rig, only VR controller
	/// reeling does anything: a grip within 0.3 of the nearest point on the visible reel line grabs
	/// it. While gripped, each new maximum distance from the grab point counts as reeling in for
	/// 0.2 s, and releasing holds that state for up to 1 s.
	/// </summary>
	public void UpdateReelArm () {
		if (updateLeftArmPos) {
			if (isFlyRig && !fishingPlayer.fish) {
				if (VRManager.Instance.IsVRReeling ()) {
					vrRopePullDelay -= Time.deltaTime;
					if (vrRopePullDelay < 0) {
						vrRopeIsReelingIn = false;
					}

					if (updateLeftArmFly) {
						if (UtilitiesInput.GetButtonUp ("VR_FLY_GRIP")) {
							UtilitiesInput.SetVibration (0, false, 0.1f, 0.1f);
							updateLeftArmFly = false;
							vrRopePullDelay = 1;
						}
						float dist = Vector3.Distance (VRControllersManager.Instance.GetVRController(VRControllersManager.Instance.GetSecondaryController()).flyHandTransform.position, vrRopeCatchPosition);
						if (dist > vrRopeMaxDistanceFromStart) {
							vrRopeMaxDistanceFromStart = dist;
							vrRopeIsReelingIn = true;
							vrRopePullDelay = 0.2f;
						}
					} else {
						if (UtilitiesInput.GetButtonDown ("VR_FLY_GRIP")) {
							Transform t = VRControllersManager.Instance.GetVRController(VRControllersManager.Instance.GetSecondaryController()).flyHandTransform;
							vrRopeCatchPosition = Utilities.NearestPointOnFiniteLine (reel.reelLineFinish.position, fishingRod.reelLineAttach.position, t.position);
							float dist = Vector3.Distance (t.position, vrRopeCatchPosition);
							if (dist < 0.3f && !updateLeftArmFly) {
								UtilitiesInput.SetVibration (0, false, 0.2f, 0.2f);
								vrRopeMaxDistanceFromStart = 0;
								updateLeftArmFly = true;
							}
						}
					}
				}
			} else {
				// Otherwise the hand is pinned to the reel handle each frame. On fly rigs it is
				// shifted by the parent-minus-offset vector, so leftArmReelParentOffset rather
				// than the parent lands on the handle.
				leftArmReelParent.transform.parent = leftArm.transform;
				leftArmReelParent.localEulerAngles = Vector3.zero;
				leftArmReelParent.position = reel.handMountPosition.position;
				if (isFlyRig) {
					leftArmReelParent.position += leftArmReelParent.position - leftArmReelParentOffset.position;
				}
			}
		}
	}

	/// <summary>
	/// With a fish and a tight line, a negative strength difference scales the user speed by
	/// Lerp(0.05, 1, 1 - clamp01(-diff)); diff -0.5 gives 0.525, and -1 or lower gives 0.05. Junk
	/// on a tight line scales by 1 - Lerp(0, 0.9, weight/10); weight 5 gives 0.55 and weight 10 or
	/// more gives 0.1. The current speed then moves at changeReelSpeedFactor per second.
	/// </summary>
	public void UpdateCurrentReelSpeed () {
		targetReelSpeed = currentUserReelSpeed;
		if (fishingPlayer.fish) {
			if (!fishingLine.isLoose) {
				float ff = 1;
				if (fishingPlayer.PlayerFishStrengthDiff < 0) {
					ff = Mathf.Lerp (0.05f, 1f, 1f - Mathf.Clamp01 (-fishingPlayer.PlayerFishStrengthDiff));
				}
				targetReelSpeed = currentUserReelSpeed * ff;
			}
		} else if (fishingPlayer.junk) {
			if (!fishingLine.isLoose) {
                targetReelSpeed *= 1 - Mathf.Lerp (0, 0.9f, fishingPlayer.junk.weight / 10f);
            }
        }
	    currentReelSpeed = Mathf.MoveTowards (currentReelSpeed, targetReelSpeed, Time.deltaTime * changeReelSpeedFactor);
	}

	/// <summary>
	/// Maps the 0..1 reel speed onto the ice or normal range; for example, 0.5 with the default
	/// normal range gives 1.75.
	/// </summary>
	public float GetCurrentReelRotationSpeed () {
		if (fishingPlayer.gameController.iceLevel) {
			return Mathf.Lerp (reelIceSpeed.x, reelIceSpeed.y, currentReelSpeed);
		}
		return Mathf.Lerp (reelSpeed.x, reelSpeed.y, currentReelSpeed);
	}

	/// <summary>
	/// Skipped when the minimum equipment is missing, leaving the previous value. The stored value
	/// is the mean of line, reel and rod durability; for example, 0.9, 0.6 and 0.3 give 0.6.
	/// </summary>
	public void CalculateEquipmentDurability () {
		if (equipmentManager && !equipmentManager.CheckMinimumRequiredEquipment ()) {
			return;
		}

		float overallDurability = 1;

		if (fishingLine.durability < overallDurability) {
			overallDurability = fishingLine.durability;
		}
		if (reel.durability < overallDurability) {
			overallDurability = reel.durability;
		}
		if (fishingRod.durability < overallDurability) {
			overallDurability = fishingRod.durability;
		}

		overallDurability = (fishingLine.durability + reel.durability + fishingRod.durability) / 3;

		equipmentDurability = overallDurability;
	}

	public float GetEquipmentDurability () {
		return equipmentDurability;
	}

	/// <summary>
	/// Jerking multiplies the value by 1.6.
	/// </summary>
	public float UpdateJerkFactor (float val) {
		if (fishingPlayer.isJerkOn) {
			return val * 1.6f;
		}
		return val;
	}

	/// <summary>
	/// Scales by up to 1.5 with hand sway; for example, |currentHandsLerp| 0.5 gives 1.25.
	/// </summary>
	public float UpdateHandsRotationFactor (float val) {
		return val * Mathf.Lerp (1, 1.5f, Mathf.Abs (currentHandsLerp));
	}

	/// <summary>
	/// Scales by 1 to 3 with the user reel speed; for example, 0.5 gives 2.
	/// </summary>
	public float UpdateReelSpeedFactor (float val) {
		return val * Mathf.Lerp (1, 3f, Mathf.Abs (currentUserReelSpeed));
	}

	/// <summary>
	/// materialId must index shirtMaterials; Awake passes 1 in ice levels and 0 otherwise.
	/// </summary>
	public void ChangeShirtMaterial (int materialId) {
		foreach (SkinnedMeshRenderer smr in shirtObjects) {
			smr.material = shirtMaterials [materialId];
		}
	}

	/// <summary>
	/// Returns the fake throw object to the rod tip, hidden and kinematic.
	/// </summary>
	public void ResetThrowFakeObject () {
        Utilities.SetLayerRecursively (throwFakeObject.gameObject, "TransparentFX");
        throwFakeObject.isKinematic = true;
        throwFakeObject.transform.position = fishingRod.rodEndPosition.position;
        throwFakeObject.gameObject.SetActive (false);
	}

	/// <summary>
	/// Runs only while the fake throw object is still non-kinematic, and ResetThrowFakeObject makes
	/// it kinematic, so the handling runs once per cast. Outside ice it closes the bail, brings the
	/// left hand to the reel after 0.7 s and signals the animator. Near casts already started the
	/// rod bend.
	/// </summary>
	public void ThrowObjectHitWater () {
        if (!throwFakeObject.isKinematic) {
            ResetThrowFakeObject ();
			fishingPlayer.gameController.junkManager.CheckJunkChance ();
			fishingPlayer.gameController.hudManager.UpdateControls ();
			if (!fishingPlayer.gameController.iceLevel) {
				CloseArch ();
				LeanTween.delayedCall (0.7f, CreateArmJoint);
				animator.SetBool ("BaitHitWater", true);
			}
			if (!isThrowingNear) {
				fishingRod.StartBend ();
			}
			FishingController.baitHitWaterTimer = 10;

			TutorialManager.Instance.ShowTutorial (TutorialManager.TutorialsId.REEL_01, 1.3f);

			if (isFlyRig) {
				TutorialManager.Instance.ShowTutorial (TutorialManager.TutorialsId.FLY_FISHING_02, 1.3f);
			}
        }
	}

	/// <summary>
	/// Reports the bait when it is the cast object, otherwise the float, which is the cast object
	/// whenever a float is rigged.
	/// </summary>
	public bool ThrowObjectOnWater () {
		if (bait == null) {
			return false;
		}
		if (throwObject == bait.gameObject) {
			return bait.isOnWater;
		}
		return fishingFloat.isOnWater;
	}

	public void ShakeHandsWhileReeling (bool shake) {
		if (VRManager.IsVROn ()) {
			return;
		}
		if (shake) {
			// The shake period shortens as reeling speeds up: speed 1 gives 0.2 s and speed 0
			// gives 0.6 s with the default range.
			leanShakeReeling.setTime (Mathf.Lerp (shakeReelingTime.x, shakeReelingTime.y, 1 - currentReelSpeed));
		}
		// A tween direction of 0 means it is paused, so resume and pause only run on an actual
		// state change.
		if (shake && leanShakeReeling.direction == 0) {
			leanShakeReeling.resume ();
		} else if (!shake && leanShakeReeling.direction != 0) {
			leanShakeReeling.pause ();
		}
	}

	/// <summary>
	/// Places the watch line at the target, pointing to the rod attach point (straight down on
	/// ice), and stretches its y scale to that distance.
	/// </summary>
	public void UpdateWatchFishLine (Transform target) {
		watchFishLine.transform.parent.position = target.position;
		if (GameController.Instance.iceLevel) {
			watchFishLine.transform.parent.eulerAngles = new Vector3 (-90, 0, 0);
		} else {
			watchFishLine.transform.parent.LookAt (fishingRod.rodMegaAttachPosition);
		}
		watchFishLine.transform.localScale = new Vector3(watchFishLine.transform.localScale.x, Vector3.Distance(watchFishLine.transform.position, fishingRod.rodMegaAttachPosition.position), watchFishLine.transform.localScale.z);
	}

	/// <summary>
	/// Without a bait, or with required bait equipment missing, it flags the rig, shows the no-hook
	/// message, hides the ropes and ends any ice session. Otherwise it clears the message and shows
	/// the ropes, except on ice.
	/// </summary>
	public void CheckHasHook () {
		Debug.Log ("CheckRequiredEquipment");
		hasRequiredEquipments = true;
		if (bait == null || !bait.CheckRequiredEquipment ()) {
			hasRequiredEquipments = false;
			Debug.Log ("CheckRequiredEquipment: NO HOOK");
			fishingPlayer.gameController.hudManager.ShowMessageWindow (true, Utilities.GetTranslation ("HUD_MESSAGE/NO_HOOK"));
			ShowRopes (false);
			if (fishingPlayer.currentState == FishingPlayer.PlayerState.ICE_FISHING) {
				fishingPlayer.fishingController.FinishIceFishing ();
			}
		} else {
			fishingPlayer.gameController.hudManager.ShowMessageWindow (false, string.Empty);
				ShowRopes (!GameController.Instance.iceLevel);
		}
	}

	/// <summary>
	/// Has no effect with a VR-held rod. A jerk raises the target by jerkBlendInc × forceFactor;
	/// the defaults give 1.75, clamped to 1, so the default is a full jerk. Release drops the
	/// target to 0 but holds the blend for 0.05 s.
	/// </summary>
	public void JerkPump (bool jerk, float forceFactor = 5) {
        if (VRManager.Instance.IsVRHoldRod ()) {
            return;
        }

		if (jerk) {
            targetJerkBlend = currentJerkBlend + jerkBlendInc * forceFactor;
        } else {
			targetJerkBlend = 0;
			jerkCanBeStopped = true;
			freezeJerkDownTimer = 0.05f;
		}

		targetJerkBlend = Mathf.Clamp01 (targetJerkBlend);

		fishingPlayer.isJerkOn = jerk;

		if (jerk) {
			spinningMethodController.SpinningStateEvent (SpinningMethodController.SpinningState.JERK);
		}
	}

	/// <summary>
	/// Raises the blend target by one increment, restores the previous target 0.1 s later, and
	/// blocks further small jerks for another 0.3 s. For example, from 0.2 the target goes to 0.55
	/// and then back to 0.2.
	/// </summary>
	public IEnumerator SmallJerk () {
		if (!isSmalllJerking) {
			float jerkBlendCache = currentJerkBlend;
			targetJerkBlend = currentJerkBlend + jerkBlendInc;
			targetJerkBlend = Mathf.Clamp01 (targetJerkBlend);
			isSmalllJerking = true;
			yield return new WaitForSeconds (0.1f);
			targetJerkBlend = jerkBlendCache;
			yield return new WaitForSeconds (0.3f);
			isSmalllJerking = false;
		}
	}
	
	/// <summary>
	/// Holds a full jerk at its current blend instead of letting it reach 1, but only while
	/// jerkCanBeStopped is set.
	/// </summary>
	public void StopFullJerk () {
		if (targetJerkBlend >= 1 && jerkCanBeStopped) {
			targetJerkBlend = currentJerkBlend;
			Debug.Log ("StopFullJerk");
		}
	}

	public void ResetJerkBlend () {
		currentJerkBlend = targetJerkBlend = 0;
		animator.SetFloat ("JerkBlend", currentJerkBlend);
	}

	/// <summary>
	/// While the freeze timer runs, a lowering target is held. A rising blend with a load on a
	/// tight line gets a jerk speed of Lerp(1.5, 12) by fish strength or junk weight × 0.1. The
	/// rise rate is divided by that speed, so speed 12 rises 12 times slower. With drag set, the
	/// pump adds line tension and pulls the fish.
	/// </summary>
	public void UpdateJerkBlend () {
		if (freezeJerkDownTimer > 0) {
			freezeJerkDownTimer -= Time.deltaTime;
			if (targetJerkBlend < currentJerkBlend) {
				return;
			}
		}
		float targetJerkSpeed = 1;
		if (targetJerkBlend > currentJerkBlend && fishingPlayer.IsSomethingOnBait () && !fishingLine.isLoose) {
			targetJerkSpeed = Mathf.Lerp(1.5f, 12f, fishingPlayer.fish ? fishingPlayer.fish.GetCurrentStrengthFactor() : fishingPlayer.junk.weight * 0.1f);
			if (reel.GetDragForce () > 0) {
				fishingLine.pumpTension += 0.65f * reel.GetDragForce () * Time.deltaTime;
				if (fishingPlayer.fish) {
					StartCoroutine (fishingPlayer.fish.PullForce (pullForceJerk * Time.deltaTime));
				}
			}
		}
		currentJerkSpeed = Mathf.MoveTowards(currentJerkSpeed, targetJerkSpeed, 20f * Time.deltaTime);
		currentJerkBlend = Mathf.MoveTowards (currentJerkBlend, targetJerkBlend, (targetJerkBlend > currentJerkBlend ? jerkBlendSpeed.x / currentJerkSpeed : jerkBlendSpeed.y) * Time.deltaTime);
		// Animator gets half the curved blend, 0..0.5; fly rigs invert it to 1..0.5.
		float targetJerkBlendCurved = jerkBendCurve.Evaluate (currentJerkBlend) * 0.5f;
		if (isFlyRig) {
			targetJerkBlendCurved = 1 - targetJerkBlendCurved;
		}
		animator.SetFloat ("JerkBlend", targetJerkBlendCurved);
	}

	public void ThrowExplosive () {
		// Only starts from the Idle animator state, so repeated presses mid-animation are ignored.
		if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("Idle"))
			return;

		InitExplosive ();

		fishingPlayer.isThrowingExplosive = true;
		animator.SetBool ("ThrowExplosive", true);
	}

	public void ThrowExplosiveEvent () {
		currentExplosive.Throw ();
		// Throw direction is camera forward plus the vertical throw offset plus 10% of player
		// velocity, then turned by the horizontal offset in degrees about world up. Force is the
		// base throw strength plus 300 × player strength.
		Vector3 dir = fishingPlayer.ufpsWeaponCamera.transform.forward + new Vector3 (0, fishingPlayer.fishingController.throwExplosiveVector.y, 0) + fishingPlayer.ufpsController.Velocity * 0.1f;
		dir = Quaternion.AngleAxis (fishingPlayer.fishingController.throwExplosiveVector.x, Vector3.up) * dir;
		currentExplosive.rigidbody.AddForce (dir * (fishingPlayer.fishingController.throwStrengthExplosive + 300.0f * fishingPlayer.GetCurrentStrength()));
		currentExplosive.rigidbody.AddRelativeTorque (new Vector3 (-20, 0, 0));
		Debug.DrawLine (currentExplosive.transform.position, currentExplosive.transform.position + dir * 10, Color.black, 10f);
		Debug.DrawLine (currentExplosive.transform.position, currentExplosive.transform.position + fishingPlayer.ufpsWeaponCamera.transform.forward * 10, Color.white, 10f);
		currentExplosive.transform.parent = null;
		Utilities.SetLayerRecursively (currentExplosive.gameObject, "Default");
		// Once thrown, the explosive is unparented and no longer referenced by the hands.
		currentExplosive = null;
		animator.SetBool ("ThrowExplosive", false);
	}

	public void InitExplosive () {
		currentExplosive = Instantiate (explosivePrefab) as Explosive;
		currentExplosive.transform.parent = explosiveParent;
		currentExplosive.transform.localPosition = Vector3.zero;
		currentExplosive.transform.localRotation = Quaternion.identity;

		Utilities.SetLayerRecursively (currentExplosive.gameObject, "Weapon");
	}

	public void RemovePinEvent () {
		currentExplosive.RemovePin ();
	}

	/// <summary>
	/// Only from the Idle state and with a boilie selected. In VR ground-bait mode the boilie sits
	/// in the controller hand and only the controls refresh. Otherwise the animation plays with
	/// input and mouse look blocked, and the throwing flag clears after 2.5 s.
	/// </summary>
	public void ThrowBoilie () {
		if (!animator.GetCurrentAnimatorStateInfo (0).IsName ("Idle")) {
			return;
		}

		if (boiliePrefab == null) {
			Debug.LogError ("ThrowBoilie boiliePrefab == null");
			return;
		}

		InitBoilie ();

        if (VRManager.Instance.IsVRGroundBait ()) {
            HUDManager.Instance.UpdateControlsVR ();
        } else {
            fishingPlayer.isThrowingExplosive = true;
            animator.SetBool ("ThrowBoilie", true);
            fishingPlayer.ufpsInput.AllowGameplayInput = false;
            fishingPlayer.BlockMouseLook (true, 4);
            LeanTween.delayedCall (2.5f, () => 
                {
                    fishingPlayer.isThrowingExplosive = false;
                }
            );
        }
	}

	public void ThrowBoilieEvent () {
		if (currentBoilie == null) {
			Debug.LogError ("ThrowBoilieEvent currentBoilie == null");
			return;
		}

		currentBoilie.Throw ();
        if (VRManager.Instance.IsVRGroundBait ()) {
            // VR throws use the controller's local velocity, rotated into world space by the
            // player's rotation and scaled by 180, plus its angular velocity.
            currentBoilie.rigidbody.AddForce (fishingPlayer.transform.rotation * OVRInput.GetLocalControllerVelocity (VRControllersManager.Instance.GetSecondaryController()) * 180f);
            currentBoilie.rigidbody.angularVelocity = OVRInput.GetLocalControllerAngularVelocity (VRControllersManager.Instance.GetSecondaryController());
        } else {
            // VR without controllers aims with the player's forward vector; otherwise the weapon
            // camera is used, with the same offsets and force as explosives.
            Vector3 dir = (VRManager.IsVROn () && !VRManager.Instance.IsControllersInput ()) ? fishingPlayer.GetForwardVector () : fishingPlayer.ufpsWeaponCamera.transform.forward;
            dir += new Vector3 (0, fishingPlayer.fishingController.throwExplosiveVector.y, 0) + fishingPlayer.ufpsController.Velocity * 0.1f;
            dir = Quaternion.AngleAxis (fishingPlayer.fishingController.throwExplosiveVector.x, Vector3.up) * dir;
            currentBoilie.rigidbody.AddForce (dir * (fishingPlayer.fishingController.throwStrengthExplosive + 300.0f * fishingPlayer.GetCurrentStrength()));
            currentBoilie.rigidbody.AddRelativeTorque (new Vector3 (-20, 0, 0));
            Debug.DrawLine (currentBoilie.transform.position, currentBoilie.transform.position + dir * 10, Color.black, 10f);
            Debug.DrawLine (currentBoilie.transform.position, currentBoilie.transform.position + fishingPlayer.ufpsWeaponCamera.transform.forward * 10, Color.white, 10f);
        }
		currentBoilie.transform.parent = null;
		Utilities.SetLayerRecursively (currentBoilie.gameObject, "Boilie");
		currentBoilie = null;
		HUDManager.Instance.UpdateControlsVR ();
		animator.SetBool ("ThrowBoilie", false);
	}

	public void ThrowBoilieSound () {
		AudioController.Play ("Boilie_Throw_01");
	}

	/// <summary>
	/// Restores input and mouse look blocked by ThrowBoilie.
	/// </summary>
	public void ThrowBoilieFinishEvent () {
		fishingPlayer.ufpsInput.AllowGameplayInput = true;
		fishingPlayer.BlockMouseLook (false, 4);
	}

	public void InitBoilie () {
		currentBoilie = Instantiate (boiliePrefab) as Boilie;
        if (VRManager.Instance.IsVRGroundBait ()) {
            currentBoilie.transform.parent = VRControllersManager.Instance.GetVRController (VRControllersManager.Instance.GetSecondaryController()).throwObjectTransform;
        } else {
            currentBoilie.transform.parent = boilieParent;
        }
		currentBoilie.transform.localPosition = Vector3.zero;
		currentBoilie.transform.localRotation = Quaternion.identity;

		Utilities.SetLayerRecursively (currentBoilie.gameObject, "Weapon");
	}

	/// <summary>
	/// Drops a 0.75-scale boilie 0.15 above the current hole centre with no animation. The boilie
	/// has no parent, so its local position is a world position. The throwing flag clears after 1.5
	/// s.
	/// </summary>
	public void ThrowBoilieIce () {
		if (boiliePrefab == null) {
			Debug.LogError ("ThrowBoilieIce boiliePrefab == null");
			return;
		}

		fishingPlayer.isThrowingExplosive = true;

		currentBoilie = Instantiate (boiliePrefab) as Boilie;

		currentBoilie.transform.localPosition = fishingPlayer.drillingController.currentHole.holeCenter.position + Vector3.up * 0.15f;
		currentBoilie.transform.localRotation = Quaternion.identity;
		currentBoilie.transform.localScale = Vector3.one * 0.75f;
		currentBoilie.Throw ();
		currentBoilie.canHitWater = true;
		Utilities.SetLayerRecursively (currentBoilie.gameObject, "Boilie");
		currentBoilie = null;

		LeanTween.delayedCall (1.5f, () =>
			{
				fishingPlayer.isThrowingExplosive = false;
			}
		);
	}

	/// <summary>
	/// Shows the drink prop and plays the opening sound, then starts the drink animation after 0.5
	/// s.
	/// </summary>
	public IEnumerator Drink () {
		drinkParent.gameObject.SetActive (true);
		fishingPlayer.isDrinking = true;
		AudioController.Play ("Drink_Open_01", fishingPlayer.transform);
		yield return new WaitForSeconds (0.5f);
		animator.SetBool ("Drink", true);
	}

	public void DrinkStartEvent () {
				audioDrinking = AudioController.Play ("Drink_01", fishingPlayer.transform);
				animator.SetBool ("Drink", false);
	}

	public void DrinkFinishEvent () {
		if (audioDrinking) {
			audioDrinking.Stop ();
		}
		audioDrinking = null;
		// Sigh plays 0.5 s later; the delayed call is tied to this object.
		LeanTween.delayedCall (gameObject, 0.5f, () =>
			{
				AudioController.Play ("Drink_Sigh_01", fishingPlayer.transform);
			}
		);
	}

	public void Eat () {
		foodParent.gameObject.SetActive (true);
		fishingPlayer.isEating = true;
		animator.SetBool ("Eat", true);
	}

	public void EatStartEvent () {
		audioEating = AudioController.Play ("Eat_02", fishingPlayer.transform);
		animator.SetBool ("Eat", false);
	}

	public void EatFinishEvent () {
		if (audioEating) {
			audioEating.Stop ();
		}
		audioEating = null;
	}

	/// <summary>
	/// Switches the player into the attractor state and shows the attractor in the left hand.
	/// </summary>
	public void ShowAttractor () {
		fishingPlayer.ChangeState (FishingPlayer.PlayerState.ATTRACTOR);
		ShowAttractorObject ();
		animator.SetBool ("Attractor", true);
	}

	public void HideAttractor () {
		fishingPlayer.ChangeState (FishingPlayer.PlayerState.NORMAL);
		animator.SetBool ("Attractor", false);
		attractor.HideAttractor ();
	}

	public void ShowAttractorObject () {
		ShowLeftArm ();
		attractorParent.gameObject.SetActive (true);
	}

	/// <summary>
	/// Puts the rod back in the hands and re-applies the reel-dependent orientation, as in
	/// ChangeReel. It also returns the normal rope and reel line to the hands and regenerates the
	/// rope.
	/// </summary>
	public void TakeRod () {
		fishingRod.transform.parent = fishingRodMountPosition;
		if (fishingRod.fishingHands.reel.reelType == FishingReel.ReelType.LINE_COUNTER) {
			fishingRod.transform.localEulerAngles = new Vector3 (0, 180, 0);
			if (fishingRod.handMultiMountPosition) {
				fishingRod.transform.localPosition = - fishingRod.handMultiMountPosition.localPosition;
			}
		} else {
			fishingRod.transform.localEulerAngles = Vector3.zero;
			fishingRod.transform.localPosition = -fishingRod.handMountPosition.localPosition;
		}

		fishingRod.fishingHands.normalRope.transform.parent = fishingRod.fishingHands.transform;
		fishingRod.fishingHands.normalRope.transform.localScale = Vector3.one;

		fishingRod.fishingHands.reelLineParent.transform.parent = fishingRod.fishingHands.transform;

		currentRope.regenerateRope (true);
	}

	[Header("Test Equipment")]
	public FishingRod testSpinningRod;
	public FishingReel testSpinningReel;
	public FishingLine testSpinningLine;
	public Bait testSpinningBait;

	[Space (10)]
	public FishingRod testFlyRod;
	public FishingReel testFlyReel;
	public FishingLine testFlyLine;
	public Bait testFlyBait;

	[Space (10)]
	public FishingFloat testFloat;
	public Bait testHook;
	public Feeder testFeeder;
	public RodStand testRodStand;

	[Space (10)]
	public FishingRod testMarlinRod;
	public FishingReel testMarlinReel;
	public FishingLine testMarlinLine;
	public Bait testMarlinBait;

	[Space (10)]
	public FishingRod testMarlinBigRod;
	public FishingReel testMarlinBigReel;
	public FishingLine testMarlinBigLine;

	/// <summary>
	/// Editor-only shortcut that swaps the fallback prefabs; nothing is rebuilt until a Change
	/// method runs. The float and feeder fallbacks are only used when no equipment manager exists.
	/// </summary>
	[Button]
	public void SpinningSet () {
		fishingRodPrefab = testSpinningRod;
		reelPrefab = testSpinningReel;
		fishingLinePrefab = testSpinningLine;
		baitPrefab = testSpinningBait;
		fishingFloatPrefab = null;
		feederPrefab = null;
	}

	[Button]
	public void FloatSet () {
		fishingRodPrefab = testSpinningRod;
		reelPrefab = testSpinningReel;
		fishingLinePrefab = testSpinningLine;
		baitPrefab = testHook;
		fishingFloatPrefab = testFloat;
		feederPrefab = null;
	}

	[Button]
	public void FeederSet () {
		fishingRodPrefab = testSpinningRod;
		reelPrefab = testSpinningReel;
		fishingLinePrefab = testSpinningLine;
		baitPrefab = testHook;
		fishingFloatPrefab = null;
		feederPrefab = testFeeder;
		rodStandPrefab = testRodStand;
	}

	[Button]
	public void FlySet () {
		fishingRodPrefab = testFlyRod;
		reelPrefab = testFlyReel;
		fishingLinePrefab = testFlyLine;
		baitPrefab = testFlyBait;
		fishingFloatPrefab = null;
		feederPrefab = null;
	}

	[Button]
	public void MarlinSet () {
		fishingRodPrefab = testMarlinRod;
		reelPrefab = testMarlinReel;
		fishingLinePrefab = testMarlinLine;
		baitPrefab = testMarlinBait;
		fishingFloatPrefab = null;
		feederPrefab = null;
	}

	[Button]
	public void MarlinBigSet () {
		fishingRodPrefab = testMarlinBigRod;
		reelPrefab = testMarlinBigReel;
		fishingLinePrefab = testMarlinBigLine;
		baitPrefab = testMarlinBait;
		fishingFloatPrefab = null;
		feederPrefab = null;
	}
}
