/*
 * Runs the landing-net phase of a catch. ShowNet hides the left arm, brings the net in, aims the
 * camera and schedules timed steps. UpdateNetInput and FixedUpdateNetInput then move the net each
 * frame from player input, and HideNet slides it away and restores the arm pose. isAutomaticUpdate
 * separates two modes: in the automatic one, ShowNet catches the fish itself after a delay; in the
 * manual one, FishingNetTrigger contact calls FishCatch. Initialize must run before ShowNet,
 * because it records startPosition and the arm start pose that later clamping and HideNet rely on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BitStrap;

public class FishingNet : MonoBehaviour {
	public FishingNetTrigger fishingNetTrigger;
	public FishingNetIndicator fishingNetIndicator;
	public Transform handMountPosition;
	public Transform fishCatchPosition;
	[HideInInspector]
	public FishingHands fishingHands;
	[HideInInspector]
	public bool blockMouseInput;
	public Rigidbody rigidbodyMount;
	public Rigidbody rigidbodyArm;
	public Transform rightArm;
	public MeshRenderer net;
	public MeshRenderer stick;

	[ReadOnly]
	public bool canBeUpdated;
	[ReadOnly]
	public float fishCanBePulledTimer;
	[HideInInspector]
	public Vector3 startPosition = Vector3.zero;

	[ReadOnly]
	public Vector3 rightArmStartPosition = Vector3.zero;

	[ReadOnly]
	public Vector3 rightArmAddRotation = Vector3.zero;
	[ReadOnly]
	public Vector3 rightArmAddPosition = Vector3.zero;
	/// <summary>
	/// x scales the right arm's mouse yaw, and y scales its forward and back offset.
	/// </summary>
	public Vector2 rightArmMoveSpeed = new Vector2(19f, 0.7f);
	public List<SkinnedMeshRenderer> armsMeshRenderers = new List<SkinnedMeshRenderer>();

	[ReadOnly]
	public bool isAutomaticUpdate = true;

	[ReadOnly]
	public Vector3 rightArmPosition = Vector3.zero;
	[ReadOnly]
	public Vector3 rightArmRotation = Vector3.zero;
	[ReadOnly]
	public Vector3 rightArmStartRotation = Vector3.zero;
	/// <summary>
	/// x is the upper bound and y the lower bound for the net's local height in VR.
	/// </summary>
	public Vector2 vrPosMinMax = Vector2.zero;

	void Awake() {
	}
	
	void Start () {
	}

	/// <summary>
	/// Reads fishingHands.rightArm, so fishingHands must be assigned first. The mount stays
	/// non-kinematic so that AddTorque can turn it, while the arm is kinematic and moves only
	/// through tweens and direct position writes.
	/// </summary>
	public void Initialize() {
		rigidbodyMount.useGravity = false;
		rigidbodyMount.isKinematic = false;
		rigidbodyArm.useGravity = false;
		rigidbodyArm.isKinematic = true;	
		
		startPosition = new Vector3(rigidbodyArm.transform.localPosition.x, rigidbodyArm.transform.localPosition.y, 0f);

		rightArmStartPosition = fishingHands.rightArm.transform.localPosition;
		rightArmStartRotation = fishingHands.rightArm.transform.localEulerAngles;
		fishingNetIndicator.Initialize();
	}

	/// <summary>
	/// Only a hooked fish that is not just watching counts. The trigger is switched off, which also
	/// stops FishingNetTrigger from reporting a catch; then the line breaks and the fish swims
	/// away.
	/// </summary>
	public void OnCollide(Fish fish) {
		if(isAutomaticUpdate) { return; }
		if(fish && fish.storedBait && !fish.isWatchingFish) {	
			fishingNetTrigger.gameObject.SetActive(false);
			fishingHands.fishingPlayer.LineBreak(Utilities.GetTranslation("HUD_MESSAGE/FISH_NET_PUSHED", false) + ".", 1f);
			fish.EnableAI();
			Debug.Log("EnableAI 2");
			fish.BreakFree();
		}
	}	

	public void FishCatch(Fish fish) {
		if(isAutomaticUpdate) { return; }
		fishingNetIndicator.meshCollider.enabled = false;
		fishingNetIndicator.renderer.enabled = false;
		fishingHands.fishingPlayer.FishCatch(fish);
	}

	/// <summary>
	/// The fish is snapped to the catch point, then snapped again on every tween update for 0.7
	/// seconds so it follows the point. A fish that swims along its X axis gets an extra -90 degree
	/// roll.
	/// </summary>
	public void MoveFishToCatchPosition(GameObject fish) {
		fish.transform.position = fishCatchPosition.position;
		fish.transform.eulerAngles = fishCatchPosition.eulerAngles;
		if(fish.GetComponent<Fish>().animController.fishAnimSwim.useXAxisForSwim) {
			fish.transform.eulerAngles -= Vector3.forward * 90f;
		}

		LeanTween.value(0f, 1f, 0.7f).setOnUpdate((float val) => {
			fish.transform.position = fishCatchPosition.position;
			fish.transform.eulerAngles = fishCatchPosition.eulerAngles;
			if(fish.GetComponent<Fish>().animController.fishAnimSwim.useXAxisForSwim) {
				fish.transform.eulerAngles -= Vector3.forward * 90f;
			}
		});
	}

	public void ShowNet() {
		Debug.Log("Start netting manual: " + GameController.Instance.manualFishingNet);

		fishingHands.HideLeftArm();

		// The pose captured here is the base that FixedUpdateNetInput adds offsets to, and the
		// offsets restart from zero.
		rightArmPosition = fishingHands.rightArm.transform.localPosition;
		rightArmRotation = fishingHands.rightArm.transform.eulerAngles;
		rightArmAddRotation = Vector3.zero;
		rightArmAddPosition = Vector3.zero;

		isAutomaticUpdate = false;

		fishingNetIndicator.meshCollider.enabled = true;
		if(fishingHands.fishingPlayer.fish) {
			Debug.Log("ShowNet 1");
			if(GameController.Instance.manualFishingNet) {
				fishingHands.fishingPlayer.CameraLookAt(fishingHands.fishingPlayer.fish.transform.position, new Vector3(0f, 0.2f, 0f), 1f);
			} else {
				fishingHands.fishingPlayer.CameraLookAt(fishingHands.fishingPlayer.fish.transform.position, new Vector3(0f, 0.2f, 0f), 1f);
			}
			fishingHands.fishingPlayer.fish.animController.squirmTimer = UnityEngine.Random.Range(5f, 8f);
		}

		// Automatic mode adds a -11 degree pitch, the same pitch UpdateNetInput holds while
		// isAutomaticUpdate is true.
		if(GameController.Instance.manualFishingNet) {
			rigidbodyMount.transform.localEulerAngles = new Vector3(0f, -18f, 0f);
		} else {
			rigidbodyMount.transform.localEulerAngles = new Vector3(-11f, -18f, 0f);
		}

		if(VRManager.IsVROn()) {
			ToggleVRArmRenderers();
		}

		if(!VRManager.Instance.IsVRFishingNet()) {
			Debug.Log("ShowNet 2-1");
			// Outside VR, the arm starts far back at z -3.5 and slides to -1.7 over one second, so
			// the net swings into view.
			rigidbodyArm.transform.localPosition = new Vector3(rigidbodyArm.transform.localPosition.x, 
				rigidbodyArm.transform.localPosition.y, -3.5f);
			LeanTween.moveLocal(rigidbodyArm.gameObject, 
				new Vector3(rigidbodyArm.transform.localPosition.x, rigidbodyArm.transform.localPosition.y, -1.7f), 1f);
		} else {
			Debug.Log("ShowNet 2-2");
			// In VR, the net is reparented to the secondary controller's hold point and rescaled
			// to fit it.
			Transform attach = rigidbodyArm.transform;
			attach.gameObject.SetActive(true);
			attach.parent = VRControllersManager.Instance.GetVRController(VRControllersManager.Instance.GetSecondaryController()).fishingNetHoldTransform;
			attach.localPosition = new Vector3(0.07f, 0.1f, -0.69f);
			attach.localEulerAngles = new Vector3(0f, 0f, 0f);
			attach.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			transform.parent.localPosition = new Vector3(-0.037f, 0.051f, -0.035f);
			transform.parent.localScale = new Vector3(1.5f, 3.5f, 1.5f);
			net.transform.localScale = new Vector3(1.5f, 1f, 1f);
		}

		// The physical net, its invisible trigger and its layers are set up in every case except
		// VR in automatic mode.
		if(!VRManager.IsVROn() || GameController.Instance.manualFishingNet) {
			Debug.Log("ShowNet no hand");
			rigidbodyMount.gameObject.SetActive(true);
			fishingNetTrigger.gameObject.SetActive(true);
			fishingNetTrigger.GetComponent<MeshRenderer>().enabled = false;
			Utilities.SetLayerRecursively(gameObject, "Default");
			Utilities.SetLayerRecursively(stick.gameObject, "Weapon");
			Utilities.SetLayerRecursively(net.gameObject, "Terrain");
		}

		if(UtilitiesInput.isReelingIn) {
			blockMouseInput = true;
		}

		StartCoroutine(fishingHands.fishingPlayer.underwaterCamera.TurnOn(false, false));
		fishingHands.fishingPlayer.Zoom(true, 0.7f, 0.75f);
		
		if(!VRManager.Instance.IsVRFishingNet()) {
			Debug.Log("ShowNet 3");
			fishingHands.fishingPlayer.ufpsWeapon.RotationSpringStiffness = 1f;
			fishingHands.fishingPlayer.ufpsWeapon.RotationSpringDamping = 0.7f;
			fishingHands.fishingPlayer.ufpsWeapon.Refresh();
		}

		if(fishingHands.fishingPlayer.fish) {
			fishingHands.fishingLine.RemoveLineOverhead(0f);
		}

		if(fishingHands.fishingPlayer.boatSimulator) {
			fishingHands.fishingPlayer.boatSimulator.PauseFloating(true);
		}

		Debug.Log("ShowNet 4");

		// The timed steps count from this call: the lean at 0.3 s, the automatic switch at 1 s,
		// input at 1.3 s and the automatic catch at 1.5 s. The lean is skipped if the player has
		// already left the net state.
		LeanTween.delayedCall(0.3f, delegate() {
			Debug.Log("ShowNet 5");
			if(fishingHands.fishingPlayer.currentState == FishingPlayer.PlayerState.FISHING_NET) {
				fishingHands.fishingPlayer.LeanForward(1.2f);
			}
		});

		LeanTween.delayedCall(1.3f, delegate() {
			Debug.Log("ShowNet 6 fishCanBePulledTimer: " + fishCanBePulledTimer);
			fishCanBePulledTimer = 32f;
			canBeUpdated = true;
			TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.FISHING_NET, 0f);
		});

		// In automatic mode, the fish is caught at 1.5 s if it is still present, with no trigger
		// contact needed.
		if(!GameController.Instance.manualFishingNet) {
			Debug.Log("ShowNet 7");
			LeanTween.delayedCall(1f, delegate() {
				Debug.Log("ShowNet 8");
				if(fishingHands.fishingPlayer.fish) {
					Debug.Log("ShowNet 10");
					isAutomaticUpdate = true;
					fishingHands.fishingPlayer.CameraLookAt(fishingHands.fishingPlayer.fish.transform.position, new Vector3(0f, 0.2f, 0f), 0.8f);
				}
			});
	
			LeanTween.delayedCall(1.5f, delegate() {
				Debug.Log("ShowNet 9");
				if(fishingHands.fishingPlayer.fish) {
					Debug.Log("ShowNet 11");
					fishingHands.fishingPlayer.FishCatch(fishingHands.fishingPlayer.fish);
				}
			});
		}
	}
	
	/// <summary>
	/// With quick, only the mount is deactivated. The VR path only hides the held net and resumes
	/// boat floating. The normal path undoes the zoom and weapon springs set in ShowNet.
	/// </summary>
	public void HideNet(bool quick = false) {
		canBeUpdated = false;

		if(quick) {
			rigidbodyMount.gameObject.SetActive(false);
			return;
		}

		if(VRManager.Instance.IsVRFishingNet()) {
			rigidbodyArm.gameObject.SetActive(false);
			if(fishingHands.fishingPlayer.boatSimulator) {
				fishingHands.fishingPlayer.boatSimulator.PauseFloating(false);
			}
			return;
		}

		if(fishingHands.fishingPlayer && rigidbodyMount.gameObject.activeSelf) {
			fishingHands.fishingPlayer.Zoom(false, 0.7f, 0.75f);
			fishingHands.fishingPlayer.ufpsWeapon.RotationSpringStiffness = 0.02f;
			fishingHands.fishingPlayer.ufpsWeapon.RotationSpringDamping = 0.37f;
			fishingHands.fishingPlayer.ufpsWeapon.Refresh();
		}
		
		// The arm slides back to z -3.5 over 0.7 s, and the mount is deactivated when the slide
		// ends, while the arm pose below resets at once.
		LeanTween.moveLocal(rigidbodyArm.gameObject, 
			new Vector3(rigidbodyArm.transform.localPosition.x, rigidbodyArm.transform.localPosition.y, -3.5f), 0.7f);
		
		LeanTween.delayedCall(0.7f, delegate() {
			rigidbodyMount.gameObject.SetActive(false);
		});

		fishingHands.rightArm.transform.localPosition = rightArmStartPosition;
		fishingHands.rightArm.transform.localEulerAngles = rightArmStartRotation;
		rightArmAddRotation = Vector3.zero;
		rightArmAddPosition = Vector3.zero;

		if(fishingHands.fishingPlayer.boatSimulator) {
			fishingHands.fishingPlayer.boatSimulator.PauseFloating(false);
		}
	}

	public void UpdateNetInput() {
		fishingHands.fishingPlayer.LeanForward(1.2f);

		// This runs before the canBeUpdated check, so the automatic push forward at twice
		// netMoveSpeed starts as soon as ShowNet's one-second step sets isAutomaticUpdate.
		if(isAutomaticUpdate) {
			rigidbodyArm.transform.localPosition += new Vector3(0f, 0f,
				fishingHands.netMoveSpeed * 2f * Time.deltaTime);
			rigidbodyMount.transform.localEulerAngles = new Vector3(-11f, rigidbodyMount.transform.localEulerAngles.y, 0f);
		}

		if(!canBeUpdated) { return; }

		if(!GameController.Instance.manualFishingNet) { return; }
		
		// Counting down from 32, the timer drops below 15 about 17 seconds after input was
		// enabled; the fish is then passed to FishCatch with no contact needed.
		if(fishCanBePulledTimer > 0f) {
			fishCanBePulledTimer -= Time.deltaTime;
			
			if(fishCanBePulledTimer < 15f) {
				Debug.LogError("Fish Net Pull hack UpdateNetInput");
				fishingHands.fishingPlayer.FishCatch(fishingHands.fishingPlayer.fish);
				return;
			}
		}

		if(VRManager.Instance.IsVRFishingNet()) {
			Vector3 pos = transform.localPosition;
			if(UtilitiesInput.GetButton("NET_UP")) {
				pos.y += fishingHands.netMoveSpeed * Time.deltaTime * 0.5f;
			} else if(UtilitiesInput.GetButton("NET_DOWN")) {
				pos.y -= fishingHands.netMoveSpeed * Time.deltaTime * 0.5f;
			}
			
			// With vrPosMinMax (0.1, -0.2), a height of 0.15 is pulled down to 0.1, and -0.3 is
			// pulled up to -0.2.
			if(pos.y > vrPosMinMax.x) {
				pos.y = vrPosMinMax.x;
			} else if(pos.y < vrPosMinMax.y) {
				pos.y = vrPosMinMax.y;
			}

			transform.localPosition = pos;
		} else {
			Vector3 p = rigidbodyArm.transform.localPosition;
			// Stick input past a 0.2 dead zone moves the arm along z. With startPosition.z at 0,
			// the range runs from -netMoveMaxZ.x to netMoveMaxZ.y.
			if(UtilitiesInput.moveAxis.y > 0.2f ) {
				p.z += fishingHands.netMoveSpeed * Time.deltaTime;
			} else if(UtilitiesInput.moveAxis.y < -0.2f) {
				p.z -= fishingHands.netMoveSpeed * Time.deltaTime;
			}

			p.z = Mathf.Clamp(p.z, startPosition.z - fishingHands.netMoveMaxZ.x, startPosition.z + fishingHands.netMoveMaxZ.y);
			rigidbodyArm.transform.localPosition = p;
		}

		// The N key returns to the normal state only when no GlobalSettings exists or cheats are
		// on.
		if(GlobalSettings.Instance == null || 
			(GlobalSettings.Instance && GlobalSettings.Instance.turnOnCheats)) {
			if(Input.GetKeyDown(KeyCode.N)) {
				fishingHands.fishingPlayer.ChangeState(FishingPlayer.PlayerState.NORMAL);
			}
		}

		if(UtilitiesInput.GetButtonDown("RESET_THROW")) {
			fishingHands.fishingPlayer.fishingController.FinishFishing();
			fishingHands.fishingPlayer.ChangeState(FishingPlayer.PlayerState.NORMAL);
		}
	}

	public void LateUpdateNetInput() {
	}

	public void FixedUpdateNetInput() {
		if(VRManager.Instance.IsVRFishingNet()) { return; }

		if(GameController.Instance.manualFishingNet) {
			// Mouse input moves the arm only while the cursor is hidden. Yaw is wrapped to
			// -180..180 before the -20..25 clamp, so a stored 350 becomes -10.
			if(UtilitiesInput.lookAxis.x != 0f && !Cursor.visible) {
				rightArmAddRotation.y += UtilitiesInput.lookAxis.x * Time.fixedDeltaTime * rightArmMoveSpeed.x;
				rightArmAddRotation = Utilities.GetVectorAngles180Range(rightArmAddRotation);

				rightArmAddRotation.y = Mathf.Clamp(rightArmAddRotation.y, -20f, 25f);
			}

			if(UtilitiesInput.lookAxis.y != 0f && !Cursor.visible) {
				rightArmAddPosition.z += UtilitiesInput.lookAxis.y * Time.fixedDeltaTime * rightArmMoveSpeed.y;
				rightArmAddPosition.z = Mathf.Clamp(rightArmAddPosition.z, -0.82f, 0f);
			}
		}

		// This is applied every fixed step. In automatic mode the offsets stay at the zero that
		// ShowNet set, so the arm holds its captured pose.
		fishingHands.rightArm.transform.localPosition = rightArmPosition + rightArmAddPosition;
		fishingHands.rightArm.transform.eulerAngles = rightArmRotation + rightArmAddRotation;

		if(!GameController.Instance.manualFishingNet) {
			return;
		}
		
		if(!canBeUpdated) { return; }
	
		// Wrapping lets the limits compare against negative angles: a local yaw of 340 reads as
		// -20.
		Vector3 eulerAngles = Utilities.GetVectorAngles180Range(rigidbodyMount.transform.localEulerAngles);

		// Torque is added only while the angle is still inside the limit on the side being pushed.
		if( UtilitiesInput.moveAxis.x < -0.2f && eulerAngles.y > fishingHands.netMoveMaxY.x) {
			rigidbodyMount.AddTorque(-fishingHands.transform.up * fishingHands.netRotateSpeed * Time.deltaTime);
		} else if(UtilitiesInput.moveAxis.x > 0.2f && eulerAngles.y < fishingHands.netMoveMaxY.y) {
			rigidbodyMount.AddTorque(fishingHands.transform.up * fishingHands.netRotateSpeed * Time.deltaTime);
		}

		bool isUp = UtilitiesInput.GetButton("NET_UP");

		if(isUp && eulerAngles.x > fishingHands.netMoveMaxX.x) {
			rigidbodyMount.AddTorque(-rigidbodyMount.transform.right * fishingHands.netRotateSpeed * Time.deltaTime);
		} else if(UtilitiesInput.GetButton("NET_DOWN") && eulerAngles.x < fishingHands.netMoveMaxX.y) {
			rigidbodyMount.AddTorque(rigidbodyMount.transform.right * fishingHands.netRotateSpeed * Time.deltaTime);
		}

		if(UtilitiesInput.isReelingIn) {
			blockMouseInput = false;
		}

		// Writing the clamped angles back caps any overshoot from the torque and removes roll.
		eulerAngles.x = Mathf.Clamp(eulerAngles.x, fishingHands.netMoveMaxX.x, fishingHands.netMoveMaxX.y);
		eulerAngles.y = Mathf.Clamp(eulerAngles.y, fishingHands.netMoveMaxY.x, fishingHands.netMoveMaxY.y);
		eulerAngles.z = 0f;

		rigidbodyMount.transform.localEulerAngles = eulerAngles;
	}

	/// <summary>
	/// Renderers are matched by name: both hands get the VR material, and every other arm mesh is
	/// hidden.
	/// </summary>
	public void ToggleVRArmRenderers() {
		foreach(SkinnedMeshRenderer rend in armsMeshRenderers) {
			if(rend.name == "hand_left" || rend.name == "hand_right") {
				rend.material = fishingHands.vrHandsMaterial;
			} else {
				rend.enabled = false;
			}
		}
	}
}
