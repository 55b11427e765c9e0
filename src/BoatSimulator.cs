/*
 * Drives a fishing boat or kayak through three states: idle at the shore, player aboard and
 * fishing, and player driving. Awake wires up the rigidbody, audio and visual hierarchy, then sets
 * the idle state. Initialize must run afterwards, because Update, LateUpdate and OnCollisionEnter
 * do nothing until it sets initialized. Each frame, Update turns input into rigidbody forces and
 * per-frame key flags, which LateUpdate and UpdateEngineSound then read. LateUpdate and
 * UpdateBoatFloating add visual sway and bobbing on child transforms while the root stays level at
 * a fixed height. Audio, wake effects and the rod stand all follow engineForce, keepMovingForward
 * and those key flags.
 */
using System;
using System.Collections.Generic;
using UltimateWater;
using UnityEngine;
using UnityEngine.Rendering;

public class BoatSimulator : MonoBehaviour
{
	[BitStrap.ReadOnly]
	public BoatSimulator.BoatState currentState;

	public Transform enterPosition;
    public Transform enterPositionVR;
    public Transform exitPosition;
	public Transform startPosition;
	public Transform returnPosition;
	public Transform fishingPosition;


	[Space(10f)]
	public BoatGauge gaugeSpeed;

	public BoatGauge gaugeFuel;
	public BoatGauge gaugeDirection;

	[Space(10f)]
	public Transform watchFishPosition;
	public Transform watchPlayerPosition;
	public bool watchFishOnSide;

	public RodStand rodStand;

	public bool permanentRodStand;

	[Space(10f)]
	public BoatInteractive interactiveEnter;

	public BoatInteractive interactiveExit;
	public BoatInteractive interactiveDriveStart;
	public BoatInteractive interactiveDriveStop;

	[BitStrap.ReadOnly]
	public WaterVolumeSubtract waterVolumeSubstract;

	public Transform fishScareCollider;

	[Space(10f)]
	public GameObject modelParent;

	public GameObject paddles;
	public GameObject propeller;
	public GameObject steeringWheel;
	public List<GameObject> turnOffWhileDriving = new List<GameObject>();
	public List<GameObject> turnOffWhileKeepMoving = new List<GameObject>();
	public float netSitDownHeight = -1f;
	public float propellerSpeed = 100f;
	public float wheelRotationSpeed = 10f;
	[BitStrap.ReadOnly]
	public float currentWheelRotation;
	[BitStrap.ReadOnly]
	public float currentWheelFactor;
	public float maxWheelRotationF = 180f;

	[Space(10f)]
	public Transform forcePosition;
	public Vector3 rotateVector = Vector3.zero;
	public float forwardForce = 500f;
	public float backwardForce = 500f;
	public float turnForce = 100f;
	public float trollingForceMultiplier = 0.5f;
	public float minFishTrollingSpeed = 2.5f;

	/// <summary>
	/// x is the linear drag and y the angular drag applied when the throttle is not held.
	/// </summary>
	public Vector2 dragIdle = Vector2.one;

	/// <summary>
	/// x is the linear drag and y the angular drag applied while the forward throttle is held.
	/// </summary>
	public Vector2 dragEngine = Vector2.one;

	[Space(10f)]
	public string engineSound = string.Empty;

	public string waterSound = string.Empty;
	public string collisionDefaultSound = string.Empty;
	public string collisionTerrainSound = string.Empty;
	public string engineIdleSound = string.Empty;
	public string engineStartSound = string.Empty;
	public string engineStopSound = string.Empty;
	/// <summary>
	/// The volume, pitch and water-volume pairs are lerped from x at zero engineForce to y at full
	/// engineForce.
	/// </summary>
	public Vector2 engineVolume = new Vector2(0f, 1f);
	public Vector2 enginePitch = new Vector2(0.5f, 1.1f);
	public Vector2 waterVolume = new Vector2(0f, 1f);
	public float trollingEngineSoundVolume = 0.5f;
	public float engineForceSpeed = 0.1f;
	[BitStrap.ReadOnly]
	public float collisionSoundTimer;

	[HideInInspector]
	public FishingPlayer fishingPlayer;

	[Space(10f)]
	public bool changePlayerParent = true;
	public bool freezeRotation = true;
	public float kayakSitHeight = 1.3f;

    public List<ParticleEmitter> waterEmitters = new List<ParticleEmitter>();
	public List<GameObject> waterEffects = new List<GameObject>();
	[HideInInspector]
	public List<ParticleSystem> waterSplashEffects = new List<ParticleSystem>();
	public List<GameObject> waterSplashEffectsPos = new List<GameObject>();
	private float waterSplashTimer = 5f;
	private float waterSplashSmallTimer = 2f;
	public float wakeEffectSpeed = 1f;
	public float blurFactor = 1f;
	public float speedFxThreshold = 30f;
	public bool showCameraDrops = true;
	public float vrBoatWheelPow = 2f;

	[HideInInspector]
	public Rigidbody myRigidbody;

	[Header("Waves")]
	public bool pauseFloating;
	public Transform engineParent;
	public float engineParentMaxRotationX = 2f;
	/// <summary>
	/// Last engine tilt written by LateUpdate, kept in signed degrees so it can be clamped to
	/// negative limits.
	/// </summary>
	private Vector3 engineParentPrevRotation = Vector3.zero;
	public Vector2 engineParentMaxRotationZ = new Vector2(5f, 5f);
	public Vector3 engineParentRotationSpeed = Vector3.one;

	/// <summary>
	/// floatingCurrent walks toward floatingTarget at floatingSpeed on x and z; each target
	/// alternates sign, so the centre parent rocks back and forth.
	/// </summary>
	private Vector3 floatingCurrent = Vector3.zero;
	private Vector3 floatingTarget = Vector3.one;
	public float floatingTargetMultiplier = 1f;
	private Vector3 floatingPrevTarget = Vector3.zero;
	private Vector3 floatingSpeed = Vector3.one;
	public float floatingSpeedMultiplier = 2f;
	public AnimationCurve floatingLerpCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	public Transform centerParent;
	public AnimationCurve rotateLerpCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	[Space(10f)]
	public Transform objectsParent;

	[BitStrap.ReadOnly]
	public FishPartAnim animPosY;
	public float animPosYMaxMultiplier = 1f;
	public Vector2 animPosYDuration = new Vector2(0.3f, 2f);
	[Space(10f)]
	public float centerParentMoveYMax = 0.5f;
	public float centerParentRotXMax = 2f;
	public float centerParentRotXSpeed = 7f;
	public float centerParentRotZMax = 1f;
	public float centerParentRotZSpeed = 8f;
	[Header("Player")]
	public Vector2 playerForwardMoveMax = new Vector2(-0.3f, 0.1f);
	public Vector2 playerForwardMoveSpeed = new Vector2(1f, 1f);
	public float playerSideRotateMax = 15f;
	public float playerSideRotateSpeed = 1f;
	public float playerDownRotateMax = 15f;
	public Vector3 playerCurrentMove = Vector3.zero;
	public Vector3 playerCurrentRotation = Vector3.zero;

	[HideInInspector]
	public AudioObject engineAudioObject;
	[HideInInspector]
	public AudioObject engineIdleAudioObject;
	[HideInInspector]
	public AudioObject waterAudioObject;

	[BitStrap.ReadOnly]
	public float engineForce;
	[BitStrap.ReadOnly]
	public bool keepMovingForward;
	public List<GameObject> allMovingPlatforms = new List<GameObject>();
	public bool isKayak;

	[BitStrap.ReadOnly]
	public bool initialized;

	private void Awake()
	{
		if (FisheryEditor.Instance)
		{
			foreach (GameObject fx in waterEffects)
			{
				fx.SetActive(false);
			}
			if (fishScareCollider)
				fishScareCollider.gameObject.SetActive(false);

			Collider[] allColliders = GetComponents<Collider>();
			foreach (Collider col in allColliders)
			{
				col.isTrigger = true;
			}
			Collider[] allChildColliders = GetComponentsInChildren<Collider>();
			foreach (Collider col in allChildColliders)
			{
				col.gameObject.SetActive(false);
				col.gameObject.SetActive(true);
				col.enabled = false;
			}
		}


		if (FisheryEditor.Instance)
			return;

		// Must be cached before ChangeState below, because StopBoat and the kinematic switch both
		// use it.
		myRigidbody = GetComponent<Rigidbody>();

		if (VRManager.IsVROn() && enterPositionVR)
		{
			enterPosition.position = enterPositionVR.position;
			enterPosition.rotation = enterPositionVR.rotation;
		}

		// Nests objectsParent under engineParent under centerParent, so the floating rotation of
		// centerParent also carries the engine tilt and every attached object. It then lowers
		// centerParent by half the vertical range; with centerParentMoveYMax 0.5 that is 0.25.
		if (centerParent)
		{
			objectsParent.SetParent(engineParent);
			engineParent.SetParent(centerParent);
			centerParent.localPosition = centerParent.localPosition - new Vector3(0f, centerParentMoveYMax * 0.5f, 0f);
			animPosY = centerParent.GetComponent<FishPartAnim>();
			if (animPosY)
			{
				animPosY.unscaledTime = false;
			}
		}

		// The engine loop is not attached to the boat transform, unlike the idle and water loops.
		// The idle and water loops are paused straight away and only resumed by
		// PlayEngineStartSound or UpdateEngineSound.
		engineAudioObject = AudioController.Play(engineSound);
		if (!isKayak && engineAudioObject == null)
			Debug.LogError("engineAudioObject == null");

		engineIdleAudioObject = AudioController.Play(engineIdleSound, transform);
		if (engineIdleAudioObject)
		{
			engineIdleAudioObject.Pause();
		}
		waterAudioObject = AudioController.Play(waterSound, transform);
		if (waterAudioObject != null)
		{
			waterAudioObject.Pause();
		}

		// With started false, this sets engine and water volume to 0, so the unpaused engine loop
		// is silent until the boat is driven.
		UpdateEngineSound(false);

		if (fishScareCollider)
		{
			// Unparented so the boat hierarchy does not move or scale it; Update copies the boat
			// position and rotation onto it every frame.
			fishScareCollider.parent = null;
			fishScareCollider.gameObject.SetActive(true);
			Utilities.SetLayerRecursively(fishScareCollider.gameObject, "Boat");
		}

		RefreshRodStands();

		ChangeState(BoatSimulator.BoatState.IDLE);
	}

	private void Start()
	{
	}

	public void Initialize()
	{
		if (FisheryEditor.Instance)
			return;

		// Detaches startPosition at the boat's current pose so it becomes a fixed world anchor.
		// EnterBoat(false) returns the boat there, and LateUpdate pins the boat height to it.
		if (startPosition.parent != null)
		{
			startPosition.parent = null;
			startPosition.localScale = Vector3.one;
			startPosition.position = transform.position;
			startPosition.eulerAngles = transform.eulerAngles;
		}

		fishingPlayer = GameController.Instance.fishingPlayer;

		if (!GameController.Instance.iceLevel)
		{
			// Assigned once now and again after 3 seconds through a delayed call.
			InitializeWaterSubstract();
			LeanTween.delayedCall(3f, new Action(() =>
			{
				InitializeWaterSubstract();
			}));
		}

        // Creates one large splash particle system for each marker and stores it in
        // waterSplashEffects, which SplashWater plays.
        for (int i = 0; i < waterSplashEffectsPos.Count; i++)
        {
            ParticleSystem prefab = Instantiate(GameController.Instance.waterEffectsManager.GetSplashParticlePrefab(WaterEffectsManager.SplashSize.LARGE));
			prefab.transform.parent = waterSplashEffectsPos[i].transform;
			prefab.transform.localPosition = Vector3.zero;
			prefab.transform.localEulerAngles = Vector3.zero;
			waterSplashEffects.Add(prefab);
		}

		initialized = true;
	}

	private void OnCollisionEnter(Collision col)
	{
		if (FisheryEditor.Instance || !initialized)
			return;

		if (currentState == BoatState.PLAYER_DRIVING)
		{
			// Collision sounds play only while driving, at most once per second, and only against
			// objects on the Default or Terrain layer.
			if (collisionSoundTimer <= 0f)
			{
				if (col.gameObject.layer == LayerMask.NameToLayer("Default") || col.gameObject.layer == LayerMask.NameToLayer("Terrain"))
				{
					string collisionSoundName = string.Empty;

					CollisionSound collisionSound = col.gameObject.GetComponent<CollisionSound>();
					// Sound choice in order: a CollisionSound component on the hit object, then
					// the TERRAIN tag, then the default sound.
					if (collisionSound)
					{
						collisionSoundName = collisionSound.GetSound();
					}
					else if (MultiTagsHelperMethods.HasTag(col.gameObject, "TERRAIN"))
					{
						collisionSoundName = collisionTerrainSound;
					}
					else
					{
						collisionSoundName = collisionDefaultSound;
					}
	
					// Volume grows with speed: at currentSpeedFx 0.2 the sound plays at volume 1.
					float volume = this.currentSpeedFx * 5f;
					Debug.Log("collisionSoundName: " + collisionSoundName + " col: " + col.gameObject.name + " volume: " + volume);

					AudioController.Play(collisionSoundName, transform, volume);
					collisionSoundTimer = 1f;
				}
			}
		}
	}

	public void InitializeWaterSubstract()
	{
		waterVolumeSubstract = GetComponentInChildren<WaterVolumeSubtract>(true);
		if (waterVolumeSubstract)
		{
			// Deactivates the object and clears the assignment, then reactivates it and assigns
			// the current level water, so the subtract volume is registered again from scratch.
			waterVolumeSubstract.gameObject.SetActive(false);
			waterVolumeSubstract.AssignTo(null);
			waterVolumeSubstract.gameObject.SetActive(true);
			waterVolumeSubstract.enabled = true;
			waterVolumeSubstract.AssignTo(GameController.Instance.water);

			// Only boats with a propeller move the subtract volume to the TransparentFX layer.
			if (propeller != null)
			{
				Utilities.SetLayerRecursively(waterVolumeSubstract.gameObject, "TransparentFX");
			}
		}
		if (waterVolumeSubstract == null)
		{
			Utilities.LogError("InitializeWaterSubstract() waterVolumeSubstract == null", "white");
		}
		if (GameController.Instance.water == null)
		{
			Utilities.LogError("InitializeWaterSubstract() GameController.Instance.water", "white");
		}
	}

	/// <summary>
	/// Returns the engine and centre tilt, the player sway and the per-frame key flags to neutral,
	/// so a new state never inherits motion from the previous one.
	/// </summary>
	public void ResetRotations()
	{
		engineParent.localEulerAngles = Vector3.zero;
		centerParent.localEulerAngles = Vector3.zero;
		engineParentPrevRotation = Vector3.zero;

		playerCurrentMove = Vector3.zero;
		playerCurrentRotation = Vector3.zero;

		keyPressedW = false;
		keyPressedS = false;
		keyPressedA = false;
		keyPressedD = false;
	}

	public void ChangeState(BoatSimulator.BoatState newState)
	{
		// Every state change starts with the boat at rest and its visual tilt cleared.
		StopBoat();
		ResetRotations();

		// The enter prompt can be used only while idle. The exit prompt is visible in both aboard
		// states, but its collider is enabled only while fishing. Driving can only be started from
		// the fishing state.
		interactiveEnter.GetComponent<Collider>().enabled = (newState == BoatSimulator.BoatState.IDLE);
		interactiveEnter.GetComponent<BoatInteractive>().canInteract = (newState == BoatSimulator.BoatState.IDLE);

		if (interactiveExit)
		{
			interactiveExit.gameObject.SetActive((newState != BoatSimulator.BoatState.IDLE));
			interactiveExit.GetComponent<Collider>().enabled = (newState == BoatSimulator.BoatState.PLAYER_FISHING);
		}

		interactiveDriveStart.GetComponent<Collider>().enabled = (newState == BoatSimulator.BoatState.PLAYER_FISHING);

		keepMovingForward = false;
		if (VRManager.Instance)
		{
			// If the throttle is still held as the state changes to fishing on a motor boat, the
			// boat goes on trolling instead of stopping. When there is no VRManager instance,
			// trolling never starts.
			if ((VRManager.Instance.IsControllersInput() && UtilitiesInput.GetButton("VR_BOAT_THROTTLE_UP")) || (!VRManager.Instance.IsControllersInput() && UtilitiesInput.moveAxis.y > 0.3f))
			{
				if (newState == BoatSimulator.BoatState.PLAYER_FISHING && !isKayak)
				{
					keepMovingForward = true;
				}
			}
		}

		foreach (GameObject go in turnOffWhileDriving)
		{
			go.SetActive(newState != BoatSimulator.BoatState.PLAYER_DRIVING);
		}

		if ( keepMovingForward )
		{
			foreach (GameObject go in turnOffWhileKeepMoving)
			{
				go.SetActive(false);
			}
		}

		// Wake alpha is set to 0.65 when trolling and to 0 for idle or fishing. On entering the
		// driving state it is left unchanged, and Update then fades it with the throttle.
		foreach (GameObject go in waterEffects)
		{
			Color color = go.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
			if (keepMovingForward)
			{
				color.a = 0.65f;
			}
			else if (newState != BoatSimulator.BoatState.PLAYER_DRIVING)
			{
				color.a = 0f;
			}
			go.GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
		}

		// Physics moves the boat only while driving; in every other state the rigidbody is
		// kinematic. Trolling turns it back to non-kinematic from Update.
		if (newState == BoatSimulator.BoatState.PLAYER_DRIVING)
		{
			myRigidbody.isKinematic = false;

			if (fishingPlayer)
			{
				fishingPlayer.amplifyMotionEffect.CameraMotionMult = 0f;
			}
			// With no rod stand, or with all rod places empty, the fish view distance drops to 0
			// while driving; leaving driving restores fishViewDistance.
			if (rodStand == null || rodStand.rodPlacesOccupied == 0)
			{
				GameController.Instance.fishViewCurrentDistance = 0f;
			}

			if (VRManager.IsVROn())
			{
				ChangeTeleportPlatformsLayers(false);
				fishingPlayer.ChangeVRCameraHeight(fishingPlayer.vrWheelMoveLastPosition);
			}
		}
		else if (newState != BoatSimulator.BoatState.PLAYER_DRIVING)
		{
			myRigidbody.isKinematic = true;

			if (fishingPlayer)
			{
				fishingPlayer.amplifyMotionEffect.CameraMotionMult = 1f;

				if (VRManager.IsVROn())
				{
					fishingPlayer.ChangeVRCameraHeight(VRManager.Instance.cameraHeight);
				}
			}
			GameController.Instance.fishViewCurrentDistance = GameController.Instance.fishViewDistance;

			UtilitiesInput.StopVibration();
		}

		pauseFloating = false;
		currentState = newState;
	}

	public void PlayEngineStartSound(bool start)
	{
		if (engineIdleAudioObject == null)
			return;

		// Starting plays the start clip and restarts the idle loop with a one-second fade in.
		// Stopping plays the stop clip only if the idle loop is audible, and passes 2 to Pause.
		if (start)
		{
			AudioController.Play(engineStartSound, transform);
			engineIdleAudioObject.Play(0f);
			engineIdleAudioObject.FadeIn(1f);
		}
		else
		{
			if (engineIdleAudioObject.IsPlaying())
			{
				AudioController.Play(engineStopSound, transform);
				engineIdleAudioObject.Pause(2f);
			}
		}
	}

	public void EnterBoat(bool enter)
	{
		if (enter)
		{
			ChangeState(BoatSimulator.BoatState.PLAYER_FISHING);
		}
		else
		{
			ChangeState(BoatSimulator.BoatState.IDLE);
		}

		if (!enter)
		{
			// Leaving the boat puts it back at the startPosition anchor that Initialize recorded.
			transform.position = startPosition.position;
			transform.rotation = startPosition.rotation;
		}

		GameController.Instance.hudManager.kgfMapSystem.SetTarget(enter ? this.gameObject : fishingPlayer.gameObject);

		if (enter)
		{
			if (rodStand)
			{
				foreach (RodStand.RodPlace place in rodStand.rodPlaces)
				{
					// Rod places are given a longer interaction distance on a kayak (3.2) than on
					// a boat (2.8).
					place.rodTrigger.GetComponent<RodStandTrigger>().InteractDistance = isKayak ? 3.2f : 2.8f;
				}
			}
		}

		if (enter)
		{
			InitializeWaterSubstract();
		}

		StopBoat();
	}

	public void ReturnBoat()
	{
		transform.position = returnPosition.position;
		transform.rotation = returnPosition.rotation;
		StopBoat();
	}

	public void StopBoat()
	{
		// Clears all motion and engineForce. UpdateEngineSound(false) then silences the engine and
		// water loops and stops the water emitters.
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
		engineForce = 0f;
		UpdateEngineSound(false);
	}

	/// <summary>
	/// Per-frame throttle and steering flags. Update sets them from input only while driving;
	/// LateUpdate, UpdateEngineSound and the rod stand logic read them.
	/// </summary>
	bool keyPressedW;
	bool keyPressedA;
	bool keyPressedS;
	bool keyPressedD;

	[BitStrap.ReadOnly]
	public float noTurningTimer;

	[BitStrap.ReadOnly]
	public float currentSpeedFx;

	[Space(10f)]
	public VRBoatWheel vrBoatWheel;

	private void Update()
	{
		// Skips simulation while paused, while the bug reporter is open, while the VR quick menu
		// is open, in the editor, and before Initialize.
		if (Time.timeScale == 0f)
			return;

		if (BugReporter.Instance && BugReporter.Instance.isVisible)
			return;

		if ( VRManager.IsVROn() && GameController.Instance.IsQuickMenu() )
			return;

		if (FisheryEditor.Instance || !initialized)
			return;

		if (exitPosition == null)
		{
			// Without an exit position, the first level spawn point is used as the fallback.
			if (GameController.Instance.spawnPoints != null && GameController.Instance.spawnPoints.Length > 0)
			{
				exitPosition = GameController.Instance.spawnPoints[0].transform;
			}
		}

		if (fishScareCollider)
		{
			fishScareCollider.position = transform.position;
			fishScareCollider.rotation = transform.rotation;
		}

		if (!GlobalSettings.Instance || GlobalSettings.Instance.turnOnMyCheats)
		{
			if (Input.GetKeyDown(KeyCode.J))
			{
				InitializeWaterSubstract();
			}
		}

		if (currentState == BoatSimulator.BoatState.PLAYER_DRIVING) //drive
		{
			// Flags are cleared every frame, so they only ever reflect input from the current
			// frame.
			keyPressedW = false;
			keyPressedS = false;
			keyPressedA = false;
			keyPressedD = false;

			if (!HUDManager.Instance.hudMultiplayer.isInInputMode)
			{
				// Throttle comes from the VR throttle buttons with controller input, and otherwise
				// from the move axis beyond plus or minus 0.3. Forward is checked first, so it
				// wins when both are held.
				if ((VRManager.Instance.IsControllersInput() && UtilitiesInput.GetButton("VR_BOAT_THROTTLE_UP")) || (!VRManager.Instance.IsControllersInput() && UtilitiesInput.moveAxis.y > 0.3f))
				{
					keyPressedW = true;

					float f = forwardForce;
					// Forward force is multiplied by trollingForceMultiplier when a rod on the
					// stand has a fish, or when rods are on the stand and RUN is not held. For
					// example, 500 becomes 250 at the default 0.5.
					if (HasRodsWithFishOnPod() || (HasRodsOnPod() && !UtilitiesInput.GetButton("RUN")))
					{
            f *= trollingForceMultiplier;
          }

          if (forcePosition)
					{
						myRigidbody.AddForceAtPosition(transform.forward * f * Time.deltaTime, forcePosition.position);
					}
					else
					{
						myRigidbody.AddForce(transform.forward * f * Time.deltaTime);
					}
				}
				else if ((VRManager.Instance.IsControllersInput() && UtilitiesInput.GetButton("VR_BOAT_THROTTLE_DOWN")) || (!VRManager.Instance.IsControllersInput() && UtilitiesInput.moveAxis.y < -0.3f))
				{
					keyPressedS = true;
					if (forcePosition)
					{
						myRigidbody.AddForceAtPosition(-transform.forward * backwardForce * Time.deltaTime, forcePosition.position);
					}
					else
					{
						myRigidbody.AddForce(-transform.forward * backwardForce * Time.deltaTime);
					}
				}
			}

			noTurningTimer -= Time.deltaTime;
			if (noTurningTimer < 0f)
			{
				noTurningTimer = 0f;
			}


			float m = 0f;
			// VR wheel steering applies only to motor boats that have a vrBoatWheel assigned;
			// every other case steers with the move axis and the simulated wheel angle.
			bool isVRDriveBoat = VRManager.Instance.IsVRDriveBoat() && (!isKayak) && vrBoatWheel;
			if (!HUDManager.Instance.hudMultiplayer.isInInputMode)
			{
				if (isVRDriveBoat)
				{
					m = vrBoatWheel.MakeUpdate();
					currentWheelFactor = Mathf.Abs(m);
                }
				else
				{
					// With the default 180 degree limit, a wheel angle of 90 gives a factor of
					// 0.5.
					currentWheelFactor = Mathf.Abs(currentWheelRotation / maxWheelRotationF);
                }

				// Positive VR wheel output, or axis x below -0.5, steers left; the mirrored branch
				// below steers right.
				if ((isVRDriveBoat && m > 0.05f) || (!isVRDriveBoat && UtilitiesInput.moveAxis.x < -0.5f))
				{
					// Motor boats turn only while the throttle is held, but a kayak can turn in
					// place. Torque flips sign in reverse so the steering feels natural, and it
					// scales with the wheel: by factor+0.5 on the keyboard path (0.5 to 1.5), or
					// by factor×1.5 in VR.
					if ( keyPressedW || keyPressedS || isKayak )
					{
						keyPressedA = true;
						if (isVRDriveBoat)
						{
							myRigidbody.AddTorque(-transform.up * turnForce * Time.deltaTime * (keyPressedS ? -1f : 1f) * (currentWheelFactor * 1.5f));
						}
						else
						{
							myRigidbody.AddTorque(-transform.up * turnForce * Time.deltaTime * (keyPressedS ? -1f : 1f) * (currentWheelFactor + 0.5f));
						}
						noTurningTimer = 0.6f;
					}
					
					if (!isVRDriveBoat)
					{
						currentWheelRotation += wheelRotationSpeed * Time.deltaTime;
					}
				}
				else if ((isVRDriveBoat && m < -0.05f) || (!isVRDriveBoat && UtilitiesInput.moveAxis.x > 0.5f))
				{
					if ( keyPressedW || keyPressedS || isKayak)
					{
						keyPressedD = true;
						if (isVRDriveBoat)
						{
							myRigidbody.AddTorque(transform.up * turnForce * Time.deltaTime * (keyPressedS ? -1f : 1f) * (currentWheelFactor * 1.5f));
						}
						else
						{
							myRigidbody.AddTorque(transform.up * turnForce * Time.deltaTime * (keyPressedS ? -1f : 1f) * (currentWheelFactor + 0.5f));
						}
						noTurningTimer = 0.6f;
					}
					if (!isVRDriveBoat)
					{
						currentWheelRotation -= wheelRotationSpeed * Time.deltaTime;
					}
				}
				else
				{
					// With no steering input, the wheel returns to centre at wheelRotationSpeed
					// and snaps to 0 rather than overshooting.
					if (currentWheelRotation > 0f)
					{
						currentWheelRotation -= wheelRotationSpeed * Time.deltaTime * 1f;
						if (currentWheelRotation < 0f)
						{
							currentWheelRotation = 0f;
						}
					}
					if (currentWheelRotation < 0f)
					{
						currentWheelRotation += wheelRotationSpeed * Time.deltaTime * 1f;
						if (currentWheelRotation > 0f)
						{
							currentWheelRotation = 0f;
						}
					}
				}
			}

			if (isKayak)
			{
				// Kayak paddle animation state: forward 1, back -1, right 2, left 3, none 0.
				// Forward takes priority, then back, then right, then left.
				if (keyPressedW)
				{
					fishingPlayer.currentHands.kayakHandsAnimator.SetInteger("KayakHandsState", 1);
				} 
				else if (keyPressedS)
				{
					fishingPlayer.currentHands.kayakHandsAnimator.SetInteger("KayakHandsState", -1);
				}
				else if (keyPressedD)
				{
					fishingPlayer.currentHands.kayakHandsAnimator.SetInteger("KayakHandsState", 2);
				}
				else if (keyPressedA)
				{
					fishingPlayer.currentHands.kayakHandsAnimator.SetInteger("KayakHandsState", 3);
				} 
				else
				{	
					fishingPlayer.currentHands.kayakHandsAnimator.SetInteger("KayakHandsState", 0);
				}
			}
			
			

			if (!isVRDriveBoat)
			{
				currentWheelRotation = Mathf.Clamp(currentWheelRotation, -maxWheelRotationF, maxWheelRotationF);
				steeringWheel.transform.localEulerAngles = new Vector3(0f, 0f, currentWheelRotation);
			}

			UpdateEngineSound(true);

			foreach (GameObject go in waterEffects)
			{
				Color color = go.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
				// Wake alpha rises while throttling and falls otherwise, at wakeEffectSpeed per
				// second within 0 to 0.7. Pitch and roll are cleared so the wake stays flat on the
				// water as the boat rocks.
				color.a = color.a + this.wakeEffectSpeed * Time.deltaTime * ((!keyPressedW) ? -1f : 1f);
				color.a = Mathf.Clamp(color.a, 0f, 0.7f);
				go.GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
				go.transform.eulerAngles = new Vector3(0f, go.transform.eulerAngles.y, 0f);
			}

			if (propeller)
			{
				propeller.transform.Rotate(Vector3.up * Time.deltaTime * propellerSpeed);
			}

			myRigidbody.drag = (keyPressedW ? dragEngine.x : dragIdle.x);
			myRigidbody.angularDrag = (keyPressedW ? dragEngine.y : dragIdle.y);
		}
		else if (currentState == BoatSimulator.BoatState.PLAYER_FISHING && keepMovingForward)
		{
			// Trolling pushes at forwardForce×trollingForceMultiplier, cut to 30% while a stand
			// rod has a fish. It does not depend on input.
			Vector3 f = transform.forward * forwardForce * trollingForceMultiplier * Time.deltaTime;
			if (HasRodsWithFishOnPod())
			{
				f *= 0.3f;
			}

			myRigidbody.AddForce(f);
			myRigidbody.isKinematic = false;

			foreach (GameObject go in waterEffects)
			{
				go.transform.localEulerAngles = Vector3.zero;
			}

			if (propeller)
			{
				propeller.transform.Rotate(Vector3.up * Time.deltaTime * propellerSpeed);
			}

			UpdateEngineSound(true);
		}

		if (rodStand)
		{
			// While the boat moves forward, spinning and fly rigs on the stand, and the player's
			// own thrown bait, are told they are moving at medium speed.
			if (keyPressedW || keepMovingForward)
			{
				foreach (RodStand.RodPlace place in rodStand.rodPlaces)
				{
					if (place.fishingRod)
					{
						if (place.fishingRod.fishingHands.isSpinningRig || place.fishingRod.fishingHands.isFlyRig)
						{
							place.fishingRod.fishingHands.spinningMethodController.SpinningStateEvent(SpinningMethodController.SpinningState.MOVE_MEDIUM);
						}
					}
				}

				if (fishingPlayer.currentHands.baitWasThrown)
				{
					fishingPlayer.currentHands.spinningMethodController.SpinningStateEvent(SpinningMethodController.SpinningState.MOVE_MEDIUM);
				}
			}
		}
		currentSpeedFx = Mathf.Clamp01(myRigidbody.velocity.magnitude / speedFxThreshold);

		UpdateBoatFloating();

		if (collisionSoundTimer > 0f)
		{
			collisionSoundTimer -= Time.deltaTime;
		}

		if (gaugeSpeed)
		{
			// Speed in m/s is converted to km/h and shown against a 70 km/h full scale: 10 m/s
			// becomes 36 km/h, a gauge value of about 0.51.
			gaugeSpeed.SetValue(myRigidbody.velocity.magnitude * 3.6f / 70f);
		}
		if (gaugeDirection)
		{
			// Maps the engine pitch range from 0 to -engineParentMaxRotationX onto 0.5 to 1 on the
			// gauge. With a max of 2, a pitch of -1 reads 0.75.
			gaugeDirection.SetValue(0.5f + ((-Utilities.GetAngle180Range(engineParent.localEulerAngles.x)) / (engineParentMaxRotationX)) * 0.5f);
		}
	}

    private void LateUpdate()
    {
		if (Time.timeScale == 0f)
			return;

		if (FisheryEditor.Instance || !initialized)
			return;

		if (isKayak && fishingPlayer && fishingPlayer.boatSimulator == this)
		{
			// On a kayak the camera is held at kayakSitHeight or lower, reading the controller
			// offset when that camera is enabled, and the hands are pinned to their paddling
			// position.
			if ((fishingPlayer.ufpsCamera.enabled ? fishingPlayer.ufpsCamera.PositionOffset.y : fishingPlayer.ufpsCamera.transform.localPosition.y) > kayakSitHeight)
            { 
				fishingPlayer.SitDown(kayakSitHeight, false);
				fishingPlayer.ufpsCamera.transform.localPosition = new Vector3(fishingPlayer.ufpsCamera.transform.localPosition.x, fishingPlayer.boatSimulator.kayakSitHeight, fishingPlayer.ufpsCamera.transform.localPosition.z);
			}
			fishingPlayer.currentHands.kayakHandsAnimation.transform.localPosition = fishingPlayer.currentHands.kayakHandsSwimPos;
		}

		// While trolling, LateUpdate stops here, so the root is not levelled, the player does not
		// sway and the height is not pinned.
		if (keepMovingForward)
		{
			animPosY.updatePosition = false;
			return;
		}
		else
		{
			animPosY.updatePosition = true;
		}

		// The root's pitch and roll are cleared every frame; all visible tilt lives on
		// centerParent and engineParent.
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.x = 0f;
		eulerAngles.z = 0f;
		transform.eulerAngles = eulerAngles;

		float f = 0f;
		float m = 0f;

		if (VRManager.Instance.IsComfortableDriveBoat())
		{
			animPosY.updatePosition = false;
			animPosY.useX = false;
			animPosY.useY = false;
			animPosY.useZ = false;
		}
		else
		{
			if (animPosY)
			{
				// Faster travel gives stronger and quicker vertical bobbing: at currentSpeedFx 0
				// the duration is animPosYDuration.y (2 s), and at 1 it is animPosYDuration.x (0.3
				// s).
				animPosY.multiplier = 1f + currentSpeedFx * this.animPosYMaxMultiplier;
				animPosY.duration = Mathf.Lerp(animPosYDuration.x, animPosYDuration.y, 1f - currentSpeedFx);
			}

			if (currentState == BoatSimulator.BoatState.PLAYER_DRIVING) //drive
			{
				if (keyPressedW)
				{
					m = this.playerForwardMoveMax.x;
				}
				else if (keyPressedS)
				{
					m = this.playerForwardMoveMax.y;
				}
				else
				{
					m = 0f;
				}
				// The player slides back toward playerForwardMoveMax.x under throttle and forward
				// toward .y in reverse, scaled by Utilities.GetSmoothFactor against the target.
				// With no input the player returns at half speed.
				f = Utilities.GetSmoothFactor(playerCurrentMove.z, m, 0.75f);

				if (keyPressedW)
				{
					playerCurrentMove.z -= playerForwardMoveSpeed.x * Time.deltaTime * f;
				}
				else if (keyPressedS)
				{
					playerCurrentMove.z += playerForwardMoveSpeed.y * Time.deltaTime * f;
				}
				else
				{
					if (playerCurrentMove.z < 0f)
					{
						playerCurrentMove.z += playerForwardMoveSpeed.x * Time.deltaTime * 0.5f * f;
					}
					else if (playerCurrentMove.z > 0f)
					{
						playerCurrentMove.z -= playerForwardMoveSpeed.y * Time.deltaTime * 0.5f * f;
					}
				}
				playerCurrentMove.z = Mathf.Clamp(playerCurrentMove.z, playerForwardMoveMax.x, playerForwardMoveMax.y);

				/////////////////side
				if (keyPressedA)
				{
					m = -this.playerSideRotateMax;
				}
				else if (keyPressedD)
				{
					m = this.playerSideRotateMax;
				}
				else
				{
					m = 0f;
				}
				// Side lean follows the same pattern: left steering tilts toward
				// -playerSideRotateMax and right toward +playerSideRotateMax, then it eases back
				// at half speed.
				f = Utilities.GetSmoothFactor(playerCurrentRotation.z, m, 0.75f);

				if (keyPressedA)
				{
					playerCurrentRotation.z -= playerSideRotateSpeed * Time.deltaTime * f;
				}
				else if (keyPressedD)
				{
					playerCurrentRotation.z += playerSideRotateSpeed * Time.deltaTime * f;
				}
				else
				{
					if (playerCurrentRotation.z < 0f)
					{
						playerCurrentRotation.z += playerSideRotateSpeed * Time.deltaTime * 0.5f * f;
					}
					else if (playerCurrentRotation.z > 0f)
					{
						playerCurrentRotation.z -= playerSideRotateSpeed * Time.deltaTime * 0.5f * f;
					}
				}
				playerCurrentRotation.z = Mathf.Clamp(playerCurrentRotation.z, -playerSideRotateMax, playerSideRotateMax);

				fishingPlayer.transform.localPosition = playerCurrentMove;
				fishingPlayer.transform.localEulerAngles = playerCurrentRotation;
			}

			////////////////////////////// LOCAL ROTATION !!!
			Vector3 v = this.engineParentPrevRotation;
			// Normalises the stored angles to signed degrees so the negative clamp limits below
			// work.
			if (v.x > 180f)
			{
				v.x -= 360f;
			}
			if (v.z > 180f)
			{
				v.z -= 360f;
			}
			// Under throttle the engine pitches down toward -engineParentMaxRotationX; otherwise
			// it returns toward 0 at a constant rate.
			f = Utilities.GetSmoothFactor(v.x, -engineParentMaxRotationX, 0.85f);
			if (keyPressedW)
			{
				v.x -= engineParentRotationSpeed.x * Time.deltaTime * f;
			}
			else
			{
				v.x += engineParentRotationSpeed.x * 1f * Time.deltaTime;
			}

			// Steering rolls the engine toward engineParentMaxRotationZ.y (left) or .x (right).
			// The clamp below uses .x as the lower bound and .y as the upper bound.
			f = Utilities.GetSmoothFactor(v.z, keyPressedA ? engineParentMaxRotationZ.y : engineParentMaxRotationZ.x, 0.7f);
			if (keyPressedA)
			{
				v.z += engineParentRotationSpeed.z * Time.deltaTime * (currentWheelFactor + 0.5f) * f;
			}
			else if (keyPressedD)
			{
				v.z -= engineParentRotationSpeed.z * Time.deltaTime * (currentWheelFactor + 0.5f) * f;
			}
			else
			{
				if (Mathf.Abs(v.z) < 0.1f)
				{
					v.z = 0f;
				}
				else
				{
					// Without steering, the roll returns to 0. The rate lerps from 0.05 to 1.2 as
					// the roll approaches the .x limit, and it is held at zero until
					// noTurningTimer has run out.
					v.z += engineParentRotationSpeed.z * Time.deltaTime * Mathf.Lerp(0.05f, 1.2f, Mathf.Abs(v.z / engineParentMaxRotationZ.x)) * ((v.z > 0f) ? -1f : 1f) * (1f - noTurningTimer / 0.6f);
				}
			}

			v.x = Mathf.Clamp(v.x, -engineParentMaxRotationX, 0f);
			v.z = Mathf.Clamp(v.z, engineParentMaxRotationZ.x, engineParentMaxRotationZ.y);
			engineParentPrevRotation = v;
			engineParent.localEulerAngles = v;
		}

		if (fishingPlayer && fishingPlayer.currentState == FishingPlayer.PlayerState.WATCH_FISH && fishingPlayer.fish && fishingPlayer.fish.watchStyle == Fish.WatchStyle.BOAT )
		{
			// The boat is kept at the height of startPosition, and half a metre lower while the
			// player watches a fish in the BOAT watch style.
			transform.position = new Vector3(transform.position.x, startPosition.position.y - 0.5f, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(transform.position.x, startPosition.position.y, transform.position.z);
		}
	}

	public void UpdateBoatFloating()
	{
		if (pauseFloating)
		{
			return;
		}
		// Floating is skipped when paused, and in comfortable drive mode once the player is in a
		// boat.
		if ( fishingPlayer.boatSimulator && VRManager.Instance.IsComfortableDriveBoat() )
		{
			return;
		}

		Vector3 localEulerAngles = centerParent.localEulerAngles;

		//z	
		bool arrivedZ = false;
		// The z and x axes each move floatingCurrent toward the target at floatingSpeed. The first
		// frame starts at 0 with a target of 1.
		if (floatingTarget.z > 0f)
		{
			floatingCurrent.z += floatingSpeed.z * Time.deltaTime;
			if (floatingCurrent.z >= floatingTarget.z)
			{
				arrivedZ = true;
			}
		}
		else
		{
			floatingCurrent.z -= floatingSpeed.z * Time.deltaTime;
			if (floatingCurrent.z <= floatingTarget.z)
			{
				arrivedZ = true;
			}
		}

		if (arrivedZ)
		{
			floatingPrevTarget.z = floatingTarget.z;
			// On arrival, the new target has the opposite sign and a random size from 1 to
			// centerParentRotZMax. Target and speed then grow with speed: at currentSpeedFx 0.5
			// with a speed multiplier of 2, the speed doubles.
			floatingTarget.z = UnityEngine.Random.Range(1f, this.centerParentRotZMax) * ((this.floatingTarget.z > 0f) ? -1f : 1f);
			floatingSpeed.z = UnityEngine.Random.Range(0.8f * this.centerParentRotZSpeed, 1.2f * this.centerParentRotZSpeed);
			floatingTarget.z *= 1f + this.currentSpeedFx * this.floatingTargetMultiplier;
			floatingSpeed.z *= 1f + this.currentSpeedFx * this.floatingSpeedMultiplier;
		}

		// fr is how far floatingCurrent has travelled from the previous target toward the new one,
		// passed through the easing curve; the z rotation lerps between the two targets by it.
		float fr = this.floatingLerpCurve.Evaluate(Mathf.Abs(floatingCurrent.z - floatingPrevTarget.z) / Mathf.Abs(floatingPrevTarget.z - floatingTarget.z));
		localEulerAngles.z = Mathf.Lerp(floatingPrevTarget.z, floatingTarget.z, fr);

		//x
		arrivedZ = false;
		if (floatingTarget.x > 0f)
		{
			floatingCurrent.x += floatingSpeed.x * Time.deltaTime;
			if (floatingCurrent.x >= floatingTarget.x)
			{
				arrivedZ = true;
			}
		}
		else
		{
			floatingCurrent.x -= floatingSpeed.x * Time.deltaTime;
			if (floatingCurrent.x <= floatingTarget.x)
			{
				arrivedZ = true;
			}
		}

		if (arrivedZ)
		{
			floatingPrevTarget.x = floatingTarget.x;
			// The same random alternating-target step is repeated for x, using the pitch limits.
			floatingTarget.x = UnityEngine.Random.Range(1f, this.centerParentRotXMax) * ((this.floatingTarget.x > 0f) ? -1f : 1f);
			floatingSpeed.x = UnityEngine.Random.Range(0.8f * this.centerParentRotXSpeed, 1.2f * this.centerParentRotXSpeed);
			floatingTarget.x *= 1f + this.currentSpeedFx * this.floatingTargetMultiplier;
			floatingSpeed.x *= 1f + this.currentSpeedFx * this.floatingSpeedMultiplier;
		}

		fr = this.floatingLerpCurve.Evaluate(Mathf.Abs(floatingCurrent.x - floatingPrevTarget.x) / Mathf.Abs(floatingPrevTarget.x - floatingTarget.x));
		localEulerAngles.x = Mathf.Lerp(floatingPrevTarget.x, floatingTarget.x, fr);

		centerParent.localEulerAngles = localEulerAngles;
	}

	public void UpdateEngineSound(bool started)
	{
		// The engine counts as running only when started is true and there is throttle input or
		// trolling.
		bool useEngineSound = started;
		if ( useEngineSound )
		{
			useEngineSound = keyPressedW || keyPressedS || keepMovingForward;
		}

		if (engineAudioObject)
		{
			if (useEngineSound)
			{
				// Loops are only unpaused here and never paused; a stopped engine is silenced by
				// setting its volume to 0 further down.
				if (engineAudioObject.IsPaused(true))
				{
					engineAudioObject.Unpause();
				}
				if (waterAudioObject)
				{
					if (waterAudioObject.IsPaused(true))
						waterAudioObject.Unpause();
				}
			}
		}

		foreach (ParticleEmitter emitter in waterEmitters)
		{
			emitter.emit = useEngineSound;
		}

		// The target engineForce is 0.7 when reversing only, and 1 otherwise. It ramps up at
		// engineForceSpeed per second, so at 0.1 it takes 7 s from 0.3 to 1. Above the target, or
		// when not running, it falls 1.3 times faster.
		float value = (!keyPressedW && keyPressedS) ? 0.7f : 1f;
		if (useEngineSound && engineForce < value)
		{
			engineForce += engineForceSpeed * Time.deltaTime;
		}
		else
		{
			engineForce -= engineForceSpeed * 1.3f * Time.deltaTime;
		}

		if (useEngineSound)
		{
			engineForce = Mathf.Clamp(engineForce, 0.3f, 1f);
		}
		else
		{
			engineForce = Mathf.Clamp(engineForce, 0f, 1f);
		}

		float tempEngineForce = this.engineForce;

		if (engineAudioObject)
		{
			// Trolling plays at a fixed point along the volume and pitch ranges, set by
			// trollingEngineSoundVolume. Driving follows engineForce. Otherwise volume is 0 and
			// pitch is 1. Volumes are scaled by the SFX category volume.
			if (keepMovingForward)
			{
				engineAudioObject.volume = Mathf.Lerp(engineVolume.x, engineVolume.y, trollingEngineSoundVolume) * AudioController.GetCategoryVolume("SFX");
				engineAudioObject.pitch = Mathf.Lerp(enginePitch.x, enginePitch.y, trollingEngineSoundVolume);
				if (waterAudioObject)
				{
					waterAudioObject.volume = Mathf.Lerp(waterVolume.x, waterVolume.y, trollingEngineSoundVolume) * AudioController.GetCategoryVolume("SFX");
				}
			}
			else if (started)
			{
				engineAudioObject.volume = Mathf.Lerp(engineVolume.x, engineVolume.y, tempEngineForce) * AudioController.GetCategoryVolume("SFX");
				engineAudioObject.pitch = Mathf.Lerp(enginePitch.x, enginePitch.y, tempEngineForce);
				if (waterAudioObject)
				{
					waterAudioObject.volume = Mathf.Lerp(waterVolume.x, waterVolume.y, tempEngineForce) * AudioController.GetCategoryVolume("SFX");
				}
			}
			else
			{
				engineAudioObject.volume = 0f;
				engineAudioObject.pitch = 1f;
				if (waterAudioObject)
				{
					waterAudioObject.volume = 0f;
				}
			}
		}

		if (keyPressedW)
		{
			// Under throttle above 0.6 engineForce, a big splash fires every 4 to 10 seconds at
			// the current engineForce strength.
			if (engineForce > 0.6f)
			{
				waterSplashTimer -= Time.deltaTime;
				if (waterSplashTimer <= 0f)
				{
					waterSplashTimer = UnityEngine.Random.Range(4f, 10f);
					SplashWater(engineForce);
				}
			}

			waterSplashSmallTimer -= Time.deltaTime;
			if (waterSplashSmallTimer <= 0f)
			{
				waterSplashSmallTimer = UnityEngine.Random.Range(0.03f, 1f);
			}
		}
	}

	public void SplashWater(float strength)
	{
		// Camera water drops are optional; the splash sound and every splash particle system
		// always play.
		if (showCameraDrops)
		{
			fishingPlayer.WaterSplash(strength, 0.2f);
		}
		AudioController.Play("SplashBoatBig_01", fishingPlayer.transform, strength);
		for (int i = 0; i < waterSplashEffects.Count; i++)
		{
			waterSplashEffects[i].Play(true);
		}
	}

	public void PauseFloating(bool pause)
	{
		// Comfortable drive mode forces floating to pause, and the vertical bob component follows
		// the pause flag.
		if (VRManager.Instance.IsComfortableDriveBoat())
		{
			pause = true;
		}

		pauseFloating = pause;
		animPosY.enabled = !pause;
	}

	public bool HasRodsOnPod()
	{
		// True if any place on the rod stand holds a rod. With no rod stand it is false.
		if ( rodStand )
		{
			foreach (RodStand.RodPlace place in rodStand.rodPlaces)
			{
				if (place.fishingRod)
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool HasRodsWithFishOnPod()
	{
		// True only if a rod on the stand has a fish on its bait.
		if (rodStand)
		{
			for (int i = 0; i < rodStand.rodPlaces.Count; i++)
			{ 
				if (rodStand.rodPlaces[i].fishingRod)
				{
					if (rodStand.rodPlaces[i].fishingRod.fishingHands.bait.fish)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public void StopKeepMoving()
	{
		// Trolling is cleared before the loop below, so the objects hidden for trolling are shown
		// again.
		keepMovingForward = false;

		float stopTime = 4f;

		foreach (GameObject go in turnOffWhileKeepMoving)
		{
			go.SetActive(!keepMovingForward);
		}

		// The wake fades from 0.65 to 0 over 2.4 s, and the engine and water loops fade to silence
		// over 4 s, while the boat itself stops at once.
		LeanTween.value(0.65f, 0f, stopTime * 0.6f).setOnUpdate(delegate (float value)
		{
			foreach (GameObject go in waterEffects)
			{
				Color color = go.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
				color.a = value;
				go.GetComponent<MeshRenderer>().material.SetColor("_TintColor", color);
			}
		});

		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
		engineForce = 0f;
		if ( !keepMovingForward )
		{
			LeanTween.value(engineAudioObject.volume, 0f, stopTime).setOnUpdate(delegate (float value)
			{
				engineAudioObject.volume = value;
			});
			LeanTween.value(waterAudioObject.volume, 0f, stopTime).setOnUpdate(delegate (float value)
			{
				waterAudioObject.volume = value;
			});
		}

		// Because keepMovingForward is now false, the player is parented to enterPosition.
		fishingPlayer.transform.parent = keepMovingForward ? null : enterPosition;
	}

	public void RefreshRodStands()
	{
		if (!GlobalSettings.Instance)
			return;

		// The stand is shown if the boat has a permanent one or if the boat fish holders have been
		// bought.
		bool hasOne = permanentRodStand;
		if (GlobalSettings.Instance.equipmentManager.FindEquipment(EquipmentObject.EquipmentType.ROD_STAND, "BOAT_FISH_HOLDERS_01").isBought)
		{
			hasOne = true;
		}

		if ( rodStand && !hasOne )
		{
			rodStand.gameObject.SetActive(false);
			rodStand = null;
			
		}
		else if ( !rodStand && hasOne )
		{
			// Searches inactive children too, and uses the last RodStand whose direct parent is
			// objectsParent.
			RodStand[] allStands = GetComponentsInChildren<RodStand>(true);
			foreach( RodStand r in allStands)
			{
				if (r.transform.parent == objectsParent)
				{
					rodStand = r;
				}
			}

			if ( rodStand )
			{
				rodStand.gameObject.SetActive(true);
            }
		}
	}

	public void ChangeTeleportPlatformsLayers(bool setMovingPlatforms)
	{

	}

    /// <summary>
    /// IDLE: boat at rest with no player aboard. PLAYER_FISHING: player aboard, boat kinematic
    /// unless trolling. PLAYER_DRIVING: physics-driven movement from input.
    /// </summary>
    public enum BoatState
    {
        IDLE,
        PLAYER_FISHING,
        PLAYER_DRIVING
    }
}
