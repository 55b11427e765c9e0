/*
 * Per-frame fishing logic for a FishingPlayer, covering casting, fighting a hooked fish and
 * reeling in, for both open water and ice holes. Nothing here runs on its own each frame:
 * UpdateFishing and UpdateIceFishing are public and must be called each frame, after Awake has
 * cached fishingPlayer and after fishingHands has been assigned, since this class never sets it.
 * Casting builds a strength value (desktop meter, fly-cast timing or sampled VR controller
 * velocity) that ThrowBait turns into a force on the hands' throwFakeObject. During a fight,
 * FishCanBePulled refreshes the fishCanBePulled and fishCanBePulledNet flags each frame, and the
 * rest of the update reads them. Several values live on FishingPlayer and are written here every
 * frame, such as pullForce, pullDirection and the strength differences, along with the static
 * baitHitWaterTimer.
 */
using System;
using System.Collections.Generic;
using BitStrap;
using UnityEngine;

public class FishingController : MonoBehaviour
{
	/// <summary>
	/// Caches the FishingPlayer on the same GameObject. In VR it raises the ice-fishing camera
	/// height cap from 0.9 to 1.4; UpdateIceFishing uses that cap to lower the camera.
	/// </summary>
	private void Awake()
	{
		this.fishingPlayer = base.GetComponent<FishingPlayer>();
		if (VRManager.IsVROn())
		{
			this.iceFishingSitHeight = 1.4f;
		}
	}

	/// <summary>
	/// Open-water update. After the guards it takes one of three branches: bait not yet thrown
	/// (casting), fish on the current rod (fight), or line out with the left arm tracking
	/// (retrieve). CheckStrength at the end is skipped by every early return, including the
	/// rod-on-stand return.
	/// </summary>
	public void UpdateFishing()
	{
		if (!this.fishingPlayer.allowFishing)
		{
			return;
		}
		if (!this.fishingPlayer.isHandsCameraVisible)
		{
			return;
		}
		// Frames with zero deltaTime (time scale zero) are skipped entirely, so no input, timer or
		// force is applied.
		if (Time.deltaTime == 0f)
		{
			return;
		}
		// A reset is allowed outside VR, in fight test, with no fish, or once the fish is in the
		// net area. It also needs a cast bait, a rod held in hand, the throw object on water and
		// left-arm tracking. Because of short-circuiting, ThrowObjectOnWater is only queried once
		// the earlier conditions pass.
		if (UtilitiesInput.GetButtonDown("RESET_THROW") && (!VRManager.IsVROn() || GameController.Instance.fightTest || !this.fishingPlayer.fish || this.fishingPlayer.fish.isInNetArea) && this.fishingHands.baitWasThrown && !this.fishingHands.fishingRod.isOnRodStand && this.fishingHands.ThrowObjectOnWater() && this.fishingHands.updateLeftArmPos)
		{
			this.FinishFishing();
		}
		// Zoom is blocked while LeftControl is held, while the underwater camera is on, while junk
		// is hooked, or while a fish is present that is not just trying the bait. The first
		// argument is true only when ZoomFieldOfView is exactly 1.
		if (UtilitiesInput.GetButtonDown("ZOOM") && !Input.GetKey(KeyCode.LeftControl) && !this.fishingPlayer.underwaterCamera.isTurnedOn && (!this.fishingPlayer.fish || this.fishingPlayer.fish.isTryingBait) && !this.fishingPlayer.junk)
		{
			this.fishingPlayer.Zoom(this.fishingPlayer.ZoomFieldOfView == 1f, 0.4f, this.fishingPlayer.playersZoom);
		}
		// The boat can only be driven before casting or while the rod sits on its stand.
		if (this.fishingPlayer.boatSimulator != null && UtilitiesInput.GetButtonDown("BOAT_DRIVE") && (!this.fishingHands.baitWasThrown || this.fishingHands.fishingRod.isOnRodStand))
		{
			base.StartCoroutine(this.fishingPlayer.DriveBoat(true));
		}
		// Shift+N forces the net state when cheats are on. It also works when no GlobalSettings
		// instance exists.
		if ((GlobalSettings.Instance == null || (GlobalSettings.Instance && GlobalSettings.Instance.turnOnCheats)) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.N))
		{
			this.fishingPlayer.ChangeState(FishingPlayer.PlayerState.FISHING_NET);
		}
		// Runs before the fight branch below so that fishCanBePulled and fishCanBePulledNet
		// describe this frame's positions.
		this.FishCanBePulled();
		// This timer is static, so every instance shares it. It only counts down while positive
		// and may end slightly below zero.
		if (FishingController.baitHitWaterTimer > 0f)
		{
			FishingController.baitHitWaterTimer -= Time.deltaTime;
		}
		// With the rod on its stand, none of the casting, fight or retrieve logic runs, and
		// neither does CheckStrength.
		if (this.fishingPlayer.currentHands.fishingRod.isOnRodStand)
		{
			return;
		}
		// Any reel input switches the drag back on if it was off. REEL_ARCH below can toggle it
		// off again.
		if (UtilitiesInput.isReelingIn || UtilitiesInput.isReelingOut)
		{
			if (!this.fishingHands.reel.isDragActive)
			{
				this.fishingHands.reel.SetDragActive(true);
			}
		}
		// Casting branch: entered only while no bait has been thrown and no boilie is loaded.
		if (!this.fishingHands.baitWasThrown && !this.fishingHands.currentBoilie)
		{
			if (this.fishingHands.hasRequiredEquipments && !this.fishingHands.isThrowingNear)
			{
				// A near throw needs a non-fly rig, canThrowNear, gameplay input enabled and no
				// tutorial block. Gameplay input is disabled below, and that also stops both throw
				// branches from starting again on later frames. The return skips the rest of the
				// frame.
				if (UtilitiesInput.GetButtonDown("THROW_NEAR") && !this.fishingPlayer.currentHands.isFlyRig && this.canThrowNear && this.fishingPlayer.ufpsInput.AllowGameplayInput && !TutorialManager.Instance.helpBlockNearThrow)
				{
					if (this.fishingPlayer.boatSimulator)
					{
						this.fishingPlayer.boatSimulator.PauseFloating(true);
					}
					this.fishingHands.ShowRopes(true);
					this.fishingPlayer.ufpsController.Stop();
					this.fishingPlayer.ufpsInput.AllowGameplayInput = false;
					this.fishingPlayer.BlockMouseLook(false, 0.5f);
					this.fishingPlayer.ufpsWeapon.RotationSpringStiffness = 0.05f;
					this.fishingPlayer.allowRun = false;
					// Sets the controller's acceleration and the player's cached copy together to
					// motorAccelerationValues.y.
					this.fishingPlayer.ufpsController.MotorAcceleration = (this.fishingPlayer.currentMotorAcceleration = this.fishingPlayer.motorAccelerationValues.y);
					this.fishingPlayer.fishingStartPosition = base.transform.position;
					this.fishingPlayer.gameController.hudManager.ShowHudFishing(true);
					this.fishingHands.ThrowNear();
					return;
				}
				else if (UtilitiesInput.GetButtonDown("THROW_FAR") && this.fishingPlayer.ufpsInput.AllowGameplayInput && !TutorialManager.Instance.helpBlockFarThrow && !this.fishingHands.leftArm.activeSelf && (!VRManager.IsVROn() || !(FishingHands.rodStand != null) || !FishingHands.rodStand.IsSeeingAnyRod()))
				{
					this.fishingHands.ShowRopes(true);
					this.fishingPlayer.baitCanBeThrown = false;
					this.isCastingFly = false;
					this.fishingPlayer.ufpsController.Stop();
					// The charge meter restarts from throwStrengthMin and 0 normalized.
					// UpdateThrowStrength then moves it while the button is held.
					this.throwStrength = this.throwStrengthMin;
					this.currentThrowStrength01 = 0f;
					if (GlobalSettings.Instance)
					{
						// The factor is 0.7 plus 0.1 for each unlocked strength skill, so 0.7 to
						// 1.0; with two skills it is 0.9. Without GlobalSettings the factor keeps
						// whatever value it already had (1 by default).
						this.throwStrengthFactor = 0.7f;
						if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_1).isUnlocked)
						{
							this.throwStrengthFactor += 0.1f;
						}
						if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_2).isUnlocked)
						{
							this.throwStrengthFactor += 0.1f;
						}
						if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_3).isUnlocked)
						{
							this.throwStrengthFactor += 0.1f;
						}
					}
					this.fishingPlayer.allowRun = false;
					this.fishingPlayer.ufpsController.MotorAcceleration = (this.fishingPlayer.currentMotorAcceleration = this.fishingPlayer.motorAccelerationValues.y);
					this.fishingPlayer.ufpsInput.AllowGameplayInput = false;
					this.fishingPlayer.BlockMouseLook(false, 0.5f);
					this.fishingPlayer.ufpsWeapon.RotationSpringStiffness = 0.05f;
					this.fishingPlayer.fishingStartPosition = base.transform.position;
					this.fishingHands.isThrowing = true;
					if (VRManager.IsVROn() && FishingHands.rodStand != null && FishingHands.rodStand.gameObject.activeSelf)
					{
						this.fishingPlayer.gameController.hudManager.HideMessage();
					}
					// VR rod-holding skips the meter. The bait becomes throwable at once, and the
					// velocity history restarts with one sample; the next sample is due
					// vrThrowDirHistoryDelay seconds later.
					if (VRManager.Instance.IsVRHoldRod())
					{
						this.fishingPlayer.baitCanBeThrown = true;
						this.fishingPlayer.gameController.hudManager.ShowHudFishing(true);
						this.vrThrowDirHistory.Clear();
						this.vrThrowDirHistory.Add(OVRInput.GetLocalControllerVelocity(VRControllersManager.Instance.GetPrimaryController()));
						this.vrThrowDirHistoryTimer = Time.time + this.vrThrowDirHistoryDelay;
					}
					else
					{
						// Otherwise the StartFishing coroutine runs. baitCanBeThrown was cleared
						// above, so the next block does nothing until it is true again.
						base.StartCoroutine(this.fishingHands.StartFishing());
					}
				}
				// Evaluated in the same frame as the start branches. On the VR path the flag is
				// already true, so release and sampling checks begin immediately.
				if (this.fishingPlayer.baitCanBeThrown)
				{
					if (VRManager.Instance.IsVRHoldRod())
					{
						// VR casts on button release, or on press when vrCastOnPress is set. Only
						// the fly rig clears baitCanBeThrown here; other rigs leave it unchanged.
						if (UtilitiesInput.GetButtonUp("THROW_FAR") || (VRManager.Instance.vrCastOnPress && UtilitiesInput.GetButtonDown("THROW_FAR")))
						{
							this.fishingHands.ThrowBait();
							if (this.fishingHands.isFlyRig)
							{
								this.fishingHands.CreateFlyArmJoint(this.currentThrowStrength01);
								this.fishingHands.fishingRod.ShowReelLine(true);
								this.fishingPlayer.baitCanBeThrown = false;
							}
						}
						else if (UtilitiesInput.GetButton("THROW_FAR") && Time.time >= this.vrThrowDirHistoryTimer)
						{
							// While the button is held, the controller velocity is sampled once
							// every vrThrowDirHistoryDelay seconds (about 20 per second at 0.05).
							// ThrowBait reads these samples.
							this.vrThrowDirHistory.Add(OVRInput.GetLocalControllerVelocity(VRControllersManager.Instance.GetPrimaryController()));
							this.vrThrowDirHistoryTimer = Time.time + this.vrThrowDirHistoryDelay;
						}
					}
					else if (UtilitiesInput.GetButton("THROW_FAR"))
					{
						// Holding the button keeps moving the meter back and forth and keeps the
						// HUD visible.
						this.UpdateThrowStrength();
						this.fishingPlayer.gameController.hudManager.ShowHudFishing(true);
					}
					else
					{
						// Release on desktop throws with the current normalized strength. Non-fly
						// rigs first move the throw object to baitThrowPosition and rebuild the
						// rope. Fly rigs call Throw only in VR, then create the arm joint.
						if (this.fishingPlayer.boatSimulator)
						{
							this.fishingPlayer.boatSimulator.PauseFloating(true);
						}
						this.fishingPlayer.baitCanBeThrown = false;
						this.fishingHands.fishingLine.currentThrowStrength01 = this.currentThrowStrength01;
						if (!this.fishingHands.isFlyRig)
						{
							this.fishingHands.throwObject.transform.position = this.fishingHands.fishingRod.baitThrowPosition.position;
							this.fishingHands.currentRope.regenerateRope(true);
							this.fishingHands.Throw(this.currentThrowStrength01);
						}
						else
						{
							if (VRManager.IsVROn())
							{
								this.fishingHands.Throw(this.currentThrowStrength01);
							}
							this.fishingHands.CreateFlyArmJoint(this.currentThrowStrength01);
							this.fishingHands.fishingRod.ShowReelLine(true);
						}
						this.fishingPlayer.gameController.hudManager.ShowHudFishing(true);
						this.fishingPlayer.gameController.hudManager.hudFishing.ShowThrowSlider(false);
						this.fishingPlayer.TurnOnSpring(false, -1f);
					}
				}
				else if (this.isCastingFly)
				{
					// InitFlyCasting starts this timer. If THROW_FAR is not pressed before
					// flyCastDuration, the cast is cancelled through FinishFishing and a message
					// is shown.
					this.flyCastTimer += Time.deltaTime;
					this.fishingPlayer.gameController.hudManager.hudFishing.UpdateFlyCast(this.flyCastTimer / this.flyCastDuration);
					if (this.flyCastTimer >= this.flyCastDuration)
					{
						this.fishingPlayer.gameController.hudManager.hudFishing.ShowFlyCastSlider(false);
						this.isCastingFly = false;
						this.flyCastTimer = 0f;
						this.FinishFishing();
						this.fishingPlayer.gameController.hudManager.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/CAST_NOT_PRESSED", false), 3.5f);
						Debug.Log("StopFlyCasting");
					}
					else if (UtilitiesInput.GetButtonDown("THROW_FAR"))
					{
						// A press starts the fly cast. flyCastTimer is deliberately not reset,
						// because ThrowBait reads it to compute cast precision.
						this.fishingHands.StartFlyCasting();
						this.fishingPlayer.gameController.hudManager.hudFishing.ShowFlyCastSlider(false);
						this.isCastingFly = false;
						Debug.Log("StartFlyCasting");
					}
				}
			}
		}
		else if (this.fishingPlayer.HasFishOnCurrentRod())
		{
			// Positive means the player is stronger; for example, player 0.6 and fish 0.4 give
			// 0.2. FishCanBePulled compares this value against 0.1.
			this.fishingPlayer.PlayerFishStrengthDiff = this.fishingPlayer.GetCurrentStrength() - this.fishingPlayer.fish.GetCurrentStrengthFactor();
			// Zero drag force is stored as -1 instead of as a difference.
			if (this.fishingHands.reel.GetDragForce() == 0f)
			{
				this.fishingPlayer.DragFishStrengthDiff = -1f;
			}
			else
			{
				this.fishingPlayer.DragFishStrengthDiff = this.fishingHands.reel.GetDragForce() - this.fishingPlayer.fish.GetCurrentStrengthFactor();
			}
			// Landing logic runs only while the fish is within reach (fishCanBePulled) and not
			// already being watched. The net cursor appears only for a HANDS-style fish that uses
			// a net and can currently be netted.
			if (this.fishCanBePulled && !this.fishingPlayer.fish.isWatchingFish)
			{
				this.fishingPlayer.fish.ChangeUpdateToBait(false);
				this.fishingPlayer.gameController.hudManager.ShowNetFishCursor(this.fishingPlayer.fish.useFishingNet && this.fishCanBePulledNet && this.fishingPlayer.fish.watchStyle == Fish.WatchStyle.HANDS);
				// True when no GlobalSettings exists or when the FISHING_NET_01 equipment has been
				// bought.
				bool flag = !GlobalSettings.Instance || GlobalSettings.Instance.equipmentManager.FindEquipment(EquipmentObject.EquipmentType.OTHER, "FISHING_NET_01").isBought;
				if (GameController.Instance.manualFishingNet && VRManager.Instance.IsVRFishingNet())
				{
					// For a manual VR net, the NET_START button hint is filled in while the net
					// cursor is visible and cleared otherwise.
					if (this.fishingPlayer.gameController.hudManager.cursorNetFish.gameObject.activeSelf)
					{
						VRControllersManager.Instance.UpdateButtonInfo(VRInputManager.Instance.FindAction("NET_START"), Utilities.GetTranslation("VR_OPTIONS/VR_FISHING_NET", false));
					}
					else
					{
						VRControllersManager.Instance.UpdateButtonInfo(VRInputManager.Instance.FindAction("NET_START"), string.Empty);
					}
				}
				bool flag2 = this.fishingPlayer.fish.watchStyle == Fish.WatchStyle.HANDS;
				// Fish that are not HANDS style are caught outright. HANDS fish need the net path
				// below.
				if (!flag2)
				{
					this.fishingPlayer.FishCatch(null);
				}
				if (flag2 && this.fishCanBePulledNet)
				{
					// Without a bought net the line breaks with a message, and the return skips
					// the rest of the frame, including CheckStrength.
					if (!flag)
					{
						this.fishingPlayer.LineBreak(Utilities.GetTranslation("HUD_MESSAGE/NO_NET", false), 0f);
						return;
					}
					else if (GameController.Instance.manualFishingNet && UtilitiesInput.GetButtonDown("NET_START"))
					{
						this.fishingPlayer.ChangeState(FishingPlayer.PlayerState.FISHING_NET);
					}
					else if (!GameController.Instance.manualFishingNet)
					{
						this.fishingPlayer.ChangeState(FishingPlayer.PlayerState.FISHING_NET);
					}
				}
			}
			else
			{
				this.fishingPlayer.gameController.hudManager.ShowPullFishCursor(false);
				this.fishingPlayer.gameController.hudManager.ShowNetFishCursor(false);
			}
			if (UtilitiesInput.isReelingIn || UtilitiesInput.GetButtonDown("PUMP"))
			{
				// The first jerk happens on reel-in or pump, but only before the fish is jerked
				// and while its jerkTimer is under the threshold; fight test bypasses the timer.
				if (this.fishingPlayer.fish && !this.fishingPlayer.fish.isJerked && (this.fishingPlayer.fish.jerkTimer < Fish.jerkDurationThreshold || GameController.Instance.fightTest))
				{
					this.MakeFirstJerk();
				}
				if (this.fishingPlayer.boatSimulator && this.fishingPlayer.boatSimulator.keepMovingForward)
				{
					this.fishingPlayer.boatSimulator.StopKeepMoving();
				}
			}
			// Checked again so that the fight logic below only runs while a fish is still on the
			// current rod after the calls above.
			if (!this.fishingPlayer.HasFishOnCurrentRod())
			{
				return;
			}
			// Cleared every frame; it becomes true only on the frame a pump press is handled.
			this.fishingPlayer.wasJustJerked = false;
			// Pump presses count here only when input is not from controllers. The first press
			// marks the fish as jerked and stops the jerk from being cancelled.
			if (UtilitiesInput.GetButtonDown("PUMP") && !VRManager.Instance.IsControllersInput())
			{
				this.fishingHands.JerkPump(true, 5f);
				if (!this.fishingPlayer.fish.isJerked)
				{
					this.fishingHands.jerkCanBeStopped = false;
					this.fishingPlayer.fish.isJerked = true;
				}
				this.fishingPlayer.wasJustJerked = true;
			}
			else if (UtilitiesInput.GetButtonUp("PUMP"))
			{
				this.fishingHands.JerkPump(false, 5f);
			}
			// The fish counts as pulled when reeling in on a line that is not loose, or whenever
			// line tension exceeds 0.2.
			this.fishingPlayer.fish.SetPulling(UtilitiesInput.isReelingIn && !this.fishingHands.fishingLine.isLoose || this.fishingHands.fishingLine.currentTension > 0.2f);
			if (this.fishingHands.fishingLine.stretchToDistance > 0.1f && this.fishLineForceFactor > 0f)
			{
				// One coroutine is started per frame while the line is stretched more than 0.1.
				// Setting fishLineForceFactor to 0 disables this.
				base.StartCoroutine(this.fishingPlayer.fish.PullForce(this.fishLineForceFactor * Time.deltaTime));
			}
			// True while the stretch is under 85% of the instant-break threshold; for example, a
			// threshold of 1.0 gives 0.85.
			bool flag3 = this.fishingHands.fishingLine.stretchToDistance < this.fishingHands.FLC.ropeStretchInstantBreakThreshold * 0.85f;
			// Reeling only has an effect while the throw object is farther than 0.25 (float rig)
			// or 1 from the rod.
			if (UtilitiesInput.isReelingIn && this.fishingHands.fishingRod.GetThrowObjectDistance() > ((this.fishingHands.fishingFloat != null) ? 0.25f : 1f))
			{
				// Near the break point, reeling barely pulls: pull force 0.1, slow line guard and
				// try-reel tension 0.4.
				if (!flag3)
				{
					if (!this.fishingPlayer.fish.isBeingPulled)
					{
						this.fishingPlayer.fish.ChangeUpdateToBait(false);
					}
					this.fishingPlayer.pullForce = 0.1f;
					this.fishingHands.reel.RotateLineGuard(0.1f, true);
					this.fishingHands.fishingLine.currentTryReelTension = 0.4f;
				}
				else if (!this.fishingHands.fishingLine.isLooseCanReel)
				{
					// With a taut line the fish is pulled at full force. Inside the net area this
					// happens only when stretch is under 0.04.
					if (!this.fishingPlayer.fish.isInNetArea || this.fishingHands.fishingLine.stretchToDistance < 0.04f)
					{
						this.fishingPlayer.fish.ChangeUpdateToBait(true);
						this.fishingPlayer.pullForce = 1f;
						// The line guard speed is the strength difference, raised to at least 0.1,
						// times 3. A difference of 0.5 gives 1.5; a difference of -0.2 gives 0.3.
						this.fishingHands.reel.RotateLineGuard(((this.fishingPlayer.PlayerFishStrengthDiff < 0.1f) ? 0.1f : this.fishingPlayer.PlayerFishStrengthDiff) * 3f, false);
						// Both branches drain 0.05 strength per second.
						if (this.fishingPlayer.fish.DurabilityCurrent > Fish.DurabilityMin)
						{
							this.fishingPlayer.AddStrength(-Time.deltaTime * 0.05f);
						}
						else
						{
							this.fishingPlayer.AddStrength(-Time.deltaTime * 0.05f);
						}
						// If the line's weightDurability is below the fish's weight, the try-reel
						// tension equals the fish's current strength factor.
						if (this.fishingHands.fishingLine.weightDurability < this.fishingPlayer.fish.Weight)
						{
							this.fishingHands.fishingLine.currentTryReelTension = 1f * this.fishingPlayer.fish.GetCurrentStrengthFactor();
						}
					}
				}
				else
				{
					// Loose line: the spool turns without pulling the fish.
					if (!this.fishingPlayer.fish.isBeingPulled)
					{
						this.fishingPlayer.fish.ChangeUpdateToBait(false);
					}
					this.fishingPlayer.pullForce = 0f;
					this.fishingHands.reel.RotateLineGuard(1f, false);
					this.fishingHands.fishingLine.currentTryReelTension = 0f;
				}
			}
			else if (UtilitiesInput.isReelingOut)
			{
				// Reeling out gives line back with no pull on the fish.
				if (!this.fishingPlayer.fish.isBeingPulled)
				{
					this.fishingPlayer.fish.ChangeUpdateToBait(false);
				}
				this.fishingPlayer.pullForce = 0f;
				this.fishingHands.reel.RotateLineGuard(-1f, false);
				this.fishingHands.fishingLine.currentTryReelTension = 0f;
			}
			else if (UtilitiesInput.GetButtonDown("REEL_ARCH") && !UtilitiesInput.isReelingIn && !UtilitiesInput.isReelingOut)
			{
				// REEL_ARCH toggles the drag only when no reel direction is held.
				if (!this.fishingPlayer.fish.isBeingPulled)
				{
					this.fishingPlayer.fish.ChangeUpdateToBait(false);
				}
				this.fishingPlayer.pullForce = 0f;
				this.fishingHands.reel.ToggleDragActive();
				this.fishingHands.fishingLine.currentTryReelTension = 0f;
			}
			else
			{
				// With no input, the spool turns at 0.4 and no pull is applied.
				if (!this.fishingPlayer.fish.isBeingPulled)
				{
					this.fishingPlayer.fish.ChangeUpdateToBait(false);
				}
				this.fishingPlayer.pullForce = 0f;
				this.fishingHands.reel.RotateSpool(0.4f);
				this.fishingHands.fishingLine.currentTryReelTension = 0f;
			}
			// The pull target uses the rope start's x and z. Its y is 2.5 above the rope start
			// when the fish is deeper than -0.7, and 0 otherwise.
			Vector3 vector = new Vector3(this.fishingHands.fishingRod.ropeStartPosition.transform.position.x, (this.fishingPlayer.fish.transform.position.y < -0.7f) ? (this.fishingHands.fishingRod.ropeStartPosition.transform.position.y + 2.5f) : 0f, this.fishingHands.fishingRod.ropeStartPosition.transform.position.z);
			this.fishingPlayer.pullDirection = (vector - this.fishingPlayer.fish.transform.position).normalized;
			// testNewPullForce picks the player's reel speed instead of the reel's own speed to
			// scale the pull.
			if (this.testNewPullForce)
			{
				this.fishingPlayer.fish.SetPullForce(this.fishingPlayer.pullDirection, this.fishingPlayer.pullForce * this.fishingHands.currentUserReelSpeed, false);
			}
			else
			{
				this.fishingPlayer.fish.SetPullForce(this.fishingPlayer.pullDirection, this.fishingPlayer.pullForce * this.fishingHands.currentReelSpeed, false);
			}
			this.fishingHands.bait.ropeRigidbody.transform.LookAt(vector);
			this.CheckFishingDirection();
		}
		else if (this.fishingHands.updateLeftArmPos)
		{
			// Retrieve branch. While the bait is still in flight, non-fly reels spin the spool at
			// 1.
			if (!this.fishingHands.ThrowObjectOnWater())
			{
				if (!this.fishingHands.isFlyRig)
				{
					this.fishingHands.reel.RotateSpool(1f);
				}
			}
			else if (UtilitiesInput.isReelingIn)
			{
				// A reel speed of 0.2 or less counts as slow spinning; anything higher counts as
				// medium.
				if (this.fishingHands.currentUserReelSpeed <= 0.2f)
				{
					this.fishingHands.spinningMethodController.SpinningStateEvent(SpinningMethodController.SpinningState.MOVE_SLOW);
				}
				else
				{
					this.fishingHands.spinningMethodController.SpinningStateEvent(SpinningMethodController.SpinningState.MOVE_MEDIUM);
				}
				// A fly rig with updateLeftArmFly pulls fly line. When updateLeftArmFly is off,
				// any rig rotates the line guard.
				if (this.fishingHands.isFlyRig && this.fishingHands.updateLeftArmFly)
				{
					this.fishingHands.reel.PullFlyLine();
				}
				else if (!this.fishingHands.updateLeftArmFly)
				{
					this.fishingHands.reel.RotateLineGuard(1f, false);
				}
				// Hooked junk within reach starts the catch display. Without junk, reeling closer
				// than |baitStartPosition.x| ends the fishing.
				if (this.fishingPlayer.junk && this.fishCanBePulled)
				{
					base.StartCoroutine(this.fishingPlayer.ShowCatchObject());
				}
				else if (!this.fishingPlayer.junk && this.fishingHands.fishingRod.GetThrowObjectDistance() < Mathf.Abs(this.fishingHands.baitStartPosition.x))
				{
					this.FinishFishing();
				}
				if (this.fishingPlayer.junk)
				{
					// Reeling in junk drains 0.07 strength per second.
					this.fishingPlayer.AddStrength(-Time.deltaTime * 0.07f);
				}
			}
			else if (UtilitiesInput.isReelingOut)
			{
				if (!this.fishingHands.isFlyRig)
				{
					this.fishingHands.reel.RotateLineGuard(-0.7f, false);
				}
			}
			else if (UtilitiesInput.GetButtonDown("REEL_ARCH") && !UtilitiesInput.isReelingIn && !UtilitiesInput.isReelingOut)
			{
				this.fishingHands.reel.ToggleDragActive();
			}
			// Pump input animates jerks only while the throw object is on water.
			if (this.fishingHands.ThrowObjectOnWater())
			{
				this.CheckFishingDirection();
				if (UtilitiesInput.GetButtonDown("PUMP"))
				{
					this.fishingHands.JerkPump(true, 5f);
				}
				else if (UtilitiesInput.GetButtonUp("PUMP"))
				{
					this.fishingHands.JerkPump(false, 5f);
				}
			}
		}
		this.fishingPlayer.CheckStrength();
	}

	/// <summary>
	/// Ice-hole update. It keeps the sitting camera height, handles stop and reset, moves the hands
	/// with look input, then runs either the fish fight or the line raising and lowering. Finally
	/// it switches the rope segment length depending on bait depth.
	/// </summary>
	public void UpdateIceFishing()
	{
		if (!this.fishingPlayer.isHandsCameraVisible)
		{
			return;
		}
		// The camera offset is only lowered to iceFishingSitHeight, never raised. In VR the camera
		// height is reapplied as well.
		if (this.fishingPlayer.ufpsCamera.PositionOffset.y > this.iceFishingSitHeight)
		{
			this.fishingPlayer.ufpsCamera.PositionOffset = new Vector3(this.fishingPlayer.ufpsCamera.PositionOffset.x, this.iceFishingSitHeight, this.fishingPlayer.ufpsCamera.PositionOffset.z);
			this.fishingPlayer.ufpsCamera.Refresh();
			if (VRManager.IsVROn())
			{
				this.fishingPlayer.ChangeVRCameraHeight(VRManager.Instance.cameraHeight);
			}
		}
		// Stopping is refused while a fish is hooked or while the bait is on the TransparentFX
		// layer.
		if (UtilitiesInput.GetButtonDown("STOP_FISHING") && !this.fishingPlayer.fish && this.fishingHands.bait.gameObject.layer != LayerMask.NameToLayer("TransparentFX"))
		{
			this.FinishIceFishing();
			this.fishingPlayer.gameController.hudManager.ShowHudFishing(false);
			return;
		}
		if (UtilitiesInput.GetButtonDown("RESET_THROW") && (!VRManager.IsVROn() || GameController.Instance.fightTest || !this.fishingPlayer.fish))
		{
			this.fishingPlayer.ResetFishing(true);
		}
		// Without a current hole everything below is skipped, including the timer countdown and
		// CheckStrength.
		if (this.fishingPlayer.drillingController.currentHole == null)
		{
			return;
		}
		if (FishingController.baitHitWaterTimer > 0f)
		{
			FishingController.baitHitWaterTimer -= Time.deltaTime;
		}
		if (VRManager.Instance.IsControllersInput())
		{
			// Controller input pins the hands at their zero local pose. Mouse look moves them only
			// while the cursor is hidden.
			this.fishingHands.transform.localEulerAngles = Vector3.zero;
			this.fishingHands.transform.localPosition = Vector3.zero;
		}
		else if (!Cursor.visible)
		{
			if (UtilitiesInput.lookAxis.x != 0f)
			{
				// Yaw changes at 75 degrees per second per unit of look input, scaled by mouse
				// sensitivity.
				Vector3 vector = this.fishingHands.transform.localEulerAngles + new Vector3(0f, UtilitiesInput.lookAxis.x * Time.deltaTime * 75f, 0f) * ((GlobalSettings.Instance != null) ? GlobalSettings.Instance.playerSettings.mouseSensitivity : 1f);
				// Euler angles wrap to 0..360, so a limit of ±25 degrees appears as 25 and 335.
				// For example, 30 clamps to 25 and 300 clamps to 335.
				if (vector.y > 25f && vector.y < 180f)
				{
					vector.y = 25f;
				}
				else if (vector.y < 335f && vector.y > 180f)
				{
					vector.y = 335f;
				}
				this.fishingHands.transform.localEulerAngles = vector;
			}
			if (UtilitiesInput.lookAxis.y != 0f)
			{
				// Vertical look shifts the hands 0.54 in y and 0.31 in z per second per unit,
				// scaled by invertYAxis and sensitivity. The result is clamped to y in [-0.35, 0]
				// and z in [-0.2, 0].
				Vector3 vector2 = this.fishingHands.transform.localPosition + new Vector3(0f, UtilitiesInput.lookAxis.y * Time.deltaTime * 0.54f, UtilitiesInput.lookAxis.y * Time.deltaTime * 0.31f) * ((GlobalSettings.Instance != null) ? GlobalSettings.Instance.playerSettings.invertYAxis : 1f) * ((GlobalSettings.Instance != null) ? GlobalSettings.Instance.playerSettings.mouseSensitivity : 1f);
				if (vector2.y > 0f)
				{
					vector2.y = 0f;
				}
				else if (vector2.y < -0.35f)
				{
					vector2.y = -0.35f;
				}
				if (vector2.z > 0f)
				{
					vector2.z = 0f;
				}
				else if (vector2.z < -0.2f)
				{
					vector2.z = -0.2f;
				}
				this.fishingHands.transform.localPosition = vector2;
			}
		}
		// The distance to the hole's bottom centre triggers the fish catch at 1 or less. num, the
		// distance to the hole centre, triggers junk pickup at 0.2 or less.
		this.distanceToHoleBottomCenter = Vector3.Distance(this.fishingPlayer.drillingController.currentHole.centerDown, this.fishingHands.bait.transform.position);
		float num = Vector3.Distance(this.fishingPlayer.drillingController.currentHole.holeCenter.position, this.fishingHands.bait.transform.position);
		if (this.fishingPlayer.drillingController.currentHole.aroundHoleCollider)
		{
			// The collider around the hole is disabled while a fish is hooked.
			this.fishingPlayer.drillingController.currentHole.aroundHoleCollider.enabled = !this.fishingPlayer.fish;
		}
		if (this.fishingPlayer.fish)
		{
			this.fishingPlayer.PlayerFishStrengthDiff = this.fishingPlayer.GetCurrentStrength() - this.fishingPlayer.fish.GetCurrentStrengthFactor();
			this.fishingPlayer.DragFishStrengthDiff = this.fishingHands.reel.GetDragForce() - this.fishingPlayer.fish.GetCurrentStrengthFactor();
			// True while the player is at most 0.2 weaker than the fish. It decides between a full
			// pump and a small jerk.
			bool flag2 = this.fishingPlayer.PlayerFishStrengthDiff > -0.2f;
			this.fishingPlayer.wasJustJerked = false;
			if (UtilitiesInput.isReelingIn)
			{
				this.fishingPlayer.fish.isJerked = true;
				this.fishingPlayer.wasJustJerked = true;
			}
			if (UtilitiesInput.GetButtonDown("PUMP"))
			{
				if (flag2 || !this.fishingPlayer.fish.isJerked)
				{
					this.fishingHands.JerkPump(true, 5f);
					this.fishingPlayer.fish.isJerked = true;
					this.fishingPlayer.wasJustJerked = true;
				}
				else
				{
					base.StartCoroutine(this.fishingHands.SmallJerk());
				}
			}
			else if (UtilitiesInput.GetButtonUp("PUMP"))
			{
				this.fishingHands.JerkPump(false, 5f);
			}
			// Unlike open water, tension alone does not mark the fish as being pulled here.
			this.fishingPlayer.fish.SetPulling(UtilitiesInput.isReelingIn && !this.fishingHands.fishingLine.isLoose);
			if (UtilitiesInput.isReelingIn)
			{
				// Pull force ramps up at pullSpeed per second up to maxPullForce and drops to 0
				// when reeling stops. With pullSpeed 2 and maxPullForce 1, full force comes after
				// 0.5 s.
				this.fishingPlayer.pullForce += Time.deltaTime * this.fishingPlayer.pullSpeed;
				if (this.fishingPlayer.pullForce > this.fishingPlayer.maxPullForce)
				{
					this.fishingPlayer.pullForce = this.fishingPlayer.maxPullForce;
				}
				this.fishingHands.reel.RotateLineGuard(1f, false);
			}
			else
			{
				this.fishingPlayer.pullForce = 0f;
			}
			// Reeling with the bait within 1 of the hole bottom lands the fish. It is snapped to
			// the hole bottom with its AI disabled, then caught, and the return skips the rope
			// update and CheckStrength.
			if (UtilitiesInput.isReelingIn && this.distanceToHoleBottomCenter <= 1f && !this.fishingPlayer.fish.isWatchingFish)
			{
				Debug.Log("FISH_PULL");
				this.fishingPlayer.fish.isWatchingFish = true;
				this.fishingPlayer.fish.CheckBehaviorDistance();
				this.fishingPlayer.fish.DisableAI();
				this.fishingPlayer.fish.gameObject.transform.position = this.fishingPlayer.drillingController.currentHole.centerDown;
				this.fishingPlayer.FishCatch(null);
				return;
			}
			else
			{
				if (!this.fishingPlayer.fish.isWatchingFish)
				{
					this.fishingPlayer.pullDirection = (this.fishingPlayer.drillingController.currentHole.centerDown - this.fishingPlayer.fish.transform.position).normalized;
					// The force is passed normalized to 0..1 by dividing by maxPullForce.
					this.fishingPlayer.fish.SetPullForce(this.fishingPlayer.pullDirection, this.fishingPlayer.pullForce / this.fishingPlayer.maxPullForce, false);
					this.fishingHands.reel.RotateSpool(0.4f);
				}
				if (UtilitiesInput.isReelingIn)
				{
					// The drain is 0.06 per second while the fish's durability is above the
					// minimum, and 0.045 after that.
					if (this.fishingPlayer.fish.DurabilityCurrent > Fish.DurabilityMin)
					{
						this.fishingPlayer.AddStrength(-Time.deltaTime * 0.06f);
					}
					else
					{
						this.fishingPlayer.AddStrength(-Time.deltaTime * 0.045f);
					}
				}
			}
		}
		else
		{
			// Without a fish, the line can always be reeled in but is lowered only when
			// CanLowerIceLine allows it.
			if (UtilitiesInput.isReelingIn || (UtilitiesInput.isReelingOut && this.CanLowerIceLine()))
			{
				if (this.fishingHands.hasRequiredEquipments)
				{
					if (UtilitiesInput.isReelingIn)
					{
						if (this.fishingHands.fishingLine.CanReelIn())
						{
							this.fishingHands.reel.RotateLineGuard(1f, false);
						}
					}
					else if (UtilitiesInput.isReelingOut)
					{
						// Lowering clears isIceBaitReseted; junk pickup below requires it to be
						// false.
						this.fishingPlayer.isIceBaitReseted = false;
						this.fishingHands.reel.RotateLineGuard(-0.7f, false);
					}
					// Within 1 of the rod, CheckObjectSize rejects junk that is not small.
					if (this.fishingPlayer.junk && this.fishingHands.fishingRod.GetThrowObjectDistance() < 1f)
					{
						this.CheckObjectSize();
					}
					if (UtilitiesInput.isReelingIn && num <= 0.2f && !this.fishingPlayer.isIceBaitReseted && this.fishingPlayer.junk)
					{
						base.StartCoroutine(this.fishingPlayer.ShowCatchObject());
					}
					if (this.fishingPlayer.junk && UtilitiesInput.isReelingIn)
					{
						this.fishingPlayer.AddStrength(-Time.deltaTime * 0.07f);
					}
				}
			}
			if (UtilitiesInput.GetButtonDown("PUMP"))
			{
				this.fishingHands.JerkPump(true, 5f);
			}
			else if (UtilitiesInput.GetButtonUp("PUMP"))
			{
				this.fishingHands.JerkPump(false, 5f);
			}
		}
		// The rope segment length switches between 0.2 (bait above y -1) and 0.75 (below). The
		// rope is rebuilt only on a change; the exact 0.2 comparison works because that value is
		// assigned directly.
		if (this.fishingHands.bait.transform.position.y > -1f && this.fishingHands.currentRope.getSegmentProperties().length > 0.2f)
		{
			this.fishingHands.currentRope.getSegmentProperties().length = 0.2f;
			this.fishingHands.currentRope.regenerateRope(false);
		}
		else if (this.fishingHands.bait.transform.position.y < -1f && this.fishingHands.currentRope.getSegmentProperties().length == 0.2f)
		{
			this.fishingHands.currentRope.getSegmentProperties().length = 0.75f;
			this.fishingHands.currentRope.regenerateRope(false);
		}
		this.fishingPlayer.CheckStrength();
	}

	/// <summary>
	/// On open water, launches throwFakeObject from the rod tip with force direction times
	/// strength. On ice it only makes the throw object's rigidbody non-kinematic. Both paths then
	/// set layers, mark baitWasThrown (which moves UpdateFishing out of its casting branch) and
	/// notify the remote player and HUD.
	/// </summary>
	public void ThrowBait(bool throwNear)
	{
		if (!this.fishingPlayer.gameController.iceLevel)
		{
			this.fishingHands.currentRope.transform.parent = this.fishingHands.transform;
			if (this.fishingHands.fishingFloat)
			{
				this.fishingHands.fishingFloat.ThrowFloat();
			}
			this.fishingHands.bait.ThrowBait();
			this.fishingHands.ChangeRopesRadius(true);
			// The base direction is the camera's forward when castCameraDir is set, otherwise this
			// object's forward.
			Vector3 vector = this.castCameraDir ? this.fishingPlayer.ufpsCamera.transform.forward : base.transform.forward;
			Debug.DrawLine(this.fishingHands.throwFakeObject.transform.position, this.fishingHands.throwFakeObject.transform.position + vector, Color.red, 5f);
			if (VRManager.Instance.IsVRHoldRod())
			{
				Debug.Log("GetLocalControllerVelocity" + OVRInput.GetLocalControllerVelocity(VRControllersManager.Instance.GetPrimaryController()));
				Debug.Log("GetLocalControllerAngularVelocity" + OVRInput.GetLocalControllerAngularVelocity(VRControllersManager.Instance.GetPrimaryController()));
				if (this.vrThrowHistoryUseAvg)
				{
					// For example, with 5 samples and vrThrowDirHistoryPast 3, the newest three
					// are averaged.
					Vector3 b = Vector3.zero;
					int sampleCount = 0;
					// Averages up to vrThrowDirHistoryPast of the newest samples. If the history
					// is empty or vrThrowDirHistoryPast is 0, sampleCount stays 0 and the division yields
					// non-finite components.
					for (int i = 0; i < this.vrThrowDirHistoryPast; i++)
					{
						if (i >= this.vrThrowDirHistory.Count)
						{
							break;
						}
						b += this.vrThrowDirHistory[this.vrThrowDirHistory.Count - 1 - i];
						sampleCount++;
					}
					b /= sampleCount;
					// Controller velocity is local, so it is rotated into world space by the
					// player's rotation.
					vector = this.fishingPlayer.transform.rotation * b;
				}
				else
				{
					// Picks the sample vrThrowDirHistoryPast entries before the newest one, or the
					// oldest when the history holds no more than vrThrowDirHistoryPast samples.
					int historyStamp = Mathf.Max(0, this.vrThrowDirHistory.Count - this.vrThrowDirHistoryPast - 1);
					Debug.Log("vrThrowDirHistory[historyStamp]: " + this.vrThrowDirHistory[historyStamp]);
					if (VRManager.GetControllerType(true) == OVRInput.OpenVRController.WindowsMRController)
					{
						// For Windows MR, horizontal speed between 2 and 5 blends the multiplier
						// from x to z; a speed of 3.5 gives their midpoint. Above 1.5 the stored
						// sample itself is offset and scaled, and its y is raised to
						// vrThrowWMRMinY.
						float magnitude = new Vector2(this.vrThrowDirHistory[historyStamp].x, this.vrThrowDirHistory[historyStamp].z).magnitude;
						float forwardStrength = Mathf.Lerp(this.vrThrowWMRMultiplier.x, this.vrThrowWMRMultiplier.z, Mathf.InverseLerp(2f, 5f, magnitude));
						Debug.Log("forwardStrength: " + forwardStrength + " vrThrowDirHistory[historyStamp].z).magnitude: " + magnitude);
						if (magnitude > 1.5f)
						{
							this.vrThrowDirHistory[historyStamp] += this.vrThrowWMROffset;
							this.vrThrowDirHistory[historyStamp] = Vector3.Scale(this.vrThrowDirHistory[historyStamp], new Vector3(forwardStrength, this.vrThrowWMRMultiplier.y, forwardStrength));
						}
						if (this.vrThrowDirHistory[historyStamp].y < this.vrThrowWMRMinY && magnitude > 1.5f)
						{
							Vector3 vector2 = this.vrThrowDirHistory[historyStamp];
							vector2.y = this.vrThrowWMRMinY;
							this.vrThrowDirHistory[historyStamp] = vector2;
						}
						Debug.Log("vrThrowDirHistory[historyStamp] 2: " + this.vrThrowDirHistory[historyStamp]);
					}
					vector = this.fishingPlayer.transform.rotation * this.vrThrowDirHistory[historyStamp];
				}
				if (this.vrThrowHistoryUseZeroY)
				{
					// Clamping y keeps the VR cast direction from pointing downward.
					vector.y = Mathf.Clamp(vector.y, 0f, 666f);
				}
			}
			else if (this.fishingHands.isFlyRig)
			{
				// The profile vector's z scales the direction, its y is added upward and its x is
				// added sideways. Near casts with (0,1,10) give forward times 10 plus 1 up.
				vector *= this.throwFlyVector.z;
				vector.y += this.throwFlyVector.y;
				vector += base.transform.right * this.throwFlyVector.x;
			}
			else if (throwNear)
			{
				vector *= this.throwNearVector.z;
				vector.y += this.throwNearVector.y;
				vector += base.transform.right * this.throwNearVector.x;
			}
			else
			{
				vector *= this.throwVector.z;
				vector.y += this.throwVector.y;
				vector += base.transform.right * this.throwVector.x;
			}
			Debug.DrawLine(this.fishingPlayer.ufpsCamera.transform.position, this.throwVector, Color.yellow, 5f);
			// Near throws use the fixed throwStrengthNear; far throws use the charged
			// throwStrength.
			float d = throwNear ? this.throwStrengthNear : this.throwStrength;
			if (VRManager.Instance.IsVRHoldRod())
			{
				// VR ignores the meter. Strength is vrThrowStrengthMultiplier times only the
				// highest unlocked skill bonus (1.3, 1.2 or 1.1), not their product.
				d = this.vrThrowStrengthMultiplier;
				if (GlobalSettings.Instance)
				{
					if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_3).isUnlocked)
					{
						d *= 1.3f;
					}
					else if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_2).isUnlocked)
					{
						d *= 1.2f;
					}
					else if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_1).isUnlocked)
					{
						d *= 1.1f;
					}
				}
			}
			else if (this.fishingHands.isFloatRig)
			{
				d *= this.throwStrengthFloatFactor;
			}
			else if (this.fishingHands.isFlyRig)
			{
				d *= this.throwStrengthFlyFactor;
				// Precision is the elapsed fraction of flyCastDuration, folded at the midpoint and
				// doubled, so it is 1 at half time and 0 at either end. With duration 4 and timer
				// 1: 0.25, then 0.5; strength is scaled by 0.75 and the cast drifts 0.325 randomly
				// left or right.
				float castPrecision = Mathf.InverseLerp(0f, this.flyCastDuration, this.flyCastTimer);
				if (castPrecision > 0.5f)
				{
					castPrecision = 1f - castPrecision;
				}
				castPrecision *= 2f;
				Debug.Log("FLyCast precision: " + castPrecision);
				d *= Mathf.Lerp(0.5f, 1f, castPrecision);
				vector += base.transform.right * 0.65f * (1f - castPrecision) * ((UnityEngine.Random.value > 0.5f) ? 1f : -1f);
			}
			// The fake object is detached, placed at the rod end with velocities zeroed and handed
			// to physics. It stays on TransparentFX for one second before LeanTween switches it to
			// the Bait layer.
			Utilities.SetLayerRecursively(this.fishingHands.throwFakeObject.gameObject, "TransparentFX");
			this.fishingHands.throwFakeObject.transform.parent = null;
			this.fishingHands.throwFakeObject.transform.position = this.fishingHands.fishingRod.rodEndPosition.position;
			this.fishingHands.throwFakeObject.velocity = Vector3.zero;
			this.fishingHands.throwFakeObject.angularVelocity = Vector3.zero;
			this.fishingHands.throwFakeObject.isKinematic = false;
			this.fishingHands.throwFakeObject.gameObject.SetActive(true);
			Debug.Log("throwFakeObject cast position: " + this.fishingHands.throwFakeObject.transform.position);
			Vector3 a = vector * d;
			Debug.Log("Cast strength: " + a.magnitude);
			if (VRManager.Instance.IsVRHoldRod())
			{
				// VR force is capped at 10000, or 16000 for Windows MR, raised by the highest
				// skill bonus. A force of magnitude 20000 against 10000 gives a ratio of 2 and is
				// halved to the cap.
				float num9 = (VRManager.GetControllerType(true) == OVRInput.OpenVRController.WindowsMRController) ? 16000f : 10000f;
				if (GlobalSettings.Instance)
				{
					if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_3).isUnlocked)
					{
						num9 *= 1.3f;
					}
					else if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_2).isUnlocked)
					{
						num9 *= 1.2f;
					}
					else if (GlobalSettings.Instance.skillsManager.GetSkill(SkillsManager.SkillType.STRENGTH_1).isUnlocked)
					{
						num9 *= 1.1f;
					}
				}
				num9 = a.magnitude / num9;
				if (num9 > 1f)
				{
					a /= num9;
					Debug.LogError("Max cast force: " + num9 + " " + a.magnitude);
				}
			}
			// The force is applied in a single call, in the default force mode.
			this.fishingHands.throwFakeObject.AddForce(a);
			Debug.DrawLine(this.fishingHands.throwFakeObject.transform.position, this.fishingHands.throwFakeObject.transform.position + vector, Color.magenta, 5f);
			LeanTween.delayedCall(1f, delegate()
			{
				Utilities.SetLayerRecursively(this.fishingHands.throwFakeObject.gameObject, "Bait");
			});
			if (this.fishingHands.fishingFloat)
			{
				this.fishingHands.floatRope.regenerateRope(false);
			}
			this.fishingHands.fishingRod.ShowReelLine(true);
		}
		else
		{
			this.fishingHands.throwObject.GetComponent<Rigidbody>().isKinematic = false;
		}
		if (this.fishingHands.fishingFloat)
		{
			Utilities.SetLayerRecursively(this.fishingHands.fishingFloat.gameObject, "Float");
		}
		if (this.fishingHands.feeder)
		{
			Utilities.SetLayerRecursively(this.fishingHands.feeder.gameObject, "Default");
		}
		this.fishingHands.bait.UpdateLayers("Bait", true);
		if (this.fishingHands.biteIndicator)
		{
			this.fishingHands.biteIndicator.StartFishing();
		}
		this.fishingHands.baitWasThrown = true;
		if (this.fishingPlayer.fishingPlayerRemote)
		{
			this.fishingPlayer.fishingPlayerRemote.StateChanged();
		}
		this.fishingHands.fishingRod.UpdateBaitDistance();
		this.fishingPlayer.gameController.ShowFishEscapeColliders(false);
		this.fishingPlayer.gameController.hudManager.UpdateControls();
	}

	public void ThrowBaitFlyCasting()
	{
	}

	public void MakeFirstJerk()
	{
		Debug.Log("MakeFirstJerk");
		// Works on the hands holding the fish's bait, which can differ from this.fishingHands. The
		// bite indicator is stopped only when they are the same hands and the rod is not on its
		// stand.
		FishingHands fishingHands = this.fishingPlayer.fish.storedBait.fishingHands;
		fishingHands.currentRope.regenerateRope(true);
		if (fishingHands.fishingFloat)
		{
			fishingHands.fishingLine.FixFloatDistance();
		}
		fishingHands.fishingRod.ChangeBendWarpPosition(true);
		if (fishingHands.isFloatRig || fishingHands.isGroundRig)
		{
			fishingHands.bait.SetFish(this.fishingPlayer.fish);
		}
		if (fishingHands.isFlyRig)
		{
			fishingHands.CreateArmJoint();
		}
		if (fishingHands == this.fishingHands && this.fishingHands.biteIndicator && !this.fishingHands.fishingRod.isOnRodStand)
		{
			this.fishingHands.biteIndicator.StopIndicating();
		}
		this.fishingPlayer.fish.FirstJerk();
		this.fishingPlayer.fish.AttachToBoat(null);
	}

	/// <summary>
	/// Moves the throw meter back and forth between throwStrengthMin and a cap. The cap is
	/// (throwStrengthMax + 100 × strength) × factor: 500, strength 0.5 and factor 0.9 give 495. The
	/// meter moves at throwStrengthSpeed × factor per second, and 347.5 maps to 0.5 normalized.
	/// </summary>
	public void UpdateThrowStrength()
	{
		float num = this.throwStrengthMax + 100f * this.fishingPlayer.GetCurrentStrength();
		num *= this.throwStrengthFactor;
		this.throwStrength += this.throwStrengthSpeed * Time.deltaTime * (this.throwStrengthDir ? 1f : -1f) * this.throwStrengthFactor;
		if (this.throwStrength > num)
		{
			this.throwStrength = num;
			this.throwStrengthDir = false;
		}
		else if (this.throwStrength < this.throwStrengthMin)
		{
			this.throwStrength = this.throwStrengthMin;
			this.throwStrengthDir = true;
		}
		this.currentThrowStrength01 = (this.throwStrength - this.throwStrengthMin) / (num - this.throwStrengthMin);
		this.fishingPlayer.gameController.hudManager.hudFishing.UpdateThrowStrength(this.currentThrowStrength01 * 100f);
	}

	/// <summary>
	/// Arms the fly-cast window that UpdateFishing counts down.
	/// </summary>
	public void InitFlyCasting()
	{
		this.flyCastTimer = 0f;
		this.isCastingFly = true;
		this.fishingPlayer.gameController.hudManager.hudFishing.UpdateFlyCast(0f);
		this.fishingPlayer.gameController.hudManager.hudFishing.ShowFlyCastSlider(true);
		Debug.Log("InitFlyCasting");
	}

	/// <summary>
	/// Measures horizontal distances from the rope start and from the player to the fish or junk.
	/// The target is within reach inside netAreaRadius (HANDS fish) or catchAreaRadius (anything
	/// else), or once already in the net area. Bait deeper than -2.5, or a strength lead of 0.1 or
	/// less, cancels reach.
	/// </summary>
	private void FishCanBePulled()
	{
		if (!this.fishingPlayer.fish && !this.fishingPlayer.junk)
		{
			return;
		}
		if (this.fishingPlayer.fish && this.fishingPlayer.fish.isWatchingFish)
		{
			return;
		}
		Transform transform = (this.fishingPlayer.fish != null) ? this.fishingPlayer.fish.transform : this.fishingPlayer.junk.transform;
		Vector3 a = this.fishingHands.fishingRod.ropeStartPosition.position - transform.position;
		a.y = 0f;
		float magnitude = a.magnitude;
		Vector3 a2 = this.fishingPlayer.transform.position - transform.position;
		a2.y = 0f;
		float magnitude2 = a2.magnitude;
		bool flag = false;
		if (magnitude < ((this.fishingPlayer.fish && this.fishingPlayer.fish.watchStyle == Fish.WatchStyle.HANDS) ? this.netAreaRadius : this.catchAreaRadius) || (this.fishingPlayer.fish && this.fishingPlayer.fish.isInNetArea))
		{
			flag = true;
		}
		if (this.fishingHands.bait.transform.position.y < -2.5f)
		{
			flag = false;
		}
		if (this.fishingPlayer.fish && this.fishingPlayer.PlayerFishStrengthDiff <= 0.1f)
		{
			flag = false;
		}
		this.fishCanBePulled = flag;
		this.fishCanBePulledNet = false;
		// Junk is pulled out as soon as it is near, without the net.
		if (!this.fishingPlayer.fish)
		{
			return;
		}
		// A HANDS fish enters the net area once it is in reach with less than 0.05 loose line.
		// This method never clears the flag.
		if (!this.fishingPlayer.fish.isInNetArea && this.fishingPlayer.fish.watchStyle == Fish.WatchStyle.HANDS)
		{
			this.fishingPlayer.fish.isInNetArea = (flag && this.fishingHands.fishingLine.looseLength < 0.05f);
		}
		if (this.fishingPlayer.fish.isInNetArea)
		{
			TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.FISHING_NET_START, 0f);
			// After more than 5 seconds accumulated in the net area, the fish is caught directly.
			this.fishInNetAreaTimer += Time.deltaTime;
			if (this.fishInNetAreaTimer > 5f)
			{
				Debug.LogError("Fish Net Pull hack");
				this.fishingPlayer.FishCatch(this.fishingPlayer.fish);
			}
		}
		if (this.fishingPlayer.fish && this.fishingPlayer.fish.watchStyle == Fish.WatchStyle.HANDS)
		{
			// Netting requires the fish within 5.5 of the net mount. Outside VR it is also refused
			// when the fish is beyond 1.5 from the rope start (0.7 before entering the net area)
			// and farther from the player than from the rope start.
			this.fishCanBePulledNet = true;
			float num = Vector3.Distance(this.fishingHands.fishingNetMountPosition.position, this.fishingPlayer.fish.transform.position);
			if (num > 5.5f)
			{
				this.fishCanBePulledNet = false;
			}
			else if (magnitude > (this.fishingPlayer.fish.isInNetArea ? 1.5f : 0.7f) && magnitude2 > magnitude && !VRManager.IsVROn())
			{
				this.fishCanBePulledNet = false;
			}
			if (this.fishCanBePulledNet)
			{
				Vector3 origin = this.fishingPlayer.ufpsCamera.transform.position + base.transform.forward * 0.5f;
				RaycastHit raycastHit;
				// The ray starts 0.5 ahead of the camera and runs the fish-to-net-mount distance.
				// Any hit on these layers blocks the net.
				if (Physics.Raycast(origin, this.fishingPlayer.fish.transform.position - origin, out raycastHit, num, LayerMask.GetMask(new string[]
				{
					"Terrain",
					"Default",
					"Boat",
					"MovableObject"
				})))
				{
					this.fishCanBePulledNet = false;
				}
			}
			if (this.fishCanBePulledNet)
			{
				// Whenever netting is possible, the underwater camera turn-on coroutine is
				// started.
				base.StartCoroutine(this.fishingPlayer.underwaterCamera.TurnOn(false, false));
			}
		}
	}

	private bool FishCanBePulledIce()
	{
		// Uses full 3D distance from the hole centre, against catchAreaRadius.
		return (this.fishingPlayer.drillingController.currentHole.holeCenter.position - this.fishingPlayer.fish.transform.position).magnitude < this.catchAreaRadius;
	}

	public void CheckObjectSize()
	{
		// Only junk can fail this check: anything that is not SMALL is reset with a message. Fish
		// always pass.
		bool flag = true;
		if (this.fishingPlayer.junk)
		{
			flag = (this.fishingPlayer.junk.junkSize == Junk.JunkSize.SMALL);
		}
		else if (this.fishingPlayer.fish)
		{
			flag = true;
		}
		if (!flag)
		{
			this.fishingPlayer.gameController.hudManager.ShowMessage(Utilities.GetTranslation("HUD_MESSAGE/HOLE_TOO_SMALL", false), 3.5f);
			this.fishingPlayer.ResetJunk();
		}
	}

	public void CheckFishingDirection()
	{
	}

	public void FinishFishing()
	{
		// Ends an open-water cast. It stops the hands, resets the player and the splash loop,
		// queues the far-throw tutorial once the reel tutorial has been shown, and hides any
		// endless message.
		this.fishingHands.StopFishing(true);
		this.fishingPlayer.ResetFishing(true);
		GameController.Instance.waterEffectsManager.SplashWakeLoopeEffect(false, Vector3.zero, 7f);
		if (TutorialManager.Instance.WasTutorialShown(TutorialManager.TutorialsId.REEL_01))
		{
			TutorialManager.Instance.ShowTutorial(TutorialManager.TutorialsId.THROW_FAR_01, 1f);
		}
		HUDManager.Instance.HideEndlessMessage();
	}

	public void FinishIceFishing()
	{
		// Returns to the normal state and puts the bait back under baitThrowPosition with the
		// throw object at zero local pose. It then notifies the remote player and restores VR
		// camera height.
		this.fishingPlayer.ChangeState(FishingPlayer.PlayerState.NORMAL);
		this.fishingHands.StopIceFishing();
		this.fishingHands.bait.transform.parent = this.fishingHands.fishingRod.baitThrowPosition;
		this.fishingHands.throwObject.transform.localPosition = Vector3.zero;
		this.fishingHands.throwObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		if (this.fishingPlayer.fishingPlayerRemote)
		{
			this.fishingPlayer.fishingPlayerRemote.StateChanged();
		}
		if (VRManager.IsVROn())
		{
			this.fishingPlayer.ChangeVRCameraHeight(VRManager.Instance.cameraHeight);
		}
	}

	public bool CanLowerIceLine()
	{
		// A bait on water can be lowered until the reel's maxLineLength. Otherwise a 0.7 ray down
		// from the rod end that hits ground allows lowering only while the rope is shorter than
		// 0.25; with no hit, lowering is allowed.
		if (this.fishingHands.bait.isOnWater)
		{
			return this.fishingHands.fishingRod.GetBaitDistance() < this.fishingHands.reel.maxLineLength;
		}
		Debug.DrawRay(this.fishingHands.fishingRod.rodEndPosition.position, -base.transform.up * 0.7f, Color.yellow);
		RaycastHit raycastHit;
		if (Physics.Raycast(this.fishingHands.fishingRod.rodEndPosition.position, -base.transform.up, out raycastHit, 0.7f, LayerMask.GetMask(new string[]
		{
			"Terrain",
			"Default"
		})))
		{
			return this.fishingHands.currentRope.totalLength < 0.25f;
		}
		return true;
	}

	[HideInInspector]
	public FishingPlayer fishingPlayer;

	[HideInInspector]
	public FishingHands fishingHands;

	/// <summary>
	/// Selects the camera's forward, rather than this object's forward, as the non-VR cast
	/// direction.
	/// </summary>
	public bool castCameraDir = true;

	/// <summary>
	/// x is the sideways offset, y is added upward, and z multiplies the forward direction.
	/// </summary>
	public Vector3 throwVector = new Vector3(0f, 0f, 10f);

	public Vector3 throwNearVector = new Vector3(0f, 1f, 10f);

	public Vector3 throwFlyVector = new Vector3(0f, 0f, 10f);

	public Vector3 throwExplosiveVector = new Vector3(0f, 0f, 0f);

	public float throwStrengthMin = 200f;

	/// <summary>
	/// Base cap of the meter before the player-strength bonus and throwStrengthFactor are applied.
	/// </summary>
	public float throwStrengthMax = 500f;

	public float throwStrengthNear = 1500f;

	/// <summary>
	/// Meter units per second before throwStrengthFactor is applied.
	/// </summary>
	public float throwStrengthSpeed = 10f;

	public float throwStrengthFloatFactor = 0.85f;

	public float throwStrengthFlyFactor = 0.8f;

	/// <summary>
	/// Charged far-throw strength, between throwStrengthMin and the cap set in UpdateThrowStrength.
	/// </summary>
	[ReadOnly]
	public float throwStrength;

	/// <summary>
	/// Charge normalized to 0..1. It is also passed to Throw, CreateFlyArmJoint and the fishing
	/// line.
	/// </summary>
	[ReadOnly]
	public float currentThrowStrength01;

	/// <summary>
	/// True while the meter rises; flips at either end.
	/// </summary>
	[ReadOnly]
	public bool throwStrengthDir = true;

	public float throwStrengthExplosive = 100f;

	/// <summary>
	/// Set to 0.7–1.0 from skills at the start of each far throw. It scales both the meter's cap
	/// and its speed.
	/// </summary>
	public float throwStrengthFactor = 1f;

	[ReadOnly]
	public bool canThrowNear = true;

	/// <summary>
	/// Horizontal reach for junk and non-HANDS fish; netAreaRadius is used for HANDS fish.
	/// </summary>
	public float catchAreaRadius = 4f;

	public float netAreaRadius = 1f;

	/// <summary>
	/// Multiplier for the per-frame PullForce coroutine; 0 disables it.
	/// </summary>
	public float fishLineForceFactor = 1f;

	public float iceFishingSitHeight = 0.9f;

	public float iceFishingLookHeight = 0.6f;

	public float flyCastDuration = 4f;

	/// <summary>
	/// Shared by all instances. Both update methods count it down while positive.
	/// </summary>
	public static float baitHitWaterTimer = -1f;

	[ReadOnly]
	public bool fishCanBePulled;

	[ReadOnly]
	public bool fishCanBePulledNet;

	public bool testNewPullForce;

	public float vrThrowStrengthMultiplier = 180f;

	public bool vrUseSideCast = true;

	/// <summary>
	/// VR controller velocity samples taken while THROW_FAR is held. The list is cleared at the
	/// start of each VR cast.
	/// </summary>
	public List<Vector3> vrThrowDirHistory = new List<Vector3>();

	public float vrThrowDirHistoryDelay = 0.05f;

	/// <summary>
	/// Absolute Time.time at which the next velocity sample is due.
	/// </summary>
	public float vrThrowDirHistoryTimer;

	/// <summary>
	/// How many samples back from the newest ThrowBait looks, or how many it averages.
	/// </summary>
	public int vrThrowDirHistoryPast;

	public bool vrThrowHistoryUseAvg;

	public bool vrThrowHistoryUseZeroY;

	public Vector3 vrThrowWMROffset = Vector3.zero;

	[ReadOnly]
	public Vector3 vrThrowWMROffsetSide = Vector3.zero;

	/// <summary>
	/// x and z bound the horizontal multiplier blended by controller speed; y scales vertical
	/// speed.
	/// </summary>
	public Vector3 vrThrowWMRMultiplier = Vector3.one;

	public float vrThrowWMRMinY = 1.5f;

	[ReadOnly]
	public bool isCastingFly;

	/// <summary>
	/// Elapsed fly-cast time. Kept after the cast starts so that ThrowBait can derive precision
	/// from it.
	/// </summary>
	[ReadOnly]
	public float flyCastTimer;

	public float distanceToHoleBottomCenter;

	/// <summary>
	/// Seconds accumulated with the fish in the net area; more than 5 triggers a direct catch.
	/// </summary>
	public float fishInNetAreaTimer;
}
